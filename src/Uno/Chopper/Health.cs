/*
 * Hit points for an object tree. Damage lowers a runtime value copied from m_health in Awake. At
 * zero or below, every active, not-yet-destroyed Object component on this object and its children
 * receives DeathEvent.
 */
using UnityEngine;

namespace Uno.Chopper
{
    public class Health : MonoBehaviour
    {
        [SerializeField, Range(0.0f, 200.0f)] private float m_health = 100.0f;
        private float health { get; set; }
        private void Awake()
        {
            health = m_health;
        }

        public void DamageTaken(float damage)
        {
            health -= damage;

            if (health <= 0)
            {
                Object[] objects = GetComponentsInChildren<Object>();

                for (int i = 0; i < objects.Length; i++)
                {

                    // DeathEvent sets DESTROYED, so with 100 health, hits of 60, 60 and 60 trigger
                    // death once, at -20, and the third hit calls nothing.
                    if (objects[i].state != Object.eState.DESTROYED)
                    {
                        objects[i].DeathEvent();
                    }
                }
            }
        }
    }
}
