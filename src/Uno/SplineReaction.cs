/*
 * On damage, disables the SKSplineAnimator on this object. If m_waitTime is positive it re-enables
 * the animator after that delay; otherwise the animator stays disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SplineKitPro;


namespace Uno
{
    public class SplineReaction : DamageReaction
    {
        [SerializeField] private float m_waitTime;
        private SKSplineAnimator m_animator;


        private void Awake()
        {
            m_animator = GetComponent<SKSplineAnimator>();
        }


        public override void React(GameObject caller)
        {
            // Each hit starts its own coroutine, so an earlier hit's timer can re-enable the
            // animator while a later hit is still waiting.
            StartCoroutine(cReactSequence());
        }


        private IEnumerator cReactSequence()
        {
            m_animator.enabled = false;

            if (m_waitTime > 0)
            {
                yield return new WaitForSeconds(m_waitTime);

                m_animator.enabled = true;
            }
        }
    }
}
