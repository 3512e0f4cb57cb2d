/*
 * Adds Perlin-noise wobble to the camera's field of view and local position. Start records the
 * base values, and Update overwrites them each frame with base plus noise scaled by the amplitude
 * fields, so the offsets never build up.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 40f)]
    private float m_AmplitudeFOV = 1f;
    [SerializeField]
    [Range(0f, 10f)]
    private float m_RateFOV = 1f;
    [SerializeField]
    [Range(0f, 10f)]
    private float m_AmplitudeShake = 1f;
    [SerializeField]
    [Range(0f, 10f)]
    private float m_RateShake = 1f;

    private Camera m_Camera;
    private float m_InitialFOV;
    private Vector3 m_InitialPosition;

    void Start()
    {
        m_Camera = GetComponent<Camera>();
        m_InitialFOV = m_Camera.fieldOfView;
        m_InitialPosition = m_Camera.transform.localPosition;
    }

    void Update()
    {
        float timeFOV = Time.time * m_RateFOV;
        // Perlin noise mostly lies between 0 and 1, so the field of view only widens. For example,
        // a base of 60 with amplitude 1 stays near 60 to 61.
        m_Camera.fieldOfView = m_InitialFOV + Mathf.PerlinNoise(timeFOV, 0) * m_AmplitudeFOV;
        float timeShake = Time.time * m_RateShake;
        // Each axis samples a different line through the noise field so the axes move
        // independently. Every offset is positive, so the camera shifts toward +x, +y and +z.
        m_Camera.transform.localPosition = m_InitialPosition +
            new Vector3(
                Mathf.PerlinNoise(timeShake, 0),
                Mathf.PerlinNoise(0, timeShake),
                Mathf.PerlinNoise(timeShake, timeShake)) * m_AmplitudeShake;
    }
}
