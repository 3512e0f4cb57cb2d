/*
 * On collision or trigger entry, damages the other object, this object, or both, through each
 * one's Health component, provided the other object passes the tag filter.
 */
using UnityEngine;

namespace Uno
{
    /// <summary>
    /// applies damage when this thing runs into things
    /// </summary>
    public class DamageOnCollide : MonoBehaviour
    {
        [SerializeField]
        protected int m_Damage;
        [SerializeField]
        protected bool m_DamageSelf;
        [SerializeField]
        protected bool m_DamageOther = true;
        /// <summary>
        /// An empty tag matches every object.
        /// </summary>
        [SerializeField]
        protected string m_ObjectTag;

        private void OnCollisionEnter(Collision col)
        {
            TryDamage(col.gameObject);
        }

        private void OnTriggerEnter(Collider col)
        {
            TryDamage(col.gameObject);
        }

        private void TryDamage(GameObject otherObj)
        {
            // Both branches can run for one contact, so with both flags set a single hit damages
            // both objects by m_Damage.
            if (m_ObjectTag == "" || otherObj.tag == m_ObjectTag)
            {
                if (m_DamageOther)
                {
                    Damage(otherObj);
                }

                if (m_DamageSelf)
                {
                    Damage(gameObject);
                }
            }
        }
        private void Damage(GameObject obj)
        {
            Health health = obj.gameObject.GetComponent<Health>();
            if (health != null)
            {
                // This object is passed as the damage source, even when it is damaging itself.
                health.Damage(m_Damage, gameObject);
            }
        }
    }
}
