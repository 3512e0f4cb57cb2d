/*
 * Runs a carousel menu: the index currentItem selects an entry in rotations (the Y angle the
 * carousel turns to) and in animators (the item's Animator and its SelectableElement). Input is
 * either polled from keys and Tilt Five wand buttons in Update or taken from the joystick and
 * trigger state that OnInputEvent stores. A move deselects the old item, wraps the index, tweens
 * the carousel and selects the new item, then locks further input for
 * timeBeforeAllowingMoreSelections. Confirming an enabled item saves its index, fades out and
 * invokes its confirm event.
 */
using DG.Tweening;
using Uno;
using UnityEngine;

namespace CustomLorvavioScript
{
    public class MainMenuManager : MonoBehaviour
    {
        public float timeAnimationMovement = 0.5f;
        public float timeBeforeAllowingMoreSelections = 0.75f;

        public string idleAnimName;
        public string selectedAnimName;
        public Animator[] animators;
        public Transform itemToRotate;
        /// <summary>
        /// currentItem indexes both rotations and animators, so the two arrays are expected to line
        /// up.
        /// </summary>
        float currentAngle;
        int currentItem;
        public RotateMode rotateMode;

        bool triggerPressed;
        Vector2 joystick;
        [Range(0, 1)]
        public float controlDeathzone = 0.5f;
        /// <summary>
        /// Cleared by WaitForItems for a fixed time after each move, and by HideScreen once an item
        /// is confirmed.
        /// </summary>
        bool allowSelection = true;

        public bool counterRotation;

        public Transform playText;
        Vector3 elementScale;
        public Vector3 tempVector = Vector3.zero;

        public float[] rotations;
        public int defaultOption;

        void Start()
        {
            // Records the play text's scale as the size it returns to when shown again.
            elementScale = playText.localScale;

            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

            SetUpMenu(PlayerPrefs.GetInt("SelectedOption", defaultOption));
        }

        private void SetUpMenu(int value)
        {
            currentItem = value;

            // Snaps the carousel to the item's angle without a tween. The animator loop skips null
            // entries, but animators[currentItem] itself is used below without a null check.
            Vector3 targetAnglePosition = new Vector3(0, rotations[currentItem], 0);

            itemToRotate.localEulerAngles = targetAnglePosition;

            for (int i = 0; i < animators.Length; i++)
            {
                if (animators[i] != null)
                {
                    animators[i].SetTrigger(i == currentItem ? selectedAnimName : idleAnimName);
                }
            }

            // Only enabledItem decides the play text here, whereas MoveHorizontal also checks
            // showPlayButton.
            if (animators[currentItem].GetComponent<SelectableElement>().enabledItem)
            {
                playText.DOScale(elementScale, timeAnimationMovement);
            }
            else
            {
                playText.DOScale(Vector3.zero, timeAnimationMovement);
            }

            StartCoroutine(ShowScreen());
        }

