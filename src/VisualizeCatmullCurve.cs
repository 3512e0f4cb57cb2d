/*
 * Each frame, samples the curve segment between points[1] and points[2], using points[0] to
 * points[3] as control points, into newPoints. The points are flattened to the XY plane, and
 * gizmos draw the samples as spheres. alpha sets how the knot spacing follows the distances
 * between points: 0.5 is the centripetal form.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisualizeCatmullCurve : MonoBehaviour
{
    public GameObject[] points;
    private List<Vector3> newPoints = new List<Vector3>();
    private float amountOfPoints = 10;
    public float alpha = 0.5f;

    private void Update()
    {
        CatmulRom();
    }

    private void CatmulRom()
    {
        newPoints.Clear();
        // The z value is dropped, and at least four points are needed.
        Vector3 p0 = new Vector3(points[0].transform.position.x, points[0].transform.position.y);
        Vector3 p1 = new Vector3(points[1].transform.position.x, points[1].transform.position.y);
        Vector3 p2 = new Vector3(points[2].transform.position.x, points[2].transform.position.y);
        Vector3 p3 = new Vector3(points[3].transform.position.x, points[3].transform.position.y);

        float t0 = 0;
        // Example: p0 at (0,0) and p1 at (3,4) are 5 apart, so with alpha 0.5, t1 is about 2.236.
        float t1 = GetT(t0, p0, p1);
        float t2 = GetT(t1, p1, p2);
        float t3 = GetT(t2, p2, p3);
        // Steps of a tenth of (t2 - t1) give about ten samples from p1 toward p2. Two points in
        // the same place give equal knots and a division by zero.
        float t = t1;
        while (t < t2)
        {
            // Each A blends a pair of points, each B blends two A values and C blends the two B
            // values; at t equal to t1, C is p1.
            Vector3 A1 = (t1 - t) / (t1 - t0) * p0 + (t - t0) / (t1 - t0) * p1;
            Vector3 A2 = (t2 - t) / (t2 - t1) * p1 + (t - t1) / (t2 - t1) * p2;
            Vector3 A3 = (t3 - t) / (t3 - t2) * p2 + (t - t2) / (t3 - t2) * p3;

            Vector3 B1 = (t2 - t) / (t2 - t0) * A1 + (t - t0) / (t2 - t0) * A2;
            Vector3 B2 = (t3 - t) / (t3 - t1) * A2 + (t - t1) / (t3 - t1) * A3;

            Vector3 C = (t2 - t) / (t2 - t1) * B1 + (t - t1) / (t2 - t1) * B2;

            newPoints.Add(C);
            t += (t2 - t1) / amountOfPoints;
        }
    }

    float GetT(float t, Vector3 p0, Vector3 p1)
    {
        // The Euclidean distance between the points, raised to alpha and added to the previous
        // knot.
        return Mathf.Pow(Mathf.Pow((Mathf.Pow(p1.x - p0.x, 2) + Mathf.Pow(p1.y - p0.y, 2) + Mathf.Pow(p1.z - p0.z, 2)), 0.5f), alpha) + t;
    }



    //Visualize points for the catmul rom
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        foreach (Vector3 newPointPos in newPoints)
        {
            Gizmos.DrawSphere(new Vector3(newPointPos.x, newPointPos.y, 0), 0.3f);
        }
    }
}
