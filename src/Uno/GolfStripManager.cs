/*
 * On kMoveCourseToBall, slides the course opposite the ball's world position over 0.75 seconds and
 * moves the tee to the ball.
 */
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    namespace Golf
    {
        public class GolfStripManager : MonoBehaviour
        {
            [SerializeField] private float m_StartOffset = 1;
            [SerializeField] private TeeManager m_tee;

            private void Awake()
            {
                GolfSignal.Instance.SubscribeToSignal<Vector3>(GolfSignal.kMoveCourseToBall, OnMoveCourseToBall);
            }

            private void OnDestroy()
            {
                GolfSignal.Instance.UnsubscribeToSignal<Vector3>(GolfSignal.kMoveCourseToBall, OnMoveCourseToBall);
            }

            private void OnMoveCourseToBall(Vector3 _ballWSPosition)
            {
                // Negating x and z brings the ball's spot back toward the origin, with
                // m_StartOffset added in z and y set to 0: a ball at (3, 1, 10) with offset 1
                // gives (-3, 0, -9).
                Vector3 targetPosition = new Vector3(-_ballWSPosition.x, 0, -_ballWSPosition.z + m_StartOffset);
                transform.DOMove(targetPosition, 0.75f, false).SetEase(Ease.InOutSine);

                m_tee.MoveToPosition(_ballWSPosition);
            }
        }
    }
}
