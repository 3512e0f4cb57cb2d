/*
 * Plays the hit audio source on any collision unless it is already playing, so rapid hits don't
 * restart it.
 */
using UnityEngine;

namespace CopterCapture
{
public class SoundOnCollide : MonoBehaviour
{
    #region Variables   
    [SerializeField] protected AudioClip m_HitSound = null;
    [SerializeField] protected AudioSource m_HitAudio = null;
    #endregion

    #region Methods    
    private void OnCollisionEnter(Collision col)
    {
        if (!m_HitAudio.isPlaying)
        {
            m_HitAudio.Play();
        }
    }
    #endregion
}
}
