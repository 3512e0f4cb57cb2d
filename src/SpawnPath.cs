/*
 * Describes a spawn path either as a list of transforms or, when that list is empty, as an
 * SKSpline on the same object, and isSpline tells callers which form to read. When selected in the
 * editor, it draws a larger wire sphere on the first point and small solid spheres on the rest.
 */
using UnityEngine;
using SplineKitPro;

public class SpawnPath : MonoBehaviour
{
    [SerializeField] private Transform[] m_points;

    private SKSpline m_spline;

    public Transform[] points { get { return m_points; } }
    public SKSpline spline { get { return m_spline; } }
    public bool isSpline { get; private set; }
    
    void Awake()
    {
        // The spline is looked up only when no points are assigned; with points present, isSpline
        // stays false even if a spline exists.
        if (m_points.Length == 0)
        {
            m_spline = GetComponent<SKSpline>();
            isSpline = m_spline != null;
        }
    }
    
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.cyan;

        if (m_points.Length > 0 && m_points[0] != null)
            Gizmos.DrawWireSphere(m_points[0].position, 0.25f);

        for (int i = 1; i < m_points.Length; i++)
        {
            if (m_points[i] != null)
                Gizmos.DrawSphere(m_points[i].position, 0.15f);
        }
    }
}
