/*
 * Holds a spline animator still until the StartGame signal, then enables it after m_delay seconds.
 */
using UnityEngine;
using Uno;

namespace PrivateEye
{
    [RequireComponent(typeof(SplineKitPro.SKSplineAnimator))]
    public class StartSplineAnimatorDelayed : MonoBehaviour
    {
        [SerializeField]
        private float m_delay;

        private SplineKitPro.SKSplineAnimator m_animator;

        private void Start()
        {
            m_animator = GetComponent<SplineKitPro.SKSplineAnimator>();
            // The animator is disabled here so the path doesn't run before the game starts;
            // RequireComponent makes sure the lookup finds one.
            m_animator.enabled = false;
            SignalManager.Instance.SubscribeToSignal("StartGame", this.OnGameStart);
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", this.OnGameStart);
        }

        private void OnGameStart()
        {
            // Invoke finds StartAnimator by name, so renaming that method breaks the delayed
            // start.
            Invoke("StartAnimator", m_delay);
        }

        private void StartAnimator()
        {
            m_animator.enabled = true;
        }
    }
}
