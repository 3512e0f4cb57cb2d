// Stand-in for SplineKitPro's SKSpline (a spline asset): a Catmull-Rom curve through its child transforms in order
// (or, with no children, through Points given in the spline's local space), open or Closed, measured by arc length
// so GetPoint(t)/GetTangent(t) move at constant speed as t goes 0..1.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SplineKitPro
{
    public class SKSpline : MonoBehaviour
    {
        public bool Closed;
        public Vector3[] Points = new Vector3[0];
        [NonSerialized] private List<Vector3> m_Samples = new List<Vector3>();
        [NonSerialized] private List<float> m_Distances = new List<float>();
        [NonSerialized] private float[] m_PointT = new float[0];
        [NonSerialized] private int m_BuiltFrame = -1;
        private const int StepsPerSegment = 16;

        /// <summary>Number of control points.</summary>
        public int Count() { return transform.childCount > 0 ? transform.childCount : (Points != null ? Points.Length : 0); }

        /// <summary>The i-th control point's transform (a child of the spline); null when the spline uses Points.</summary>
        public Transform GetControlPoint(int index)
        {
            if (index < 0 || index >= transform.childCount) return null;
            return transform.GetChild(index);
        }

        public Vector3 GetControlPointPosition(int index)
        {
            if (transform.childCount > 0) return transform.GetChild(index).position;
            return transform.TransformPoint(Points[index]);
        }

        public float Length { get { Build(); return m_Distances.Count > 0 ? m_Distances[m_Distances.Count - 1] : 0f; } }

        /// <summary>Where control point i lies along the spline (0..1 of its length).</summary>
        public float GetControlPointT(int index) { Build(); return index >= 0 && index < m_PointT.Length ? m_PointT[index] : 0f; }

        /// <summary>World position at a fraction t (0..1) of the spline's length.</summary>
        public Vector3 GetPoint(float t)
        {
            Build();
            int n = m_Samples.Count;
            if (n == 0) return transform.position;
            float len = m_Distances[n - 1];
            if (len <= 0f || t <= 0f) return m_Samples[0];
            if (t >= 1f) return m_Samples[n - 1];
            float d = t * len;
            int i = m_Distances.BinarySearch(d);
            if (i >= 0) return m_Samples[i];
            i = ~i;
            float seg = m_Distances[i] - m_Distances[i - 1];
            return Vector3.LerpUnclamped(m_Samples[i - 1], m_Samples[i], seg > 0f ? (d - m_Distances[i - 1]) / seg : 0f);
        }

        /// <summary>Unit direction of travel at t.</summary>
        public Vector3 GetTangent(float t)
        {
            float len = Length;
            float h = len > 0f ? Math.Min(0.01f, 0.05f / len) : 0.01f;
            Vector3 a = GetPoint(Mathf.Clamp01(t - h)), b = GetPoint(Mathf.Clamp01(t + h));
            Vector3 d = b - a;
            return d.sqrMagnitude > 1e-12f ? d.normalized : Vector3.forward;
        }

        private void Build()
        {
            if (m_BuiltFrame == Time.frameCount && m_Samples.Count > 0) return;
            m_BuiltFrame = Time.frameCount;
            m_Samples.Clear(); m_Distances.Clear();
            int count = Count();
            var pts = new Vector3[count];
            for (int i = 0; i < count; i++) pts[i] = GetControlPointPosition(i);
            m_PointT = new float[count];
            if (count == 0) return;
            m_Samples.Add(pts[0]); m_Distances.Add(0f);
            var pointDist = new float[count];
            int segments = Closed && count > 2 ? count : count - 1;
            for (int s = 0; s < segments; s++)
            {
                Vector3 p0 = At(pts, s - 1), p1 = At(pts, s), p2 = At(pts, s + 1), p3 = At(pts, s + 2);
                for (int k = 1; k <= StepsPerSegment; k++)
                {
                    float u = (float)k / StepsPerSegment, u2 = u * u, u3 = u2 * u;
                    Vector3 p = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
                    m_Distances.Add(m_Distances[m_Distances.Count - 1] + (p - m_Samples[m_Samples.Count - 1]).magnitude);
                    m_Samples.Add(p);
                }
                if (s + 1 < count) pointDist[s + 1] = m_Distances[m_Distances.Count - 1];
            }
            float total = m_Distances[m_Distances.Count - 1];
            for (int i = 0; i < count; i++) m_PointT[i] = total > 0f ? pointDist[i] / total : 0f;

            Vector3 At(Vector3[] a, int i)
            {
                if (Closed && count > 2) return a[((i % count) + count) % count];
                return a[Mathf.Clamp(i, 0, count - 1)];
            }
        }
    }

    /// <summary>A command carried by a control point, sent by name to an SKSplineAnimator's object (and its children)
    /// when the animator passes that point; the SKCmd itself is the message's argument.</summary>
    [Serializable]
    public class SKCmd
    {
        public string Command;
        public string AuxStrValue;
        public float AuxFloatValue;
        public int AuxIntValue;
    }

    /// <summary>Optional component on a control point (a spline child) holding the commands sent when it is passed.</summary>
    public class SKControlPoint : MonoBehaviour
    {
        public List<SKCmd> Commands = new List<SKCmd>();
    }
}
