/*
 * Manages four XInput controller slots. It creates one device per slot and attaches each to the
 * InputManager, or detaches it, whenever its connection state changes. The constructor runs an
 * initial update, so controllers already connected at startup are attached at once.
 */
namespace InControl
{
    public class XInputDeviceManager : InputDeviceManager
    {
        /// <summary>
        /// Holds the last seen connection state for each slot, compared on every update to detect
        /// changes.
        /// </summary>
        private bool[] deviceConnected = new bool[4];

        public XInputDeviceManager()
        {
            for (int i = 0; i < 4; i++)
            {
                devices.Add(new XInputDevice(i));
            }
            Update(0f, 0f);
        }

        public override void Update(float updateTime, float deltaTime)
        {
            for (int i = 0; i < 4; i++)
            {
                XInputDevice xInputDevice = (XInputDevice)devices[i];
                // Only disconnected devices are polled here, which is how a newly plugged-in
                // controller is noticed.
                if (!xInputDevice.IsConnected)
                {
                    xInputDevice.Update(updateTime, deltaTime);
                }
                // Attach or detach runs only on a change, so a steady state triggers nothing.
                if (xInputDevice.IsConnected != deviceConnected[i])
                {
                    if (xInputDevice.IsConnected)
                    {
                        InputManager.AttachDevice(xInputDevice);
                    }
                    else
                    {
                        InputManager.DetachDevice(xInputDevice);
                    }
                    deviceConnected[i] = xInputDevice.IsConnected;
                }
            }
        }
    }
}
