/*
 * Starts and stops three serialized particle effects. The blast can only be started, while the
 * trail and the sparkle can be started and stopped. Each method uses its field directly, so the
 * matching effect must be assigned.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    [SerializeField] ParticleSystem m_blastFX = null;
    [SerializeField] ParticleSystem m_trailFX = null;
    [SerializeField] ParticleSystem m_sparkleFX = null;

    public string hello;

    public void StartBlastFX()
    {
        m_blastFX.Play();
    }

    public void StartTrailFX()
    {
        m_trailFX.Play();
    }

    public void StopTrailFX()
    { 
        m_trailFX.Stop();
    }

    public void StartSparkleFX()
    {
        m_sparkleFX.Play();
    }

    public void StopSparkleFX()
    {
        m_sparkleFX.Stop();
    }
}
