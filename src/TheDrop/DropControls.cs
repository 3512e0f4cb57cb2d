/*
 * Drives a dropped character through Launched, Falling, Detached and OnGround. After
 * m_TimeToDeploy seconds of flipping, a parachute clone is jointed to the body. While falling,
 * joystick input pushes and twists the parachute against a constant wind along Z. The trigger, or
 * the end of game time, cuts the parachute loose and carries its velocity to the body, which the
 * joystick then steers directly. Input arrives as InputEvent signals filtered by playerid and is
 * cached for the update loops. Pausing halts both loops, stops the animator and holds rigidbodies
 * asleep until resume.
 */
using Uno;
using UnityEngine;
using System.Collections;

namespace TheDrop
{
    public class DropControls : MonoBehaviour
    {
        /// <summary>
        /// Compared with the event's player index cast to int; events for other players are
        /// dropped.
        /// </summary>
        public int playerid = 1;

        /// <summary>
        /// Starts as the prefab reference; ParaDeploy overwrites it with the spawned clone, which
        /// ParaDetach destroys 3 s later.
        /// </summary>
        [SerializeField]
        protected GameObject m_Parachute = default;
        [SerializeField]
        protected bool m_UseParachute = true;
        /// <summary>
        /// Parachute drag while attached; ParaDetach lowers it to 1.
        /// </summary>
        [SerializeField]
        protected float m_Drag = 10;
        [SerializeField]
        protected float m_TimeToDeploy = 1f;
        [SerializeField]
        protected float m_ForceMultiplier = 5f;
        [SerializeField]
        protected float m_TorqueMultiplier = 20f;
        /// <summary>
        /// Forward push along Z on the parachute each physics step while falling, scaled by
        /// deltaTime.
        /// </summary>
        [SerializeField]
        protected float m_constantForce = 5f;
        [SerializeField]
        protected GameDisplay m_controlHelp = null;

        [SerializeField]
        protected Transform m_ParaAttachPoint = default;
        [SerializeField]
        protected AudioClip m_DeployClip = default;
        [SerializeField]
        protected AudioClip m_DetachClip = default;

        protected AudioSource m_Audio;
        protected GameController m_Controller;
        /// <summary>
        /// Seconds spent in Launched, reset to zero when the parachute deploys.
        /// </summary>
        protected float m_Timer = 0f;
        /// <summary>
        /// Internal guard so ParaDetach runs once; the public detached flag below only mirrors the
        /// state.
        /// </summary>
        protected bool m_Detached = false;

        [HideInInspector]
        public enum eState
        {
            Launched,
            Falling,
            Detached,
            OnGround
        }
        [HideInInspector]
        public eState m_DropState;

        protected AnimController m_AnimController;

        protected Vector2 m_Joystick = Vector2.zero;
        /// <summary>
        /// Holds the latest trigger state, true while the button is pressed.
        /// </summary>
        protected bool m_TriggerPressed;

        public bool detached = false;

        bool paused = false;

        void Start()
        {
            m_Controller = FindObjectOfType<GameController>();

            m_AnimController = this.GetComponent<AnimController>();

            if (this.GetComponent<AudioSource>() != null)
            {
                m_Audio = this.GetComponent<AudioSource>();
            }
            else
            {
                Debug.LogError("No audio source found on object");
            }

            m_DropState = eState.Launched;
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
        }

        /// <summary>
        /// Each rigidbody gets its own freeze coroutine, which captures its motion now and restores
        /// it on resume.
        /// </summary>
        void OnPause()
        {
            paused = true;

            Rigidbody rb;
            if (TryGetComponent(out rb))
            {
                StartCoroutine(FreezeRigidbody(rb));
            }

            Rigidbody parachuteRb;
            if (m_Parachute != null && m_Parachute.TryGetComponent(out parachuteRb))
            { 
                StartCoroutine(FreezeRigidbody(parachuteRb));
            }

            var anim = GetComponentInChildren<Animator>();

            if (anim != null)
            {
                anim.speed = 0f;
            }
        }

        void OnResume()
        {
            paused = false;

            var anim = GetComponentInChildren<Animator>();

            if (anim != null)
            {
                anim.speed = 1f;
            }
        }

