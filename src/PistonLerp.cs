/*
 * Drives a rigidbody back and forth between two points given in this object's local frame, in a
 * repeating cycle of rise, hold high, fall and hold low whose phase lengths are set separately.
 */
using UnityEngine;

public class PistonLerp : MonoBehaviour
{
    public Rigidbody m_PistonObject;

    public float m_Rise = 0.25f;
    public float m_High = 0.5f;
    public float m_Fall = 0.25f;
    public float m_Low = 0.5f;

    public float m_Offset;

    float m_StartTime;

    Vector3 low;
    Vector3 high;

    public Vector3 m_UpPosition = Vector3.up;
    public Vector3 m_DownPosition = -Vector3.up;

    // Start is called before the first frame update
    void Start()
    {
        m_StartTime = Game_Marbles.time;
    }

    // Update is called once per frame
    void Update()
    {
        if(m_PistonObject == null)
        {
            return;
        }

        float sum = m_Rise + m_High + m_Fall + m_Low;
        // Mathf.Repeat wraps elapsed time into one cycle; m_Offset shifts where in the cycle the
        // piston starts.
        float dTime = Mathf.Repeat(Game_Marbles.time - m_StartTime + m_Offset, sum);

        // 0.0f === 0.25 : uprising
        // 0.25 === 0.75 : high
        // 0.75 === 1.0f : falling
        // 1.0f === 2.0f : low

        float upTime = m_Rise;
        float highTime = upTime + m_High;
        float down = highTime + m_Fall;
        float lowTime = down + m_Low;
        float alpha = 0.0f;

        // With the defaults the cycle is 1.5 seconds: dTime 0.1 gives alpha 0.4, 0.5 gives 1,
        // 0.875 gives 0.5 and 1.2 gives 0.
        if(dTime < upTime)
        {
            float invlerp = Mathf.InverseLerp(0.0f, upTime, dTime);
            alpha = Mathf.Lerp(0.0f, 1.0f, invlerp);
        }
        else if(dTime < highTime)
        {
            alpha = 1.0f;
        }
        else if(dTime < down)
        {
            float invlerp = Mathf.InverseLerp(highTime, down, dTime);
            alpha = Mathf.Lerp(1.0f, 0.0f, invlerp);
        }
        else if(dTime < lowTime)
        {
            alpha = 0.0f;
        }

        Vector3 worldCenter = this.transform.position;
        Quaternion orientation = this.transform.rotation;
        // The ends are rotated with the object but not scaled, and are kept in fields so the gizmo
        // draws the last computed line.
        high = (orientation * m_UpPosition) + worldCenter;
        low = (orientation * m_DownPosition) + worldCenter;

        Vector3 lerped = Vector3.Lerp(low, high, alpha);
        
        m_PistonObject.MovePosition(lerped);
    }

    void OnDrawGizmos()
    {
        Color old = Gizmos.color;
        Gizmos.color = Color.red;
        Gizmos.DrawLine(low, high);
        Gizmos.color = old;
    }
}
