/*
 * When a photo ends, punches the target's position, rotation and scale by the given offsets over
 * m_duration.
 */
using UnityEngine;
using DG.Tweening;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    public class PhotoReactPunch : PhotoReaction
    {
        [SerializeField] private float m_duration;
        [SerializeField] private Vector3 m_positionOffset;
        [SerializeField] private Vector3 m_rotationOffset;
        [SerializeField] private Vector3 m_scaleOffset;
        protected override void EndReaction()
        {
            // Completing the tweens tagged with this component first snaps an earlier punch to its
            // end, so a new shot does not stack on a running one.
            DOTween.Complete(this);
            transform.DOPunchPosition(m_positionOffset, m_duration).SetId(this);
            transform.DOPunchRotation(m_rotationOffset, m_duration).SetId(this);
            transform.DOPunchScale(m_scaleOffset, m_duration).SetId(this);
        }

    }
}
