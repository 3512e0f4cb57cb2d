/*
 * Moves and rotates an object in a small, smooth, endless drift around its starting local pose. A
 * CurveDriver made in Awake supplies random targets inside m_maxPosition and m_maxRotation. Update
 * blends from the current pose to the next target and asks GetNextSample for a new target each
 * time the blend completes.
 */
using UnityEngine;

namespace Uno.Golf
{
    /// <summary>
    /// Stuff driver
    /// </summary>
    public class GolfDrifter : MonoBehaviour
    {
        [SerializeField]
        Vector3 m_maxPosition = new Vector3(0.2f, 0.2f, 0.2f);
        [SerializeField]
        Vector3 m_maxRotation = new Vector3(10, 10, 10);
        Vector3 m_startMoveTarget = Vector3.zero;
        Quaternion m_startRotTarget = Quaternion.identity;
        Vector3 m_nextMoveTarget = Vector3.zero;
        Quaternion m_nextRotTarget = Quaternion.identity;
        [SerializeField]
        bool m_ignorePosition;
        [SerializeField]
        bool m_ignoreRotation;
        Vector3 m_initialPosition;

        CurveDriver m_curveDriver;
        float m_time;
        float m_lerpTime;
        float m_delta;


        private void Awake()
        {
            m_curveDriver = new CurveDriver();
            m_lerpTime = 0.0f;
            // Position targets are offsets around this starting local position.
            m_initialPosition = transform.localPosition;
            m_startMoveTarget = m_nextMoveTarget = transform.localPosition;
            m_startRotTarget = m_nextRotTarget = transform.localRotation;
            // The blend step per frame, so each leg takes 10 to 100 frames, e.g. 0.05 gives 20
            // frames.
            m_delta = Random.Range(0.01f, 0.1f);
        }

        private void Update()
        {
            // Progress moves by a fixed step per frame, not by elapsed time, so the drift speed
            // depends on the frame rate.
            m_lerpTime +=  m_delta;
            if (m_lerpTime >= 1.0f)
            {
                // GetNextSample resets progress to 0 and starts the new leg from the current pose,
                // so the object doesn't jump between legs.
                GetNextSample();
            }
            if (!m_ignorePosition)
            {
                transform.localPosition = Vector3.Lerp(m_startMoveTarget, m_nextMoveTarget, m_lerpTime);
            }
            if (!m_ignoreRotation)
            {
                transform.localRotation = Quaternion.Lerp(m_startRotTarget, m_nextRotTarget, m_lerpTime);
            }
        }

        /// <summary>
        /// Curve Timing
        /// </summary>
        void GetNextSample()
        {
            // The curve time moves forward by one frame's delta per new sample and wraps at 1,
            // matching CurveDriver's looping keys.
            m_time += Time.deltaTime ;
            m_time %= 1.0f;
            m_lerpTime = 0.0f;
            if (!m_ignorePosition)
            {
                m_startMoveTarget = transform.localPosition;
                // The offset stays within the curve's range times m_maxPosition per axis around
                // the start, e.g. ±0.2 with the defaults at the keys.
                m_nextMoveTarget = m_curveDriver.GetVal(m_maxPosition, m_time) + m_initialPosition;
            }
            if (!m_ignoreRotation)
            {
                m_startRotTarget = transform.localRotation;
                // Rotation targets are taken straight from the curves, with no starting rotation
                // added.
                m_nextRotTarget = m_curveDriver.GetQVal(m_maxRotation, m_time);
            }
        }

        public void MatchTransform(Transform _to)
        {
            // Copies only the local pose; the drift targets and m_initialPosition stay as set in
            // Awake.
            transform.localPosition = _to.localPosition;
            transform.localRotation = _to.localRotation;
        }

    }
}
