/*
 * Caches the first spline animator and Animator found on this object or its children when the
 * object wakes.
 */
using UnityEngine;
using SplineKitPro;

namespace TargetShooting
{
    public class FlyingPushPopController : MonoBehaviour
    {
        private SKSplineAnimator m_splineAnimator;
        private Animator m_animator;

        private void Awake()
        {
            m_splineAnimator = GetComponentInChildren<SKSplineAnimator>();
            m_animator = GetComponentInChildren<Animator>();

        }

        private void Update()
        {

        }

    }
}
