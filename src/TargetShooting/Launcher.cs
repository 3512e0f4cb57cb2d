/*
 * Fires rigidbody projectiles from a launch origin while the trigger is pressed or held, at most
 * once per cooldown. Input arrives as signals that set a fire flag. Update accumulates time and
 * fires once the cooldown has passed and the flag is set, then resets both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace TargetShooting
{
	public class Launcher : MonoBehaviour
	{
		[SerializeField] protected Transform m_LaunchOrigin;
		[SerializeField] protected Rigidbody m_ProjectilePrefab;

		[SerializeField] protected bool m_UseTriggerToLaunch;
		[SerializeField] protected float m_TriggerThreshold;

		[SerializeField] protected float m_LaunchSpeed;
		[SerializeField] protected float m_Cooldown;

		private bool m_Fire;
		private float m_Timer;

		private bool m_TriggerPressed;

        private AudioManager m_audioManager = null;

        public Vector3 InitialVelocity
		{
			// Along the origin's forward axis; a speed of 20 gives 20 units per second forward.
			get { return m_LaunchOrigin.forward*m_LaunchSpeed; }
		}
        

		private IEnumerator Start()
		{
            m_audioManager = AudioManager.Instance;

            // The subscription happens one frame after Start begins.
            yield return null;
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		private void OnDestroy()
		{
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}
        
		private void Update()
		{
			m_Timer += Time.deltaTime;
			// The timer keeps growing while idle, so the first press after a pause fires on the
			// next frame.
			if (m_Timer > m_Cooldown && m_Fire)
			{
				Fire();

				// Resetting the flag means a held trigger fires again only when a further input
				// event sets it.
				m_Timer = 0;
				m_Fire = false;
			}
		}

		private void Fire()
		{
			Rigidbody instance = Instantiate(m_ProjectilePrefab, m_LaunchOrigin.transform.position, m_LaunchOrigin.transform.rotation);
			instance.velocity = InitialVelocity;
            m_audioManager.PlaySound3DOneShot("SE_Shoot", transform);
        }

		private void OnInputEvent(InputEvent inputEvent)
		{
			if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
			{
				// Pressed or held keeps firing, once per cooldown; any other state stops it.
				Button.eState state = InputControl.cast<Button>(inputEvent.control).state;
				m_Fire = state == Button.eState.PRESSED || state == Button.eState.HELD;
			}
		}
	}
}
