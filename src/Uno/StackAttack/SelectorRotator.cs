/*
 * Spins this object around its local z axis at m_rotationRate degrees per second; because the
 * angle comes from Time.time, a rate of -150 gives -300° after two seconds.
 */
using UnityEngine;
using Uno;

namespace Uno.StackAttack
{
    public class SelectorRotator : MonoBehaviour
    {
        [SerializeField] [Range( -200,  200)] private float m_rotationRate = -150.0f;

        void Update()
        {
            Quaternion rotation = Quaternion.Euler(0, 0, (Time.time * m_rotationRate));
            transform.localRotation = rotation;
        }
    }
}
