/*
 * Draws a laser as a line of m_SegmentCount points starting at m_LaserOrigin and stepping along
 * this object's forward axis. At the first step that crosses a collider in m_HitMask, every
 * remaining point is placed on the hit, so the line ends there. Start hides the line, and Active
 * shows or hides it.
 */
using UnityEngine;

namespace CustomLorvavioScript
{
    public class LaserPointer : MonoBehaviour
    {
        /// <summary>
        /// Copy of the inspector segment count, taken in Start.
        /// </summary>
        protected int valueSegmentCount;

        [SerializeField] protected LineRenderer m_LineRenderer;
        [SerializeField] protected int m_SegmentCount;
        [SerializeField] protected int m_SegmentScale;
        [SerializeField] protected LayerMask m_HitMask;
        [SerializeField] protected Transform m_LaserOrigin;

        private void OnEnable()
        {
            // The point count must match m_SegmentCount before LateUpdate writes indices up to
            // m_SegmentCount-1.
            m_LineRenderer.positionCount = m_SegmentCount;
        }

        public void Active(bool value)
        {
            m_LineRenderer.enabled = value;
        }

        private void Start()
        {
            valueSegmentCount = m_SegmentCount;
            this.Active(false);
        }

        private void LateUpdate()
        {
            var segment = m_LaserOrigin.transform.position;
            m_LineRenderer.SetPosition(0, segment);

            for (var i = 1; i < m_SegmentCount; i++)
            {
                // Step length is m_SegmentScale times the fixed timestep. For example, a scale of
                // 10 with a 0.02 s step gives 0.2 units, so 20 points reach 3.8 units.
                var stepLength = m_SegmentScale * Time.fixedDeltaTime;
                var next = segment + transform.forward * stepLength;

                if (Physics.Linecast(segment, next, out var hit, m_HitMask))
                {
                    // Collapses this point and all later ones onto the hit point so no part of the
                    // line passes through the obstacle.
                    for (var j = i; j < m_SegmentCount; j++)
                        m_LineRenderer.SetPosition(j, hit.point);

                    segment = hit.point;
                    break;
                }

                m_LineRenderer.SetPosition(i, next);
                segment = next;
            }
        }
    }
}
