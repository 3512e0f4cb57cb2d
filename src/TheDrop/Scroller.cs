/*
 * Moves the object in world space along m_Direction at m_ScrollSpeed on each physics step, and
 * holds it still between PauseGame and UnpauseGame. With global scroll on, Start copies the speed
 * once, from the GameController or, if no controller exists, from an EditorLogger.
 */
using UnityEngine;
using Uno;

namespace TheDrop
{
    public class Scroller : MonoBehaviour
    {
        //Determines if ground is scrolling globally
        [SerializeField]
        protected bool m_UseGlobalScroll = true;
        //Scrolling direction
        [SerializeField]
        protected Vector3 m_Direction;
        //Scrolling speed
        [SerializeField]
        public float m_ScrollSpeed;
        protected GameController m_Controller;
        protected EditorLogger m_Logger;

        bool paused;

        void Awake()
        {
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }
        
        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
        }

        private void OnPause()
        {
            paused = true;
        }
        
        private void OnResume()
        {
            paused = false;
        }
        
        void Start()
        {
            m_Controller = FindObjectOfType<GameController>();
            if (m_Controller != null)
            {
                if (m_UseGlobalScroll)
                {
                    m_ScrollSpeed = m_Controller.m_GlobalScrollSpeed;
                }
            }
            else
            {
                // Scenes without a GameController need an EditorLogger when m_UseGlobalScroll is
                // set, because m_GlobalSpeed is read from it.
                m_Logger = FindObjectOfType<EditorLogger>();
                if (m_UseGlobalScroll)
                {
                    m_ScrollSpeed = m_Logger.m_GlobalSpeed;
                }
            }
        }

        void FixedUpdate()
        {
            if (paused)
            {
                return;
            }
            
            // Inside FixedUpdate, Time.deltaTime is the fixed step. Direction (0,0,-1), speed 3
            // and a step of 0.02 move the object 0.06 units per step. The length of m_Direction
            // scales the speed.
            transform.Translate(m_Direction * m_ScrollSpeed * Time.deltaTime, Space.World);
        }
    }
}
