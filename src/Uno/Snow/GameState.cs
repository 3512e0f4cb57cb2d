/*
 * Defines the round phases that GameController's state machine runs, all sharing one base class
 * bound to GameController. Initialize and Start each forward an event of the same name to the
 * skier's own state machine. Start also starts the timer, reports COMPLETE on its first Update,
 * and in Exit asks the game machine for the Update event. The Update phase only ever returns
 * CONTINUE, so the round leaves it only when the GameOver signal sends Over. Over counts down four
 * seconds and then completes, and its Exit emits ExitGame.
 */
using Framework;
using UnityEngine;

namespace Uno.Snow
{
    public abstract class GameState : StateAction<GameController, string>
    {
        public GameState(GameController owner) : base(owner) {}
    }

    public class GameInitializeState : GameState
    {
        public GameInitializeState(GameController owner) : base(owner) {}
        
        public override void Enter()
        {
            // The skier's machine gets its Initialize event at the same time the game enters this
            // state.
            owner.playerController.stateMachine.HandleEvent("Initialize");    
        }
        
        public override eResult Update()
        {
            // This state always returns CONTINUE, so the round moves on only when the StartGame
            // signal sends Start.
            return eResult.CONTINUE;
        }

        public override void FixedUpdate()
        {

        }
        
        public override void Exit()
        {
        }
    }

    public class GameStartState : GameState
    {
        public GameStartState(GameController owner) : base(owner) {}

        public override void Enter()
        {
            // Starts the skier and the round's timer, then completes straight away so the game moves on.
            owner.playerController.stateMachine.HandleEvent("Start");    
            SignalManager.Instance.EmitSignal("StartTimer");
        }
        
        public override eResult Update()
        {
            // Start's work is all done in Enter, so the state reports COMPLETE on its first
            // Update.
            return eResult.COMPLETE;
        }

        public override void FixedUpdate()
        {

        }
        
        public override void Exit()
        {
            // GameController registers Start plus the Update event as the route to
            // GameUpdateState.
            owner.stateMachine.HandleEvent("Update");
        }
    }

    public class GameUpdateState : GameState
    {
        public GameUpdateState(GameController owner) : base(owner) {}
        
        public override void Enter()
        {
        }
        
        public override eResult Update()
        {
            eResult result = eResult.CONTINUE;

            // This state always returns CONTINUE, so leaving it depends on the GameOver signal
            // sending Over.
            return result;
        }

        public override void FixedUpdate()
        {

        }
        
        public override void Exit()
        {
        }
    }

    public class GameOverState : GameState
    {
        public GameOverState(GameController owner) : base(owner) {}

        /// <summary>
        /// Seconds left before the state completes; Update counts it down with Time.deltaTime, and
        /// it is set only here in its declaration.
        /// </summary>
        float m_timer = 4;
        
        public override void Enter()
        {
        }
        
        public override eResult Update()
        {
            eResult result = eResult.CONTINUE;

            m_timer -= Time.deltaTime;
            // Counting reaches zero after four seconds of frames, about 240 frames at 60 fps.
            if (m_timer <= 0)
            {
                result = eResult.COMPLETE;
            }
            
            return result;
        }

        public override void FixedUpdate()
        {

        }
        
        public override void Exit()
        {
            // Emitting ExitGame is the round's last step.
            SignalManager.Instance.EmitSignal("ExitGame");   
        }
    }

}
