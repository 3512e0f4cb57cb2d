/*
 * Moves this reticle toward the point where a ray from m_source through m_destination hits
 * m_targetMask, or toward an assisted target. Every m_assistTime seconds, and on every frame while
 * no target is held, an overlap sphere around m_destination collects ACTIVE Entities within
 * m_assistAngleMax of the aim line. The one with the smallest angle becomes m_target. UpdateTarget
 * then eases toward that target, or toward the surface hit when there is no target. m_target and
 * m_assistTimer are the only state shared between the search and the movement.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno.Chopper
{
    public class Reticle : MonoBehaviour
    {
        /// <summary>
        /// A snapshot taken when the search runs. The position is a copied Vector3, so it does not
        /// follow the entity between searches.
        /// </summary>
        public class Target
        {
            public Vector3 position;
            public float distance;
            public float angle;
        }

        [SerializeField, Range(0f, 10f)]
        private float m_offset = 0.5f;
        [SerializeField, Range(0f, 10f)]
        private float m_assistTime = 0.5f;
        [SerializeField, Range(0f, 20f)]
        private float m_assistRadiusMin = 2.5f;
        [SerializeField, Range(0f, 20f)]
        private float m_assistRadiusMax = 6.5f;
        [SerializeField, Range(0f, 90f)]
        private float m_assistAngleMax = 45f;
        [SerializeField]
        private Transform m_source;
        [SerializeField]
        private Transform m_destination;
        [SerializeField]
        private LayerMask m_targetMask;
        [SerializeField]
        private LayerMask m_targetAssistMask;

        /// <summary>
        /// Counts down by deltaTime and is reset to m_assistTime each time the search runs.
        /// </summary>
        private float m_assistTimer;
        private Target m_target;

        private void Awake()
        {
            m_target = null;
        }

        void Update()
        {
            m_assistTimer -= Time.deltaTime;
            // While m_target is null the search repeats on every frame, whatever the timer says.
            if (m_assistTimer <= 0f || m_target == null)
            {
                m_assistTimer = m_assistTime;
                UpdateTargetAssist();
            }
            UpdateTarget();
        }

        private void UpdateTarget()
        {
            //locate the destination's position and the direction to it
            Vector3 position = m_destination.position;
            // The ray reaches 30 units along this direction. If it hits nothing on m_targetMask,
            // the reticle stays put even when an assist target exists. A hit point is pushed
            // m_offset out along the surface normal. The Lerp factor of 6*deltaTime, about 0.1 at
            // 60 fps, closes a tenth of the remaining gap each frame, and the assist pull uses
            // 4*deltaTime.
            Vector3 direction = position - m_source.position;

            //send thr raycast and check if it has hit something
            if (Physics.Raycast(m_source.position, direction.normalized, out RaycastHit hit, 30f, m_targetMask))
            {
                //get the new target position
                Vector3 end = hit.point + hit.normal * m_offset;

                //check if auto target is enabled
                if (m_target != null)
                {
                    //process the position lerp 
                    transform.position = Vector3.Lerp(transform.position, m_target.position, 4f * Time.deltaTime);
                }
                //auto target is disabled, update the reticle pos
                else
                {
                    //move and update the reticle
                    transform.position = Vector3.Lerp(transform.position, end, 6f * Time.deltaTime);
                }
            }
        }

        private void UpdateTargetAssist()
        {
            // Cleared first, so a search that finds nothing leaves no target behind.
            m_target = null;

            //Search for colliders
            Collider[] colliders = Physics.OverlapSphere(m_destination.position, m_assistRadiusMax, m_targetAssistMask);
            // The sphere is centred on the aim point, m_destination, not on the source.
            if (colliders.Length != 0)
            {
                m_target = GetOptimalTarget(colliders);
            }
        }

        private Target GetOptimalTarget(Collider[] colliders)
        {
            Target target = null;
            List<Target> targets = new List<Target>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                Entity entity = colliders[i].gameObject.GetComponent<Entity>();
                if (entity != null && entity.state == Entity.eState.ACTIVE)
                {
                    // Candidates within m_assistAngleMax of the aim line, by angle and distance
                    // from the aim point.
                    Vector3 position = entity.transform.position;
                    // Both directions are measured from the source. With the default 45, a
                    // candidate more than 45 degrees off the aim line is dropped.
                    float angle = Vector3.Angle(m_destination.position - m_source.position, position - m_source.position);
                    if (angle <= m_assistAngleMax)
                    {
                        targets.Add(new Target { position = position, distance = Vector3.Distance(position, m_destination.position), angle = angle });
                    }
                }
            }
            if (targets.Count > 0)
            {
                // The smallest angle comes first. Candidates with equal angles have no fixed
                // order, because List.Sort is not stable.
                targets.Sort((Target s1, Target s2) => s1.angle.CompareTo(s2.angle));
                target = targets[0];

                for (int i = 0; i < targets.Count; ++i)
                {
                    // Visible only in the editor for m_assistTime seconds. The red line marks the
                    // chosen target.
                    Color color = (i == 0) ? Color.red : Color.white;
                    Debug.DrawLine(m_source.position, targets[i].position, color, m_assistTime);
                }

            }
            return target;
        }

    }
}
