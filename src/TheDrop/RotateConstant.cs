/*
 * Spins the object every frame by m_RotationSpeed degrees per second on each axis, about its own
 * axes or the world's. For example, (0, 90, 0) gives a quarter turn per second.
 */
using UnityEngine;

namespace TheDrop
{
    public class RotateConstant : MonoBehaviour
    {
        //checks if rotation should be in the global coordinates or local
        [SerializeField]
        protected bool m_UseLocalAxis;
        public Vector3 m_RotationSpeed = new Vector3(0, 0, 0);

        void Update()
        {
            if (m_UseLocalAxis)
            {
                transform.Rotate(m_RotationSpeed * Time.deltaTime, Space.Self);
            }
            else
            {
                transform.Rotate(m_RotationSpeed * Time.deltaTime, Space.World);
            }
        }
    }
}
