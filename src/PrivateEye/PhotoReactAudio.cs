using DG.Tweening;
using UnityEngine;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    public class PhotoReactAudio : PhotoReaction
    {
        [SerializeField] private string[] m_reactSounds;
        /// <summary>
        /// Picks an index in the range from zero up to the sound count, but the result is
        /// discarded.
        /// </summary>
        protected override void EndReaction()
        {
            UnityEngine.Random.Range(0, m_reactSounds.Length);
        }
    }
}
