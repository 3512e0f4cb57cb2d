/*
 * Spreads the child renderers evenly around a ring whose radius is size, and tints them all with
 * color each frame.
 */
using UnityEngine;
using Uno;

namespace Uno.StackAttack
{
    public class SelectorIcon : MonoBehaviour
    {
        private Renderer[] m_renderer;

        public float size {get; set;}
        public Color color {get; set;}

        void Awake()
        {
            size = 1.0f;
            color = Color.yellow;
        }

        void Start()
        {
            m_renderer = GetComponentsInChildren<Renderer>();
            
            // 360 divided by the count, e.g. 4 renderers are 90 degrees apart.
            float degrees = 360.0f / m_renderer.Length;
            for (int i = 0; i < m_renderer.Length; i++)
            {
                m_renderer[i].gameObject.transform.localRotation = Quaternion.Euler(0, 0, i * degrees);
            }
        }

        void Update()
        {
            for (int i = 0; i < m_renderer.Length; i++)
            {
                // Rotating (size, 0, 0) places each renderer on the ring at its own angle; for
                // example, size 2 at 90° gives (0, 2, 0).
                m_renderer[i].gameObject.transform.localPosition = m_renderer[i].gameObject.transform.localRotation * new Vector3(size, 0, 0);
                m_renderer[i].material.color = color;
            }
        }
    }
}
