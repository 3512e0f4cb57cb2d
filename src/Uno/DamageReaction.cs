/*
 * Base for components that respond to damage on an assigned Health. While enabled it listens to
 * OnDamaged, compares the Health's current HP with a target using the configured comparison, and
 * calls React with the damaging object when the comparison passes. Subclasses override React; the
 * base version does nothing.
 */
using UnityEngine;

namespace Uno {
    public abstract class DamageReaction : MonoBehaviour {

        public enum eComparison { GreaterThan, LessThan, EqualTo, Any }

        [SerializeField] protected Health m_origin;
        [SerializeField] eComparison m_HPComparison;
        [SerializeField] int m_HPTarget;


        /// <summary>
        /// m_origin must be assigned in the Inspector, because it is used here without a lookup.
        /// </summary>
        void OnEnable() {
            m_origin.OnDamaged += TryReact;
        }

        void OnDisable() {
            m_origin.OnDamaged -= TryReact;
        }

        void TryReact(GameObject caller) {
            if (Compare(m_origin.HP, m_HPTarget, m_HPComparison)) {
                React(caller);
            }
        }

        bool Compare(int valueA, int valueB, eComparison comparison) {
            if (comparison == eComparison.GreaterThan) {
                return valueA > valueB;
            }
            else if (comparison == eComparison.LessThan) {
                return valueA < valueB;
            }
            else if (comparison == eComparison.EqualTo) {
                return valueA == valueB;
            }
            else {
                // Any ends up here and always passes, so the reaction fires on every damage event.
                return true;
            }
        }

        public virtual void React(GameObject caller) { }
    }
}
