/*
 * When the inherited damage check passes, sets each listed component's enabled flag to its
 * configured value, in array order.
 */
using UnityEngine;

namespace Uno {
    public class EnableReaction : DamageReaction {

        [System.Serializable]
        public class ComponentStates {
            public MonoBehaviour component;
            public bool enabled;
        }

        [SerializeField] ComponentStates[] m_states;

        public override void React(GameObject caller) {
            foreach (ComponentStates states in m_states) {
                states.component.enabled = states.enabled;
            }
        }
    }
}
