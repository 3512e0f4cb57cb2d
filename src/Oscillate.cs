/*
 * Moves the object back and forth around its starting position along a normalized axis, following
 * a sine of the Game_Marbles.time elapsed since Awake.
 */
using System;
using UnityEngine;

public class Oscillate : MonoBehaviour
{
    public Vector3 m_Axis = Vector3.up;
    public float m_Amplitude = 1.0f;
    public float m_Frequency = 1.0f;
    public float m_Phase = 0.0f;
    public float m_Offset = 0.0f;

    float m_StartTime;
    Vector3 m_StartPosition;

    public bool SnapToSurface = false;

    void Reset()
    {
        m_Axis = Vector3.up;
        m_Amplitude = 1.0f;
        m_Frequency = 1.0f;
        m_Phase = 0.0f;
        m_Offset = 0.0f;
    }

    void Awake()
    {
        m_StartTime = Game_Marbles.time;
        m_StartPosition = transform.position;
        m_Axis.Normalize();
    }

    void FixedUpdate()
    {
        float currentTime = Game_Marbles.time;
        float deltaTime = currentTime - m_StartTime;
        DoPosition(deltaTime);
    }

    void DoPosition(float t)
    {
        float cycleTime = 1.0f;
        // A zero or negative frequency falls back to a factor of 1. Example: m_Frequency 2 gives
        // cycleTime 0.5, so value is sin((t + m_Phase) * 0.5) * m_Amplitude + m_Offset.
        if(m_Frequency > 0.0f)
        {
            cycleTime = 1.0f / m_Frequency;
        }

        float value = Mathf.Sin((t + m_Phase) * cycleTime) * m_Amplitude + m_Offset;

        // The position is set from where the object started, so it swings about that point.
        this.transform.position = m_StartPosition + m_Axis * value;
    }
}
