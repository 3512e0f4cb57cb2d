/*
 * Shows a reward amount as "$" text; once activated, it makes its renderer visible and pulses the
 * object's scale.
 */
using UnityEngine;
using TMPro;

namespace Uno
{
    public class ScoreMeterEconomy : MonoBehaviour
    {
        public enum eState
        {
            IDLE,
            ACTIVE
        }

        [SerializeField, Range(0.0f, 2.0f)] float m_amplitude = 1.0f;
        [SerializeField, Range(0.0f, 20.0f)] float m_rate = 1.0f;

        TextMeshPro m_textMeshPro;
        Renderer m_renderer;
        Vector3 m_scaleStart = Vector3.zero;

        public eState state { get; set; }
        /// <summary>
        /// Writes to the text component found in Start, so it should only be set after Start has
        /// run.
        /// </summary>
        public int economy { set { m_textMeshPro.text = "$" + value.ToString(); } }

        void Awake()
        {
            state = eState.IDLE;
        }

        // Start is called before the first frame update
        void Start()
        {
            m_textMeshPro = GetComponent<TextMeshPro>();
            if (m_textMeshPro == null)
            {
                m_textMeshPro = GetComponentInChildren<TextMeshPro>();
            }

            m_renderer = GetComponent<Renderer>();
            if (m_renderer == null)
            {
                m_renderer = GetComponentInChildren<Renderer>();
            }

            m_scaleStart = transform.localScale;
        }

        // Update is called once per frame
        void Update()
        {
            if (state == eState.ACTIVE)
            {
                // Adds a sine wave ranging over [0, m_amplitude] to every axis of the starting
                // scale. With amplitude 1 and rate 2, the scale swings between start and start + 1
                // about every 3.1 s.
                transform.localScale = m_scaleStart + Vector3.one * ((Mathf.Sin(Time.timeSinceLevelLoad * m_rate) + 1.0f) * 0.5f * m_amplitude);
            }
        }

        public void Activate()
        {
            state = eState.ACTIVE;
            m_renderer.enabled = true;
        }
    }
}
