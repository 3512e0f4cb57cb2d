// Stand-in for UnityEngine.GeometryUtility (Unity engine): camera frustum planes and plane/box culling tests.
using System;

namespace UnityEngine
{
    public static class GeometryUtility
    {
        // Requires Camera.projectionMatrix and Camera.worldToCameraMatrix (provided by the core stubs).
        public static Plane[] CalculateFrustumPlanes(Camera camera) =>
            CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);

        public static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
        {
            var planes = new Plane[6];
            CalculateFrustumPlanes(worldToProjectionMatrix, planes);
            return planes;
        }

        public static void CalculateFrustumPlanes(Camera camera, Plane[] planes) =>
            CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix, planes);

        // Order: left, right, bottom, top, near, far; normals point into the frustum.
        public static void CalculateFrustumPlanes(Matrix4x4 m, Plane[] planes)
        {
            if (planes == null) throw new ArgumentNullException(nameof(planes));
            if (planes.Length != 6) throw new ArgumentException("Planes array must be of length 6.", nameof(planes));
            Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
            planes[0] = FromRow(r3 + r0);
            planes[1] = FromRow(r3 - r0);
            planes[2] = FromRow(r3 + r1);
            planes[3] = FromRow(r3 - r1);
            planes[4] = FromRow(r3 + r2);
            planes[5] = FromRow(r3 - r2);
        }

        static Plane FromRow(Vector4 v)
        {
            Vector3 n = new Vector3(v.x, v.y, v.z);
            float mag = n.magnitude;
            if (mag < 1e-12f) return new Plane(Vector3.zero, 0f);
            return new Plane(n / mag, v.w / mag);
        }

        // True if the box is at least partly on the positive side of every plane.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            Vector3 c = bounds.center, e = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
                if (planes[i].GetDistanceToPoint(c) + reach < 0f) return false;
            }
            return true;
        }
    }
}
