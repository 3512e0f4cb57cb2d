/*
 * Turns input signals into calls on the Weapon on the same object, based on eWeaponType. A press
 * fires once and starts charging; holding fires again on Automatic weapons or adds charge on
 * Charged ones; releasing ends a charge. The reload button calls Weapon.Reload. Everything is
 * gated by enabledInput, which game-flow signals switch on or off one frame late. When
 * useFloatTrigger is set, a button press no longer fires; instead the right controller's analog
 * trigger fires whenever it goes past triggerValue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TiltFive;


namespace Uno
{
    [RequireComponent(typeof(Weapon))]
    public class WeaponInput : MonoBehaviour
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
        /// Starts false, so nothing reaches the weapon until an enabling signal arrives and a frame
        /// has passed.
        /// </summary>
        private bool enabledInput = false;

        /// <summary>
        /// Called from OnEnable and undone in OnDisable, so these game-flow subscriptions exist
        /// only while the component is enabled.
        /// </summary>
        public void SubscribeToGameFlowSignals()
        {
            SignalManager.Instance.SubscribeToSignal("StartTimer", EnableInput);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);

            SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);
        }

        private void UnsubscribeToGameFlowSignals()
        {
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

            // Also activates the object, because the delayed switch-off needs a running coroutine
            // too.
            StartCoroutine(LateEnableInput(() => { enabledInput = false; }));
        }


        // Late Update
        private IEnumerator LateEnableInput(System.Action call)
        {
            // Waits one frame, so input events handled later in the same frame as the signal still
            // see the old enabledInput value.
            yield return null;
            call?.Invoke();
        }


        void Start()
        {
            // Input events are subscribed only after m_weapon is set, so the handler never runs
            // with it unassigned.
            m_weapon = GetComponent<Weapon>();

            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        private void OnEnable()
        {
            SubscribeToGameFlowSignals();
        }

        private void OnDisable()
        {
            UnsubscribeToGameFlowSignals();
        }

        void OnInputEvent(InputEvent inputEvent)
        {
            if (!enabledInput)
                return;

            // Holding down K fires and starts charging on any input event that arrives in the
            // frame K was pressed. The cooldown in TryFire limits repeat calls within that frame.
            if (UnityEngine.Input.GetKeyDown(KeyCode.K))
            {
                m_weapon.TryFire();
                m_weapon.StartCharge();
            }

            if (inputEvent.id == m_fireButton || inputEvent.id == m_secondaryFireButton)
            {
                switch (InputControl.cast<Button>(inputEvent.control).state)
                {
                    case Button.eState.PRESSED:
                        if (!useFloatTrigger)
                            m_weapon.TryFire();
                        m_weapon.StartCharge();
                        break;

                    case Button.eState.HELD:
                        // Standard weapons ignore HELD, so they fire once per press.
                        if (m_type == eWeaponType.Automatic)
                            m_weapon.TryFire();
                        else if (m_type == eWeaponType.Charged)
                            m_weapon.Charge();
                        break;

                    case Button.eState.RELEASED:
                        if (m_type == eWeaponType.Charged)
                            m_weapon.ReleaseCharge();
                        break;
                }
            }
            else if (inputEvent.id == m_reloadButton)
            {
                Button.eState currentState = InputControl.cast<Button>(inputEvent.control).state;
                switch (currentState)
                {
                    case Button.eState.PRESSED:
                        m_weapon.Reload();
                        break;

                    default:

                        break;

                }

            }

            // Checked on every input event rather than every frame, reading player one's right
            // trigger directly whatever the event id. TryFire's cooldown sets the fire rate.
            if (TiltFive.Input.GetTrigger(ControllerIndex.Right, PlayerIndex.One) > triggerValue && useFloatTrigger)
            {
                m_weapon.TryFire();
            }
        }
    }
}
