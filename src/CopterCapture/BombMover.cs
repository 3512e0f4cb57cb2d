/*
 * Moves a bomb in world space by m_MovementVector × m_Speed on each physics step, while m_IsMoving
 * is set and the game is not paused. Pause state comes from the "PauseGame" and "UnpauseGame"
 * signals. m_Movement caches the product; Start and the MovementVector setter both recompute it.
 * BombSpawner starts the movement, and Bomb stops it once the bomb leaves Inert.
 */
using UnityEngine;
using Uno;

namespace CopterCapture
{
    public class BombMover : MonoBehaviour
    {
        [SerializeField]
        protected Vector3 m_MovementVector;
        [SerializeField]
        protected float m_Speed;
        [SerializeField]
        public bool m_IsMoving;

        public Vector3 MovementVector
        {
            get
            {
                return m_MovementVector;
            }
            set
            {
                m_MovementVector = value;
                SetMovement();
            }
        }

        protected Vector3 m_Movement;

        private bool paused;

      

        void Awake()
        {
            // Subscribing in Awake and unsubscribing in OnDestroy pairs the handlers with the
            // object's lifetime.
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnDestroy()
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
            SetMovement();
        }

        void FixedUpdate()
        {
            if (m_IsMoving && !paused)
            {
                // Inside FixedUpdate, Time.deltaTime is the fixed step. With vector (0,0,1) and
                // speed 2, the bomb covers 2 units per second along +z.
                this.transform.Translate(m_Movement * Time.deltaTime, Space.World);
            }
        }

        void SetMovement()
        {
            // The vector is not normalized, so its length also scales the speed.
            m_Movement = m_MovementVector * m_Speed;
        }
    }
}
