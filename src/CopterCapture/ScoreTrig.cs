/*
 * Scores objects entering a trigger zone. A normal zone destroys any hat that enters. A matching
 * m_Color earns a 500 popup with particles and the good sound, and a mismatch gets only the bad
 * sound. A special zone ignores hats and instead removes a character after a delay, showing three
 * 500 popups.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace CopterCapture
{
public class ScoreTrig : MonoBehaviour
{
    #region Variables   
    [SerializeField] protected PointsText m_PointsTextPrefab = null;
    [SerializeField] protected bool m_SpecialTrigger = false;
    [SerializeField] protected int m_Color = 0;
    protected ParticleSystem m_Particles = null;

    [SerializeField] protected AudioClip m_GoodSound = null;
    [SerializeField] protected AudioClip m_BadSound = null;
    [SerializeField] protected AudioSource m_Audio = null;
    #endregion

    #region Methods    
    // Start is called before the first frame update
    void Start()
    {
        // Particles are optional here; every branch checks for null before playing them.
        if (GetComponentInChildren<ParticleSystem>() != null)
        {
            m_Particles = GetComponentInChildren<ParticleSystem>();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<HatController>() != null)
        {
            if (col.GetComponent<HatController>().m_Color == m_Color && m_SpecialTrigger == false)
            {
                Destroy(col.gameObject, 1f);
                if (m_Particles != null)
                    m_Particles.Play();
                if (m_Audio != null)
                {
                    m_Audio.clip = m_GoodSound;
                    m_Audio.Play();
                    
                }
                PointsText(500);
            }

            if (col.GetComponent<HatController>().m_Color != m_Color && m_SpecialTrigger == false)
            {
                Destroy(col.gameObject, 1f);

                if (m_Audio != null)
                {
                    m_Audio.clip = m_BadSound;
                    m_Audio.Play();
                }
            }
        }

        // Special zones restart their audio source from the beginning with whatever clip it holds,
        // then run the delayed payout.
        if (col.GetComponent<PushPopController>() != null && m_SpecialTrigger )
        {
            if (m_Audio != null)
            {
                m_Audio.Stop();
                m_Audio.Play();
            }
            StartCoroutine(cSpecialTrigger(col.gameObject, 3f));
        }
    }

    void PointsText(int points)
    {
        PointsText point = Instantiate(m_PointsTextPrefab, transform.position, Quaternion.Euler(0, 0, 0));
        point.Points = points;
    }

    /// <summary>
    /// Particles run through the whole delay. The character is removed half a second after the
    /// delay ends, and three popups follow 0.4 s apart, showing 1500 points in total.
    /// </summary>
    IEnumerator cSpecialTrigger(GameObject obj, float delay)
    {
        if (m_Particles != null)
            m_Particles.Play();
        yield return new WaitForSeconds(delay);
        Destroy(obj, 0.5f);
        PointsText(500);
        yield return new WaitForSeconds(0.4f);
        PointsText(500);
        yield return new WaitForSeconds(0.4f);
        PointsText(500);
        if (m_Particles != null)
            m_Particles.Stop();
    }
    #endregion
}
}
