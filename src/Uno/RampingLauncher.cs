/*
 * Launcher whose cooldown shortens step by step through RampUp, with a curve shaping each step,
 * and returns to the starting cooldown on the Penalty signal.
 */
using UnityEngine;

namespace Uno {
    public class RampingLauncher : Launcher {
        [Header("Ramping")]
        [SerializeField] int m_upgradeCount = 1;
        [SerializeField] float m_minCooldown;
        [SerializeField] AnimationCurve m_rampingCurve;

        float m_baseCooldown;
        int m_currentLevel;

        /// <summary>
        /// e.g. upgrade count 4, base cooldown 1, minimum 0.2 and a linear curve: level 1 gives
        /// Lerp(1, 0.2, 0.25) = 0.8, and level 4 reaches 0.2.
        /// </summary>
        public bool atMax => m_currentLevel >= m_upgradeCount;

        public void RampUp() {
            if (atMax) return;
            ++m_currentLevel;
            // The curve maps the level's share of the upgrades onto the way from the base to the minimum cooldown.
            m_cooldown = Mathf.Lerp(m_baseCooldown, m_minCooldown, m_rampingCurve.Evaluate((float)m_currentLevel / m_upgradeCount));
        }

        protected override System.Collections.IEnumerator Start() {
            yield return base.Start();
            SignalManager.Instance.SubscribeToSignal("Penalty", OnPenalty);
            // The base is read only after base.Start finishes, so Penalty restores the cooldown as
            // it stood once the base setup had run.
            m_baseCooldown = m_cooldown;
        }

        void OnDestroy() {
            SignalManager.Instance.UnsubscribeToSignal("Penalty", OnPenalty);
        }

        void OnPenalty() {
            // Penalty drops all levels at once, so ramping starts again from the first step.
            m_currentLevel = 0;
            m_cooldown = m_baseCooldown;
        }
    }
}
