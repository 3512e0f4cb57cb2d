/*
 * Drives one player's copter. Input events for its playerIndex set a joystick vector and a trigger
 * flag, Update turns these into m_Stick according to the claw state, and FixedUpdate applies
 * m_Stick plus a hover force to the rigidbody. The claw goes from NotReady to Ready on GameReady,
 * and to Deployed on a trigger press, when cDropClaw detaches it and tweens it down. After 0.5 s
 * it tweens home, and DockClaw picks Occupied or Ready from m_Captured, which CopterClaw sets. In
 * Occupied, releasing the trigger drops the held object. Startup must run before the claw is used,
 * since it caches the claw components and the hover band.
 */
using System.Collections;
using System.Collections.Generic;
using TiltFive;
using UnityEngine;
using Uno;
using Utilities;

using DG.Tweening;

namespace CopterCapture
{
    public class CopterController : MonoBehaviour
    {
        [UnityEngine.HideInInspector]
        public enum eState
        {
            NotReady,
            Ready,
            Deployed,
            Occupied
        }
        
        public PlayerIndex playerIndex = PlayerIndex.One;

        [SerializeField]
        protected GameControllerBase m_GameController;
        [SerializeField]
        protected GameObject m_Claw;
        [SerializeField]
        protected LineRenderer m_Line;
        [SerializeField]
        protected Transform m_ClawHome;
        [SerializeField]
        protected GameObject m_CubeBody;
        [SerializeField]
        protected Renderer m_CubeRenderer;
        [SerializeField]
        protected Material m_MadMat;

        // Audio
        [SerializeField]
        protected AudioClip m_HookDrop;
        [SerializeField]
        protected AudioClip m_HookReturn;
        [SerializeField]
        protected AudioClip m_HookHit;

        // Gameplay settings
        protected bool m_GameTime = false;
        protected float m_Timer;
        protected bool m_TriggerPressed = false;
        protected Vector2 m_Stick;
        protected Vector2 m_Joystick;
        /// <summary>
        /// Joystick axes are scaled by this, so a full stick gives an acceleration of 40, or 4
        /// while the claw is down.
        /// </summary>
        protected float m_ForceMultiplier = 40;
        protected float m_UpForce = 0;
        /// <summary>
        /// x is the lower and y the upper height of the hover band.
        /// </summary>
        protected Vector2 m_YBounds;
        protected bool m_ClawDeployed;
        protected float m_DropDistance;
        [HideInInspector]
        public bool m_Captured;

        //adding cooldown to prevent spamming
        [HideInInspector]
        public bool m_ClawCooldownOver = true;

        protected Rigidbody m_RigidBody;
        protected Rigidbody m_ClawRigidBody;
        protected ConfigurableJoint m_ClawJoint;
        protected CopterClaw m_CopterClaw;
        /// <summary>
        /// Set when the claw launches and cleared on the drop, so each launch leads to at most one
        /// DropTarget.
        /// </summary>
        private bool m_loaded = false;

        //help
        protected bool m_CopterMoveHelpDisplay = true;
        public bool m_ClawPickupHelpDisplay = true;
        public bool m_ClawDropHelpDisplay = true;
        
        public eState m_ClawState;

        /// <summary>
        /// Gates both steering in FixedUpdate and input handling; changed only one frame after a
        /// signal, through LateEnableInput.
        /// </summary>
        private bool enabledInput = false;

        private const float BRAKING_DRAG = 200.0f;
        private const float BRAKING_DURATION = 1.5f;

        /// <summary>
        /// GameOver is subscribed twice, once to stop game time and once to disable input.
        /// </summary>
        public void SubscribeToGameFlowSignals()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            SignalManager.Instance.SubscribeToSignal("GameOver", EndGame);

