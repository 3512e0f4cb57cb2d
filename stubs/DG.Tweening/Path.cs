// Stand-in for DOTween's path data (DG.Tweening.Plugins.Core.PathCore, a tween library): a Linear or Catmull-Rom
// curve from the start position through the waypoints, sampled by arc length so points come at constant speed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public PathType type;
        public int subdivisionsXSegment;
        public Vector3[] wps;
        public float length;
        public Color? gizmoColor;
        private Vector3[] m_Samples;
        private float[] m_Distances;

        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment, Color? gizmoColor = null)
        {
            this.type = type;
            this.subdivisionsXSegment = Math.Max(1, subdivisionsXSegment);
            this.gizmoColor = gizmoColor;
            wps = waypoints != null ? (Vector3[])waypoints.Clone() : new Vector3[0];
        }

        internal Vector3 Start => m_Samples != null && m_Samples.Length > 0 ? m_Samples[0] : Vector3.zero;
        internal Vector3 End => m_Samples != null && m_Samples.Length > 0 ? m_Samples[m_Samples.Length - 1] : Vector3.zero;

        /// <summary>A copy that starts at start and runs through the waypoints (offset by start when relative).</summary>
        internal Path Built(Vector3 start, bool relative)
        {
            var p = new Path(type, wps, subdivisionsXSegment, gizmoColor);
            var pts = new List<Vector3> { start };
            foreach (var w in wps) pts.Add(relative ? start + w : w);
            p.Sample(pts);
            return p;
        }

        private void Sample(List<Vector3> pts)
        {
            var samples = new List<Vector3> { pts[0] };
            // Every type other than Linear is sampled here as a Catmull-Rom curve, CubicBezier
            // included. DOTween instead reads CubicBezier waypoints as points each followed by two
            // control points.
            int steps = type == PathType.Linear ? 1 : subdivisionsXSegment * 4;
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Vector3 p0 = pts[Math.Max(i - 1, 0)], p1 = pts[i], p2 = pts[i + 1], p3 = pts[Math.Min(i + 2, pts.Count - 1)];
                for (int s = 1; s <= steps; s++)
                {
                    float t = (float)s / steps;
                    samples.Add(type == PathType.Linear ? Vector3.LerpUnclamped(p1, p2, t) : CatmullRom(p0, p1, p2, p3, t));
                }
            }
            m_Samples = samples.ToArray();
            m_Distances = new float[m_Samples.Length];
            for (int i = 1; i < m_Samples.Length; i++) m_Distances[i] = m_Distances[i - 1] + (m_Samples[i] - m_Samples[i - 1]).magnitude;
            length = m_Distances[m_Distances.Length - 1];
        }

        internal static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        /// <summary>The point at a fraction (0..1) of the path's length.</summary>
        public Vector3 GetPoint(float perc)
        {
            if (m_Samples == null || m_Samples.Length == 0) return Vector3.zero;
            if (length <= 0f || perc <= 0f) return perc >= 1f ? End : Start;
            if (perc >= 1f) return End;
            float d = perc * length;
            int i = Array.BinarySearch(m_Distances, d);
            if (i >= 0) return m_Samples[i];
            i = ~i;
            float seg = m_Distances[i] - m_Distances[i - 1];
            return Vector3.LerpUnclamped(m_Samples[i - 1], m_Samples[i], seg > 0f ? (d - m_Distances[i - 1]) / seg : 0f);
        }
    }
}
