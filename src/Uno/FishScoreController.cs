/*
 * Shows and hides one line of score text under m_parent. TurnTextOnDelayed resets the parent to
 * zero scale at the start point, picks the plain or fancy text object and clears the other. After
 * the delay, a sequence bounces the parent to full size, moves it to the end point and hides it at
 * the 2 s mark. TurnOffDelayed slides the line away and shrinks it before hiding it; TurnOffNow
 * hides it at once.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Uno
{
    public class FishScoreController : MonoBehaviour
    {
        [SerializeField]
        private TextMeshPro m_text = null;
        [SerializeField]
        private TextMeshPro m_fancyText = null;
        [SerializeField]
        private GameObject m_parent = null;

        private void Awake()
        {
            // Starts hidden until a line is requested.
            TurnOffNow();
        }

        public void TurnOffDelayed(float _delay)
        {
            StartCoroutine(TurnLineAnimated(_delay));
        }

        private IEnumerator TurnLineAnimated(float _delay)
        {
            yield return new WaitForSeconds(_delay);

            Vector3 backPos = m_parent.transform.position;
            backPos.x += 1.0f;
            m_parent.transform.DOMove(backPos, 0.5f, false);
            // Deactivates only when the shrink completes, so the 0.5 s animation stays visible.
            m_parent.transform.DOScale(Vector3.zero, 0.5f).OnComplete(TurnOffNow);
        }

        public void TurnOffNow()
        {
            m_parent.SetActive(false);
        }

        public void TurnTextOnDelayed(string _text, Vector3 _start, Vector3 _end, float _delay, bool _fancy)
        {
            m_parent.SetActive(true);
            // Zero scale keeps the line unseen during the delay even though it is active.
            m_parent.transform.localScale = Vector3.zero;
            m_parent.transform.position = _start;

            if (_fancy)
            {
                m_fancyText.gameObject.SetActive(true);
                m_text.gameObject.SetActive(false);
                m_fancyText.SetText(_text);
                // The unused text is cleared as well as hidden, so no stale line remains on it.
                m_text.SetText("");
            }
            else
            {
                m_fancyText.gameObject.SetActive(false);
                m_text.gameObject.SetActive(true);
                m_text.SetText(_text);
                m_fancyText.SetText("");
            }

            StartCoroutine(TurnLineOn(_start, _end, _delay));
        }

        private IEnumerator TurnLineOn(Vector3 _start, Vector3 _end, float _delay)
        {
            yield return new WaitForSeconds(_delay);

            Vector3 backPos = _start;
            backPos.x = _end.x;

            Sequence turnOnAnimation = DOTween.Sequence();
            turnOnAnimation.Insert(0.0f, m_parent.transform.DOScale(1.0f, 0.75f).SetEase(Ease.OutBounce));
            turnOnAnimation.Insert(0.0f, m_parent.transform.DOMove(_end, 0.65f, false));
            // Hides at 2 s from the start of the sequence, which leaves about 1.25 s at full size
            // after the 0.75 s bounce.
            turnOnAnimation.InsertCallback(2.00f, TurnOffNow);
            turnOnAnimation.Play();
        }

    }
}
