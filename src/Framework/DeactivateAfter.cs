/*
 * Switches its own GameObject off once, m_delay seconds after Start.
 */
using UnityEngine;

namespace Framework
{
    /// <summary>
    /// Deactivate the gameObject after some time.
    /// </summary>
    public class DeactivateAfter : MonoBehaviour
    {
        [SerializeField] private float m_delay;

        //----------------------------
        void Start()
        {
            // Invoke finds Deactivate by name, so renaming that method silently stops the timer.
            Invoke("Deactivate", m_delay);
        }

        //---------------------------
        void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
