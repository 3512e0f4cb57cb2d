/*
 * Plays the character's animations in response to "KarlAnim" signals by mapping each enum value to
 * an Animator trigger. The shoot case also spawns a blast effect and starts the gun sounds.
 * PickNewIdle picks a random idle, and DecideReaction emits "reactToCatch". The TestState and
 * DoTest fields let a chosen trigger fire from the Inspector.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
	public class KarlController : MonoBehaviour {



		//==============================================================================
		#region Members & Initialization
		//==============================================================================

		public enum eKarlAnim
		{
			/// <summary>
			/// Each value pairs with one trigger name in OnKarlAnim; kCelebrateWow maps to
			/// "celebrateWow!", including the exclamation mark.
			/// </summary>
			kCaughtFish=0,
			kGotBite,
			kIdleA,
			kIdleB,
			kIdleC,
			kReloadGun,
			kStartGame,
			kJumpUp,
			kNoFish,
			kShoot,
			kFinishCatch,
			kCelebrateBasic,
			kCelebrateSorta,
			kCelebrateHappy,
			kCelebrateWow
		}
		/// <summary>
		/// With a single member, m_state is always kIdle, so PickNewIdle always proceeds.
		/// </summary>
		public enum kKarlState
		{
			kIdle
		}
		// fsm
		kKarlState m_state;

		// animations
		Animator m_animator;
		/// <summary>
		/// Inspector test hook: ticking DoTest fires TestState's trigger on the next Update and
		/// then clears the flag.
		/// </summary>
		[SerializeField]
		eKarlAnim TestState;
		[SerializeField]
		bool DoTest = false;

		[SerializeField] GameObject m_shotGunFxBlueprint;
		[SerializeField] Transform m_shotGunBlastAP;
		void Awake() {

			// animator
			m_animator = gameObject.GetComponent<Animator>();

			// signal
			FishSignal.Instance.SubscribeToSignal<KarlController.eKarlAnim>("KarlAnim", OnKarlAnim);

			// init our state
			m_state = kKarlState.kIdle;
		}

		void OnDestroy()
		{
			// signal cleanup
			FishSignal.Instance.UnsubscribeToSignal<KarlController.eKarlAnim>("KarlAnim", OnKarlAnim);
		}


		//==============================================================================
		#endregion Initialization
		#region Event Callbacks
		//==============================================================================

		//------------------------------------
		// Speaks first (plays audio then signal animation)

		// callback for KARL animations via FishSignal
		void OnKarlAnim(eKarlAnim _a)
		{
			// Trigger names must match the Animator parameters exactly, including case; every enum
			// value has a case here.
			switch (_a)
			{
				case eKarlAnim.kStartGame:
					m_animator.SetTrigger("startGame");
					break;

				case eKarlAnim.kCaughtFish:
					m_animator.SetTrigger("CaughtFish");
					break;

				case eKarlAnim.kGotBite:
					m_animator.SetTrigger("Bite");
					break;

				case eKarlAnim.kIdleA:
					m_animator.SetTrigger("idleA"); 
					break;

				case eKarlAnim.kIdleB:
					m_animator.SetTrigger("idleB"); 
					break;

				case eKarlAnim.kIdleC:
					m_animator.SetTrigger("idleC"); 
					break;

				case eKarlAnim.kReloadGun:
					m_animator.SetTrigger("reloadGun");
					break;

				case eKarlAnim.kJumpUp:
					m_animator.SetTrigger("JumpUp");
					break;

				case eKarlAnim.kNoFish:
					m_animator.SetTrigger("NoFish");
					break;

				case eKarlAnim.kShoot:
					m_animator.SetTrigger("Shoot");
					// Even with a delay of 0, the coroutine yields once before the sounds play, so
					// they run apart from the trigger.
					StartCoroutine(PlayShotSounds(0.0f));
					// The blast is parented to the attach point and zeroed, so it fires from that
					// point and follows it.
					GameObject shot = Instantiate(m_shotGunFxBlueprint, m_shotGunBlastAP);
					shot.transform.localPosition = Vector3.zero;
					shot.transform.localRotation = Quaternion.identity;
					break;

				case eKarlAnim.kFinishCatch:
					m_animator.SetTrigger("FinishCatch");
					break;
				case eKarlAnim.kCelebrateBasic:
					m_animator.SetTrigger("celebrateBasic");
					break;
				case eKarlAnim.kCelebrateSorta:
					m_animator.SetTrigger("celebrateSorta");
					break;
				case eKarlAnim.kCelebrateHappy:
					m_animator.SetTrigger("celebrateHappy");
					break;
				case eKarlAnim.kCelebrateWow:
					m_animator.SetTrigger("celebrateWow!");
					break;
			}
		}

		// has to be on a different time-line than the animation
		IEnumerator PlayShotSounds(float _delay)
		{
			yield return new WaitForSeconds(_delay);

			print("Shooting shotgun!");
			// ReloadShotgunSound is passed as the callback for the shot sound, and the splat plays
			// at once alongside it.
			AudioManager.Instance.PlaySound3DWait("SE_singleShotgunShot2", transform, ReloadShotgunSound);
			AudioManager.Instance.PlaySound3DOneShot("SE_fishSplat", transform);
		}

		void ReloadShotgunSound()
		{
			AudioManager.Instance.PlaySound3D("SE_shotgunReload", transform);
		}

		//==============================================================================
		#endregion Event Callbacks
		#region Game Loop
		//==============================================================================

		void Update() {

			// this is so we can test the animator with arbitrary triggers on the state machine, so we don't to have funnel
			// goofy events that are dependent on other things happening
			if (DoTest)
			{
				DoTest = false;
				OnKarlAnim(TestState);
			}
		}

		//==============================================================================
		#endregion Game Loop
		#region Helper Functions
		//==============================================================================

		// pick a random idle animation
		public void PickNewIdle()
		{
			if (m_state == kKarlState.kIdle)
			{
				// The integer Range excludes its upper bound, so it yields 0, 1 or 2, one per idle
				// trigger.
				int state = UnityEngine.Random.Range(0, 3);
				switch (state)
	            {
					case 0:
						OnKarlAnim(eKarlAnim.kIdleA);
						break;
					case 1:
						OnKarlAnim(eKarlAnim.kIdleB);
						break;
					case 2:
						OnKarlAnim(eKarlAnim.kIdleC);
						break;

				}
			}
		}

	    #endregion

	    public void DecideReaction()
	    {
			// HookController answers this signal with the kNoFish animation when the last reel
			// brought up no fish.
			FishSignal.Instance.EmitSignal("reactToCatch");
	    }

	    public void DecideWhatToDoAfterShot()
	    {
			print("Off to decide what to do now that you shot!");
	    }
	}
}
