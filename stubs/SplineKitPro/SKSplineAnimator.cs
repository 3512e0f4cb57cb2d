// Stand-in for SplineKitPro's SKSplineAnimator (a spline asset): moves its transform along the SKSpline found on
// SplineGameObject at Speed units/s (or over Duration s), forwards or InReverse, with Once/Loop/PingPong ends,
// optionally facing the direction of travel; tVal is its place (0..1 of the length); Run pauses it; control-point
// commands (SKCmd) are sent by name as points are passed.
using System;
using UnityEngine;

namespace SplineKitPro
{
    public class SKSplineAnimator : MonoBehaviour
    {
        public enum eLoopMode { Once, Loop, PingPong }

        [SerializeField] private GameObject m_SplineGameObject;
        public bool Run = true;
        public bool InReverse;
        public float tVal;
        public float Speed = 1f;
        public float Duration;
        public eLoopMode LoopMode = eLoopMode.Loop;
        public bool OrientToPath;
        [NonSerialized] private SKSpline m_Spline;

        public GameObject SplineGameObject
        {
            get { return m_SplineGameObject; }
            set { m_SplineGameObject = value; m_Spline = null; }
        }

        public SKSpline Spline
        {
            get
            {
                if (m_Spline == null && m_SplineGameObject != null) m_Spline = m_SplineGameObject.GetComponent<SKSpline>();
                return m_Spline;
            }
        }

        public void SetSpline(SKSpline spline)
        {
            m_Spline = spline;
            m_SplineGameObject = spline != null ? spline.gameObject : null;
        }

        private void Update()
        {
            if (!Run) return;
            var spline = Spline;
            if (spline == null) return;
            float len = spline.Length;
            float step = Duration > 0f ? Time.deltaTime / Duration : len > 0f ? Speed * Time.deltaTime / len : 0f;
            float prev = tVal;
            tVal += InReverse ? -step : step;
            bool passedEnd = InReverse ? tVal < 0f : tVal > 1f;
            if (passedEnd)
            {
                switch (LoopMode)
                {
                    case eLoopMode.Once:
                        tVal = InReverse ? 0f : 1f;
                        SendCommands(spline, prev, tVal);
                        Run = false;
                        Place(spline);
                        return;
                    case eLoopMode.Loop:
                        SendCommands(spline, prev, InReverse ? 0f : 1f);
                        prev = InReverse ? 1f : 0f;
                        tVal += InReverse ? 1f : -1f;
                        break;
                    case eLoopMode.PingPong:
                        float end = InReverse ? 0f : 1f;
                        SendCommands(spline, prev, end);
                        tVal = 2f * end - tVal;
                        InReverse = !InReverse;
                        prev = end;
                        break;
                }
                tVal = Mathf.Clamp01(tVal);
            }
            SendCommands(spline, prev, tVal);
            Place(spline);
        }

        private void Place(SKSpline spline)
        {
            transform.position = spline.GetPoint(tVal);
            if (OrientToPath)
            {
                Vector3 dir = spline.GetTangent(tVal) * (InReverse ? -1f : 1f);
                if (dir.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.LookRotation(dir);
            }
        }

        /// <summary>Sends the commands of the control points passed moving from t = a to t = b (a excluded).</summary>
        private void SendCommands(SKSpline spline, float a, float b)
        {
            if (a == b) return;
            int n = spline.Count();
            for (int k = 0; k < n; k++)
            {
                int i = b > a ? k : n - 1 - k;
                float t = spline.GetControlPointT(i);
                bool crossed = b > a ? t > a && t <= b : t < a && t >= b;
                if (!crossed) continue;
                var cp = spline.GetControlPoint(i);
                var holder = cp != null ? cp.GetComponent<SKControlPoint>() : null;
                if (holder == null || holder.Commands == null) continue;
                foreach (var cmd in holder.Commands)
                    if (cmd != null && !string.IsNullOrEmpty(cmd.Command))
                        gameObject.BroadcastMessage(cmd.Command, cmd, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
