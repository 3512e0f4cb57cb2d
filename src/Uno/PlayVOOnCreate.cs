/*
 * On Start, passes the configured name, channel, priority, probability (default 100) and delay to
 * AudioManager.PlaySoundChannel, which decides whether and when the voice line plays.
 */
using UnityEngine;
using Uno;

namespace Uno
{
    public class PlayVOOnCreate : MonoBehaviour
    {
        [SerializeField] protected string m_name;
        [SerializeField] protected float m_probability = 100;
        [SerializeField] protected AudioManager.eChannel m_channel;
        [SerializeField] protected AudioManager.ePriority m_priority;
        [SerializeField] protected float m_delay;

        private void Start()
        {
            AudioManager.Instance.PlaySoundChannel(m_name, m_channel, m_priority, m_probability, m_delay);
        }
    }
}
