/*
 * Plays DOTween punch effects on position, rotation and scale when damaged, each only if its
 * strength vector is non-zero.
 */
using UnityEngine;
using DG.Tweening;


namespace Uno
{
    public class PunchReaction : DamageReaction
    {
        [SerializeField] private float m_duration;

        [SerializeField] private Vector3 m_punchPosStrength;
        [SerializeField] private Vector3 m_punchRotStrength;
        [SerializeField] private Vector3 m_punchScaleStrength;


        public override void React(GameObject caller)
        {
            // Every punch is tagged with this component as its id, so this finishes any running
            // punch before a new one starts. Without it, repeated hits would stack offsets.
            DOTween.Complete(this);
            if (m_punchPosStrength.sqrMagnitude != 0)
            {
                transform.DOPunchPosition(m_punchPosStrength, m_duration).SetId(this);
            }
            if (m_punchRotStrength.sqrMagnitude != 0)
            {
                transform.DOPunchRotation(m_punchRotStrength, m_duration).SetId(this);
            }
            if (m_punchScaleStrength.sqrMagnitude != 0)
            {
                transform.DOPunchScale(m_punchScaleStrength, m_duration).SetId(this);
            }
        }
    }
}
