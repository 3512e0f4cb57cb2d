/*
 * Keeps this object tied to an origin transform in one of four ways: parented under it, or copying
 * its position, its rotation, or both each frame. The local position and rotation the object has
 * in Awake become the offsets used by every mode. Start waits one frame, then calls the
 * overridable Initialize, where subclasses pick the origin, and reparents only in Parent mode on
 * an enabled component. Initialize also hooks scene unloading, and that event runs Unitialize,
 * which removes the hook again.
 */
namespace Framework
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using System.Collections;

    public abstract class FollowInput : MonoBehaviour
    {
        // FollowType
        public enum eFollowType
        {
            Parent,
            Follow,
            FollowPosition,
            FollowRotation
        }


        // Follow Values
        [SerializeField]
        protected eFollowType m_followType;

        protected Transform m_origin;
        protected Vector3 m_posOffset;
        protected Quaternion m_rotOffset;



        // Unity Callbacks
        //----------------------------------------------------------------------
        private void Awake()
        {
            m_posOffset = transform.localPosition;
            m_rotOffset = transform.localRotation;
        }

        IEnumerator Start()
        {
            // Yielding one frame makes Initialize run after Start has finished on other objects
            // enabled in the same frame.
            yield return null;

            Initialize();

            if(m_followType == eFollowType.Parent && enabled )
            {
                Attach();
            }
        }

        protected void Attach()
        {
            transform.parent = m_origin;
            transform.localPosition = m_posOffset;
            transform.localRotation = m_rotOffset;
        }

        protected virtual void Initialize()
        {
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void Update()
        {
            if( m_origin != null )
            {
                if ( (m_followType == eFollowType.Follow) || (m_followType == eFollowType.FollowPosition) )
                {
                    transform.position = m_origin.transform.position + m_posOffset;

                }
                if ( (m_followType == eFollowType.Follow) || (m_followType == eFollowType.FollowRotation) )
                {
                    // The offset rotation is applied in the origin's frame: origin rotation times
                    // the stored local rotation.
                    transform.rotation = m_origin.transform.rotation * m_rotOffset;
                }
            }
        }

        protected virtual void Unitialize()
        {
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }

        private void OnSceneUnloaded(Scene currentScene)
        {
            Unitialize();
        }
    }
}
