/*
 * Stops the spline animator above the target while the photo is being judged and turns it back on
 * when the photo ends.
 */
using DG.Tweening;
using SplineKitPro;
using UnityEngine;
using Uno;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    public class PhotoReactSpline : PhotoReaction
    {
        private SKSplineAnimator m_animator;


        private void Start()
        {
            // Found on this object or one of its parents.
            m_animator = GetComponentInParent<SKSplineAnimator>();
        }

        protected override void StartReaction()
        {
            m_animator.enabled = false;
        }
        protected override void EndReaction()
        {
            m_animator.enabled = true;
        }
    }
}
