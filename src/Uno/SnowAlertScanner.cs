/*
 * When an object enters this trigger, shows the alert whose id equals that object's tag and points
 * it at the object. The alert is hidden again when such an object leaves.
 */
using UnityEngine;

namespace Uno
{
    public class SnowAlertScanner : MonoBehaviour
    {
        private SnowAlertController m_alertController;

        private void Awake()
        {
            // Takes the first controller found in the scene, once.
            m_alertController = FindObjectOfType<SnowAlertController>();
        }

        private void OnTriggerEnter(Collider other)
        {
            // Tags with no matching alert are ignored.
            if (m_alertController.alerts.ContainsKey(other.gameObject.tag))
            {
                SnowAlert alert = m_alertController.alerts[other.gameObject.tag];
                alert.target = other.gameObject;
                alert.active = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (m_alertController.alerts.ContainsKey(other.gameObject.tag))
            {
                SnowAlert alert = m_alertController.alerts[other.gameObject.tag];
                alert.target = other.gameObject;
                // Any object with that tag leaving hides the alert, even while another object with
                // the same tag is still inside.
                alert.active = false;
            }
        }
    }
}
