/*
 * Holds this object at a local position taken from three inspector values, reapplying them every
 * frame so edits during play show at once.
 */
using UnityEngine;

namespace Uno
{
    public class SnowUI : MonoBehaviour
    {
        [SerializeField]
        [Range(-10, 10)]
        private float m_positionX;
        [SerializeField]
        [Range(-10, 10)]
        private float m_positionY;
        [SerializeField]
        [Range(-10, 10)]
        private float m_positionZ;

        private Vector3 m_position;

        private void Awake()
        {
            m_position = new Vector3(m_positionX, m_positionY, m_positionZ);
        }

        public void Update()
        {
            // Copying the fields every frame overrides any other movement of this transform.
            m_position.x = m_positionX;
            m_position.y = m_positionY;
            m_position.z = m_positionZ;
            transform.localPosition = m_position;
        }
    }
}
