/*
 * Flashes this object's material colour whenever the "Penalty" signal fires. The handler is
 * subscribed in Start and removed in OnDestroy. Each flash fades to the flash colour, holds, fades
 * back to the colour captured at Start, and shows a hidden renderer only for the length of the
 * flash.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    [RequireComponent(typeof(Renderer))]
    public class FlashOnPenalty : MonoBehaviour
    {
        [SerializeField] protected string m_collidingObjectTag;
        [SerializeField] protected Color m_flashColor;
        [SerializeField] protected float m_fadeToTime;
        [SerializeField] protected float m_waitTime;
        [SerializeField] protected float m_fadeBackTime;
        [SerializeField] protected bool m_additive;
        [SerializeField] protected bool m_hidden;

        private new Renderer renderer;
        private Color m_baseColor;

        private void Start()
        {
            renderer = GetComponent<Renderer>();
            // Captured once, so every flash returns to the colour the material had at Start.
            m_baseColor = renderer.material.color;
            SignalManager.Instance.SubscribeToSignal("Penalty", OnPenalty);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("Penalty", OnPenalty);
        }

        private void OnPenalty()
        {
            // A new penalty during a flash stops the running coroutine and starts the sequence
            // again from the beginning.
            StopAllCoroutines();
            StartCoroutine(cFlash());
        }

        private IEnumerator cFlash()
        {
            if (m_hidden)
            {
                renderer.enabled = true;
            }

            // Additive mode adds the colours without clamping; for example, base (0.5, 0.5, 0.5,
            // 1) plus flash (0.5, 0, 0, 0) gives (1, 0.5, 0.5, 1).
            Color destinationColor = m_additive ? m_flashColor + m_baseColor : m_flashColor;
            renderer.material.DOColor(destinationColor, m_fadeToTime);
            // The fade-in tween is not awaited, so m_waitTime is measured from the start of the
            // fade-in, not from its end.
            yield return new WaitForSeconds(m_waitTime);
            yield return renderer.material.DOColor(m_baseColor, m_fadeBackTime).WaitForCompletion();

            if (m_hidden)
            {
                renderer.enabled = false;
            }
        }
    }
}
