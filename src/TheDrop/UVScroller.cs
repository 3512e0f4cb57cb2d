/*
 * Scrolls a texture on this renderer at a steady UV rate while m_Scrolling is set.
 */
using UnityEngine;

namespace TheDrop
{
    public class UVScroller : MonoBehaviour
    {
        [SerializeField]
        private string m_TextureName = "_MainTex";

        [SerializeField]
        private Vector2 m_UVRate = Vector2.zero;

        /// <summary>
        /// The offset keeps its value when scrolling stops, so scrolling picks up where it left
        /// off.
        /// </summary>
        private Vector2 m_UVOffset = Vector2.zero;
        private Renderer m_renderer;

        public bool m_Scrolling;

        // Start is called before the first frame update
        void Start()
        {
            m_renderer = GetComponent<Renderer>();
        }

        // Update is called once per frame
        void Update()
        {
            if (m_renderer != null && m_Scrolling == true)
            {
                m_UVOffset += m_UVRate * Time.deltaTime;
                // Reading Renderer.material gives this renderer its own copy of the material, so
                // other objects that share the material do not scroll.
                m_renderer.material.SetTextureOffset(m_TextureName, m_UVOffset);
            }
        }
    }
}
