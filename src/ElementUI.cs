/*
 * Copies the three inspector sliders, each limited to -10 to 10, into one position vector when the
 * component wakes.
 */
using UnityEngine;

public class ElementUI : MonoBehaviour
{
    Vector3 m_position = Vector3.zero;

    [SerializeField, Range(-10.0f, 10.0f)]
    float m_positionX = 0.0f;
    [SerializeField, Range(-10.0f, 10.0f)]
    float m_positionY = 0.0f;
    [SerializeField, Range(-10.0f, 10.0f)]
    float m_positionZ = 0.0f;

    void Awake()
    {
        m_position.x = m_positionX;
        m_position.y = m_positionY;
        m_position.z = m_positionZ;
    }
}
