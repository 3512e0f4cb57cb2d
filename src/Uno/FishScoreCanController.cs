/*
 * Animates one score can through its journey. Awake hides the can at zero scale. BeginCanJourney
 * pops it up and flies it to a row on the score rack. HeadToPile later flies it onto a stacked
 * pile. BeginCanJourney must run first, because it stores the pile parent and the stacking index
 * that HeadToPileDoIt reads.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class FishScoreCanController : MonoBehaviour
    {
        /// <summary>
        /// Three slots per shelf level, chosen by m_canIndex % 3.
        /// </summary>
        private static Vector3[] m_offsets = new Vector3[]
        {
            new Vector3(0,0,0),
            new Vector3(-0.4f,0,0.4f),
            new Vector3(0.4f,0,0.4f)
        };

        [SerializeField]
        private float m_canHeight = 0f;

        private int m_canIndex = 0;
        private Transform m_parent = null;

        private void Awake()
        {
            // Keeps the can invisible until the scale tween in HeadToScoreRack.
            transform.localScale = Vector3.zero;
        }

        public void BeginCanJourney(int _countNum,Transform _parent, Vector3 _startLS, Vector3 _targetLS,float _delay)
        {
            m_canIndex = _countNum;
            m_parent = _parent;
            transform.localPosition = _startLS;
            StartCoroutine(HeadToScoreRack(_targetLS, _delay));
        }

        private IEnumerator HeadToScoreRack(Vector3 _target, float _delay)
        {
            yield return new WaitForSeconds(_delay);
            transform.DOScale(new Vector3(6, 6, 6), 0.5f).SetEase(Ease.OutBack);
            // Leaves time for the 0.5 s pop to finish before the move starts.
            yield return new WaitForSeconds(0.85f);
            transform.DOLocalMove(_target, 0.75f, false).SetEase(Ease.OutBack);
        }

        public void HeadToPile(float _delay)
        {
            StartCoroutine(HeadToPileDoIt(_delay));
        }

        private IEnumerator HeadToPileDoIt(float _delay)
        {
            yield return new WaitForSeconds(_delay);

            const int c_numPerShelf = 3;

            // Example: index 4 gives slot 1 at (0.4, 0, 0.4) on level 1, so y = m_canHeight, plus
            // an x jitter of up to ±0.1.
            int shelfIdx = m_canIndex % c_numPerShelf;
            int yIdx = m_canIndex / c_numPerShelf;

            // Keeps the world position on reparent, so the local move starts from where the can
            // currently is.
            transform.SetParent(m_parent, true);
            float randomXVal = UnityEngine.Random.Range(-0.1f, 0.1f);
            Vector3 target = m_offsets[shelfIdx];
            target.y = yIdx* m_canHeight;
            target.x += randomXVal;
            transform.DOLocalMove(target, 0.5f, false).SetEase(Ease.InOutSine);
            transform.DOScale(new Vector3(2, 2, 2), 0.5f);
        }
    }
}
