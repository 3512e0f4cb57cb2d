/*
 * On damage, pauses the DOTween tweens that target this transform, waits m_waitTime seconds and
 * resumes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


namespace Uno
{
    public class TweenReaction : DamageReaction
    {
        [SerializeField] private float m_waitTime;
        private SplineKitPro.SKSplineAnimator m_animator;


        public override void React(GameObject caller)
        {
            StartCoroutine(cReactSequence());
        }


        private IEnumerator cReactSequence()
        {
            // DOPause and DOPlay act on every tween whose target is this transform, whichever
            // component created it.
            transform.DOPause();
            yield return new WaitForSeconds(m_waitTime);
            transform.DOPlay();
        }
    }
}
