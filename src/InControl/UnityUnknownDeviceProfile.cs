/*
 * Fallback input profile for a joystick that matches no known device, passing raw axes and buttons
 * straight through to generic controls.
 */
namespace InControl
{
    public class UnityUnknownDeviceProfile : UnityInputDeviceProfile
    {
        public UnityUnknownDeviceProfile(string joystickName)
        {
            Name = "Unknown Device";
            // An empty joystick name gives plain "Unknown Device". Otherwise the name is appended,
            // as in "Unknown Device (Pad)".
            if (!(joystickName == ""))
            {
                Name = Name + " (" + joystickName + ")";
            }
            Meta = "";
            Sensitivity = 1f;
            LowerDeadZone = 0.2f;
            SupportedPlatforms = null;
            JoystickNames = new string[1] { joystickName };
            // Twenty axes are mapped one to one: source axis i goes to Analog0 + i. This relies on
            // the AnalogN enum members being consecutive.
            AnalogMappings = new InputControlMapping[20];
            for (int i = 0; i < 20; i++)
            {
                // Each raw axis has its own AnalogN control type.
                AnalogMappings[i] = new InputControlMapping
                {
                    Handle = "Analog " + i,
                    Source = Analog(i),
                    Target = InputControlType.Analog0 + i
                };
            }
            // Buttons are mapped the same way: button j goes to Button0 + j, which relies on
            // consecutive ButtonN members.
            ButtonMappings = new InputControlMapping[20];
            for (int j = 0; j < 20; j++)
            {
                ButtonMappings[j] = new InputControlMapping
                {
                    Handle = "Button " + j,
                    Source = Button(j),
                    Target = InputControlType.Button0 + j
                };
            }
        }
    }
}
