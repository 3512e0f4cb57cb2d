/*
 * Plays DOTween shake effects on position, rotation and scale when damaged, each only if its
 * strength vector is non-zero.
 */
using UnityEngine;
using DG.Tweening;


namespace Uno
{
    public class ShakeReaction : DamageReaction
    {
        [SerializeField] private float m_duration;

        [SerializeField] private Vector3 m_shakePosStrength;
        [SerializeField] private Vector3 m_shakeRotStrength;
        [SerializeField] private Vector3 m_shakeScaleStrength;


        public override void React(GameObject caller)
        {
            // The shakes are tagged with this component as their id, so this completes any running
            // shake first and the transform returns to rest before a new shake starts.
            DOTween.Complete(this);
            if (m_shakePosStrength.sqrMagnitude != 0)
            {
                transform.DOShakePosition(m_duration, m_shakePosStrength).SetId(this);
            }
            if (m_shakeRotStrength.sqrMagnitude != 0)
            {
                transform.DOShakeRotation(m_duration, m_shakeRotStrength).SetId(this);
            }
            if (m_shakeScaleStrength.sqrMagnitude != 0)
            {
                transform.DOShakeScale(m_duration, m_shakeScaleStrength).SetId(this);
            }
        }
    }
}
