/*
 * When a photo ends, shakes the target's position, rotation and scale with separate strengths over
 * m_duration. A shake runs only for a strength vector that is not zero.
 */
using UnityEngine;
using DG.Tweening;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    public class PhotoReactShake : PhotoReaction
    {
        [SerializeField] private float m_duration;
        [SerializeField] private Vector3 m_shakePosStrength;
        [SerializeField] private Vector3 m_shakeRotStrength;
        [SerializeField] private Vector3 m_shakeScaleStrength;
        protected override void EndReaction()
        {
            // Completing the tweens tagged with this component ends a shake that is still running
            // before new ones start, so they do not pile up.
            DOTween.Complete(this);
            //  Must check for zero vector, since setting strength to zero vector is still not 0
            if(m_shakePosStrength.sqrMagnitude != 0)
            {
                transform.DOShakePosition(m_duration, m_shakePosStrength).SetId(this);
            }
            if(m_shakeRotStrength.sqrMagnitude != 0)
            {
                transform.DOShakeRotation(m_duration, m_shakeRotStrength).SetId(this);
            }
            if(m_shakeScaleStrength.sqrMagnitude != 0)
            {
                transform.DOShakeScale(m_duration, m_shakeScaleStrength).SetId(this);
            }
        }
    }
}
