/*
 * Tweens a renderer's material color to a flash color and back when a collision with the
 * configured tag occurs, and can show a hidden renderer only while the flash lasts.
 */
using UnityEngine;
using DG.Tweening;

namespace Uno {
    public class FlashOnCollide : MonoBehaviour {
        [SerializeField] protected string m_collidingObjectTag;
        [SerializeField] protected Color m_flashColor;
        [SerializeField] protected float m_fadeToTime;
        [SerializeField] protected float m_waitTime;
        [SerializeField] protected float m_fadeBackTime;
        [SerializeField] protected Renderer m_renderer;
        [SerializeField] protected bool m_additive;
        [SerializeField] protected bool m_hidden;

        Color m_baseColor;

        void Start() {
            // The base color is captured once at start and is what every flash fades back to.
            m_baseColor = m_renderer.material.color;
        }

        void OnCollisionEnter(Collision col) {
            // An empty tag setting matches every collision.
            if (m_collidingObjectTag == "" || col.gameObject.tag == m_collidingObjectTag) {
                // A new hit restarts the sequence from the beginning instead of queuing a second
                // one.
                StopAllCoroutines();
                StartCoroutine(cFlash());
            }
        }

        System.Collections.IEnumerator cFlash() {
            if (m_hidden) {
                m_renderer.enabled = true;
            }

            // Additive mode adds the base color; e.g. base (0.5, 0.5, 0.5, 1) plus flash (0.5, 0,
            // 0, 0) gives (1, 0.5, 0.5, 1).
            Color flashColor = m_additive ? m_flashColor + m_baseColor : m_flashColor;

            m_renderer.material.DOColor(flashColor, m_fadeToTime);

            // The wait starts together with the fade-to tween, so it counts from the start of the
            // flash, not from its end.
            yield return new WaitForSeconds(m_waitTime);

            yield return m_renderer.material.DOColor(m_baseColor, m_fadeBackTime).WaitForCompletion();

            if (m_hidden) {
                m_renderer.enabled = false;
            }
        }
    }
}
