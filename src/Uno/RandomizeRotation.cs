/*
 * Once on Awake, adds a random per-axis offset of up to plus or minus the configured maximum to
 * the starting rotation.
 */
using UnityEngine;

namespace Uno
{
    public class RandomizeRotation : MonoBehaviour
    {
        [SerializeField]
        private Vector3 m_maxEulerRotation;

        private void Awake()
        {
            Vector3 euler = transform.eulerAngles;
            Vector3 variance = Vector3.zero;
            variance.x = Random.Range(-m_maxEulerRotation.x, m_maxEulerRotation.x);
            variance.y = Random.Range(-m_maxEulerRotation.y, m_maxEulerRotation.y);
            variance.z = Random.Range(-m_maxEulerRotation.z, m_maxEulerRotation.z);
            // Works in Euler angles, so with a maximum of (0, 45, 0) and a starting yaw of 90, the
            // result's yaw lies between 45 and 135.
            variance += euler;
            transform.eulerAngles = variance;
        }
    }
}
