/*
 * Turns this object every frame to face the main camera, with the option of zeroing one component
 * of the direction first. In frames where no camera is tagged main, the rotation is left as it
 * was.
 */
using UnityEngine;

namespace Framework
{
    public class Billboard : MonoBehaviour
    {
        public enum eAxis
        {
            XY,
            X,
            Y
        }

        [Tooltip("Axis to orient billboard with.")]
        [SerializeField] private eAxis m_Axis;

        private Camera m_Camera;

        void Update()
        {
            if (Camera.main != null)
            {
                // Direction from this object to the camera, in world space.
                var targetPosition = Camera.main.transform.position - transform.position;

                switch (m_Axis)
                {
                    // Zeroing y keeps the direction horizontal, so the object only turns about the
                    // vertical axis.
                    case eAxis.X:
                        targetPosition.y = 0;
                        break;
                    // Zeroing x removes the sideways component instead.
                    case eAxis.Y:
                        targetPosition.x = 0;
                        break;
                    case eAxis.XY:
                        break;
                }

                // The negated direction makes the object's forward axis point away from the
                // camera, so its -Z side faces it.
                transform.rotation = Quaternion.LookRotation(-targetPosition);
            }
        }
    }
}
