/*
 * Runs the snow game's round as a state machine keyed by strings. Awake finds the skier's
 * PlayerController, registers four transitions that each carry a GameState, and subscribes to
 * three signals. Each signal handler forwards an event name to the machine, and Update ticks the
 * machine once per frame. The states reach back into this component through its public
 * playerController and stateMachine properties.
 */
using Framework;
using UnityEngine;

namespace Uno.Snow
{
    public class GameController : MonoBehaviour
    {
        public PlayerController playerController { get; set; }
        public StateMachine<GameController, string> stateMachine { get; set; }

        void Awake()
        {
            // An object tagged Player must exist when Awake runs; if none does, FindWithTag
            // returns null and the next line throws.
            GameObject player = GameObject.FindWithTag("Player");
            playerController = player.GetComponent<PlayerController>();

            stateMachine = new StateMachine<GameController, string>(this);
            stateMachine.AddTransition("Initialize",    "Initialize",  "Initialize", new GameInitializeState(this) );
            stateMachine.AddTransition("Initialize",    "Start",       "Start",      new GameStartState(this) );
            stateMachine.AddTransition("Start",         "Update",      "Update",     new GameUpdateState(this) );
            stateMachine.AddTransition("Update",        "Over",        "Over",       new GameOverState(this) );            
            // The machine starts from the Initialize state ID, so the InitializeGame signal's
            // Initialize event is the first event it can act on.
            stateMachine.stateID = "Initialize";
            
            // These subscriptions are paired with the unsubscribes in OnDestroy, so the signal
            // manager does not keep calling a destroyed controller.
            SignalManager.Instance.SubscribeToSignal("StartGame",      OnGameStart);
            SignalManager.Instance.SubscribeToSignal("GameOver",       OnGameOver);
            SignalManager.Instance.SubscribeToSignal("InitializeGame", OnGameInitialize);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("InitializeGame", OnGameInitialize);
            SignalManager.Instance.UnsubscribeToSignal("StartGame",      OnGameStart);
            SignalManager.Instance.UnsubscribeToSignal("GameOver",       OnGameOver);
        }

        void Update()
        {
            stateMachine.Update();
        }
        
        /// <summary>
        /// Each handler maps a signal to the event name that was registered in Awake.
        /// </summary>
        void OnGameInitialize()
        {
            stateMachine.HandleEvent("Initialize");
        }

        void OnGameStart()
        {
            stateMachine.HandleEvent("Start");
        }
        
        void OnGameOver()
        {
            stateMachine.HandleEvent("Over");
        }

        void OnGUI()
        {
        }
    }
}
