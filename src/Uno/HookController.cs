using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Uno;
using UnityEngine;

namespace Uno
{
	/// <summary>
	/// Determines where the hook is, if the player uses it, and if it hits a fish
	/// </summary>
	public class HookController : MonoBehaviour
	{
		// singleton reference
		private static HookController s_instance = null;
		/// <summary>
		/// Set by the first HookController to wake; a later duplicate destroys its own GameObject
		/// instead of replacing it.
		/// </summary>
		public static HookController instance { get { return s_instance; } }

		#region Parameters

		//==============================================================================

		WaitForSeconds m_timeOutTimer=new WaitForSeconds(1.5f);

		/// <summary>
		/// A control factory for modifying the amount of droop the line exhibits
		/// </summary>
		[SerializeField] private float m_lineDistance = 1f;

		/// <summary>
		/// Scaling applied to the pull-back force when the line is over-extended
		/// </summary>
		[SerializeField] private Vector3 m_forceScaler = new Vector3(0.1f, 0.1f, 0.1f);

		// Array for the different drops weights of the line
		[SerializeField]
		private float[] m_droop = new float[] {0, 0.5f, 0.75f, 0.9f, 1.0f, 1.0f, 0.9f, 0.75f, 0.5f, 0};

		// Adjustment factor on line droop
		[SerializeField]
		private float m_maxDroop = 0.25f;

		// a little extra force sloshing around for the lure
		[SerializeField]
		private Vector3 m_forceDelta = Vector3.zero;

		// a bit of dampening on the force delta
		[SerializeField]
		private Vector3 m_forceDeltaDampen = new Vector3(0.9f, 0.9f, 0.9f);

		// bias for bubble placement on lure
		[SerializeField] private Vector3 m_centerLureOffset = Vector3.zero;

		// different states that the hook could have
		public enum eHookState
		{
			kReadyToCast = 0,
			kInWater,
			kReelingIn,
			kCelebrating
		}

		//==============================================================================
		#endregion Parameters
		#region Members
		//==============================================================================

		// internal variables
		public eHookState HookState;
		/// <summary>
		/// Static, so it is shared by every instance and survives scene reloads; it is zeroed only
		/// when a hand with fish is reeled in.
		/// </summary>
		public static int FishCaughtCount;

		// Particle and lure controls
		[SerializeField] private ParticleSystem m_bubbles;
		private Rigidbody m_rigidBody;

		// renderer for the fishing line
		private LineRenderer m_line;

		// points for drawing the fishing line
		public Vector3[] m_linePts = new Vector3[10];

		// variables for the lure trigger
		private SphereCollider m_lureTrigger;
		/// <summary>
		/// Advanced by 0.01 per frame while reeling, so the reel-in takes about 100 frames whatever
		/// the frame rate.
		/// </summary>
		private float m_reelingPercentage;

		private bool FishCaught = false;


		[SerializeField] private GameObject m_badcastBlueprint;
		[SerializeField] private Transform m_greenReticle;
		[SerializeField] private Transform m_redReticle;
		private int m_badCastCount;

		//==============================================================================
		#endregion Members
		#region Initialization
		//==============================================================================

