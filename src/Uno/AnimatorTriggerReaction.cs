/*
 * Sets a named trigger on the first Animator on this object or its children each time the
 * inherited damage check passes.
 */
using UnityEngine;

namespace Uno {
    [RequireComponent(typeof(Rigidbody))]
    public class AnimatorTriggerReaction : DamageReaction {
        public enum eType { Float, Int, Bool, Trigger }

        [SerializeField] public string m_triggerName;

        Animator m_animator;
        int m_id;

        void Awake() {
            m_animator = GetComponentInChildren<Animator>();
        }

        public override void React(GameObject caller) {
            m_animator.SetTrigger(m_triggerName);
        }
    }
}
