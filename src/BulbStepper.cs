/*
 * Scrolls the texture on this object's material in steps: every m_time seconds the offset moves by
 * m_hdelta and m_vdelta, wrapped to stay below one. Enabling starts the stepping coroutine, and
 * disabling or destroying stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulbStepper : MonoBehaviour
{
    private Renderer m_renderer = null;
    [SerializeField] private float m_vdelta;
    [SerializeField] private float m_hdelta;
    [SerializeField] private float m_time;

    Vector2 m_current;

    private WaitForSeconds m_waitTime;

    void Awake()
    {
        m_renderer = GetComponent<Renderer>();
        m_current = Vector2.zero;
        // The wait is built once here, so changing m_time afterwards does not change the step
        // interval.
        m_waitTime = new WaitForSeconds(m_time);
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnEnable()
    {
        StartCoroutine(MoveContent());
    }

    IEnumerator MoveContent()
    {
        yield return m_waitTime;

        m_current.x += m_hdelta;
        m_current.y += m_vdelta;

        // C# % keeps the sign, so 0.9 + 0.2 = 1.1 wraps to 0.1, while a negative sum stays
        // negative.
        m_current.x = m_current.x % 1.0f;
        m_current.y = m_current.y % 1.0f;

        m_renderer.material.SetTextureOffset("_MainTex", m_current);

        // Each step starts a new coroutine for the next step instead of looping.
        StartCoroutine(MoveContent());
    }
}
