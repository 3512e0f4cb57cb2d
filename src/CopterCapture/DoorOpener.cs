/*
 * Opens and closes a door pair by setting the same OpenDoor bool on two Animators and playing this
 * object's AudioSource, with m_IsOpen tracking the state between calls.
 */
namespace CopterCapture
{
    using DG.Tweening;
    using Uno;
    using UnityEngine;
    public class DoorOpener : MonoBehaviour
    {
        [SerializeField] protected Animator m_DoorAnimator;
        [SerializeField] protected Animator m_PreDoorAnimator;

        protected Vector3 m_DoorAOpen;
        protected Vector3 m_DoorBOpen;
        protected Vector3 m_DoorAClosed;
        protected Vector3 m_DoorBClosed;

        protected bool m_IsOpen;
    
        private void Start()
        {
            
        }

        public void OpenDoors()
        {
            // The m_IsOpen guard means a repeated open call neither replays the sound nor touches
            // the animators; CloseDoors mirrors this for repeated closes.
            if (!m_IsOpen)
            {
                GetComponent<AudioSource>().Play();
                m_DoorAnimator.SetBool("OpenDoor", true);
                m_PreDoorAnimator.SetBool("OpenDoor", true);
                m_IsOpen = true;
            }
        }

        public void CloseDoors()
        {
            if (m_IsOpen)
            {
                GetComponent<AudioSource>().Play();
                m_DoorAnimator.SetBool("OpenDoor", false);
                m_PreDoorAnimator.SetBool("OpenDoor", false);
                m_IsOpen = false;
            }
        }
    }
}
