/*
 * Drives the golf aiming gizmo through a small state machine that advances only on signals. Setup,
 * countdown and start signals bring it to aiming, and each kUpdateAimGizmo call, carrying the
 * ball's origin transform, then acts according to the current state. While aiming, stick input
 * becomes a pull percent and a shot direction, published through the static PullPercent,
 * AimGizmoVector and AimGizmoForce. A simulated trajectory then places pooled dots and the arrow
 * at its first hit. A swing trigger arms the strike for the next update, which dismisses the dots
 * and starts the golfer's swing, and kGolferStrikesBall later sends the shot with a random
 * deviation.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

namespace Uno.Golf
{
	public class AimGizmoController : MonoBehaviour {

		[SerializeField]
		Gradient m_tensionColor = new Gradient();

		/// <summary>
		/// Force at full pull; Aim sets every AimGizmoForce component to this times PullPercent,
		/// e.g. 25 * 0.6 = 15.
		/// </summary>
		[SerializeField]
		float m_maxForce = 25f;

		[SerializeField]
		GameObject m_dotsBlueprint;

		[SerializeField]
		Transform m_aimArrow;

		[SerializeField]
		Transform m_aimArrowGeo;

		[SerializeField]
		GameObject m_scratchParent;

		[SerializeField]
		private bool m_usePullControl = false;

		private eAimGizmoState m_state;

		private Renderer m_aimArrowRenderer;
		private Vector3 m_hitpt;

		List<GolfDotController> m_dots = new List<GolfDotController>();
		/// <summary>
		/// Forty simulated trajectory points; Awake also creates one dot per point, so m_dots[i]
		/// always pairs with m_aimLine[i].
		/// </summary>
		Vector3[] m_aimLine = new Vector3[40];
		/// <summary>
		/// Pull below this hides the dots and makes OnSwingTrigger refuse the swing.
		/// </summary>
		float m_noShotPercent = 0.3f;
		float m_deviationPercent;
		/// <summary>
		/// Set by GetTrajectoryPoints from the layer of the first hit and used to colour dots and
		/// arrow red; a trajectory that hits nothing leaves it as it was.
		/// </summary>
		bool m_badShot = false;
		bool m_teePlatform;

		// these are the same object, scaled-in for a more dramatic presentation
		Transform m_gizmoOrigin;
		Transform m_gizmoPullback;

		/// <summary>
		/// Smoothed stick position carried between Aim calls; zeroed when a fresh aim begins but
		/// kept on a try-again.
		/// </summary>
		Vector3 m_lastJoystickLocation, m_currentJoystickLocation;
		/// <summary>
		/// Length of the smoothed stick position; with relative controls each axis is clamped to
		/// [-1, 1], so it can reach about 1.41 on a diagonal.
		/// </summary>
		public static float PullPercent = 0f;

		public static Vector3 AimGizmoVector;
		public static Vector3 AimGizmoForce;

		/// <summary>
		/// Normal flow: kGameNotStarted, kOffBegin, kOffWait, kBeginAim, kAim, kStrikeBall,
		/// kStruck, then back to kBeginAim or kTryAgainBegin for the next shot.
		/// </summary>
		enum eAimGizmoState {
			kGameNotStarted,
			kOffBegin,
			kOffWait,
			kTryAgainBegin,
			kBeginAim,
			kAim,
			kStrikeBall,
			kStruck
		}


		/// <summary>
		/// The arrow stays hidden until OnSetupFirstTee, and nothing reacts to kUpdateAimGizmo
		/// until that signal moves the state off kGameNotStarted.
		/// </summary>
		void Awake () {
			m_state = eAimGizmoState.kGameNotStarted;
			m_aimArrow.gameObject.SetActive(false);
			GolfSignal.Instance.SubscribeToSignal( "StartGame", OnStartGame);
			GolfSignal.Instance.SubscribeToSignal<Transform>( "kUpdateAimGizmo", OnUpdateAimGizmo);
			GolfSignal.Instance.SubscribeToSignal( "kSwingTrigger", OnSwingTrigger);
			GolfSignal.Instance.SubscribeToSignal<GameObject>( "kBallStopped", OnBallStopped);
			GolfSignal.Instance.SubscribeToSignal<bool>( "kSetBTest", OnSetBTest);
			GolfSignal.Instance.SubscribeToSignal<bool>( "kStartNextShot", OnStartNextShot);
			GolfSignal.Instance.SubscribeToSignal( "kGolferStrikesBall", OnGolferStrikesBall);
			GolfSignal.Instance.SubscribeToSignal( "kSetupFirstTee", OnSetupFirstTee);
			SignalManager.Instance.SubscribeToSignal( "CountdownComplete", OnLetPlayerGolf);

			//	cross-scene reference grab
			m_aimArrowRenderer = m_aimArrowGeo.GetComponent<Renderer>();

			// attach origin and pullback
			m_scratchParent = new GameObject();
			// The pullback is a child of the parentless scratch object, so its world position is
			// the parent's position plus the stick offset Aim writes into it.
			GameObject pb = new GameObject();
			pb.transform.SetParent( m_scratchParent.transform);
			m_gizmoOrigin = m_scratchParent.transform;
			m_gizmoPullback = pb.transform;

			// Pools one hidden dot per aim-line point under this object, so DoAimLine only toggles
			// and repositions dots.
			for( int i = 0; i < m_aimLine.Length; i++) {
				GameObject _go = Instantiate( m_dotsBlueprint, transform);
				GolfDotController _dc = _go.GetComponent<GolfDotController>();
				m_dots.Add( _dc);
				_go.SetActive( false);
			}

			m_aimArrow.transform.position = this.transform.position;
		}


		void OnDestroy () {

			GolfSignal.Instance.UnsubscribeToSignal( "StartGame", OnStartGame);
			GolfSignal.Instance.UnsubscribeToSignal<Transform>( "kUpdateAimGizmo", OnUpdateAimGizmo);
			GolfSignal.Instance.UnsubscribeToSignal( "kSwingTrigger", OnSwingTrigger);
			GolfSignal.Instance.UnsubscribeToSignal<GameObject>( "kBallStopped", OnBallStopped);
			GolfSignal.Instance.UnsubscribeToSignal<bool>( "kStartNextShot", OnStartNextShot);
			GolfSignal.Instance.UnsubscribeToSignal( "kGolferStrikesBall", OnGolferStrikesBall);
			GolfSignal.Instance.UnsubscribeToSignal( "kSetupFirstTee", OnSetupFirstTee);
			SignalManager.Instance.UnsubscribeToSignal( "CountdownComplete", OnLetPlayerGolf);
		}


		void OnSetupFirstTee () {
			m_state = eAimGizmoState.kOffBegin;
			m_aimArrow.gameObject.SetActive(true);
		}


		void OnLetPlayerGolf() {
			m_state = eAimGizmoState.kBeginAim;
		}


		void OnSetBTest(bool _state)
		{
			m_usePullControl = _state;
			if (_state)
				print("Using pull control...");
			else 
				print("Using direct control...");
		}


		/// <summary>
		/// Called repeatedly with the ball's origin; the state decides whether it parks the arrow,
		/// aims or strikes.
		/// </summary>
		void OnUpdateAimGizmo(Transform _origin)
		{
			switch( m_state) {
				// Runs once: it moves the arrow to the ball and then waits for StartGame.
				case eAimGizmoState.kOffBegin:
					m_state = eAimGizmoState.kOffWait;
					m_aimArrow.transform.position = _origin.position;
					break;

				case eAimGizmoState.kBeginAim:
					// Clears the stick memory so the first aim frame uses raw input; Aim is called
					// without easing for the same reason.
					m_lastJoystickLocation = Vector3.zero;
					GolfSignal.Instance.EmitSignal("kMakeFlagsBig");
					m_state = eAimGizmoState.kAim;
					Aim( _origin, false);
					break;

				case eAimGizmoState.kTryAgainBegin:
					// Passes through kBeginAim to kAim in the same call, but unlike kBeginAim
					// keeps m_lastJoystickLocation, so the previous aim carries over.
					m_state = eAimGizmoState.kBeginAim;
					GolfSignal.Instance.EmitSignal("kMakeFlagsBig");
					m_state = eAimGizmoState.kAim;
					Aim( _origin, false);
					break;

				case eAimGizmoState.kAim:
					Aim( _origin, true);
					break;

				// StrikeBall switches to kStruck, so this branch runs once; later updates do
				// nothing until OnStartNextShot.
				case eAimGizmoState.kStrikeBall:
					GolfSignal.Instance.EmitSignal("kMakeFlagsSmall");
					StrikeBall( _origin);
					break;
			}		
		}


		//	update every frame when waiting for player to take a shot
		//	called from OnUpdateAimGizmo
		void Aim( Transform _origin, bool _lerpControls)
		{
			// get input, record magnitude
			Vector3 _input = (Vector3)GolfGameManager.instance.Joystick;
			Vector3 _currentLocation;

			// Relative mode treats the stick as a speed: each call adds 5% of the input, clamps
			// each axis, then eases 25% toward that. From 0 with input x = 1, the target is 0.05
			// and the stored value becomes 0.0125.
			if (GolfGameManager.UseRelativeControls)
			{
				var _newLocation = m_lastJoystickLocation;
				float _joyAcc = .05f;
				_input.Scale(new Vector3(_joyAcc, _joyAcc, 0));
				_newLocation += _input;

				_newLocation.x = Mathf.Clamp(_newLocation.x, -1f, 1f);
				_newLocation.y = Mathf.Clamp(_newLocation.y, -1f, 1f);
				m_lastJoystickLocation = Vector3.Lerp(m_lastJoystickLocation, _newLocation, .25f);
				_currentLocation = m_lastJoystickLocation;
			}
			else {
				// Direct mode follows the stick itself, easing 10% per call when lerping, e.g.
				// from 0 toward 1 gives 0.1.
				if (_lerpControls) {
					_currentLocation = Vector3.Lerp(m_lastJoystickLocation, _input, 0.1f);
				} else {
					_currentLocation = _input;
				}
				m_lastJoystickLocation = _currentLocation;

			}

			PullPercent = _currentLocation.magnitude;

			// toggle
			m_gizmoOrigin.localPosition = new Vector3( 0, -1.5f, 0);
			if (m_usePullControl) {
				m_gizmoPullback.localPosition = new Vector3(_currentLocation.x, 0, _currentLocation.y * -1);
			} else {
				m_gizmoPullback.localPosition = new Vector3(_currentLocation.x, 0, _currentLocation.y * -1);
			}

			// Every axis gets the same value, so scaling the unit direction by it in DoAimLine is
			// a uniform multiply.
			float _forceMultiplier = m_maxForce * PullPercent;
			AimGizmoForce.x = _forceMultiplier;
			AimGizmoForce.y = _forceMultiplier;
			AimGizmoForce.z = _forceMultiplier;

			ReticleController.SetPullForce(PullPercent);

			//	controller automatically updates ~local position and rotation with parent
			AimGizmoVector = m_gizmoPullback.position * -1f;
			AimGizmoVector.Normalize();

			DoAimLine(_origin.position);
		}

		
		void DoAimLine (Vector3 _origin) {
			
			// The shot velocity is the unit aim direction times the force, e.g. magnitude 15 at
			// 60% pull with the default maximum.
			Vector3 _shotVector = AimGizmoVector;
			GolfSignal.Instance.EmitSignal<Vector3>("kAimGolfer", AimGizmoVector);
			_shotVector.Scale( AimGizmoForce);

			//	aim line - lerp from golfer to post-hit collision
			int _hitIndex = GetTrajectoryPoints( _origin, _shotVector);
			float _pointsFloat = _hitIndex;

			float _deviationPercent = 0f;


			//	reset dot drawing
			for (int i = 0; i < m_aimLine.Length; i++) {
				m_dots[i].gameObject.SetActive( false);
			}
			bool _showDots = Mathf.Abs(PullPercent) > m_noShotPercent;
			//zero out the y value if I want it to stay on top level
			if (!_showDots)
			{
				m_hitpt.y = 0;
			}
			float _timeIter = 0;
			float _tensionPercent = 0f;

			//	create and distribute the dots
			if (_showDots && _hitIndex > 0) {
				// The tension step spreads PullPercent across the hit points, so the colour
				// sampled after the last dot is at PullPercent. Dot size grows from 0.5 to 1.0;
				// with 20 points and pull 0.8, the steps are 0.04 and 0.025.
				_timeIter = PullPercent / _pointsFloat;
				float _pointPercent = .5f;
				float _speedSize = 0.5f / _pointsFloat;

				for (int i = 0; i < _hitIndex; i++) {
					_pointPercent += _speedSize;

					if (m_badShot) {
						m_dots[i].Setup( _deviationPercent, m_aimLine[i], _pointPercent, Color.red);
					} else {
						m_dots[i].Setup( _deviationPercent, m_aimLine[i], _pointPercent, m_tensionColor.Evaluate( _tensionPercent));
						_tensionPercent += _timeIter;
					}
				}
			}

			// The arrow sits where the trajectory first hits, or at the last simulated point if
			// nothing is hit. Without dots, its colour comes from the gradient's start.
			m_aimArrow.position = m_hitpt;
			if (m_badShot) {
				m_aimArrowRenderer.material.SetColor( "_Color", Color.red);
			} else {
				m_aimArrowRenderer.material.SetColor( "_Color", m_tensionColor.Evaluate( _tensionPercent));
			}
		}


		//--------------------------------------------------------------------------
		//	trajectory line calculation
		//	return last placed point in the aim line array for scaling golf dots
		//--------------------------------------------------------------------------	

		int GetTrajectoryPoints( Vector3 _startPos, Vector3 _startVelocity) {

			// The path is integrated with velocity updated before position, using a step of four
			// physics steps. At a 0.02 s fixed step, that is 0.08 s per point and 3.2 s for all
			// 40.
			RaycastHit hit;
			Vector3 _nextPos = Vector3.zero;
			Vector3 _currentVelocity = _startVelocity;		// save this off because it'll get monkeyed with below
			Vector3 _gravity = Physics.gravity;
			float _timeInterval = Time.fixedDeltaTime * 4f;

			for (int i = 0; i < m_aimLine.Length; i++) {
				m_aimLine[i] = _nextPos + _startPos;
				_currentVelocity += _gravity * _timeInterval;
				_nextPos += _currentVelocity * _timeInterval;
			}

			// If nothing is hit, the result is 40 and the hit point is the last simulated point,
			// so every dot is drawn.
			int _hitIndex = m_aimLine.Length;
			m_hitpt = m_aimLine[ m_aimLine.Length - 1];
			m_teePlatform = false;

			// Each ray runs from one point to the next, starting at point 1. The segment leaving
			// the start position is never tested.
			for (int i = 1; i < m_aimLine.Length - 1; i++) {
				Vector3 _rd = m_aimLine[ i + 1] - m_aimLine[i];
				if (Physics.Raycast(m_aimLine[i], _rd, out hit, _rd.magnitude)) {

					// A first hit on layer 24 marks the shot bad; a hit on layer 26 is skipped,
					// and the search goes on to the next segment.
					if (hit.collider.gameObject.layer == 24) {
						m_badShot = true;
					} else if (hit.collider.gameObject.layer == 26) {
						// do not affect the material, so it looks like you made this shot
						continue; 
					} else {
						m_badShot = false; // if nothing else triggered, let's make sure the shot is un-marked.
					}

					m_hitpt = hit.point;
					// Dots 0 to i-1 are drawn, ending just before the segment that hit.
					_hitIndex = i;
					break;
				}
			}

			return _hitIndex;
		}


		//	pulling away on the joystick creates more tension for the shot
		//	more tension creates a stronger swing.
		//	stronger results in ticks: +force, -accuracy
		void OnSwingTrigger () {

			// The strike itself happens on the next kUpdateAimGizmo; this only arms it, and only
			// while aiming.
			if (Mathf.Abs(PullPercent) < m_noShotPercent) {
				print( "No swing on close ball.");
				return;
			}

			if (m_state == eAimGizmoState.kAim) {
				m_state = eAimGizmoState.kStrikeBall;
			}
		}


		/// <summary>
		/// Dots leave with delays of 0.1, 0.2 and so on up to 4.0 s for 40 dots. The deviation read
		/// from the reticle is kept for OnGolferStrikesBall, and the swing is sent with 0.75 of the
		/// pull.
		/// </summary>
		void StrikeBall( Transform _origin) {
			float _dotTime = 0.1f;

			for (int i = 0; i < m_dots.Count; i++) {
				m_dots[i].GoAwayWithStyle( _dotTime);
				_dotTime += 0.1f;
			}

			m_state = eAimGizmoState.kStruck;
			m_deviationPercent = ReticleController.ReticleScale();

			GolfSignal.Instance.EmitSignal<float>( "kDropReticleMarker", m_deviationPercent);

			ResizeAimArrow(Vector3.zero);
			print("pull percent: " + PullPercent);
			// play the swing animation
			// golfer will switch model during swing to impact club
			GolfSignal.Instance.EmitSignal<GolferController.eGolfAnim, float>( "kGolfer", GolferController.eGolfAnim.kTakeSwing, PullPercent * .75f);
		}


		//	called when golfer hits ball => golfer emits signal => we process
		void OnGolferStrikesBall() {
			// Turns the aim by a random yaw of up to 13 degrees either way, then blends toward it
			// by m_deviationPercent. At 0 the aim is exact; at 0.5 with a 10 degree roll, it lands
			// about 5 degrees off.
			Vector3 _deviationVector = Quaternion.AngleAxis( Random.Range( -13f, 13f), Vector3.up) * AimGizmoVector;
			_deviationVector.Normalize();
			Vector3 _swingVector = Vector3.Lerp( AimGizmoVector, _deviationVector, m_deviationPercent);

			// AimGizmoForce still holds the value from the last Aim call.
			GolfSignal.Instance.EmitSignal<Vector3, Vector3>( "kStrikeBall", _swingVector, AimGizmoForce);
		}
		

		/// <summary>
		/// DOTween scales the arrow over half a second; zero hides it after a strike and one
		/// restores it for the next shot.
		/// </summary>
		void ResizeAimArrow( Vector3 _size) {
			m_aimArrow.transform.DOScale( _size, 0.5f);
		}
		

		void OnBallStopped(GameObject _restingSpot){

			print("Aimer idle...");
		}


		/// <summary>
		/// A try-again goes through kTryAgainBegin, which keeps the previous stick memory for the
		/// next aim.
		/// </summary>
		void OnStartNextShot( bool _tryAgain) {
			ResizeAimArrow(Vector3.one);

			if (_tryAgain) {
				m_state = eAimGizmoState.kTryAgainBegin;
			} else {
				m_state = eAimGizmoState.kBeginAim;
			}
		}


		/// <summary>
		/// Acts only after the kOffBegin update has run; a StartGame that arrives earlier is
		/// ignored.
		/// </summary>
		void OnStartGame () {
			if (m_state == eAimGizmoState.kOffWait) {
				m_state = eAimGizmoState.kBeginAim;
			}
		}
	}
}
