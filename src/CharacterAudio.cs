/*
 * Holds two audio sources for a character and lets callers toggle looping or replace the clip.
 * PlaySound stops the source before swapping clips, so the new clip plays from its start.
 */
using UnityEngine;

public class CharacterAudio : MonoBehaviour
{
    [SerializeField] public AudioSource m_AudioMain;
    [SerializeField] public AudioSource m_AudioSecondary;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetAudioLoop(AudioSource source, bool value)
    {
        source.loop = value;
    }

    public void PlaySound(AudioSource source, AudioClip clip)
    {
        source.Stop();
        source.clip = clip;
        source.Play();
    }
}
