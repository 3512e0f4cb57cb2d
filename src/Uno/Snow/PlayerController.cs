/*
 * Holds the skier's tuning values and the shared data its states read and write, and runs those
 * states in a string-keyed state machine. Awake creates the state objects and registers the
 * transitions from Initialize through Wait and Start into Ski, and on to Jump, Aerial, Air, Land,
 * Crash and Reset. Start then collects the rigidbody and other components. Update and FixedUpdate
 * forward to the machine. Ski and air tuning are separate PhysicsParameters sets; Crash shares the
 * ski set, and Aerial reads its maxVelocity.
 */
using System;
using UnityEngine;
using Framework;

namespace Uno.Snow
{
  	public class PlayerController : MonoBehaviour
  	{
		[SerializeField] public ControlParameters m_controller;
		/// <summary>
		/// This set goes to both the ski and crash states, and the aerial state reads its
		/// maxVelocity.
		/// </summary>
		[SerializeField] public PhysicsParameters m_skiPhysics;
	    /// <summary>
	    /// Drag, torque, torqueBoost and collisionDistance for the air state.
	    /// </summary>
	    [SerializeField] public PhysicsParameters m_airPhysics;
	    [SerializeField] [Range( 0, 50)] public float m_jumpImpulse = 10.0f;
	    [SerializeField] [Range( 0, 50)] public float m_rampImpulse = 20.0f;
	    [SerializeField] [Range( 0, 50)] public float m_rampForce = 30.0f;
	    [SerializeField] [Range( 0, 5)] public float m_resetTime = 3.0f;
	    /// <summary>
	    /// The largest tilt, in degrees from the ground normal, that the air state still treats as
	    /// a landing.
	    /// </summary>
	    [SerializeField] [Range(0, 80)] public float m_landThreshold = 45.0f;
	    /// <summary>
	    /// The layers the air state's downward landing ray can hit.
	    /// </summary>
	    [SerializeField] public LayerMask m_contactLayer;

        public StateMachine<PlayerController, string> stateMachine { get; set; }
		public PlayerSki skis { get; set; }

		public Controls controls { get; set; }
		/// <summary>
		/// Awake creates this object, but its rigidBody is set only in Start, so it is null until
		/// then.
		/// </summary>
		public Physics physics { get; set; }

		public PlayerScanner scanner { get; set; }
		public CharacterController characterController { get; set; }

        public float boost { get; set; }
	    /// <summary>
	    /// The aerial state reads this to choose a takeoff force of 5 instead of 2.
	    /// </summary>
	    public bool onRamp { get; set; }

	    public bool onRampBoost { get; set; }

	    /// <summary>
	    /// The air state writes this on every FixedUpdate.
	    /// </summary>
	    public Vector3 airVelocity { get; set; }

	    public float amplitude { get; set; }

	    // The two states that take input, kept so the skier's end can exit them.
	    private PlayerAirState m_air;
	    private PlayerSkiState m_ski;

		public class Controls
		{
			public Vector2 velocity = Vector2.zero;
		}

		[Serializable]
		public class ControlParameters
		{
		    [SerializeField] [Range(  0, 20)] public float velocity = 1.0f;
		    [SerializeField] [Range(  0, 20)] public float maxVelocity = 1.0f;
		    [SerializeField] [Range(  0, 1)]  public float dampTime = 1.0f;
		    [SerializeField] [Range(  0, 5)]  public float autoThreshold = 1.0f;
		    [SerializeField] [Range(  0, 90)] public float autoAngleMax = 50.0f;
		    [SerializeField] [Range(  0, 90)] public float autoAngleMin = 5.0f;
		    [SerializeField] [Range(  0, 20)] public float autoVelocity = 1.0f;
		}

	    /// <summary>
	    /// Shared physics data; the air state's input writes torque, and its FixedUpdate applies
	    /// it.
	    /// </summary>
	    public class Physics
	    {
	        public Rigidbody rigidBody;
	        public float pushForce = 0;
	        public Vector3 force = Vector3.zero;
	        public Vector3 torque = Vector3.zero;
	    }
	    
