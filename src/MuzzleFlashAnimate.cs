/*
 * Each frame while time is not paused, rescales the object to a random 0.5 to 1.5 times the scale
 * it had in Awake, giving a flicker.
 */
using UnityEngine;

public class MuzzleFlashAnimate : MonoBehaviour
{

    Vector3 m_baseScale;
    void Awake()
    {
        m_baseScale = transform.localScale;
    }

    void Update()
    {
        //random effect, change as needed
        if (Time.timeScale != 0)
            transform.localScale = m_baseScale * Random.Range(.5f, 1.5f);
    }
}
