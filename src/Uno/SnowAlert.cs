/*
 * An alert marker whose renderer shows only while active. While active, it follows a target
 * sideways within a clamped range. Other code sets active and target; each frame Update applies
 * visibility and, when active, the computed local position.
 */
using UnityEngine;

namespace Uno
{
    public class SnowAlert : MonoBehaviour
    {
        public bool active { get; set; }
        public GameObject target { get; set; }
        [SerializeField]
        [Range(0, 20)]
        private float m_rangeX = 10.0f;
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

        private Renderer m_renderer;

        private void Awake()
        {
            m_position = new Vector3(m_positionX, m_positionY, m_positionZ);
        }

        void Start()
        {
            m_renderer = gameObject.GetComponentInChildren<Renderer>();
        }

        public void Update()
        {
            if (m_renderer != null)
            {
                m_renderer.enabled = active;
            }

            if (target != null)
            {
                // Takes the target's world X relative to the parent's world X and applies it as a
                // local offset. With the target 12 units to the right and a range of 10, x becomes
                // 10. A parent transform is required.
                float deltaX = target.transform.position.x - transform.parent.position.x;
                m_position.x = Mathf.Clamp(deltaX, -m_rangeX, m_rangeX);
                m_position.y = m_positionY;
                m_position.z = m_positionZ;
            }
            else
            {
                // Without a target, the alert sits at its configured position.
                m_position.x = m_positionX;
                m_position.y = m_positionY;
                m_position.z = m_positionZ;
            }

            // only set position to active alert element
            if (active)
            {
                transform.localPosition = m_position;
            }
        }
    }
}