	    [Serializable]
	    public class PhysicsParameters
	    {
	        [SerializeField] [Range( 0,  50)] public float pushForce = 1.0f;
	        [SerializeField] [Range( 0,  50)] public float minForce  = 1.0f;
	        [SerializeField] [Range( 0,  50)] public float force = 5.0f;
	        [SerializeField] [Range( 0,  50)] public float minVelocity  = 1.0f;
	        [SerializeField] [Range( 0,  50)] public float maxVelocity = 5.0f;
	        [SerializeField] [Range( 0,  50)] public float drag = 2.0f;
	        [SerializeField] [Range( 0,  50)] public float angularDrag = 2.0f;
	        [SerializeField] [Range( 0,  50)] public float torque = 2.0f;
	        [SerializeField] [Range( 0,  50)] public float torqueBoost = 2.0f;
	        [SerializeField] [Range( 0,  50)] public float modifierBoost = 2.0f;
	        [SerializeField] [Range( 0,  50)] public float collisionDistance = 0.1f;
		}

	  	void Awake()
        {
	        onRamp = false;
	        onRampBoost = false;
            controls = new Controls();
            physics  = new Physics();

			stateMachine = new StateMachine<PlayerController, string>(this);

		    // The same air and ski objects back several transitions, so their fields are shared by
		    // every route into them.
		    PlayerAirState     air    = m_air = new PlayerAirState(this, m_airPhysics);
			PlayerSkiState     ski    = m_ski = new PlayerSkiState(this, m_skiPhysics);
			PlayerResetState   reset  = new PlayerResetState(this);
			PlayerCrashState   crash  = new PlayerCrashState(this, m_skiPhysics);
			
			stateMachine.AddTransition("Initialize",     "Initialize", "Wait",     new PlayerInitializeState(this) );
			stateMachine.AddTransition("Initialize",     "Wait",       "Wait",     new PlayerWaitState(this) );
			stateMachine.AddTransition("Wait",           "Start",      "Start",    new PlayerStartState(this) );
			stateMachine.AddTransition("Start",          "Ski",        "Ski",      ski );
			stateMachine.AddTransition("Reset",          "Ski",        "Ski",      ski );
			stateMachine.AddTransition("Land",           "Ski",        "Ski",      ski );
			stateMachine.AddTransition("Ski",            "Jump",       "Jump",     new PlayerJumpState(this) );

            stateMachine.AddTransition("Ski",            "Aerial",     "Aerial",        new PlayerAerialState(this) );
            stateMachine.AddTransition("Aerial",         "Air",        "Air",        air );
            
		    stateMachine.AddTransition("Jump",           "Air",        "Air",      air );
			stateMachine.AddTransition("Ski",            "Crash",      "Crash",    crash);
			stateMachine.AddTransition("Air",            "Crash",      "Crash",    crash);
			stateMachine.AddTransition("Crash",          "Reset",      "Reset",    reset);
			stateMachine.AddTransition("Ski",            "Reset",      "Reset",    reset);
			stateMachine.AddTransition("Air",            "Land",       "Land",     new PlayerLandState(this) );
			// The machine begins at Initialize, the source state of the first two transitions.
			stateMachine.stateID = "Initialize";
		}

		void Start()
		{
			// Start runs after every Awake, so these components are found after the state objects
			// already exist.
			physics.rigidBody = GetComponent<Rigidbody>();
			skis = GetComponent<PlayerSki>();
			characterController = GetComponentInChildren<CharacterController>();
			scanner = GetComponentInChildren<PlayerScanner>();
		}
		
		void OnDestroy()
		{
			// Ski and Air unsubscribe from input only in Exit; exiting both here keeps input from
			// reaching a destroyed skier after the scene ends.
			m_ski.Exit();
			m_air.Exit();
		}

		void Update()
		{
            // Per-frame logic goes to the current state; physics work goes through FixedUpdate
            // below.
            stateMachine.Update();
		}

		private void FixedUpdate()
		{
            stateMachine.FixedUpdate();
		}
	}
}
