/*
 * When a photo ends, plays an animation named from the target's current animationState plus
 * "React" through the required AnimationController.
 */
using DG.Tweening;
using UnityEngine;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    [RequireComponent(typeof(Uno.AnimationController))]
    public class PhotoReactAnimation : PhotoReaction
    {
        [SerializeField] private string[] m_ReactAnimations;
        private PhotoTarget m_photoTarget;
        private Uno.AnimationController m_controller;
        private void Start()
        {
            m_photoTarget = GetComponent<PhotoTarget>();
            m_controller = GetComponent<Uno.AnimationController>();
        }
        /// <summary>
        /// With an animationState of "Idle", the clip played is "IdleReact".
        /// </summary>
        protected override void EndReaction()
        {
            m_controller.PlayAnimation(m_photoTarget.animationState + "React");
        }
    }
}
