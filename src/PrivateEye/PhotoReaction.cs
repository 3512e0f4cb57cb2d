/*
 * Base for photo reactions. While enabled, it listens to the PhotoTarget on the same object and
 * runs StartReaction and EndReaction after their delays. Subclasses override one or both; each
 * hook is empty by default.
 */
using UnityEngine;

namespace PrivateEye
{
    [RequireComponent(typeof(PhotoTarget))]
    public abstract class PhotoReaction : MonoBehaviour
    {
        [SerializeField] private float m_startReactionDelay = 0f;
        [SerializeField] private float m_endReactionDelay = 0f;

        /// <summary>
        /// Hooked in OnEnable and unhooked in OnDisable, so a disabled reaction misses photos taken
        /// while it is off.
        /// </summary>
        private void OnEnable()
        {
            GetComponent<PhotoTarget>().PhotoStart += OnPhotoStart;
            GetComponent<PhotoTarget>().PhotoEnd += OnPhotoEnd;
        }

        private void OnDisable()
        {
            GetComponent<PhotoTarget>().PhotoStart -= OnPhotoStart;
            GetComponent<PhotoTarget>().PhotoEnd -= OnPhotoEnd;
        }

        private void OnPhotoStart()
        {
            // Invoke calls the method by name, so overrides of StartReaction in subclasses are the
            // ones run after the delay.
            Invoke(nameof(StartReaction), m_startReactionDelay);
        }

        private void OnPhotoEnd()
        {
            Invoke(nameof(EndReaction), m_endReactionDelay);
        }

        protected virtual void StartReaction() {}
        protected virtual void EndReaction() {}
    }
}
