using UnityEngine;

namespace Uno {
    #pragma warning disable 0414
    /// <summary>
    /// Utility to simply toggle a renderer on a time look.
    ///
    /// This will toggle the a renderer on the gameobject if there is one, otherwise it will search the child heirarchy.
    /// </summary>
    public class FlashRenderer : MonoBehaviour {
        
        [SerializeField]
        private bool m_startOn = true;
        [SerializeField, Range(0f, 5f)]
        private float m_timeOn;
        [SerializeField, Range(0f, 5f)]
        private float m_timeOff;

        private float m_timer;

        private Renderer m_renderer;

        private void Start() {
            m_renderer = GetComponent<Renderer>();
            // Falls back to the first renderer in the children; with none at all, Start throws on
            // the next line.
            if (m_renderer == null) {
                m_renderer = GetComponentInChildren<Renderer>();
            }
            m_renderer.enabled = m_startOn;
        }

        private void Update() {
            bool on = m_renderer.enabled;
            m_timer += Time.deltaTime;
            // Each phase uses its own duration; the timer restarts on every toggle, so a zero
            // duration flips the renderer every frame.
            if ((on && m_timer >= m_timeOn) || (!on && m_timer >= m_timeOff)) {
                m_timer = 0;
                m_renderer.enabled = !m_renderer.enabled;
            }
        }
    } // End of class: FlashRenderer

    #pragma warning restore 0414
} // End of namespace: Uno
