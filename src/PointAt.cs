using UnityEngine;

/// <summary>
/// Turns this object so that its local +X axis points from m_source toward m_target.
/// </summary>
public class PointAt : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        Vector3 dir = m_target.transform.position - m_source.transform.position;

        // Make a rotation that looks down the direction vector, using the world's up vector.
        Quaternion rot = Quaternion.LookRotation(dir.normalized);

        // Define a rotation 90 degrees to the left.
        Quaternion rotLeft = Quaternion.Euler(0, -90, 0);

        // Combine the two rotations.
        Quaternion rot2 = rot * rotLeft;

        transform.rotation = rot2;

        Debug.DrawLine(m_target.transform.position, m_source.transform.position);
    }

    [SerializeField]
    private Transform m_source;

    [SerializeField]
    private Transform m_target;
}
