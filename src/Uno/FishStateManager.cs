/*
 * Holds the game state for a PlayMaker FSM on the same object and drives FishSignal each frame.
 * The first instance to wake becomes the singleton, and later ones destroy their own GameObject.
 * instance is null until that first Awake runs.
 */
using UnityEngine;

namespace Uno {
    public class FishStateManager : MonoBehaviour
    {
        private static FishStateManager s_instance;
        public static FishStateManager instance
        {
            get
            {
                return s_instance;
            }
        }

        public enum eFishStates
        {
            kStateShell,
            kStateInitGame,
            kStateGame,
            kStateGameOver
        };

        public enum eDiaramaPosition
        {
            kShellPosition,
            kGamePosition
        }

        private PlayMakerFSM m_sm = null;
        private eFishStates m_gameState;

        public eFishStates GameState
        {
            get { return m_gameState; }
        }

        void Awake()
        {
            if (s_instance == null)
            {
                s_instance = this;
            }
            else if (s_instance != this)
            {
                Destroy(gameObject);
                return;
            }

            m_sm = GetComponent<PlayMakerFSM>();
            // The game begins in the shell state.
            SetState(eFishStates.kStateShell);
        }

        public void SetState(eFishStates _state)
        {
            m_gameState = _state;
            // The FSM receives the enum name as its event; for example, kStateGame sends
            // "kStateGame". The FSM's events must be named to match.
            m_sm.SendEvent(_state.ToString());
        }

        void Update()
        {
            // Forwards the frame time to the shared signal manager once per frame from this
            // singleton.
            FishSignal.Instance.GameUpdate(Time.deltaTime);
        }
    }
}
