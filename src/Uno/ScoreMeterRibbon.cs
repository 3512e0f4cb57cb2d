/*
 * Animates a ribbon's texture. While active, its horizontal offset follows the meter value between
 * two limits; once reached, the offset scrolls continuously.
 */
using UnityEngine;

namespace Uno
{
    public class ScoreMeterRibbon : MonoBehaviour
    {
        public enum eState
        {
            IDLE,
            ACTIVE,
            REACHED
        }

        [SerializeField, Range(0.0f, 1.0f)] float m_uvMin = 0.0f;
        [SerializeField, Range(0.0f, 1.0f)] float m_uvMax = 0.0f;
        [SerializeField, Range(0.0f, 5.0f)] float m_reachedRate = 5.0f;

        Material m_material;
        public eState state { get; set; }
        public float meter { get; set; }

        void Awake()
        {
            // Starts active, so it follows meter from the first frame; it does nothing only in
            // IDLE.
            state = eState.ACTIVE;
            meter = 0.0f;
        }

        // Start is called before the first frame update
        void Start()
        {
            Renderer renderer = GetComponent<Renderer>();
            m_material = renderer.materials[0];
        }

        // Update is called once per frame
        void Update()
        {
            Vector2 uvOffset = m_material.mainTextureOffset;

            switch (state)
            {
                case eState.ACTIVE:
                    uvOffset[0] = Mathf.Lerp(m_uvMin, m_uvMax, meter);
                    m_material.mainTextureOffset = uvOffset;
                    break;

                case eState.REACHED:
                    // Scrolls by m_reachedRate texture widths per second, which is 5 per second at
                    // the default.
                    uvOffset[0] = uvOffset[0] + Time.deltaTime * m_reachedRate;
                    m_material.mainTextureOffset = uvOffset;
                    break;
            }
        }
    }
}
