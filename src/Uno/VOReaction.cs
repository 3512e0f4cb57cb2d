/*
 * Plays a named sound through AudioManager.Instance on the chosen channel and priority on every
 * damage reaction. It passes its probability (default 100) and delay along unchanged.
 */
using UnityEngine;


namespace Uno
{
    [RequireComponent(typeof(Rigidbody))]
    public class VOReaction : DamageReaction
    {
        [SerializeField] protected string m_name;
        [SerializeField] protected float m_probability = 100;
        [SerializeField] protected AudioManager.eChannel m_channel;
        [SerializeField] protected AudioManager.ePriority m_priority;
        [SerializeField] protected float m_delay;

        public override void React(GameObject caller)
        {
            AudioManager.Instance.PlaySoundChannel(m_name, m_channel, m_priority, m_probability, m_delay);
        }
    }
}
