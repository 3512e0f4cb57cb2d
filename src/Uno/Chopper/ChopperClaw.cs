/*
 * Drives a grab claw that hangs from the chopper on a ConfigurableJoint. Holding B, reported
 * through the InputEvent signal, drops the claw to just above the ground below and opens its
 * sphere trigger for a moment. After 0.4 s the claw tweens home, and DockClaw reattaches the joint
 * and picks Occupied or Ready. A "Grabbable" object that enters the trigger while the claw is
 * empty is frozen, snapped to hook position A and parented here. Pressing B again in Occupied
 * opens the hooks, hands the object back to physics and returns to Ready after a second.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Uno.Chopper
{
	public class ChopperClaw : MonoBehaviour
	{
		[HideInInspector]
		public enum eState
		{
			NotReady,
			Ready,
			Deployed,
			Occupied
		}

		[HideInInspector]	public eState m_ClawState;

		[SerializeField]	protected Transform m_ClawHome;
		[SerializeField]	protected Transform m_HookedPositionA;
		[SerializeField]	protected Transform m_HookedPositionB;

		[SerializeField]	protected GameObject m_Claw;
		[SerializeField]	protected GameObject m_HookA;
		[SerializeField]	protected GameObject m_HookB;

		[SerializeField]	protected AudioClip m_CaptureClip;
		[SerializeField]	protected AudioClip m_ReleaseClip;
		
		[SerializeField] 	protected LineRenderer	m_Line;
		[SerializeField] 	protected ConfigurableJoint m_ClawJoint;
		[SerializeField] 	protected AudioSource m_Audio;

		protected bool m_GameTime;
		
		protected Vector3 m_HooksClosed = new Vector3(30.0f, 0, 0);

		protected SphereCollider m_Collider;
		protected GameObject m_CapturedObject;

		/// <summary>
		/// This is true while B is held, not only on the frame it is pressed. A held button keeps
		/// acting: it re-drops a Ready claw and releases as soon as Occupied is reached.
		/// </summary>
		protected bool m_DropButtonPressed; 
		protected bool m_ClawDeployed;

		protected float m_DropDistance;
		protected float m_Timer;
		
		protected bool m_Occupied;

		private void Start()
		{
			m_Collider = m_Claw.GetComponent<SphereCollider>();
			m_Collider.enabled = false;
			
			m_ClawState = eState.Ready;
			m_GameTime = true;
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		private void OnDestroy() {
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		private void Update()
		{
			DrawLine();
			
			if (m_GameTime)
			{
				switch (m_ClawState)
				{
					case eState.NotReady:
						break;

					case eState.Ready:
						if (m_DropButtonPressed)
						{
							StartCoroutine(cDropClaw());
							m_ClawState = eState.Deployed;
							m_ClawDeployed = true;
						}
						break;
					
					case eState.Deployed:
						// The 0.4 s covers the 0.1 s snap home and the 0.3 s drop in cDropClaw.
						// Clearing m_ClawDeployed stops the return tween from being started again
						// on later frames.
						m_Timer += Time.deltaTime;
						if (m_Timer >= .4f && m_ClawDeployed)
						{
							m_ClawDeployed = false;
							m_Claw.transform.DOMove(m_ClawHome.position, .3f).OnComplete(DockClaw);
						}
						break;
					
					case eState.Occupied:
						if (m_DropButtonPressed)
						{
							DropTarget();
							m_ClawState = eState.NotReady;
						}
						break;
				}
				
			}
		}
		

		private void OnTriggerEnter(Collider col)
		{
			// m_Occupied, not the state, blocks a second capture, and it stays set until the
			// release in cDropTarget has waited one second.
			if (col.gameObject.tag == "Grabbable" && !m_Occupied)
			{
				m_Occupied = true;
				Transform t = col.transform;
				m_CapturedObject = col.gameObject;
				StartCoroutine(cClawCapture(t, m_HookedPositionA));
				ClawAudio(m_CaptureClip);
			}
		}

		IEnumerator cTriggerEvent()
		{
			m_Collider.enabled = true;
			// The trigger is live only for these 0.2 s after the drop, so captures happen only
			// near the bottom of the drop.
			yield return new WaitForSeconds(.2f);
			m_Collider.enabled = false;
			
		}

		void CloseHooks()
		{
			// Each hook turns 30 degrees about local X, added to its current angle. CloseHooks and
			// Openhooks must therefore alternate, or the hooks keep turning further.
			m_HookA.transform.DORotate(-m_HooksClosed, .2f, RotateMode.LocalAxisAdd);
			m_HookB.transform.DORotate(m_HooksClosed, .2f,RotateMode.LocalAxisAdd);
		}

		void Openhooks()
		{
			m_HookA.transform.DORotate(m_HooksClosed, .2f, RotateMode.LocalAxisAdd);
			m_HookB.transform.DORotate(-m_HooksClosed, .2f,RotateMode.LocalAxisAdd);
		}
		
		public void DropTarget()
		{
			StartCoroutine(cDropTarget());
		}

		IEnumerator cDropTarget()
		{
			Openhooks();
			ClawAudio(m_ReleaseClip);
			if (m_CapturedObject != null)
			{
				m_CapturedObject.GetComponent<Rigidbody>().isKinematic = false;
				m_CapturedObject.transform.parent = null;
				m_CapturedObject.gameObject.GetComponent<Collider>().enabled = true;
			}
			
			yield return new WaitForSeconds(1f);
			
			m_Occupied = false;
			m_ClawState = eState.Ready;
		}
		IEnumerator cClawCapture(Transform target, Transform hookedPosition)
		{
			CloseHooks();
			if (target != null)
			{
				target.gameObject.GetComponent<Collider>().enabled = false;
				target.gameObject.GetComponent<Rigidbody>().isKinematic = true;
				target.position = hookedPosition.position;
				target.rotation = hookedPosition.rotation;
				target.SetParent(transform);
				yield return new WaitForSeconds(.05f);
				
			}
		}

		void DrawLine()
		{
			m_Line.SetPosition(0, m_Line.transform.position);
			m_Line.SetPosition(1, m_Claw.transform.position);
		}
		
		void FindDropDistance()
		{
			RaycastHit hit;
			if (Physics.Raycast(m_Claw.transform.position, -Vector3.up, out hit, 20f))
			{
				// The claw stops one unit short of the hit: ground 6 units below gives a 5-unit
				// drop. If the ray misses within 20 units, the previous distance is kept, and that
				// starts at 0.
				m_DropDistance = hit.distance - 1f;
			}
		}

		void DockClaw()
		{
			m_Claw.transform.position = m_ClawHome.position;
			m_Claw.transform.rotation = m_ClawHome.rotation;
			m_ClawJoint.connectedBody = GetComponent<Rigidbody>();
			m_Claw.GetComponent<Rigidbody>().isKinematic = false;

			
			if (m_Occupied)
			{
				m_ClawState = eState.Occupied;
			}
			else
			{
				m_ClawState = eState.Ready;
			}
			
			m_Timer = 0;
			m_ClawDeployed = false;
		}
		IEnumerator cDropClaw()
		{
			// Detaching the joint and making the claw kinematic lets the tweens place it without
			// the joint or physics pulling it back.
			m_ClawJoint.connectedBody = null;
			m_Claw.GetComponent<Rigidbody>().isKinematic = true;
			
			m_Claw.transform.DOMove(m_ClawHome.position, .1f);
			m_Claw.transform.DORotate(m_ClawHome.rotation.eulerAngles, .1f);
			
			yield return new WaitForSeconds(.1f);
			
			m_ClawDeployed = true;
			FindDropDistance();
			
			Vector3 pos = new Vector3(m_Claw.transform.position.x, m_Claw.transform.position.y - m_DropDistance, m_Claw.transform.position.z);
			m_Claw.transform.DOMove(pos,.3f).SetEase(Ease.OutBounce);
			
			// Waiting 0.29 s, just under the 0.3 s drop, opens the trigger as the bounce lands.
			yield return new WaitForSeconds(.29f);

			StartCoroutine(cTriggerEvent());
		}
		
		private void OnInputEvent(InputEvent inputEvent) {
			if(inputEvent.id == InputEvent.eID.BUTTON_B) {
				m_DropButtonPressed = inputEvent.control.cast<Button>().state == Button.eState.PRESSED;
				
			}
		}

		void ClawAudio(AudioClip clip)
		{
			// A clip that is already playing is not cut off, so a capture or release sound is
			// skipped while an earlier one still runs.
			if (!m_Audio.isPlaying)
			{
				m_Audio.clip = clip;
				m_Audio.Play();
			}
		}
	}
}
