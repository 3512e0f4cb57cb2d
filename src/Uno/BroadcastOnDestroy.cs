/*
 * Emits the configured signal through SignalManager when this object's Health raises OnDestroyed;
 * the handler is attached only while the component is enabled.
 */
using UnityEngine;

namespace Uno {
    [RequireComponent(typeof(Health))]
    public class BroadcastOnDestroy : MonoBehaviour {
        [SerializeField] string m_signal;

        void OnEnable() {
            GetComponent<Health>().OnDestroyed += OnDestroyed;
        }

        void OnDisable() {
            GetComponent<Health>().OnDestroyed -= OnDestroyed;
        }

        void OnDestroyed(GameObject caller) {
            SignalManager.Instance.EmitSignal(m_signal);
        }
    }
}
