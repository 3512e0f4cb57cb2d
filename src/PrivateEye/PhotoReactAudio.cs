using DG.Tweening;
using UnityEngine;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    public class PhotoReactAudio : PhotoReaction
    {
        [SerializeField] private string[] m_reactSounds;
        /// <summary>
        /// Plays one of the react sounds, picked at random.
        /// </summary>
        protected override void EndReaction()
        {
            Uno.AudioManager.Instance.PlaySound(m_reactSounds[UnityEngine.Random.Range(0, m_reactSounds.Length)]);
        }
    }
}
