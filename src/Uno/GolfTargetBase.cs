/*
 * Base for board targets: stores and applies a scale, tweens to positions and plays a default
 * destroy animation, while IsThisChildInThisTarget answers false so a plain target never matches a
 * stopped ball.
 */
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    namespace Golf
    {
        public class GolfTargetBase : MonoBehaviour
        {
            protected Vector3 m_targetScale;

            public virtual void SetupTarget(Vector3 _baseScale)
            {
                m_targetScale = _baseScale;
                transform.localScale = m_targetScale;
            }

            public virtual void DeflateTarget()
            {

            }

            public virtual bool IsThisChildInThisTarget(GameObject _child)
            {
                return false;
            }

            public virtual void DestroyTarget()
            {
                Vector3 endPoint = transform.position;
                endPoint.z = endPoint.z - 2;

                Sequence sequence = DOTween.Sequence();
                // The punch lasts 0.25 seconds, then the 0.5-second move 2 units back in z starts
                // at 0.25, and the sequence's OnComplete destroys the object at about 0.75
                // seconds.
                sequence.Insert(0, transform.DOPunchScale(new Vector3(0.25f,0.25f,0.25f),0.25f,1,1));

                sequence.Insert(0.25f, transform.DOMove(endPoint, 0.5f)).OnComplete(()=>
                {
                    Destroy(gameObject);
                });
            }

            public virtual void GoToTarget(Vector3 _position, float _duration, Ease _ease = Ease.InOutSine)
            {
                transform.DOMove(_position, _duration).SetEase(_ease);
            }
        }
    }
}
