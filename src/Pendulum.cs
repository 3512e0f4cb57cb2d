/*
 * Swings a rigidbody about this object's local Z axis on a sine, reaching plus or minus
 * m_SwingAngle degrees.
 */
using UnityEngine;

public class Pendulum : MonoBehaviour
{
    public Rigidbody m_Pendulum;
    public float m_SwingAngle = 45.0f;
    public float m_DegreesPerSecond = 180.0f;
    public float m_TimeOffset;

    private float m_StartTime;

    void OnEnable()
    {
        m_StartTime = Game_Marbles.time;
    }

    // Update is called once per frame
    void Update()
    {
        // One full swing takes 360 / m_DegreesPerSecond seconds, so 180 gives 2 seconds;
        // m_TimeOffset shifts the phase.
        float dTime = (Game_Marbles.time - m_StartTime + m_TimeOffset) * m_DegreesPerSecond * Mathf.Deg2Rad;
        float sine = Mathf.Sin(dTime);

        m_Pendulum.MoveRotation(
            this.transform.rotation
            * Quaternion.Euler(0, 0, sine * m_SwingAngle)
            );
    }
}
