/*
 * Fires a random prefab from a launcher, either held by the wand or marked by a reticle. A shot
 * goes when this launcher's player pulls the Tilt Five trigger past 0.2. The launcher then waits
 * until the launched figure detaches or disappears, plus a short delay, before it allows another
 * shot. GameController calls Init a frame after start-up; until then the state stays Init and
 * nothing fires. Game-flow signals switch enabledInput one frame late, and that flag together with
 * the state decides whether the arrow animator is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Uno;

namespace TheDrop
{
    public class Launcher : MonoBehaviour
    {
        enum PushPop
        {
            Pop1,
            Pop2,
            Pop3,
            Pop4,
            Pop5,
        }

        [SerializeField]
        protected GameObject[] m_Objects;
        [SerializeField]
        protected float m_LaunchDistance = 2.0f;
        [SerializeField] 
        protected float m_LaunchDelay = 0.5f;
        
        /// <summary>
        /// Init lasts until Init() runs. Ready polls the trigger, Fired waits for the launched
        /// object to detach or be destroyed, and Delay counts up to m_LaunchDelay and then returns
        /// to Ready.
        /// </summary>
        public enum eState
        {
            Init,
            Ready,
            Fired,
            Delay
        }
        
        [HideInInspector]
        public eState m_State;
        
        [SerializeField]
        protected float m_LaunchAngle = 45;
        [SerializeField]
        protected GameObject m_Reticle;
        [SerializeField]
        protected Transform m_LaunchPos;

        public int playerid = 1;
        
        [SerializeField]
        protected AudioClip m_LaunchClip;
        [SerializeField]
        protected AudioClip m_LaunchReadyClip;

        public Animator arrow;
        
        protected AudioSource m_Audio;
        protected GameController m_Controller;
        protected float m_LaunchTimer;
        protected bool m_TriggerPressed;
        protected GameObject m_ReticleInstance;

        public Transform m_Wand;

        /// <summary>
        /// The spawn height is clamped into LaunchMin..LaunchMax before each launch.
        /// </summary>
        public float LaunchMin = 4.9f;
        public float LaunchMax = 5.95f;

        /// <summary>
        /// The computed toss speed is divided by this value, so 0.1 multiplies it by ten.
        /// </summary>
        public float velocityDivider = 0.1f;

        [SerializeField] bool WandEnabled = true;
        
        public GameObject launchObject;
        [SerializeField]
        Uno.InputEvent.eID m_secondaryFireButton;
        public bool paused;
        bool enabledInput;

        public void SubscribeToGameFlowSignals()
        {
            SignalManager.Instance.SubscribeToSignal("StartGame", EnableInput);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);
            SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);
        }

        private void UnsubscribeToGameFlowSignals()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartGame", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
        }
        
        public void EnableInput()
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }
            
            // The flag changes a frame later through LateEnableInput. Inactive launchers return
            // early, because a coroutine cannot be started on an inactive GameObject.
            StartCoroutine(LateEnableInput((() => { enabledInput = true; })));
        }

        public void DisableInput()
        {
            if (gameObject.activeSelf == false)
            {
                return;
            }
            
            StartCoroutine(LateEnableInput((() => { enabledInput = false; })));
        }
        
        IEnumerator LateEnableInput(System.Action call)
        {
            yield return null;
            call?.Invoke();
        }

        /// <summary>
        /// Subscribing in Awake means StartGame is heard even if it arrives before Init; OnDestroy
        /// removes the same handlers.
        /// </summary>
        private void Awake()
        {
            m_State = eState.Init;
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);
            SubscribeToGameFlowSignals();
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);
            UnsubscribeToGameFlowSignals();
        }

        private void OnPause()
        {
            paused = true;
        }
        
        private void OnResume()
        {
            paused = false;
        }
        
        /// <summary>
        /// Update only uses m_Controller in the Ready state, and Init sets Ready last, so the
        /// controller lookup has always happened by then.
        /// </summary>
        public void Init()
        {
            m_Controller = FindObjectOfType<GameController>();

            if (GetComponent<AudioSource>() != null)
            {
                m_Audio = GetComponent<AudioSource>();
            }
            else
            {
                Debug.LogError("No audio source found on launcher");
            }
            
            // With no launch point assigned, the launcher's own transform is used.
            if (m_LaunchPos == null)
            {
                m_LaunchPos = transform;
            }
            
            if (WandEnabled)
            {
                PlaceLauncher();
            }
            else
            {
                PlaceReticle();
            }

            m_State = eState.Ready;
        }
        
        void LateUpdate()
        {
            // PlaceLauncher also parents the launcher to the wand every frame, so m_Wand must be
            // set while WandEnabled is true.
            if (WandEnabled)
            {
                PlaceLauncher();
            }
            else
            {
                PlaceReticle();
            }

        }
        void Update()
        {
            switch (m_State)
            {
                case eState.Ready:

                    // Each launcher polls only its own player's right controller and checks
                    // m_GameTime, not enabledInput. If ReadyToLaunch returns early while paused,
                    // the state still becomes Fired.
                    if(playerid == 1 && m_Controller.m_GameTime)
                    {
                        if (TiltFive.Input.TryGetTrigger(out float trigger1, TiltFive.ControllerIndex.Right, TiltFive.PlayerIndex.One) == true && trigger1 > 0.2f)
                        {
                            ReadyToLaunch();
                            m_State = eState.Fired;
                        }
                    }

                    if (playerid == 2 && m_Controller.m_GameTime)
                    {
                        if (TiltFive.Input.TryGetTrigger(out float trigger2, TiltFive.ControllerIndex.Right, TiltFive.PlayerIndex.Two) == true && trigger2 > 0.2f)
                        {
                            ReadyToLaunch();
                            m_State = eState.Fired;                    
                        }
                    }
                    
                    break;
                case eState.Fired:
                    
                    //If player starts dropping, enter delay state
                    if (launchObject == null)
                    {
                        m_State = eState.Delay;
                    }
                    else if (launchObject.GetComponent<DropControls>().detached == true)
                    {
                        m_State = eState.Delay;
                    }

                    break;
                case eState.Delay:
                    // Example: with m_LaunchDelay 0.5 at 60 fps, Ready returns after about 30
                    // frames; resetting the timer makes the next delay start from zero.
                    m_LaunchTimer += Time.deltaTime;
                    if (m_LaunchTimer >= m_LaunchDelay)
                    {
                        m_State = eState.Ready;
                        m_LaunchTimer = 0.0f;
                    }

                    break;
                case eState.Init:
                    break;
                default:
                    break;
            }

            // The arrow is shown only while a shot is possible and input is enabled.
            if (m_State == eState.Ready && enabledInput)
            {
                arrow.SetBool("hide", false);
            }
            else
            {
                arrow.SetBool("hide", true);
            }
        }
        
        void ReadyToLaunch()
        {
            //generate random # between 0 and # of objects
            int value = UnityEngine.Random.Range(0, m_Objects.Length);

            if (paused == true)
            {
                return;
            }
            
            // The launch clip does not interrupt anything already playing on this source.
            if (m_Audio.isPlaying == false)
            {
                m_Audio.clip = m_LaunchClip;
                m_Audio.Play();
            }
            
            //Instantiating prefab
            Vector3 launchPos = m_LaunchPos.position;
            
            Vector3 launchTarget = launchPos + transform.forward * m_LaunchDistance;
            // Projectile range R = v²·sin(2θ)/g solved for v, with R equal to m_LaunchDistance.
            // Example: distance 2, g 9.81 and angle 45 give sqrt(19.62) ≈ 4.43, which the 0.1
            // divider then turns into 44.3.
            float tossVelocity = Mathf.Sqrt(Vector3.Distance(launchPos, launchTarget) * -Physics.gravity.y /
                                             Mathf.Sin(2 * m_LaunchAngle * Mathf.Deg2Rad));

            tossVelocity = tossVelocity / velocityDivider;

            //Calcuating launch angle
            Quaternion launchAngle = Quaternion.Euler(0f, 0f, 0f) * Quaternion.Euler(-m_LaunchAngle, 0.0f, 0.0f);
            
            var pos = transform.position;
            
            //make spawn point follow layer limits
            pos.y = Mathf.Min(Mathf.Max(LaunchMin, pos.y), LaunchMax);

            launchObject = GameObject.Instantiate(m_Objects[value], pos, launchAngle);
            // The speed is applied along the tilted forward of the new object, so every launch
            // leaves at m_LaunchAngle.
            launchObject.GetComponent<Rigidbody>().velocity = tossVelocity * launchObject.transform.forward;
            
            //Set the player ID
            launchObject.GetComponent<DropControls>().playerid = playerid;
            launchObject.GetComponent<CollisionHandler>().playerIndex = (TiltFive.PlayerIndex) playerid;

            AudioManager.Instance.PlaySound3D("TheDrop_Commentary_DropGuy", transform, 1);
        }


        void PlaceReticle()
        {
            // launchTarget is the forward direction scaled by the distance, without the launcher's
            // position added, and is assigned as a world position.
            Vector3 launchTarget = transform.forward * m_LaunchDistance;
            // Runs every LateUpdate when the wand is disabled: the reticle is made once, then moved.
            if (m_ReticleInstance == null)
            {
                m_ReticleInstance = GameObject.Instantiate(m_Reticle, launchTarget, transform.rotation, transform);
            }
            m_ReticleInstance.transform.position = launchTarget;
            m_ReticleInstance.transform.rotation = transform.rotation;
        }

        void PlaceLauncher()
        {
            transform.position = m_Wand.transform.position;
            transform.rotation = m_Wand.transform.rotation;
            transform.parent = m_Wand.transform;
        }
        
        private void OnInputEvent(InputEvent inputEvent)
        {
            // This handler only records whether the trigger is held; Update fires from direct Tilt
            // Five polling, not from m_TriggerPressed.
            if (enabledInput == false)
            {
                return;
            }

            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
            {
                //check if button is being pressed or is released
                m_TriggerPressed = InputControl.cast<TriggerButton>(inputEvent.control).state == Button.eState.PRESSED;
            }
        }
    }
}
