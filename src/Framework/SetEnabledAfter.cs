/*
 * Sets another component's enabled flag to m_enabled, which may be false, once, m_delay seconds
 * after Start.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Set a monobehaviour active after a delay
    /// </summary>
    public class SetEnabledAfter : MonoBehaviour
    {
        [SerializeField] MonoBehaviour m_component;
        [SerializeField] bool m_enabled;
        [SerializeField] float m_delay;

        //---------------------------
        void Start()
        {
            // Invoke finds Activate by name, so renaming it silently stops the change.
            Invoke("Activate", m_delay);
        }

        //--------------------------
        void Activate()
        {
            m_component.enabled = m_enabled;
        }
    }
}