        /// <summary>
        /// The predicate runs every frame, calling Sleep each time so nothing can wake the body
        /// while paused. Velocities captured at pause are then reapplied.
        /// </summary>
        IEnumerator FreezeRigidbody(Rigidbody targetRigidbody)
        {
            Vector3 velocity = targetRigidbody.velocity;
            Vector3 angularVelocity = targetRigidbody.angularVelocity;

            yield return new WaitWhile(() =>
            {
                targetRigidbody.Sleep();
                return paused;
            });

            targetRigidbody.WakeUp();
            targetRigidbody.velocity = velocity;
            targetRigidbody.angularVelocity = angularVelocity;
        }

        void Update()
        {
            if (paused)
            {
                return;
            }
            
            switch(m_DropState)
            {
                case eState.Launched:
                    {
                        detached = false;

                        m_Timer += Time.deltaTime;

                        // Setting the clip only when it differs avoids restarting it every frame.
                        if(m_AnimController.m_AnimController.GetCurrentAnimation() != "Flip")
                        {
                            m_AnimController.SetAnim("Flip");
                        }

                        //Wait until its time to deploy parachute
                        if ( m_Timer >= m_TimeToDeploy )
                        {
                            m_Timer = 0;
                            ParaDeploy();

                            // The first deploy clears GameController's first-launch flag.
                            if( m_Controller.m_FirstLaunch )
                            {
                                m_Controller.m_FirstLaunch = false;
                            }

                            m_DropState = eState.Falling;
                        }
                    }
                    break;

                case eState.Falling:
                    {
                        if (m_AnimController.m_AnimController.GetCurrentAnimation() != "Parachute")
                        {
                            m_AnimController.SetAnim("Parachute");
                        }

                        // The trigger detaches only while game time runs; once game time ends, the
                        // next check detaches regardless of input.
                        if ( m_TriggerPressed && m_Controller.m_GameTime )
                        {
                            m_DropState = eState.Detached;
                        }

                        if (!m_Controller.m_GameTime)
                        {
                            m_DropState = eState.Detached;
                        }
                    }
                    break;

                case eState.Detached:
                    {
                        detached = true;

                        if (!m_Detached)
                        {
                            ParaDetach();
                            m_Detached = true;
                        }
                    }
                    break;

                // No per-frame work; CollisionHandler has made the body kinematic by now.
                case eState.OnGround:
                    {
                    }
                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Forces are applied here rather than in Update so they run with the physics step.
        /// </summary>
        void FixedUpdate()
        {
            if (paused)
            {
                return;
            }

            switch(m_DropState)
            {
                case eState.Falling:
                    {
                        ApplyForce();

                        //constant "wind forces"
                        m_Parachute.GetComponent<Rigidbody>().AddForce(0, 0, m_constantForce * Time.deltaTime);
                    }
                    break;

                case eState.Detached:
                    {
                        if (m_Parachute != null)
                        {
                            // After release the parachute is pushed away by a fixed force each
                            // step until destroyed, when the null check stops it.
                            m_Parachute.GetComponent<Rigidbody>().AddForce(5, 10, 3);
                        }

                        ApplySelfForce();
                    }
                    break;

                default:
                    break;
            }

       }

        //apply forces so player can glide and control and torque to rotate the object
        private void ApplySelfForce()
        {
            // Quarter-strength input compared with ApplyForce. Example: joystick x 1, multiplier 5
            // and deltaTime 0.02 give a force of 0.025.
            float horz = m_Joystick.x / 4f;
            float vert = m_Joystick.y / 4f;

            // A dead zone of 0.01 on each axis; forces apply only while game time runs.
            if ((horz >= 0.01f || horz <= -0.01f || vert >= 0.01f || vert <= -0.01f) && m_Controller.m_GameTime)
            {
                this.gameObject.GetComponent<Rigidbody>().AddForce(horz * m_ForceMultiplier * Time.deltaTime,
                                                                    0,
                                                                    vert * m_ForceMultiplier * Time.deltaTime);
                // Only horizontal input yaws the body.
                this.gameObject.GetComponent<Rigidbody>().AddTorque(0,
                                                                    horz * m_TorqueMultiplier * Time.deltaTime,
                                                                    0);
            }

        }

        private void ParaDeploy()
        {
            if (m_Audio != null && !m_Audio.isPlaying)
            {
                m_Audio.clip = m_DeployClip;
                m_Audio.Play();
            }

            m_AnimController.SetAnim("Laugh");

            // Reuses an existing joint or adds one, so the settings below always have a target.
            if (this.GetComponent<ConfigurableJoint>() == null)
            {
                this.gameObject.AddComponent<ConfigurableJoint>();
            }

            // Locks all linear motion and yaw; the other angular axes keep their existing setting,
            // letting the body swing.
            this.GetComponent<ConfigurableJoint>().xMotion = ConfigurableJointMotion.Locked;
            this.GetComponent<ConfigurableJoint>().yMotion = ConfigurableJointMotion.Locked;
            this.GetComponent<ConfigurableJoint>().zMotion = ConfigurableJointMotion.Locked;
            this.GetComponent<ConfigurableJoint>().angularYMotion = ConfigurableJointMotion.Locked;

            //Instantiate parachute and attach to joint parameters
            m_Parachute = Instantiate(m_Parachute, m_ParaAttachPoint.position, new Quaternion(0, 0, 0, 1));
            // Grows the parachute to unit scale over 0.5 s.
            iTween.ScaleTo(m_Parachute, new Vector3(1, 1, 1), 0.5f);

            // Anchor is in the body's local space, 2 units up.
            this.GetComponent<ConfigurableJoint>().anchor = new Vector3(0, 2, 0);

            this.GetComponent<ConfigurableJoint>().connectedBody = m_Parachute.GetComponent<Rigidbody>();
            m_Parachute.GetComponent<Rigidbody>().drag = m_Drag;
        }

        /// <summary>
        /// Needs the joint and clone made by ParaDeploy. Example: a parachute velocity of 5 m/s
        /// down gives the body 6 m/s after the 1.2 factor.
        /// </summary>
        private void ParaDetach()
        {
            //store parachute velocity for new character speed
            Vector3 velocity = m_Parachute.GetComponent<Rigidbody>().velocity;

            m_AnimController.SetAnim("Fall");
            Uno.AudioManager.Instance.PlaySound3D("Pop_Dropped", transform, 1f);
            //Play Free fall sound
            if (m_Audio != null && !m_Audio.isPlaying)
            {
                m_Audio.clip = m_DetachClip;
                m_Audio.Play();
            }

            StaticFunctions.EventCall("VO_WatchOutBelow", "VO_Geronimo", 0.4f, 0f);

            //detach parachute and apply stored velocity to player
            this.GetComponent<ConfigurableJoint>().connectedBody = null;
            // connectedBody is cleared first, so the bodies separate even before the destroy takes
            // effect.
            Destroy(this.GetComponent<ConfigurableJoint>());
            this.GetComponent<Rigidbody>().velocity = velocity * 1.2f;
            // Lower drag lets the released parachute drift away under the push applied in
            // FixedUpdate.
            m_Parachute.GetComponent<Rigidbody>().drag = 1f;
            Destroy(m_Parachute, 3f);

        }

        /// <summary>
        /// Full-strength input is applied to the parachute, which the joint drags the body along
        /// with.
        /// </summary>
        private void ApplyForce()
        {
            //get joysticks
            float horzAmount = m_Joystick.x;
            float vertAmount = m_Joystick.y;

            //Add force to parachute
            if ((horzAmount >= 0.01f || horzAmount <= -0.01f || vertAmount >= 0.01f || vertAmount <= -0.01f) && m_Controller.m_GameTime)
            {
                m_Parachute.GetComponent<Rigidbody>().AddForce(horzAmount * m_ForceMultiplier * Time.deltaTime,
                                                               0,
                                                               vertAmount * m_ForceMultiplier * Time.deltaTime);
                m_Parachute.GetComponent<Rigidbody>().AddTorque(0,
                                                               horzAmount * m_TorqueMultiplier * Time.deltaTime,
                                                               0);
            }

        }

        /// <summary>
        /// Trigger events update the held state and joystick events cache the axis; other event
        /// types change nothing.
        /// </summary>
        private void OnInputEvent( InputEvent inputEvent )
        {
            if( playerid != (int)inputEvent.playerIndex )
            {
                return;
            }

            if( inputEvent.id == InputEvent.eID.BUTTON_TRIGGER )
            {
                Button button = InputControl.cast<Button>(inputEvent.control);

                m_TriggerPressed = button.state == Button.eState.PRESSED;
            }

            if( inputEvent.id == InputEvent.eID.JOYSTICK )
            {
                Joystick joystick = InputControl.cast<Joystick>(inputEvent.control);

                m_Joystick = joystick.axis;
            }
        }
    }
}
