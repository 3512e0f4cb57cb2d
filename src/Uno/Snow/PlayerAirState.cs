/*
 * Runs the airborne phase. Enter sets the air drag, clears the spin axis and boost, and subscribes
 * to input. Joystick input picks a single spin axis from the first strong push and writes torque
 * into the shared owner.physics.torque. FixedUpdate applies that torque on every physics step.
 * Once the skier stops rising, Update casts a short ray down and sends Land or Crash depending on
 * tilt. Exit unsubscribes from input.
 */
using UnityEngine;
using Framework;

namespace Uno.Snow
{
    public class PlayerAirState : PlayerState
    {
        /// <summary>
        /// Boost is true while the trigger is pressed or held, and it multiplies spin torque by
        /// torqueBoost.
        /// </summary>
        private bool boost { get; set; }
        private PlayerController.PhysicsParameters physicsParameters { get; set; }

        /// <summary>
        /// Holds the current Euler angle on the chosen spin axis, refreshed every Update.
        /// </summary>
        private float m_rotation;
        /// <summary>
        /// The spin axis for this airtime: zero until one is picked, then x or y set to 1.
        /// </summary>
        private Vector3 m_rotationAxis = Vector3.zero;
        private Vector3 m_rotationStart = Vector3.zero;
        
        public PlayerAirState(PlayerController owner, PlayerController.PhysicsParameters physicsParameters) : base(owner) 
        {
            this.physicsParameters = physicsParameters;
        }
        
        public override void Enter()
        {
            owner.physics.rigidBody.drag = physicsParameters.drag;
            
            m_rotationStart = owner.physics.rigidBody.rotation.eulerAngles;
            // Axis and boost are cleared on each entry, so every jump chooses its spin again.
            m_rotationAxis = Vector3.zero;
            boost = false;

            // Paired with the unsubscribe in Exit; PlayerController.OnDestroy also calls Exit.
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }
        
        public override eResult Update()
        {
            eResult result = eResult.CONTINUE;
            
            float axisAngle = 0;
            // If no axis has been picked yet, the angle stays 0.
            if (m_rotationAxis.x == 1) axisAngle = owner.physics.rigidBody.rotation.eulerAngles.x;
            if (m_rotationAxis.y == 1) axisAngle = owner.physics.rigidBody.rotation.eulerAngles.y;

            m_rotation = axisAngle;
            
            // Checking only while falling keeps the ground just below a takeoff from counting as a
            // landing.
            if (owner.physics.rigidBody.velocity.y <= 0)
            {
                RaycastHit hit;
                // The ray is only collisionDistance long (0.1 by default) and hits only
                // m_contactLayer. With a threshold of 45, a 30° tilt lands and a 60° tilt crashes.
                if (Physics.Raycast(owner.transform.position, -Vector3.up, out hit, physicsParameters.collisionDistance, owner.m_contactLayer))
                {
                    // Touching down tilted more than m_landThreshold degrees from the ground's normal is a crash.
                    owner.stateMachine.HandleEvent(Vector3.Angle(owner.transform.up, hit.normal) > owner.m_landThreshold ? "Crash" : "Land");
                }
            }
            
            return result;
        }

        public override void FixedUpdate()
        {
            // The torque is the last value input wrote, so spin goes on between joystick events
            // until input changes it.
            owner.physics.rigidBody.AddTorque(owner.physics.torque, ForceMode.Force);
            
            // The air velocity is saved for other skier states to read.
            owner.airVelocity = owner.physics.rigidBody.velocity;
        }
        
        public override void Exit()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }
        
        public override void OnInputEvent(InputEvent inputEvent)
        {
            if ( inputEvent.id == InputEvent.eID.BUTTON_TRIGGER )
            {
                if ( InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED 
                  || InputControl.cast<Button>(inputEvent.control).state == Button.eState.HELD )
                {
                    boost = true;
                }
                else if ( InputControl.cast<Button>(inputEvent.control).state == Button.eState.RELEASED )
                {
                    // Button states other than pressed, held or released leave boost unchanged.
                    boost = false;
                }
            }
            
            if (inputEvent.id == InputEvent.eID.JOYSTICK)
            {
                Vector2 axis = InputControl.cast<Joystick>(inputEvent.control).axis;

                // The first push past 0.5 picks the axis. For example, (0.6, 0.3) has magnitude
                // 0.67 and a larger x, so the skier spins around y.
                if (axis.magnitude > 0.5f && m_rotationAxis.sqrMagnitude <= Mathf.Epsilon)
                {
                    if (Mathf.Abs(axis.x) >= Mathf.Abs(axis.y)) m_rotationAxis.y = 1;
                    else                                        m_rotationAxis.x = 1;
                }
 
                // For example, with torque 2 and boost held at 2, full stick on x gives torque.y =
                // 1 × 2 × 2 = 4.
                float torqueBoost = boost ? physicsParameters.torqueBoost : 1;
                // Multiplying by the axis flag zeroes the axis that was not chosen, and both axes
                // stay zero until a choice is made.
                owner.physics.torque.x = axis.y * physicsParameters.torque * torqueBoost * m_rotationAxis.x;
                owner.physics.torque.y = axis.x * physicsParameters.torque * torqueBoost * m_rotationAxis.y;
            }
        }
    }
}
