/*
 * Plays a named animation through the first child AnimationController whenever the inherited
 * damage check passes.
 */
using UnityEngine;

namespace Uno {
    [RequireComponent(typeof(Rigidbody))]
    public class AnimationReaction : DamageReaction {
        [SerializeField] public string m_animation;

        AnimationController m_animController;

        void Awake() {
            // The controller is looked up once in Awake and reused for every reaction.
            m_animController = GetComponentInChildren<AnimationController>();
        }

        public override void React(GameObject caller) {
            m_animController.PlayAnimation(m_animation);
        }

    }
}