		private void Awake()
		{
			// singleton code
			if (s_instance == null)
			{
				// Early return below keeps a destroyed duplicate from subscribing to signals it
				// would never unsubscribe from as the live instance.
				s_instance = this;
			}
			else if (s_instance != this)
			{
				Destroy(gameObject);
				return;
			}

			//==============================================================================


			// subscribe to events
			FishSignal.Instance.SubscribeToSignal<Vector3>("MoveLureCursor", OnMoveLureCursor);
			FishSignal.Instance.SubscribeToSignal<Vector3, Vector3>("ApplyHookForce", OnApplyHookForce);
			FishSignal.Instance.SubscribeToSignal("ReleaseHook", OnReleaseHook);
			FishSignal.Instance.SubscribeToSignal<FishController>("FishHooked", OnFishHooked);
			FishSignal.Instance.SubscribeToSignal<Vector3>("UseHook", OnUseHook);
			FishSignal.Instance.SubscribeToSignal("HandIsDone", OnHandIsDone);
			SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
			FishSignal.Instance.SubscribeToSignal("reactToCatch", OnReactToCatch);

			// rig body for force jubbling
			m_rigidBody = GetComponent<Rigidbody>();
			// Starts kinematic so the hook follows the lure cursor instead of falling; physics is
			// switched on only when it is cast.
			m_rigidBody.isKinematic = true;

			// obtain our line renderer
			m_line = GetComponent<LineRenderer>();

			// start off as ready to cast
			SetNewHookState(eHookState.kReadyToCast);

			// notificaion of hook snapping onto lure cursor
			FishSignal.Instance.EmitSignal<HookController>("AttachHookToLureCursor", this);
			// Reset after the attach signal so the hook sits exactly on whatever parent that
			// signal gave it.
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;

			//------------------------------------


			// cache the sphere collider we use for detecting when we hit the water
			m_lureTrigger = GetComponent<SphereCollider>();

			// turn off poarticle
			m_bubbles.Stop();

			// Fades from nearly transparent at the start of the line to opaque white at the end.
			m_line.SetColors(new Color(1, 1, 1, 0.1f), Color.white);
			m_greenReticle.gameObject.SetActive(true);
			m_redReticle.gameObject.SetActive(false);
			m_badCastCount = 0;

			// Must run before the coroutine starts, or the first check would compare against an
			// unset DateTime and fire at once.
			ResetNoFishCaughtTimer();
			StartCoroutine(CheckForNoCaughtFish());

		}

		WaitForSeconds m_noFishTimer = new WaitForSeconds(1.0f);
		bool m_noticedNoFishCaughtVO = false;
		System.DateTime m_timeSinceLastCatch;

		// run a coroutine that pings to see if the player hasn't caught a fish in a while
		IEnumerator CheckForNoCaughtFish()
		{
			// Polls once a second.
			yield return m_noFishTimer;
			if (System.DateTime.Now.Subtract(m_timeSinceLastCatch).TotalSeconds > 20 &&
				m_noticedNoFishCaughtVO == false)
			{
				// Latched so the line is considered once per catch-free stretch, even when it is
				// skipped because another voice line is already playing.
				m_noticedNoFishCaughtVO = true;
				if (!AudioManager.Instance.IsChannelPlaying(AudioManager.eChannel.VO))
				{

					AudioManager.Instance.PlaySoundChannel("FishinWithKarl_Commentary_HaventCaughtFishInFewSeconds", AudioManager.eChannel.VO, AudioManager.ePriority.HIGH);
				}
			}
			// Restarts itself rather than looping, so each tick begins a new coroutine instance.
			StartCoroutine(CheckForNoCaughtFish());
		}

		// whenever the player catches a fish, reset the timer
		private void ResetNoFishCaughtTimer()
		{
			m_noticedNoFishCaughtVO = false;
			m_timeSinceLastCatch = System.DateTime.Now;
		}

		//==============================================================================
		#endregion Initialization
		#region Helper Functions
		//==============================================================================

		// we use this for the lure controller - so it can hide the bobber
		public bool IsLureInWater()
		{
			return (HookState == eHookState.kInWater);
		}

		//==============================================================================
		#endregion Helper Functions
		#region Marking for Death
		//==============================================================================

		// unregister ourselves for messages before destroying ourselves
		private void OnDestroy()
		{
			// unsubscribe to events
			FishSignal.Instance.UnsubscribeToSignal<Vector3>("MoveLureCursor", OnMoveLureCursor);
			FishSignal.Instance.UnsubscribeToSignal<Vector3, Vector3>("ApplyHookForce", OnApplyHookForce);
			FishSignal.Instance.UnsubscribeToSignal("ReleaseHook", OnReleaseHook);
			FishSignal.Instance.UnsubscribeToSignal<FishController>("FishHooked", OnFishHooked);
			FishSignal.Instance.UnsubscribeToSignal<Vector3>("UseHook", OnUseHook);
			FishSignal.Instance.UnsubscribeToSignal("HandIsDone", OnHandIsDone);
			SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
			// StopCoroutine is handed a freshly created enumerator, not the running one.
			StopCoroutine(CheckForNoCaughtFish());
		}

