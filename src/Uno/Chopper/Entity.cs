/*
 * Switches chosen groups of components on and off by distance to a target, checked twice a second
 * rather than every frame. An entity becomes ACTIVE and enables its listed components when within
 * m_activateDistance. It returns to INACTIVE and disables them only beyond the larger
 * m_shutdownDistance. Subclasses read state to decide whether to act.
 */
using UnityEngine;

namespace Uno.Chopper
{
    // base game object class that has funtionality to activate/deactivate components by distance to a target
    public class Entity : Object
    {
        public enum eComponent
        {
            NONE,
            RIGIDBODY,
            COLLISON,
            RENDERER
        }

        [SerializeField] protected Transform m_target;
        [SerializeField, Range(0.0f, 100.0f)] protected float m_activateDistance = 40.0f;
        [SerializeField, Range(0.0f, 100.0f)] protected float m_shutdownDistance = 60.0f;
        [SerializeField, Tooltip("Components to enable/disable")] protected eComponent[] m_components;

        private float m_distance;

        protected override void Start()
        {
            base.Start();
            // UpdateState is invoked by name, so renaming that method silently stops the distance
            // checks.
            InvokeRepeating("UpdateState", 0.0f, 0.5f);

            // Without a target the entity measures from itself, so it stays ACTIVE.
            if (m_target == null)
            {
                m_target = transform;
            }
        }

        /// <summary>
        /// The gap between the two distances gives hysteresis. With 40 and 60, an inactive entity
        /// at 50 units stays inactive and an active one stays active, so the state does not flicker
        /// at a single boundary. DESTROYED has no case, so a dead entity stops toggling.
        /// </summary>
        protected virtual void UpdateState()
        {
            switch (state)
            {

                case eState.INACTIVE:
                    m_distance = GetDistanceToTarget();
                    if (m_distance <= m_activateDistance)
                    {
                        state = eState.ACTIVE;

                        for (int i = 0; i < m_components.Length; i++)
                        {
                            SetComponentState(m_components[i], true);
                        }
                    }
                    break;
                case eState.ACTIVE:
                    m_distance = GetDistanceToTarget();
                    if (m_distance > m_shutdownDistance)
                    {
                        state = eState.INACTIVE;

                        for (int i = 0; i < m_components.Length; i++)
                        {
                            SetComponentState(m_components[i], false);
                        }
                    }
                    break;
            }
        }

        public override void DeathEvent()
        {
            base.DeathEvent();
        }

        protected float GetDistanceToTarget()
        {
            Vector3 distance = (transform.position - m_target.position);
            return distance.magnitude;
        }

        /// <summary>
        /// Acts on this object and every child. RIGIDBODY toggles only collision detection and
        /// leaves simulation running, RENDERER touches MeshRenderers only, and NONE does nothing.
        /// </summary>
        protected void SetComponentState(eComponent component, bool enabled)
        {
            switch (component)
            {
                case eComponent.RIGIDBODY:
                    foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>())
                {
                    rb.detectCollisions = enabled;
                }
                break;
                case eComponent.COLLISON:
                    foreach (Collider collider in GetComponentsInChildren<Collider>())
                {
                    collider.enabled = enabled;
                }
                break;
                case eComponent.RENDERER:
                    foreach (MeshRenderer renderer in GetComponentsInChildren<MeshRenderer>())
                {
                    renderer.enabled = enabled;
                }
                break;
            }
        }
    }
}
