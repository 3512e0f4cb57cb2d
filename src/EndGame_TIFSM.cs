/*
 * A three-state machine on a player object that hides the end-screen HUD layer, waits for an
 * "EndGame" message, then fills the score columns from that player's PlayerController and shows
 * the layer. InitStateMachine builds the state table indexed by StateNames. It then calls Init on
 * every state so each can register its message handlers, and only after that enters Setup, so the
 * handlers exist before the first transition. Setup passes straight on to WaitForEndGame. A
 * "ResetGame" message received while waiting or while showing returns to Setup. ShowEndScreen's
 * Exit hides the layer again, so leaving that state by any route clears the screen.
 */
using UnityEngine;


public class EndGame_TIFSM : TIFSM
{
    public HUDLayers m_HudLayers;
	public GameObject m_EndScreen;
    public TextMeshDropshadow m_Text;

    public TextMeshDropshadow m_NameColumnText;
    public TextMeshDropshadow m_PointsColumnText;
    public TextMeshDropshadow m_TimeColumnText;

	enum StateNames
	{
		INVALID = -1, //the invalid state, used while initializing,
			Setup,
			WaitForEndGame,
			ShowEndScreen,
		/// <summary>
		/// NUM_STATES is the count of real states and sizes m_States, so new states must be added
		/// before it.
		/// </summary>
		NUM_STATES
	};

	protected override void InitStateMachine()
	{
		// set our enum type so we can ensure we handle all our states
		m_StateEnumerationType = typeof(StateNames);		

		// instantiate our state tables
		m_States = new TIState[(int)StateNames.NUM_STATES];
		// Each slot is indexed by its StateNames value, so the table order must match the enum.
		m_States[(int)StateNames.Setup] = new Setup_State();
		m_States[(int)StateNames.WaitForEndGame] = new WaitForEndGame_State();
		m_States[(int)StateNames.ShowEndScreen] = new ShowEndScreen_State();
		
		// initialize our state tables
		foreach(TIState state in m_States)
		{
			state.Init(this);
		}

		// enter initial state with no args
		TransitionTo((int)StateNames.Setup);
	}


	[System.Serializable] //allows our class custom editor to be shown
	public class Setup_State : TIState
	{
        EndGame_TIFSM m_DerivedOwner;
        
        public override void Init(TIFSM owner)
		{
			base.Init(owner);
            // The owner must be an EndGame_TIFSM, because the as cast leaves m_DerivedOwner null
            // otherwise and Enter reads its fields.
            m_DerivedOwner = owner as EndGame_TIFSM;
        }

		public override void Enter()
		{
            // The HUD layer is looked up by the end-screen object's name, so the HUDLayers entry
            // must share that name. If either reference is unset, the hide step is skipped but the
            // transition still happens.
            if (m_DerivedOwner.m_HudLayers != null && m_DerivedOwner.m_EndScreen != null)
            {
                m_DerivedOwner.m_HudLayers.DisableLayer(m_DerivedOwner.m_EndScreen.name);
            }

			TransitionTo((int)StateNames.WaitForEndGame);
		}

	}

	[System.Serializable] //allows our class custom editor to be shown
	public class WaitForEndGame_State : TIState
	{
		public override void Init(TIFSM owner)
		{
			base.Init(owner);
			RegisterMessageHandler("ResetGame", ResetHandler);
			RegisterMessageHandler("EndGame", EvEndGameHandler);
		}

		void ResetHandler()
		{
			TransitionTo((int)StateNames.Setup);
		}

		void EvEndGameHandler()
		{
			TransitionTo((int)StateNames.ShowEndScreen);
		}		
	}

	[System.Serializable] //allows our class custom editor to be shown
	public class ShowEndScreen_State : TIState
	{
        EndGame_TIFSM m_DerivedOwner;

        public override void Init(TIFSM owner)
        {
            base.Init(owner);
            m_DerivedOwner = owner as EndGame_TIFSM;

            RegisterMessageHandler("ResetGame", ResetHandler);
        }

		public override void Enter()
		{
            string player = "";
            // The tag only chooses the label: any tag other than "Player1", including an untagged
            // object, is shown as "Player2".
            if(m_Owner.tag == "Player1")
            {
                player = "Player1";
            }
            else
            {
                player = "Player2";
            }
            
            // Fetch resolves the controller through the owner's PlayerIndexer. When it returns
            // null, all three columns are written as empty strings.
            PlayerController pc = PlayerController.Fetch(m_Owner.gameObject);

            string nameColumn = "";
            string pointsColumn = "";
            string timeColumn = "";

			if (pc != null)
			{
				// The name is wrapped in a rich-text color tag; TextMeshDropshadow zeroes the hex
				// digits for its shadow copy.
				nameColumn += "<color=#" + ColorToHex(pc.m_PlayerColor) + ">" + player + "</color>"
					+ "\n";
				pointsColumn += pc.m_Coins.ToString() + "\n";
				timeColumn += FloatToMMSS(pc.m_Time) + "\n";
			}


            // The three column fields are not null-checked here and must be assigned in the
            // inspector.
            m_DerivedOwner.m_NameColumnText.text = nameColumn;
            m_DerivedOwner.m_PointsColumnText.text = pointsColumn;
            m_DerivedOwner.m_TimeColumnText.text = timeColumn;

            if (m_DerivedOwner.m_HudLayers != null && m_DerivedOwner.m_EndScreen != null)
            {
                m_DerivedOwner.m_HudLayers.EnableLayer(m_DerivedOwner.m_EndScreen.name);
            }
		}

		string FloatToMMSS(float time)
		{
			System.TimeSpan ts = System.TimeSpan.FromSeconds(time);
			// Example: 75.5 seconds gives Minutes 1, Seconds 15, Milliseconds 500, so
			// "01:15:0500". TimeSpan.Minutes is only the 0–59 part, so hours drop out: 3700
			// seconds shows "01:40:0000".
			return ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2") + ":" + ts.Milliseconds.ToString("D4");
		}

		string ColorToHex(Color c)
		{
			// Each channel, expected in the 0–1 range, is scaled to 255, floored, and written as
			// two lowercase hex digits in RRGGBBAA order. For example, (1, 0.5, 0, 1) becomes 255,
			// 127, 0, 255, which is "ff7f00ff".
			return Mathf.FloorToInt(c.r*255).ToString("x2")
			+ Mathf.FloorToInt(c.g*255).ToString("x2")
			+ Mathf.FloorToInt(c.b*255).ToString("x2")
			+ Mathf.FloorToInt(c.a*255).ToString("x2");
		}

		public override void Exit()
		{
            // This mirrors Setup's hide step, so the end screen is hidden as soon as ResetGame
            // leaves this state, even before Setup runs.
            if (m_DerivedOwner.m_HudLayers != null && m_DerivedOwner.m_EndScreen != null)
            {
                m_DerivedOwner.m_HudLayers.DisableLayer(m_DerivedOwner.m_EndScreen.name);
            }
        }

        void ResetHandler()
        {
            TransitionTo((int)StateNames.Setup);
        }
    }
}