		//==============================================================================
		#endregion Marking for Death
		#region Game Loop
		//==============================================================================

		
		void Update()
		{
			// Counts down every frame and may go negative; the water triggers only act while it is
			// below zero, giving one splash per second at most.
			m_splashTimer -= Time.deltaTime;

			// normalize our forces delta values
			m_forceDelta.Scale(m_forceDeltaDampen);
			if (HookState == eHookState.kReadyToCast)
			{
				RaycastHit hit;

				if (Physics.Raycast(this.transform.position, -Vector3.up, out hit))
				{
					// Layer 24 is the same layer that counts as a bad cast in OnCollisionEnter;
					// the red reticle warns before the cast.
					if (hit.collider.gameObject.layer == 24)
					{
						m_greenReticle.gameObject.SetActive(false);
						m_redReticle.gameObject.SetActive(true);
					}
					else {
						m_greenReticle.gameObject.SetActive(true);
						m_redReticle.gameObject.SetActive(false);
					}
				}
			}

			//------------------------------------
			// update our line rendering with direction of hook
			DrawFishingLine();

			//------------------------------------
			if (HookState == eHookState.kReelingIn)
			{
				// Reaches 1.0 after 100 frames. Because the lerp starts each frame from the
				// already moved position, the hook closes in faster than linearly.
				m_reelingPercentage += 0.01f;

				// this is the point at which we're done trying to return the hook back to the cursor
				if (m_reelingPercentage >= 1.0f)
				{
					// OnUseHook has already zeroed the count; FishCaught holds whether fish came up.
					if (!FishCaught)
					{
						SetNewHookState(eHookState.kReadyToCast);
						AudioManager.Instance.PlaySound3DOneShot("SE_FailCatch01", transform);

					}
					else {
						SetNewHookState(eHookState.kCelebrating);
					}
				}
				else
				{
					// smoothly translate the transform
					Vector3 curPos = transform.position;
					Vector3 endPos = LureCursorController.LureTransform.position;
					transform.position = Vector3.Lerp(curPos, endPos, m_reelingPercentage);
					transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, 0.1f);
				}
			}
			else if (HookState == eHookState.kInWater)
			{
				// logic to apply force if the fish line is over-extended
				float distance = LureCursorController.instance.Distance(transform.position);

				// jubble the hook around a little in the water
				m_rigidBody.AddForce(m_forceDelta);

				// if our distance is over our set line distance, then we apply more force on the hook
				if (distance > m_lineDistance)
				{
					// get delta vector to apply
					Vector3 deltaForce = LureCursorController.instance.UnitizedVector(transform.position);
					// Flattened so the pull-back never lifts or sinks the hook, only drags it
					// sideways toward the lure.
					deltaForce.y = 0;
					deltaForce.Scale(m_forceScaler);
					m_forceDelta += deltaForce;

					// adjust the angle of the lure to lens with the incorrect forces
					Quaternion targetRotation = Quaternion.LookRotation(deltaForce);
					// LookRotation points the forward axis; the extra 90 degrees turns the hook's
					// up axis onto the pull direction instead. If deltaForce were zero,
					// LookRotation would get a zero vector.
					targetRotation *= Quaternion.Euler(90, 0, 0);
					transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.1f);
				}
			}
			// Sent every frame in every state so listeners always know where the hook is.
			FishSignal.Instance.EmitSignal<Vector3>("MoveHook", transform.position);
		}

		//------------------------------------

		// handle our line drawing
		private void DrawFishingLine()
		{
			if (HookState == eHookState.kInWater || HookState == eHookState.kReelingIn)
			{
				m_line.enabled = true;

				// first determine our end points
				Vector3 endPt = LureCursorController.instance.LurePosition();
				// Line starts at the lure's offset edge along its up axis rather than at its
				// pivot.
				Vector3 edgePos = transform.up;
				edgePos.Scale(m_centerLureOffset);
				Vector3 startPt = transform.position - edgePos;

				// determine our drop factor based on distance between the points
				float distance = LureCursorController.instance.Distance(transform.position);
				// The result falls between 1 - m_maxDroop and 1 and shrinks as the line stretches.
				// With distance 0.5, m_lineDistance 1 and m_maxDroop 0.25 it is 1 - 0.5*0.25 =
				// 0.875.
				float droopFactor = 1.0f - Mathf.Clamp(distance / m_lineDistance, 0, 1) * m_maxDroop;

				// determine our increment of increase from start->end pt
				float inc = 1.0f / m_linePts.Length;
				float curValue = 0;

				for (int i = 0; i < m_linePts.Length; i++)
				{
					// lerps the drop height to start from Y = 0 and end val of drop factor
					Vector3 ptPos = Vector3.Lerp(endPt, startPt, curValue);

					// apply drop factor adjustment here
					ptPos.y = ptPos.y - (droopFactor * m_droop[i]);

					// assign it!
					m_linePts[i] = ptPos;

					// increment more!
					curValue += inc;
				}

				m_line.SetPositions(m_linePts);
			}
			else
			{
				m_line.enabled = false;
			}
		}

		void SetFishingLineOpacity(float _opacity)
		{
			// Fades the shared material instance; the tween runs over half a second.
			m_line.material.DOFade(_opacity, 0.5f);
		}
		//==============================================================================
		#endregion Game Loop
		#region Event Callbacks
		//==============================================================================
		void OnGameOver()
		{
			if (HookState == eHookState.kInWater)
			{
				// Only a hook in the water is forced to finish; other states ignore game over.
				StartCoroutine(AutoHook());
			}
		}


		//------------------------------------

		// handle force callback
		void OnApplyHookForce(Vector3 _deltaForce, Vector3 _bounds)
		{
			if (HookState == eHookState.kInWater)
			{
				_deltaForce.Scale(_bounds);
				m_forceDelta += _deltaForce;
			}
		}

		void OnReleaseHook()
		{
		}

		void OnCollisionEnter(Collision hit)
		{
			// m_hasHitWater ignores bad-ground hits once the hook has touched water during this
			// cast.
			if(hit.gameObject.layer ==24&& !m_hasHitWater)
	        {
				m_greenReticle.gameObject.SetActive(false);
				m_redReticle.gameObject.SetActive(true);
				// Only the first bad cast of the session plays the effect; the sound and auto-hook
				// repeat every time.
				if (m_badCastCount == 0)
				{
					FishSignal.Instance.EmitSignal<GameObject, Vector3>("kPlayAnimatedEffect", m_badcastBlueprint, transform.position);
				}
				AudioManager.Instance.PlaySound3DOneShot("SE_FailCatch01", transform);
				m_badCastCount++;
				StartCoroutine(AutoHook()); // Auto Hook

				// Puts the reticle back to green after a second by name, so renaming ResetReticle
				// breaks this silently.
				Invoke("ResetReticle", 1.0f);
			}
		}

		void ResetReticle()
	    {
			m_greenReticle.gameObject.SetActive(true);
			m_redReticle.gameObject.SetActive(false);
		}

		float m_splashTimer;

		bool m_hasHitWater = false;

		// collision triggers for determining what else we're in
		void OnTriggerEnter(Collider hit)
		{
			//check for entering water layer
			if (hit.gameObject.layer == 11 && m_splashTimer < 0)
			{
				FishSignal.Instance.EmitSignal<string, Vector3>("PlayEffect", "SplashFx", transform.position);
				FishSignal.Instance.EmitSignal<string, Vector3>("PlayEffect", "SplashManyFx", transform.position);
				AudioManager.Instance.PlaySound3DOneShot("SE_Splash01", transform);
				m_bubbles.Play();

				// add a little upward force to the lure as it enters the water
				m_forceDelta += new Vector3(0f, 0.2f, 0f);

				// make it heavier so it stays down
				m_rigidBody.drag = 8.0f;
				m_splashTimer = 1f;
				m_hasHitWater = true;


			}
		}


		// collision triggers for determining what else we're in
		void OnTriggerExit(Collider hit)
		{
			//check for entering water layer
			if (hit.gameObject.layer == 11 && m_splashTimer < 0)
			{
				FishSignal.Instance.EmitSignal<string, Vector3>("PlayEffect", "SplashFx", transform.position);
				FishSignal.Instance.EmitSignal<string, Vector3>("PlayEffect", "SplashManyFx", transform.position);
				m_bubbles.Stop();
				m_splashTimer = 1f;
			}
		}

		//--------------------------------------

		void OnFishHooked(FishController _fish)
		{
			// after we've caught a fish, reset the timer for calling
			// out to the player if they're taking too long to catch a fish
			ResetNoFishCaughtTimer();
			// A carp hand has already reeled the hook in (FishingHand hears this signal first) and scored this fish.
			if (CanFishBeCaught())
				FishCaughtCount++;

			// Auto hook if the luck ammount has been reached
			if (FishCaughtCount == 15)
			{
				StartCoroutine(AutoHook());
			}
		}

		IEnumerator AutoHook()
		{
			// A new WaitForSeconds each time, so the signal is sent half a second later.
			yield return new WaitForSeconds(0.5f);
			FishSignal.Instance.EmitSignal("kHookFull");
		}

		// called when the player uses the hook - pull it into the water
		// or reel it back in
		void OnUseHook(Vector3 _motionVector)
		{
			// Set before the state check, so it applies even when the hook is reeling in or
			// celebrating and nothing else changes.
			m_rigidBody.drag = .1f;
			// if its ready to cast, put it in the water
			if (HookState == eHookState.kReadyToCast)
			{
				// Stops tweens running on the hook's transform before physics takes over.
				DOTween.Kill(transform, false);

				// notificaion of hook snapping onto diaraman rig
				FishSignal.Instance.EmitSignal<HookController>("AttachHookToDiarama", this);
				AudioManager.Instance.PlaySound3DOneShot("SE_Cast01", transform);

				m_rigidBody.isKinematic = false;
				SetNewHookState(eHookState.kInWater);
				// The player's motion becomes the first nudge, then decays through
				// m_forceDeltaDampen.
				m_forceDelta = _motionVector;


				FishSignal.Instance.EmitSignal<Vector3, float>("fishScurry", transform.position, 2.0f);
				FishSignal.Instance.EmitSignal("kEnableFishRigBods");


				FishSignal.Instance.EmitSignal<float>("kSetBobberOpacity", 0.25f);
				SetFishingLineOpacity(1);

				//resetting
				FishCaught = false;
				m_hasHitWater = false;

				FishSignal.Instance.EmitSignal("kHelpPlayerCast");
			}


			// reeling it in
			else if (HookState == eHookState.kInWater)
			{
				// stop physics on the hook while reeling in
				m_rigidBody.isKinematic = true;

				// notificaion of hook snapping onto lure cursor
				FishSignal.Instance.EmitSignal<HookController>("AttachHookToLureCursor", this);
				AudioManager.Instance.PlaySound3DOneShot("SE_Reel01", transform);
				SetNewHookState(eHookState.kReelingIn);
				m_reelingPercentage = 0;
				m_forceDelta = Vector3.zero;

				// drop away the dudes
				FishSignal.Instance.EmitSignal("kDisableFishRigBods");

				FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kJumpUp);

				FishSignal.Instance.EmitSignal<float>("kSetBobberOpacity", 1.0f);
				SetFishingLineOpacity(0.0f);

				if (FishCaughtCount > 0)
				{
					FishSignal.Instance.EmitSignal("CompleteHand");
					FishCaughtCount = 0;
					FishCaught = true;
				}
				else
				{
					FishCaught = false;
					AudioManager.Instance.PlaySoundChannel("AU_Boo", AudioManager.eChannel.AUDIENCE,AudioManager.ePriority.LOW);
				}
				FishSignal.Instance.EmitSignal("kHelpPlayerReeledIn");

			}
		}

		// called when the hook has been put into an internal state
		void SetNewHookState(eHookState _state)
		{
			HookState = _state;
			// Every state change goes through here so listeners stay in step with HookState.
			FishSignal.Instance.EmitSignal<HookController.eHookState>("kHelpSetHookState", HookState);
		}


		void OnReactToCatch()
		{
			if (!FishCaught)
			{
				FishSignal.Instance.EmitSignal<KarlController.eKarlAnim>("KarlAnim", KarlController.eKarlAnim.kNoFish);
			}
		}

		void OnHandIsDone()
		{
			SetNewHookState(eHookState.kReadyToCast);
		}

		void OnMoveLureCursor(Vector3 _localPosition)
		{
			if (HookState == eHookState.kReadyToCast ||
				HookState == eHookState.kCelebrating)
			{
				// While in the water or reeling, the hook ignores the cursor and moves by physics
				// or the reel-in lerp.
				transform.localPosition = _localPosition;
			}
		}

		//==============================================================================
		#endregion Event Callbacks
		#region Public Methods
		//==============================================================================

		// getter functions as to whether in water
		// depreciated
		public bool CanFishBeCaught() { 
			bool canBeCaught = false;
			if (HookState == eHookState.kInWater)
	        {
				canBeCaught = true;
	        }
			return canBeCaught;
		}
	    #endregion
	}
}
