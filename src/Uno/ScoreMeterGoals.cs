/*
 * Drives the child ScoreMeterGoal objects as a chain in hierarchy order, where each goal's range
 * starts at the previous goal's score and reaching one goal activates the next.
 */
using UnityEngine;

namespace Uno
{
    public class ScoreMeterGoals : MonoBehaviour
    {
        ScoreMeterGoal[] m_goals = null;

        void Start()
        {
            m_goals = GetComponentsInChildren<ScoreMeterGoal>();

            for (int i = 0; i < m_goals.Length; i++)
            {
                ScoreMeterGoal goal = m_goals[i];
                // Only the first goal starts active; each of the others waits until the one before
                // it is reached.
                goal.state = i == 0 ? ScoreMeterGoal.eState.ACTIVE : ScoreMeterGoal.eState.IDLE;
                m_goals[i] = goal;
            }
        }

        public void UpdateMeter(float score)
        {
            for (int i = 0; i < m_goals.Length; i++)
            {
                if (m_goals[i].state == ScoreMeterGoal.eState.ACTIVE)
                {
                    float scoreStart = i == 0 ? 0.0f : m_goals[i - 1].data.score;
                    float scoreEnd = m_goals[i].data.score;

                    // Normalize the score to the goal.
                    float value = (score - scoreStart) / (scoreEnd - scoreStart);

                    // Update goal meter
                    m_goals[i].UpdateMeter(value);

                    // Check of the goal has been reached.
                    if (score >= m_goals[i].data.score)
                    {
                        m_goals[i].Reached();
                        SignalManager.Instance.EmitSignal("StarEarned");

                        // Activates the next goal, and the loop's own increment then skips it for
                        // this call. With goals at 1000 and 2500 and a score of 1800, the first
                        // goal is reached now. The second fills to (1800 - 1000) / 1500 ≈ 0.53 on
                        // the next call.
                        if (++i < m_goals.Length)
                        {
                            m_goals[i].state = ScoreMeterGoal.eState.ACTIVE;
                        }
                    }
                }
            }
        }
    }
}