            SignalManager.Instance.SubscribeToSignal("StartGame", EnableInput);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);
            SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);
        }

        /// <summary>
        /// Mirrors every subscription above; called from OnDestroy so signals do not reach a
        /// destroyed copter.
        /// </summary>
        private void UnsubscribeToGameFlowSignals()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", EndGame);

            SignalManager.Instance.UnsubscribeToSignal("StartGame", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
        }

        public void EnableInput()
        {
            StartCoroutine(LateEnableInput(() => { enabledInput = true; }));
        }

        public void DisableInput()
        {
            // Set Enabled to false asap (give some time for Enabled to be set to true, since its a signal call)
            StartCoroutine(LateEnableInput(() => { enabledInput = false; }));
            
            StartCoroutine(StopMoving());
        }

        /// <summary>
        /// Waits one frame before running the action; the ?. call makes a null action a no-op.
        /// </summary>
        private IEnumerator LateEnableInput(System.Action call)
        {
            yield return null;
            call?.Invoke();
        }

        /// <summary>
        /// Brakes with a drag of 200 until the game is running with input enabled, or 1.5 s have
        /// passed, then restores the drag read at the start.
        /// </summary>
        private IEnumerator StopMoving()
        {
            float originalDrag = m_RigidBody.drag;
            float timeStopped = Time.time;

            // Brake to a stop
            m_RigidBody.drag = BRAKING_DRAG;

            // Wait for game to resume or 1.5 seconds (to solidify stop)
            yield return new WaitUntil(() => (m_GameTime && enabledInput) || (Time.time - timeStopped >= BRAKING_DURATION));

            // Return the copter to normal
            m_RigidBody.drag = originalDrag;
        }

        void Start()
        {

            m_RigidBody = GetComponent<Rigidbody>();

            // Stays NotReady, and takes no claw input, until GameReady runs.
            m_ClawState = eState.NotReady;

            SubscribeToGameFlowSignals();
        }

        private void OnDestroy()
        {
            UnsubscribeToGameFlowSignals();
        }

        public void Startup()
        {
            m_ClawRigidBody = m_Claw.GetComponent<Rigidbody>();
            m_ClawJoint = m_Claw.GetComponent<ConfigurableJoint>();
            m_CopterClaw = m_Claw.GetComponent<CopterClaw>();
            m_CopterClaw.playerIndex = this.playerIndex;

            // For example, a copter at y = 3 gets a band of 2.8 to 3.2.
            m_YBounds.x = this.transform.position.y - 0.2f;
            m_YBounds.y = this.transform.position.y + 0.2f;
        }

        public void EnableHelp()
        {
            StartCoroutine(cCopterMoveHelp());
            StartCoroutine(cPickupBombHelp());
        }

        public void EnableBombDropHelp()
        {
            StartCoroutine(cDropBombHelp());
        }

        /// <summary>
        /// Seven seconds after a pickup, drop help is shown only if the claw has not released yet
        /// (Openhooks clears the flag) and bombs are still spawning.
        /// </summary>
        IEnumerator cDropBombHelp()
        {
            yield return new WaitForSeconds(7);
            //if claw has bomb, has help not triggered, and there are bombs on the board, then trigger
            if (m_ClawDropHelpDisplay && m_GameController.m_SpawnBombs)
            {
                SignalManager.Instance.EmitSignal("HelpStart03");
            }
        }

        IEnumerator cCopterMoveHelp()
        {
            yield return new WaitForSeconds(8);
            if (m_CopterMoveHelpDisplay)
            {
                SignalManager.Instance.EmitSignal("HelpStart01");
            }
        }

        IEnumerator cPickupBombHelp()
        {
            yield return new WaitForSeconds(12);
            if (m_ClawPickupHelpDisplay)
            {
                SignalManager.Instance.EmitSignal("HelpStart02");
            }
        }

        /// <summary>
        /// The hover force and tether line are updated every frame, even before game time starts or
        /// after it ends.
        /// </summary>
        void Update()
        {
            GetUpForce();
            DrawLine();


            if (m_GameTime)
            {

                switch (m_ClawState)
                {
                    case eState.NotReady:

                        break;
                    case eState.Ready:

                        ApplyForce(1);


                        // A press is ignored while a laser-bomb cooldown runs.
                        if (m_TriggerPressed && m_ClawCooldownOver)
                        {

                            m_loaded = true;
                            StartCoroutine(cDropClaw());
                            m_ClawState = eState.Deployed;
                            m_ClawDeployed = true;
                        }

                        break;
                    case eState.Deployed:

                        // Steering drops to a tenth of its normal strength while the claw is out.
                        ApplyForce(.1f);

                        //return claw after given time
                        m_Timer = m_Timer + Time.deltaTime;
                        if (m_Timer >= 0.5f && m_ClawDeployed)
                        {
                            // Cleared before the tween starts, so the return tween and sound are
                            // started only once.
                            m_ClawDeployed = false;
                            m_Claw.transform.DOMove(m_ClawHome.position, 0.3f).OnComplete(DockClaw);
                            Uno.AudioManager.Instance.PlaySound("SE_HookReturn");
                        }

                        break;
                    case eState.Occupied:

                        ApplyForce(1);

                        // If the trigger is still held from the launch, the drop waits until it is
                        // released.
                        if (m_loaded && !m_TriggerPressed)
                        {
                            m_loaded = false;
                            m_CopterClaw.DropTarget();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// The hover force is added on every physics step, even while paused, but steering only
        /// while the game runs with input enabled.
        /// </summary>
        private void FixedUpdate()
        {
            m_RigidBody.AddForce(0f, m_UpForce, 0f);
            if (m_GameTime && enabledInput)
            {
                m_RigidBody.AddForce(m_Stick.x, 0, m_Stick.y, ForceMode.Acceleration);
            }
        }

        void ApplyForce(float multiplier)
        {
            m_Stick.x = m_Joystick.x * m_ForceMultiplier * multiplier;
            m_Stick.y = m_Joystick.y * m_ForceMultiplier * multiplier;
        }

        /// <summary>
        /// Below the band the lift is 20 to 24, and above it 15 to 17. Inside the band the last
        /// value is kept, so the copter bobs between the two limits. m_UpForce stays 0 until the
        /// copter first leaves the band.
        /// </summary>
        void GetUpForce()
        {
            float elevation = transform.position.y;

            // Dynamically adjust the height by how the copter's height

            //add upforce when far below center
            if (elevation < m_YBounds.x)
            {
                m_UpForce = Random.Range(20f, 24f);
            }
            //add downforce when balloon away above
            else if (elevation > m_YBounds.y)
            {
                m_UpForce = Random.Range(15f, 17f);
            }
        }

        public void GameReady()
        {
            m_GameTime = true;
            m_ClawState = eState.Ready;
        }

        void FindDropDistance()
        {
            RaycastHit hit;

            // The claw stops 2 units above the first thing within 20 units below it; for example,
            // a hit at 7 gives a drop of 5. On a miss the previous distance is kept.
            if (Physics.Raycast(m_Claw.transform.position, -Vector3.up, out hit, 20.0f))
            {
                m_DropDistance = hit.distance - 2;
            }
            Debug.DrawRay(m_Claw.transform.position, -Vector3.up * hit.distance, Color.green, 5);
        }

        public void MakeMad()
        {
            m_CubeRenderer.material = m_MadMat;
        }

        /// <summary>
        /// Draws the tether from the line's own origin to the claw.
        /// </summary>
        void DrawLine()
        {
            m_Line.SetPosition(0, m_Line.transform.position);
            m_Line.SetPosition(1, m_Claw.transform.position);
        }

        /// <summary>
        /// Reconnects the joint to the body and turns kinematics off so the claw hangs and swings
        /// freely again. The state is then chosen from m_Captured, and the timer is reset for the
        /// next launch.
        /// </summary>
        void DockClaw()
        {
            m_Claw.transform.position = m_ClawHome.position;
            m_Claw.transform.rotation = m_ClawHome.rotation;
            m_ClawJoint.connectedBody = m_CubeBody.GetComponent<Rigidbody>();
            m_ClawRigidBody.isKinematic = false;


            if(m_Captured)
            {
                m_ClawState = eState.Occupied;
            } else
            {
                m_ClawState = eState.Ready;
            }
            m_Timer = 0;
            m_ClawDeployed = false;
        }


        void EndGame()
        {
            this.m_GameTime = false;
        }


        /// <summary>
        /// The claw first snaps home in 0.1 s so every drop starts from the same point.
        /// </summary>
        IEnumerator cDropClaw()
        {
            Uno.AudioManager.Instance.PlaySound("SE_HookDrop");
            m_Claw.transform.DOMove(m_ClawHome.position, 0.1f);
            m_Claw.transform.DORotate(m_ClawHome.rotation.eulerAngles, 0.1f);

            yield return new WaitForSeconds(0.1f);

            m_ClawDeployed = true;
            FindDropDistance();

            Vector3 dropPostion = new Vector3(m_Claw.transform.position.x, m_Claw.transform.position.y - m_DropDistance, m_Claw.transform.position.z);
            // The joint is released and the claw made kinematic so the linear 0.3 s tween alone
            // sets its path down.
            m_ClawJoint.connectedBody = null;
            m_ClawRigidBody.isKinematic = true;
            m_Claw.transform.DOMove(dropPostion, 0.3f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.3f);

            Uno.AudioManager.Instance.PlaySound("SE_HookHit");
            // The grab window opens only once the claw reaches the bottom.
            m_CopterClaw.TriggerEvent();
        }

        private void OnInputEvent(InputEvent inputEvent)
        {
            // While input is off, every event, from any player, clears the stick and trigger so
            // the copter stops steering.
            if (!enabledInput)
            {
                m_Joystick = Vector2.zero;
                m_TriggerPressed = false;
                return;
            }

            if(inputEvent.playerIndex != playerIndex)
            {
                return;
            }

            switch (inputEvent.id)
            {
                case InputEvent.eID.BUTTON_TRIGGER:
	                TriggerButton trigger = InputControl.cast<TriggerButton>(inputEvent.control);
					m_TriggerPressed = trigger.state == Button.eState.PRESSED;
					// A held trigger counts as pressed, so a press that lasts across frames stays
					// true.
					m_TriggerPressed |= trigger.state == Button.eState.HELD;
                    break;
                case InputEvent.eID.JOYSTICK:
					m_Joystick = InputControl.cast<Joystick>(inputEvent.control).axis;
                    // The first non-zero stick input switches off the movement help.
                    if (m_CopterMoveHelpDisplay && m_Joystick.magnitude != 0)
                    {
                        m_CopterMoveHelpDisplay = false;
                    }
                    break;
            }
        }
    }
}
