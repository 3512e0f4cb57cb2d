/*
 * Marks an object as a photo target. It holds the preview texture and the special flag that
 * doubles the score, and relays the camera's start and end calls as events for reaction
 * components.
 */
using UnityEngine;

namespace PrivateEye
{
    public class PhotoTarget : MonoBehaviour
    {
        [SerializeField] private Texture m_previewTexture;
        public Texture previewTexture { get { return m_previewTexture; } set { m_previewTexture = value; } }
        [SerializeField] private bool m_special;
        public bool special { get { return m_special; } }
        
        
        /// <summary>
        /// Not set here; PhotoReactAnimation reads it to build its clip name.
        /// </summary>
        public string animationState { get; set; }

        public delegate void PhotoEvent();
        public event PhotoEvent PhotoStart;
        public event PhotoEvent PhotoEnd;


        public void PlayStartReaction()
        {
            // With no listeners the event is null and nothing runs.
            PhotoStart?.Invoke();
        }
        public void PlayEndReaction()
        {
            PhotoEnd?.Invoke();
        }
    }
}