        System.Collections.IEnumerator ShowScreen()
        {
            // The 0.1 s delay is applied before FadeIn is emitted.
            yield return new WaitForSeconds(0.1f);
            SignalManager.Instance.EmitSignal("FadeIn");
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        public void MoveHorizontal(int distance)
        {
            animators[currentItem].GetComponent<SelectableElement>().DeSelectedItem(timeAnimationMovement);

            animators[currentItem].SetTrigger(idleAnimName);
            currentItem += distance;
            // The modulo keeps the sign of a negative result, so the next step adds the length:
            // with 4 rotations, 0 + -1 gives -1, which becomes 3.
            currentItem %= rotations.Length;
            if (currentItem < 0)
            {
                currentItem += rotations.Length;
            }
            // The item that has just become current is given the selected trigger. SelectedItem runs
            // at the end of this method.
            animators[currentItem].SetTrigger(selectedAnimName);
            tempVector.y = rotations[currentItem];
            itemToRotate.DOLocalRotate(tempVector, timeAnimationMovement, rotateMode);

            // After wrapping, currentItem lies in 0 to rotations.Length-1, so this runs only when
            // it equals animators.Length. It then moves to the first non-null animator when going
            // forward, or the last non-null one when going back.
            if (currentItem < 0 || currentItem == animators.Length)
            {
                if (distance > 0)
                {
                    currentItem = 0;
                    while (animators[currentItem]==null)
                    {
                        currentItem++;
                    }
                }
                else
                {
                    currentItem = animators.Length-1;
                    while (animators[currentItem] == null)
                    {
                        currentItem--;
                    }
                }
            }

            // The play text grows back only for items that are enabled and also allow the play
            // button; otherwise it shrinks to zero.
            if(animators[currentItem].GetComponent<SelectableElement>().enabledItem && animators[currentItem].GetComponent<SelectableElement>().showPlayButton)
            {
                playText.DOScale(elementScale, timeAnimationMovement);
            }
            else
            {
                playText.DOScale(Vector3.zero, timeAnimationMovement);
            }

            animators[currentItem].GetComponent<SelectableElement>().SelectedItem(timeAnimationMovement);
        }

        private void Update()
        {
            if (allowSelection)
            {
                // A joystick held past the deadzone keeps turning the carousel once per lock
                // period; counterRotation swaps which direction each side maps to.
                if(joystick.x < -controlDeathzone || Input.GetKeyDown(KeyCode.A))
                {
                    if(counterRotation)
                        MoveHorizontal(-1);
                    else
                        MoveHorizontal(1);

                    HoverItem();
                }
                if(joystick.x > controlDeathzone || Input.GetKeyDown(KeyCode.D))
                {
                    if(!counterRotation)
                        MoveHorizontal(-1);
                    else
                        MoveHorizontal(1);

                    HoverItem();
                }
                // triggerPressed stays true while the trigger is held, so confirming repeats on
                // every frame until HideScreen clears allowSelection; for a disabled item nothing
                // locks input.
                if(triggerPressed || Input.GetKeyDown(KeyCode.Return) ||
                    TiltFive.Input.GetButtonDown(TiltFive.Input.WandButton.Stick, 0, TiltFive.PlayerIndex.One) ||
                    TiltFive.Input.GetButtonDown(TiltFive.Input.WandButton.T5, 0, TiltFive.PlayerIndex.One) ||
                    TiltFive.Input.GetButtonDown(TiltFive.Input.WandButton.EXIT, 0, TiltFive.PlayerIndex.One))
                {
                    SelectedItem();
                }
            }
        }

        System.Collections.IEnumerator WaitForItems()
        {
            allowSelection = false;
            yield return new WaitForSeconds(timeBeforeAllowingMoreSelections);
            allowSelection = true;
        }

        public void HoverItem()
        {
            StartCoroutine(WaitForItems());
        }

        public void SelectedItem()
        {
            StartCoroutine(HideScreen());
        }

        System.Collections.IEnumerator HideScreen()
        {
            // Disabled items are ignored. For enabled ones the index is saved for the next Start,
            // input is locked, and FadeOut gets 0.6 s before the item's confirm event fires.
            if (animators[currentItem].GetComponent<SelectableElement>().enabledItem)
            {
                PlayerPrefs.SetInt("SelectedOption", currentItem);
                allowSelection = false;
                SignalManager.Instance.EmitSignal("FadeOut");
                yield return new WaitForSeconds(0.6f);
                animators[currentItem].GetComponent<SelectableElement>().ConfirmItem();
            }
        }

        public void ExitGame()
        {
            // Deleting the saved index makes the next start fall back to defaultOption.
            PlayerPrefs.DeleteKey("SelectedOption");
            Application.Quit();
        }

        private void OnInputEvent(InputEvent inputEvent)
        {
            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER)
            {
                // Keeps the latest trigger state, true only while the last event reported PRESSED;
                // Update reads it every frame.
                triggerPressed = InputControl.cast<TriggerButton>(inputEvent.control).state == Button.eState.PRESSED;
            }

            if (inputEvent.id == InputEvent.eID.JOYSTICK)
            {
                joystick = InputControl.cast<Joystick>(inputEvent.control).axis;
            }
        }
    }
}
