/*
 * Runs the chopper's pickup move when wand button One is pressed. The chopper switches
 * StickRelativeControls into Pickup, goes kinematic and sinks toward the ground, then plays the
 * ladder sound. It calls every PushPopController within 10 units of the ground point below to the
 * ladder, rises back and returns to Flying. m_PickupEvent is true over most of that run; it lets
 * FindPops work and stops new presses from starting another run while it is set.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Uno.Chopper
{
	public class ChopperPickupControls : MonoBehaviour
	{
		[SerializeField] protected LadderController m_Ladder;
		
		[SerializeField] protected LayerMask m_GroundMask;
		[SerializeField] protected LayerMask m_PopMask;
		
		protected AudioSource m_Audio;
		
		protected Vector3 m_TriggerPosition;
		
		protected bool m_ButtonPressed;
		protected bool m_PickupEvent;
		
		protected Collider m_TriggerCollider;
		protected Rigidbody m_Rigidbody;
		
		protected StickRelativeControls m_ChopperControls;

		void Start()
		{
			m_Audio = m_Ladder.gameObject.GetComponent<AudioSource>();
			m_ChopperControls = GetComponent<StickRelativeControls>();
			m_Rigidbody = GetComponent<Rigidbody>();
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}
		void OnDestroy() {
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		private void Update() {
			
			bool pressed;
			if (TiltFive.Input.TryGetButtonDown(TiltFive.Input.WandButton.One, out pressed) && pressed)
			{
				if (!m_PickupEvent)
				{
					StartCoroutine(cPickupEvent());
				}
			}
		}

		void FindPops()
		{
			if (m_PickupEvent)
			{
				RaycastHit hit;
				// On a miss, no ground lies below, so no pops are searched.
				if (!Physics.Raycast(transform.position, -Vector3.up, out hit, 20f, m_GroundMask))
				{
					return;
				}
				m_TriggerPosition = hit.point;
			
				// Every collider found on m_PopMask must carry a PushPopController.
				Collider[] popsFound = Physics.OverlapSphere(hit.point, 10f, m_PopMask);
				foreach (Collider pops in popsFound)
				{
					pops.GetComponent<PushPopController>().CallToRescue(m_Ladder, hit.point);
				}
			}
		}

		IEnumerator cPickupEvent()
		{
			m_ChopperControls.m_ChopperState = StickRelativeControls.eState.Pickup;	
			
			RaycastHit hit;
			Physics.Raycast(transform.position, -transform.up, out hit, 30f, m_GroundMask);
			print(hit.distance);
			float downDist;
			// The chopper sinks only to 12 units above the ground. Ground 18 units below gives a
			// 6-unit descent, ground 12 or fewer units below gives none, and the same distance is
			// climbed back afterwards.
			if (hit.distance > 12f)
			{
				 downDist = hit.distance - 12f;
			}
			else
			{
				downDist = 0f;
			}
			

			// The body stays kinematic for the whole move, so gravity and forces do not fight the
			// tweens; physics resumes only after the climb.
			m_Rigidbody.isKinematic = true;
			transform.DOLocalMoveY(transform.position.y - downDist,1.25f).SetEase(Ease.OutSine);
			yield return new WaitForSeconds(.1f);
			m_Audio.Play();
			m_PickupEvent = true;
			
			yield return new WaitForSeconds(.2f);
			FindPops();
			yield return new WaitForSeconds(3f);
			transform.DOLocalMoveY(transform.position.y + downDist,1.25f).SetEase(Ease.OutSine);
			yield return new WaitForSeconds(1f);
			m_Rigidbody.isKinematic = false;
			
			m_ChopperControls.m_ChopperState = StickRelativeControls.eState.Flying;
			m_PickupEvent = false;
		}
		private void OnInputEvent(InputEvent inputEvent) {
			if(inputEvent.id == InputEvent.eID.BUTTON_1) {
				m_ButtonPressed = inputEvent.control.cast<Button>().state == Button.eState.PRESSED;
			}
		}
	}
}
