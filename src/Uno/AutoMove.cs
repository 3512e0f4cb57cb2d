/*
 * Steps an object through a looping list of local offsets from its starting position, tweening to
 * each one with DOTween and pausing there. Start snaps it to the first offset, waits the start
 * delay, then runs cMove, which advances the index with wraparound.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

namespace Uno
{
    public class AutoMove : MonoBehaviour
    {
        [SerializeField]
        private Vector3[] m_offsets;
        [SerializeField]
        private float m_moveDuration;
        [SerializeField]
        private float m_waitDuration;
        [SerializeField]
        private float m_startDelay;

        private Vector3 m_basePosition;
        /// <summary>
        /// Index into m_offsets. Element 0 is applied at once in Start, so the first tween goes to
        /// element 1.
        /// </summary>
        private int m_offsetIndex = 0;
        private bool m_active = true;

        private IEnumerator Start()
        {
            m_basePosition = transform.localPosition;
            transform.localPosition = m_basePosition + m_offsets[m_offsetIndex];

            // waiting to start - this is useful if movement synching is desired
            yield return new WaitForSeconds(m_startDelay);

            StartCoroutine(cMove());
        }

        private IEnumerator cMove()
        {
            // Runs while m_active stays true. With three offsets the index goes 1, 2, 0, 1 and so
            // on, and each wait begins only after the tween completes.
            while (m_active)
            {
                // update offset
                m_offsetIndex = (m_offsetIndex + 1) % m_offsets.Length;
                // move to position
                yield return transform.DOLocalMove(m_basePosition + m_offsets[m_offsetIndex], m_moveDuration).WaitForCompletion();
                // waiting in position
                yield return new WaitForSeconds(m_waitDuration);
            }
        }
    }
}
