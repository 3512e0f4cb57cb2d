/*
 * Drives a flag's animator between an enemy flag and a free flag. Start forces the animation for
 * the configured type. Later Switch calls set the type's trigger and then "FlagDown" only when the
 * type actually changes.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Flag : MonoBehaviour
    {
        [SerializeField] private Animator m_animator;
        [SerializeField] private eType m_type;

        public enum eType
        {
            ENEMY,
            FREE
        }

        private void Awake()
        {
            if (m_animator == null)
            {
                m_animator = GetComponent<Animator>();
            }
        }

        private void Start()
        {
            Switch(m_type, true);
        }

        public void Switch(eType type, bool force=false)
        {
            if(type != m_type || force)
            {
                // These trigger names must exist as parameters on the Animator controller.
                string trigger = type == eType.ENEMY ? "EnemyFlag" : "FreeFlag";
                m_animator.SetTrigger(trigger);
                m_animator.SetTrigger("FlagDown");
            }
            m_type = type;
        }
    }
}
