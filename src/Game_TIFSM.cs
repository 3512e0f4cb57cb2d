/// <summary>
/// A state machine with one state, Uninitialized, whose Enter, Process and Exit do nothing.
/// InitStateMachine registers the enum type and sizes the state array by NUM_STATES. It then gives
/// each state this machine as owner and transitions to Uninitialized. Every slot below NUM_STATES
/// must be filled before the Init loop, because the loop calls Init on each entry.
/// </summary>
public class Game_TIFSM : TIFSM
{
    protected override void InitStateMachine()
    {
		m_StateEnumerationType = typeof(StateNames);

		m_States = new TIState[(int)StateNames.NUM_STATES];
		m_States[(int)StateNames.Uninitialized] = new Uninitialized_State();

		foreach (TIState state in m_States)
		{
			state.Init(this);
		}

		TransitionTo((int)StateNames.Uninitialized);
    }

    [System.Serializable]
    private class Uninitialized_State : TIState
    {
        private StartGame_TIFSM m_DerivedOwner;
        private float m_StartTime;
        private InControl.InputDevice m_Input;

        public override void Init(TIFSM owner)
        {
            base.Init(owner);
            m_DerivedOwner = owner as StartGame_TIFSM;
        }

        public override void Enter()
        {
            
        }

        public override void Process()
        {
            
        }

        public override void Exit()
        {

        }
    }
    private enum StateNames
    {
        INVALID = -1,

        Uninitialized = 0,

        NUM_STATES
    }
    private NetworkingShim.NetworkView m_NetView;
}
