using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace Uno
{
    public class ProjectileArc : MonoBehaviour
    {
        [SerializeField] protected Launcher m_Launcher;
        [SerializeField] protected LineRenderer m_LineRenderer;
        [SerializeField] protected Transform m_HitReticle;
        [SerializeField] protected int m_SegmentCount;
        [SerializeField] protected int m_SegmentScale;
        [SerializeField] protected LayerMask m_HitMask;
        [SerializeField] protected Transform m_LaserOrigin;

        private void OnEnable()
        {
            m_LineRenderer.positionCount = m_SegmentCount;
        }

        private IEnumerator Start()
        {
            m_LineRenderer.enabled = false;
            m_HitReticle.gameObject.SetActive(false);
            // The arc and reticle stay hidden for the first frame so stale positions are not drawn
            // before LateUpdate runs.
            yield return null;
            m_LineRenderer.enabled = true;
            m_HitReticle.gameObject.SetActive(true);
            // The reticle is unparented so it sits in world space at the impact point, which is
            // why OnDestroy must destroy it separately.
            m_HitReticle.parent = null;
        }

        private void OnDestroy()
        {
            if (m_HitReticle != null)
            {
                Destroy(m_HitReticle.gameObject);
            }
        }

        private void LateUpdate()
        {
            // set up start and velocity
            Vector3 velocity = m_Launcher.InitialVelocity;
            // The arc starts at the laser origin but uses the launcher's launch velocity.
            Vector3 start = m_LaserOrigin.transform.position;

            // record first trajectory point
            m_LineRenderer.SetPosition(0, start);

            // shoot the ray
            for (int i = 1; i < m_SegmentCount; i++)
            {
                // add some delta to the current velocity, and record the new equation
                float t = m_SegmentScale * Time.fixedDeltaTime;
                velocity = velocity + Physics.gravity * t; // gravity * dt = delta velocity
                Vector3 end = start + velocity * t; // velocity * dt = delta position

                // shoot ray, and record it if we hit something. set the rest of the points to the hit
                if (Physics.Linecast(start, end, out RaycastHit hit, m_HitMask))
                {
                    // All remaining points collapse onto the hit point, since the position count
                    // stays fixed.
                    for (var j = i; j < m_SegmentCount; ++j)
                    {
                        m_LineRenderer.SetPosition(j, hit.point);
                    }
                    // Start becomes the hit point so the reticle lands there. Without a hit, it
                    // ends at the last arc point.
                    start = hit.point;
                    break;
                }
                else
                {
                    // if no hit, record, and set start for the next iteration
                    m_LineRenderer.SetPosition(i, end);
                }
                start = end;
            }

            // set the transform of the hit reticle to the obtained point
            m_HitReticle.transform.position = start;
        }
    }
}
