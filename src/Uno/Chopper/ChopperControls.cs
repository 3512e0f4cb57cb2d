/*
 * Flies the chopper from joystick input delivered through the InputEvent signal. Update turns
 * stick deflection into thrust, strafe force, yaw torque and visual body tilt. Each of these
 * builds up while the stick is held and eases back when it centres, and together they set the
 * engine pitch. FixedUpdate then applies the force and torque to the Rigidbody and poses
 * m_ChopperBody.
 */
using UnityEngine;

namespace Uno.Chopper
{
	public class ChopperControls : MonoBehaviour
	{
		[SerializeField] protected float m_MaxThrust = 10f;
		[SerializeField] protected float m_MinThrust = -10f;
		[SerializeField] protected float m_MaxStrafeForce = 10f;
		[SerializeField] protected float m_MinStrafeForce = -10f;
		[SerializeField] protected float m_Acceleration = 1f;
		[SerializeField] protected float m_StrafeAcceleration = 1f;
		[SerializeField] private GameObject m_ChopperBody;

		protected bool m_TriggerPressed;

		protected Vector2 m_Joystick;

		protected Rigidbody m_Rigidbody;

		protected float m_Thrust;
		protected float m_StrafeForce;
		protected float m_RotationTorque;
		protected float m_BodyRotationZ;
		protected float m_BodyRotationX;

		protected float m_MaxBodyRotationZ = 25f;
		protected float m_MaxBodyRotationX = 15f;

		/// <summary>
		/// These hold the SmoothDamp velocity for the matching values; they must persist between
		/// frames for the easing to stay smooth.
		/// </summary>
		protected float currentVel;
		protected float currentThrust;
		protected float currentRot;
		protected float currentBodyRotZ;
		protected float currentBodyRotX;

		protected AudioSource m_Audio;

		private void Start()
		{
			m_Audio = GetComponent<AudioSource>();
			m_Rigidbody = GetComponent<Rigidbody>();
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}
		private void OnDestroy() {
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
		}

		private void Update()
		{
			if (m_Joystick.y != 0)
			{
				// Thrust ramps instead of jumping. With m_Acceleration 1 and full forward stick it
				// grows by 1 per second and reaches the cap of 10 after ten seconds.
				m_Thrust += m_Acceleration * m_Joystick.y * Time.deltaTime;
				m_BodyRotationX += 20f * m_Joystick.y * Time.deltaTime;
			}
			else 
			{
				m_Thrust = Mathf.SmoothDamp(m_Thrust, 0f, ref currentThrust, .25f);
				m_BodyRotationX = Mathf.SmoothDamp(m_BodyRotationX, 0f, ref currentBodyRotX, 0.4f);
			}
			
			if (m_Joystick.x != 0)
			{
				m_StrafeForce += m_StrafeAcceleration * m_Joystick.x * Time.deltaTime;
				m_RotationTorque += 13f * m_Joystick.x * Time.deltaTime;
				m_BodyRotationZ += 25f * m_Joystick.x * Time.deltaTime;
			}
			else
			{
				m_StrafeForce = Mathf.SmoothDamp(m_StrafeForce, 0f, ref currentVel, .35f);
				// Yaw torque drops to zero at once when the stick centres, while strafe force and
				// tilt ease out over about 0.35 s.
				m_RotationTorque = 0f;
				m_BodyRotationZ =  Mathf.SmoothDamp(m_BodyRotationZ, 0f, ref currentBodyRotZ, 0.35f);
			}
			
			
			m_StrafeForce = Mathf.Clamp(m_StrafeForce, m_MinStrafeForce, m_MaxStrafeForce);
			m_Thrust = Mathf.Clamp(m_Thrust, m_MinThrust, m_MaxThrust);
			m_RotationTorque = Mathf.Clamp(m_RotationTorque, -6f,6f);
			m_BodyRotationZ = Mathf.Clamp(m_BodyRotationZ, -m_MaxBodyRotationZ, m_MaxBodyRotationZ);
			m_BodyRotationX = Mathf.Clamp(m_BodyRotationX, -m_MaxBodyRotationX, m_MaxBodyRotationX);
			
			// Pitch rises with the summed drive. Thrust 10, strafe 10 and torque 6 give 26, so
			// pitch is 0.7 + 0.78 = 1.48; all zero gives 0.7. Opposite signs cancel in the sum.
			float pitchVal = Mathf.Abs(m_Thrust + m_StrafeForce + m_RotationTorque);
			
			m_Audio.pitch = .7f + (pitchVal * .03f);
		}

		private void FixedUpdate()
		{
			Move();
			Rotate();
			Strafe();
		}

		private void Move()
		{
			m_Rigidbody.AddForce(transform.forward * m_Thrust);
		}

		private void Strafe()
		{
			m_Rigidbody.AddForce(transform.right * m_StrafeForce);
		}

		private void Rotate()
		{
			m_Rigidbody.AddTorque(transform.up * m_RotationTorque);
			
			//Misc rotation

			float bodyRotZ = -m_BodyRotationZ;
			float bodyRotX = m_BodyRotationX;
			
			// Tilt goes only to the child body's local rotation, so it shows as banking without
			// turning the Rigidbody that the forces act on.
			m_ChopperBody.transform.localRotation = Quaternion.Euler(bodyRotX, 0, bodyRotZ);
		}
		private void OnInputEvent(InputEvent inputEvent) {
			if(inputEvent.id == InputEvent.eID.BUTTON_TRIGGER) {
				m_TriggerPressed = inputEvent.control.cast<TriggerButton>().state == Button.eState.PRESSED;
			}
			if(inputEvent.id == InputEvent.eID.JOYSTICK) {
				m_Joystick = inputEvent.control.cast<Joystick>().axis;
			}
		}
	}
}
