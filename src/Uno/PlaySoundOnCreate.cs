using System.Collections;
using UnityEngine;
using Uno;

namespace Uno
{
    public class PlaySoundOnCreate : MonoBehaviour
    {
        [SerializeField] protected string m_soundName;
        [SerializeField] protected float m_volume = 1f;
        [SerializeField] protected float m_delay;
        [SerializeField] protected bool m_stopOnDestroy;
        [SerializeField] protected bool m_3D = true;

        private AudioManager m_audioManager;

        private IEnumerator Start()
        {
            // The manager is cached here, once it has set its instance in its own Start, so
            // OnDestroy does not need to look up the instance at teardown.
            m_audioManager = AudioManager.Instance;
            // If the object is destroyed before the delay ends, the coroutine stops and the sound
            // never plays.
            yield return new WaitForSeconds(m_delay);
            if (m_3D) AudioManager.Instance.PlaySound3DOneShot(m_soundName, transform, m_volume);
            else AudioManager.Instance.PlaySoundOneShot(m_soundName, m_volume);
        }

        private void OnDestroy()
        {
            // Stops the sound by name, which may also stop other playing sounds with the same
            // name.
            if (m_stopOnDestroy) m_audioManager.StopSound(m_soundName);
        }
    }
}
