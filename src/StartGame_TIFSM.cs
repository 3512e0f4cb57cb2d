/*
 * Runs the start-of-game flow as a three-state loop. Setup hides the start screen. ShowStartScreen
 * shows it and freezes the player until input or a timeout. WaitToReset idles until a "ResetGame"
 * message sends it back to Setup. The states reach the HUD, screens and delays through
 * m_DerivedOwner, which each state sets in Init. The machine must share its object with the
 * player's PlayerController, which ShowStartScreen fetches from there.
 */
using UnityEngine;

public class StartGame_TIFSM : TIFSM
{
    [System.Serializable]
    public class Setup_State : TIState
    {
        private StartGame_TIFSM m_DerivedOwner;

        public override void Init(TIFSM owner)
        {
            base.Init(owner);
            m_DerivedOwner = owner as StartGame_TIFSM;
        }

        public override void Enter()
        {
            // Either reference may be unset. The layer toggle is then skipped, but the flow
            // continues.
            if (m_DerivedOwner.m_HudLayers != null && m_DerivedOwner.m_StartScreen != null)
            {
                m_DerivedOwner.m_HudLayers.DisableLayer(m_DerivedOwner.m_StartScreen.name);
            }

            // Setup waits for nothing and moves on as soon as it is entered.
            TransitionTo((int)StateNames.ShowStartScreen);
        }
    }

    [System.Serializable]
    public class ShowStartScreen_State : TIState
    {
        private StartGame_TIFSM m_DerivedOwner;
        /// <summary>
        /// Game time when the screen appeared. Both delays are measured from it.
        /// </summary>
        private float m_StartTime;
        /// <summary>
        /// Assigned only when a device exists for this player's index and never cleared, so a
        /// device found on an earlier visit stays in use.
        /// </summary>
        private InControl.InputDevice m_Input;
        
        public override void Init(TIFSM owner)
        {
            base.Init(owner);
            m_DerivedOwner = owner as StartGame_TIFSM;
            // A reset request while the screen is up returns straight to Setup.
            RegisterMessageHandler("ResetGame", ResetHandler);
        }

        public override void Enter()
        {
            m_StartTime = Game_Marbles.time;
            if (m_DerivedOwner.m_HudLayers != null && m_DerivedOwner.m_StartScreen != null)
            {
                m_DerivedOwner.m_HudLayers.EnableLayer(m_DerivedOwner.m_StartScreen.name);
            }

            PlayerController playerController = PlayerController.Fetch(m_DerivedOwner.gameObject);
            // Movement stays off until Exit turns it back on.
            playerController.m_Movement.enabled = false;
            // The device list is indexed by player index. For example, index 1 needs at least two
            // attached devices.
            if (InControl.InputManager.Devices.Count > playerController.m_PlayerIndex.m_Index)
            {
                m_Input = InControl.InputManager.Devices[playerController.m_PlayerIndex.m_Index];
            }
        }

        public override void Process()
        {
            float deltaTime = Game_Marbles.time - m_StartTime;
            // Presses are ignored for the first m_EatInputDelay seconds (1 by default), so input
            // held as the screen appears does not dismiss it at once.
            if (deltaTime > m_DerivedOwner.m_EatInputDelay)
            {
                if(m_Input != null)
                {
                    if ((m_Input.Action1.IsPressed)
                    || (m_Input.Action2.IsPressed)
                    || (m_Input.Action3.IsPressed)
                    || (m_Input.Action4.IsPressed))
                    {
                        TransitionTo((int)StateNames.WaitToReset);
                    }
                }
                else if (Input.anyKey)
                {
                    // Without a gamepad, any keyboard key or mouse button counts.
                    TransitionTo((int)StateNames.WaitToReset);
                }
                
            }

            // Checked regardless of input, so after m_AutoProgressDelay seconds (5 by default) the
            // screen advances even if nobody presses anything.
            if(deltaTime > m_DerivedOwner.m_AutoProgressDelay)
            {
                TransitionTo((int)StateNames.WaitToReset);
            }
        }

        public override void Exit()
        {
            PlayerController playerController = PlayerController.Fetch(m_DerivedOwner.gameObject);
            // Restores the movement disabled in Enter. This runs on every exit, including one
            // caused by ResetGame.
            playerController.m_Movement.enabled = true;

            // The start screen is not hidden here. It stays enabled beside the score screen until
            // Setup disables it after a reset.
            if (m_DerivedOwner.m_HudLayers != null && m_DerivedOwner.m_ScoreScreen != null)
            {
                m_DerivedOwner.m_HudLayers.EnableLayer(m_DerivedOwner.m_ScoreScreen.name);
            }
        }

        private void ResetHandler()
        {
            TransitionTo((int)StateNames.Setup);
        }
    }

    /// <summary>
    /// Final state with no Enter or Process logic. It leaves only on a "ResetGame" message.
    /// </summary>
    [System.Serializable]
    public class WaitToReset_State : TIState
    {
        public override void Init(TIFSM owner)
        {
            base.Init(owner);
            RegisterMessageHandler("ResetGame", ResetHandler);
        }

        private void ResetHandler()
        {
            TransitionTo((int)StateNames.Setup);
        }
    }

	public HUDLayers m_HudLayers;
	public GameObject m_StartScreen;
	public GameObject m_ScoreScreen;

	/// <summary>
	/// Seconds of Game_Marbles.time before input can dismiss the start screen.
	/// </summary>
	public float m_EatInputDelay = 1.0f;

    /// <summary>
    /// If this is smaller than m_EatInputDelay, the screen advances before input is ever accepted.
    /// </summary>
    public float m_AutoProgressDelay = 5.0f;

    protected override void InitStateMachine()
    {
		m_StateEnumerationType = typeof(StateNames);

		// The array is sized by NUM_STATES and indexed by StateNames. A new state needs an enum
		// entry above NUM_STATES and a slot filled here before the Init loop.
		m_States = new TIState[(int)StateNames.NUM_STATES];
		m_States[(int)StateNames.Setup] = new Setup_State();
		m_States[(int)StateNames.ShowStartScreen] = new ShowStartScreen_State();
		m_States[(int)StateNames.WaitToReset] = new WaitToReset_State();

		foreach (TIState state in m_States)
		{
			state.Init(this);
		}

		// Starting in Setup leads immediately to ShowStartScreen.
		TransitionTo((int)StateNames.Setup);
    }

    private enum StateNames
    {
        INVALID = -1,

        Setup = 0,
        ShowStartScreen,
        WaitToReset,
        
        NUM_STATES
    }
}
