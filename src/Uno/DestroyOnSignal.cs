/*
 * Waits for a named signal, then after a delay spawns the destroy effect at this object's position
 * and destroys the object at once.
 */
using UnityEngine;

namespace Uno {
    public class DestroyOnSignal : MonoBehaviour {
        [SerializeField] GameObject m_destroyEffect;
        [SerializeField] string m_signal;
        [SerializeField] float m_delay;

        void Start() {
            SignalManager.Instance.SubscribeToSignal(m_signal, DestroySelf);
        }

        void OnDestroy() {
            // The handler is removed on destroy so that SignalManager no longer holds a callback
            // to this object.
            SignalManager.Instance.UnsubscribeToSignal(m_signal, DestroySelf);
        }

        void DestroySelf() {
            StartCoroutine(cDestroy());
        }

        System.Collections.IEnumerator cDestroy() {
            // The delay is scaled time, so it stretches or stops with Time.timeScale.
            yield return new WaitForSeconds(m_delay);

            GameObject instance = Instantiate(m_destroyEffect);
            instance.transform.position = transform.position;

            DestroyImmediate(gameObject);
        }
    }
}
