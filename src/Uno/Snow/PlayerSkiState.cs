/*
 * Main ground state for skiing. Enter sets drag, turns physics back on and subscribes to input,
 * and Exit unsubscribes. Update turns facing and steering into the force and torque that
 * FixedUpdate applies, and raises Aerial when the player rises off the ground. FixedUpdate also
 * eases the heading back toward +z and clamps the speed.
 */
#region

using UnityEngine;

#endregion

namespace Uno.Snow
{
    public class PlayerSkiState : PlayerState
    {
        private PlayerController.PhysicsParameters physicsParameters { get; set; }

        public PlayerSkiState(PlayerController owner, PlayerController.PhysicsParameters physicsParameters) : base(
            owner)
        {
            this.physicsParameters = physicsParameters;
        }

        public override void Enter()
        {
            owner.characterController.SetState("Ski");
            owner.physics.rigidBody.drag = physicsParameters.drag;
            owner.physics.rigidBody.angularDrag = physicsParameters.angularDrag;
            owner.physics.rigidBody.isKinematic = false;
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        public override Framework.StateAction<PlayerController, string>.eResult Update()
        {
            // The dot product is 1 facing straight along world +z and 0 sideways. With force 10
            // and minForce 2, facing 60 degrees off gives 5; facing 90 degrees off gives 2. On a
            // ramp, the ramp force replaces it.
            float dot = Vector3.Dot(Vector3.forward, owner.transform.forward);
            float magnitude = Mathf.Max(physicsParameters.minForce, dot * physicsParameters.force);
            magnitude = owner.onRamp ? owner.m_rampForce : magnitude;
            float t = 0f;

            // t starts at zero on every call, so each frame eases the push boost toward zero over
            // a 0.5 s smoothing time.
            owner.physics.pushForce = Mathf.SmoothDamp(owner.physics.pushForce, 0f, ref t, 0.5f);
            owner.physics.force.z = magnitude + owner.physics.pushForce;
            owner.physics.torque.y = owner.controls.velocity.x * physicsParameters.torque;
            // Amplitude is speed as a fraction of the maximum velocity.
            owner.amplitude = owner.physics.rigidBody.velocity.magnitude / physicsParameters.maxVelocity;

            RaycastHit hit;
            // Counts as airborne only when rising at 0.1 or faster with no contact-layer ground
            // within collisionDistance below.
            if (owner.physics.rigidBody.velocity.y >= 0.1f &&
                !Physics.Raycast(owner.transform.position, -Vector3.up, out hit,
                    physicsParameters.collisionDistance, owner.m_contactLayer))
            {
                owner.stateMachine.HandleEvent("Aerial");
            }

            return Framework.StateAction<PlayerController, string>.eResult.CONTINUE;
        }

        public override void FixedUpdate()
        {
            // Force is applied in local space, so the thrust follows the skier's facing.
            owner.physics.rigidBody.AddRelativeForce(owner.physics.force, ForceMode.Force);
            owner.physics.rigidBody.AddTorque(owner.physics.torque, ForceMode.Force);
            float dot = Vector3.Dot(Vector3.forward, owner.transform.forward);

            // Auto-straightening applies only within autoAngleMax of +z and while steering torque
            // is small. The cross product's y is the facing's x, so the negated sign turns the
            // player back toward +z. The fifth power weakens the pull away from straight; 20
            // degrees off gives about 0.73.
            if (Mathf.Acos(dot) * Mathf.Rad2Deg < owner.m_controller.autoAngleMax &&
                Mathf.Abs(owner.physics.torque.y) <= owner.m_controller.autoThreshold)
            {
                float check = -Mathf.Sign(Vector3.Cross(Vector3.forward, owner.transform.forward).y);
                float strength = Mathf.Pow(dot, 5f);
                Vector3 angularVelocity = owner.physics.rigidBody.angularVelocity;
 
                angularVelocity.y += owner.m_controller.autoVelocity * check * strength;
                owner.physics.rigidBody.angularVelocity = angularVelocity;
            }

            Vector3 velocity = owner.physics.rigidBody.velocity;
            float magnitude = velocity.magnitude;
            // Only moving bodies are clamped, so a player at rest is not forced up to minVelocity.
            if (magnitude >= 0.1f)
            {
                magnitude = Mathf.Clamp(velocity.magnitude, physicsParameters.minVelocity,
                    physicsParameters.maxVelocity);
                owner.physics.rigidBody.velocity = owner.physics.rigidBody.velocity.normalized * magnitude;
            }
        }

        public override void Exit()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        /// <summary>
        /// Button 1 resets, the left thumb adds a fading push, and the trigger jumps. The joystick
        /// builds a steering velocity that Update turns into torque.
        /// </summary>
        public override void OnInputEvent(InputEvent inputEvent)
        {
            if (inputEvent.id == InputEvent.eID.BUTTON_1 &&
                InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
            {
                owner.stateMachine.HandleEvent("Reset");
            }

            if (inputEvent.id == InputEvent.eID.BUTTON_LEFT_THUMB &&
                InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
            {
                owner.physics.pushForce = physicsParameters.pushForce;
                owner.characterController.SetState("Push");
            }

            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER &&
                InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
            {
                owner.stateMachine.HandleEvent("Jump");
            }

            if (inputEvent.id == InputEvent.eID.JOYSTICK)
            {
                Vector2 axis = InputControl.cast<Joystick>(inputEvent.control).axis;

                if (axis.magnitude > 0f)
                {
                    // Steering that turns further from +z is scaled by the facing dot, never below
                    // 0.05; steering back toward +z runs at full rate. Facing 60 degrees right,
                    // pushing right adds at half rate and pushing left at full rate.
                    float dot = Vector3.Dot(Vector3.forward, owner.transform.forward);
                    dot = Mathf.Max(0.05f, dot);
                    float direction = Mathf.Sign(axis.x);
                    float facing = Mathf.Sign(Vector3.Cross(Vector3.forward, owner.transform.forward).y);
                    float compare = direction != facing ? 1f : dot;
                    owner.controls.velocity.x += (axis.x * compare) * owner.m_controller.velocity * Time.deltaTime;
                    owner.controls.velocity.x = Mathf.Clamp(owner.controls.velocity.x, -owner.m_controller.maxVelocity,
                        owner.m_controller.maxVelocity);
                }

                // Decays the steering on every joystick event, including zero-axis ones, so it
                // fades when the stick is released.
                float t = 0f;
                owner.controls.velocity.x = Mathf.SmoothDamp(owner.controls.velocity.x, 0f, ref t,
                    owner.m_controller.dampTime);
            }
        }
    }
}
