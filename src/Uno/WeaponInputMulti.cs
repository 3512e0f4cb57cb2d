/*
 * Per-player weapon input. It forwards to the Weapon on the same object only the InputEvents whose
 * playerIndex matches PlayerNumber, clamped to 1–4. All subscriptions, including input, are made
 * in Awake and removed in OnDestroy, so they stay registered while the component is disabled.
 * Input is switched on one frame after "StartTimer" or "UnpauseGame" and off one frame after
 * "PauseGame" or "GameOver". When useFloatTrigger is set, trigger controls are read as an analog
 * axis and turned into press, hold and release steps remembered in m_previousTriggerState. Other
 * controls use their own button state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TiltFive;

namespace Uno
{
    [RequireComponent(typeof(Weapon))]
    public class WeaponInputMulti : MonoBehaviour
    {
        [SerializeField] private InputEvent.eID m_fireButton;
        [SerializeField] private InputEvent.eID m_secondaryFireButton;
        [SerializeField] private InputEvent.eID m_reloadButton;
        [SerializeField] private eWeaponType m_type;

        public enum eWeaponType { Standard, Automatic, Charged }

        private Weapon m_weapon;

        public float triggerValue = 0.7f;
        public bool useFloatTrigger;
        /// <summary>
        /// Starts at default(Button.eState), which the trigger logic treats like RELEASED, so the
        /// first pull past the threshold fires.
        /// </summary>
        private Button.eState m_previousTriggerState;


        public int PlayerNumber = 1;
        /// <summary>
        /// Clamped and then cast directly, so a PlayerNumber of 0 becomes 1 and 7 becomes 4.
        /// </summary>
        public PlayerIndex playerIndex => (PlayerIndex)Mathf.Clamp(PlayerNumber, 1, 4);
        public bool StopFiringOnPause = false;

        private bool paused = false;
        private bool enabledInput = false;

        public void SubscribeToGameFlowSignals()
        {
            SignalManager.Instance.SubscribeToSignal("FadeIn", OnFadeIn);
            SignalManager.Instance.SubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.SubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", OnResume);

            // Input arrives from Awake on, but enabledInput stays false until an enabling signal
            // and one more frame, by which time Start has set m_weapon.
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

            SignalManager.Instance.SubscribeToSignal("StartTimer", EnableInput);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);

            SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);
        }

        private void UnsubscribeToGameFlowSignals()
        {
            SignalManager.Instance.UnsubscribeToSignal("FadeIn", OnFadeIn);
            SignalManager.Instance.UnsubscribeToSignal("StartGame", OnStartGame);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", OnPause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", OnResume);

            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

            SignalManager.Instance.UnsubscribeToSignal("StartTimer", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);

            SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
        }


        //====================
        // Enable / Disable Input
        //============================

        public void EnableInput()
        {
            // StartCoroutine needs an active GameObject, so the object is activated before the
            // delayed change is scheduled.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            StartCoroutine(LateEnableInput(() => { enabledInput = true; }));
        }

        public void DisableInput()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            StartCoroutine(LateEnableInput(() => { enabledInput = false; }));
        }


        // Late Update
        private IEnumerator LateEnableInput(System.Action call)
        {
            // Delays the change by one frame, so events later in the signal's frame still see the
            // previous enabledInput value.
            yield return null;            
            call?.Invoke();
        }



        private void Awake()
        {
            SubscribeToGameFlowSignals();
        }

        private void OnDestroy()
        {
            UnsubscribeToGameFlowSignals();
        }


        void Start()
        {
            m_weapon = GetComponent<Weapon>();
        }

        void OnPause()
        {
            paused = true;
        }

        void OnFadeIn()
        {
            paused = true;
        }

        void OnResume()
        {
            paused = false;
        }

        void OnStartGame()
        {
            paused = false;
        }

        void OnInputEvent(InputEvent inputEvent)
        {
            if (!enabledInput)
                return;

            // Events from other players are dropped here, so several copies can share one input
            // signal.
            if (inputEvent.playerIndex != playerIndex)
                return;

            // A reload press returns at once and never reaches the fire logic. Other reload states
            // fall through, which only matters if the reload id is also a fire id.
            if (inputEvent.id == m_reloadButton)
            {
                Button.eState currentState = InputControl.cast<Button>(inputEvent.control).state;
                switch (currentState)
                {
                    case Button.eState.PRESSED:
                        m_weapon.Reload();
                        return;

                    default:

                        break;

                }
            }

            if (inputEvent.id == m_fireButton || inputEvent.id == m_secondaryFireButton)
            {              
                // Trigger controls take the analog path and always return at its end, so they
                // never reach the button switch below.
                if (useFloatTrigger
                    && inputEvent.control.type == InputControl.eType.TRIGGER)
                {
                    if (InputControl.cast<Trigger>(inputEvent.control).axis >= triggerValue)
                    {
                        // Example with triggerValue 0.7: an axis of 0.8 after a release fires,
                        // starts charging and records PRESSED. A following 0.9 records HELD and
                        // fires again on Automatic or adds charge on Charged. A following 0.5
                        // releases a Charged weapon's charge and records RELEASED.
                        if (m_previousTriggerState == Button.eState.RELEASED || m_previousTriggerState == default(Button.eState))
                        {
                            m_weapon.TryFire();
                            m_weapon.StartCharge();                           
                            m_previousTriggerState = Button.eState.PRESSED;
                        }
                        else if (m_previousTriggerState == Button.eState.PRESSED || m_previousTriggerState == Button.eState.HELD)
                        {
                            // Standard weapons do nothing while held, so they fire once per pull.
                            if (m_type == eWeaponType.Automatic)
                            {
                                m_weapon.TryFire();
                                m_weapon.StartCharge();
                            }
                            else if (m_type == eWeaponType.Charged)
                            {
                                m_weapon.Charge();
                            }
                            m_previousTriggerState = Button.eState.HELD;
                        }
                    }
                    else
                    {
                        // Only a drop from PRESSED or HELD counts as a release. Further readings
                        // below the threshold just record INACTIVE.
                        if (m_previousTriggerState == Button.eState.PRESSED || m_previousTriggerState == Button.eState.HELD)
                        {
                            if (m_type == eWeaponType.Charged)
                                m_weapon.ReleaseCharge();

                            m_previousTriggerState = Button.eState.RELEASED;
                        }
                        else
                        {
                            m_previousTriggerState = Button.eState.INACTIVE;
                        }
                    }
                    return;
                }


                switch (InputControl.cast<Button>(inputEvent.control).state)
                {
                    case Button.eState.PRESSED:
                        // Charged weapons only begin charging on a press and do not call TryFire
                        // here.
                        if (m_type != eWeaponType.Charged)
                            m_weapon.TryFire();
                        m_weapon.StartCharge();
                        break;

                    case Button.eState.HELD:
                        if (m_type == eWeaponType.Automatic)
                        {                            
                            m_weapon.TryFire();
                            // Automatic weapons also restart the charge on every held event, as
                            // well as trying to fire.
                            m_weapon.StartCharge();
                        }
                        else if (m_type == eWeaponType.Charged)
                            m_weapon.Charge();

                        break;

                    case Button.eState.RELEASED:
                        // Only Charged weapons act on release; the others have nothing to end.
                        if (m_type == eWeaponType.Charged)
                            m_weapon.ReleaseCharge();
                        break;
                }
            }
        }
    }
}
