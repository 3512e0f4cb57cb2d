/*
 * Drives a rotating wheel menu: a fixed ring of icon slots shows the selectable options, and
 * joystick input turns the wheel one slot per step while a ring buffer over the options supplies
 * the option that comes into view. The slot at _currectSelected holds the highlighted option. Each
 * turn starts a DOTween rotation and shifts the rotator's texture offset, and HoverElement, run
 * when the tween completes, refreshes the info, cartridge and audio displays and releases the
 * rotating lock. Confirming opens the multiglasses lobby in a coroutine that routes input to the
 * lobby until it reports ready or canceled; on ready it saves the choice and changes scene.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TiltFive;
using Uno;
using UnityEngine;
using UnityEngine.Events;
using Input = TiltFive.Input;

namespace CustomLorvavioScript
{
    public class CircularMenu : MonoBehaviour
    {
        [Range(2, 360)]
        public int maxSegments;
        /// <summary>
        /// Subtracted from each segment's share of the texture (1/maxSegments) to give the texture
        /// offset step per turn.
        /// </summary>
        public float radiosWidthApproximation;
        
        public CircularMenuOption[] selectables;

        public int defaultOption;

        public Transform menuRotatorTransform;
        public Renderer menuRotatorRender;
        public Material targetMaterial;

        public RotateMode rotateMode;
        public float rotateSpeed;
        public Vector3 rotationAxis;
        /// <summary>
        /// Minimum absolute horizontal joystick value that counts as a turn; smaller values are
        /// ignored.
        /// </summary>
        public float inputDeathZone;

        /// <summary>
        /// Degrees per wheel slot; for example, 8 segments give 45 degrees.
        /// </summary>
        private float _angleBetweenSegments;
        private float _offsetTextureSegments;

        /// <summary>
        /// Index into wheelIcons of the highlighted slot, not an index into selectables; the slot's
        /// value field holds the option index.
        /// </summary>
        private int _currectSelected;

        /// <summary>
        /// Per-renderer copy of the material matching targetMaterial, whose texture offset is
        /// scrolled on each turn.
        /// </summary>
        private Material _rotatorInstanceMaterial;

        /// <summary>
        /// Set when a turn starts and cleared by HoverElement when the rotation tween completes;
        /// MoveMenu ignores input while it is set.
        /// </summary>
        private bool rotating;

        public GameInfoDisplayer gameDisplayer;
        public CartridgeDisplayer cartridgeDisplayer;
        public PlayAudioFamily audioPlayer;

        public GameObject wheelIconPrefab;
        public Transform wheelTransform;
        private WheelIcon[] wheelIcons;
        public Vector3 wheelCenter;
        public float radio;

        private Vector2 textureOffset;

        /// <summary>
        /// Half the option count, rounded down: how many slots away from the highlighted slot a
        /// newly fetched option is written.
        /// </summary>
        private int nextOffset;

        public MultiglassesLobby multiglassesLobby;

        /// <summary>
        /// While true, OnInputEvent sends input to the lobby instead of the wheel.
        /// </summary>
        private bool isShowingDialog = false;

        [SerializeField]
        private bool enablePlayerTwoInputs = false;

        /// <summary>
        /// Cursor over the options array that wraps at both ends; moving the cursor and reading the
        /// option happen in one call, so every fetch also advances the position.
        /// </summary>
        private class MenuOptionsRingBuffer
        {
            private CircularMenuOption[] circularMenuOptions;

            private int head;

            private int optionsCount => circularMenuOptions.Length;

            public int CurrentIndex => head;

            public MenuOptionsRingBuffer(CircularMenuOption[] circularMenuOptions, int defaultIndex = 0)
            {
                this.circularMenuOptions = circularMenuOptions;
                Reset(defaultIndex);
            }
            /// <summary>
            /// The second step turns a negative remainder into a valid index: with 5 options, -7 %
            /// 5 gives -2, and (-2 + 5) % 5 gives 3.
            /// </summary>
            public void Reset(int index = 0)
            {
                head = index % optionsCount;
                head = (head + optionsCount) % optionsCount;
            }

            private bool TryMoveNext()
            {
                // An empty options array cannot move, so both Try methods return false and leave
                // the outputs at their defaults.
                if (optionsCount < 1) return false;

                head = (head + 1) % optionsCount;
                return true;
            }

            private bool TryMovePrevious()
            {
                if (optionsCount < 1) return false;

                head--;
                if (head < 0)
                {
                    head += optionsCount;
                }
                return true;
            }

            /// <summary>
            /// Advances first and then returns the option at the new head, so the option returned
            /// is the one after the starting position.
            /// </summary>
            public bool TryGetNextOption(out CircularMenuOption nextCircularMenuOption, out int index)
            {
                if (!TryMoveNext())
                {
                    nextCircularMenuOption = default;
                    index = default;
                    return false;
                }

                nextCircularMenuOption = circularMenuOptions[head];
                index = head;
                return true;
            }

            public bool TryGetPreviousOption(out CircularMenuOption prevCircularMenuOption, out int index)
            {
                if (!TryMovePrevious())
                {
                    prevCircularMenuOption = default;
                    index = default;
                    return false;
                }

                prevCircularMenuOption = circularMenuOptions[head];
                index = head;
                return true;
            }
        }

        private MenuOptionsRingBuffer menuOptionsRingBuffer;

        private void Awake()
        {
            // Segment angle and texture step are derived once here; both depend on maxSegments as
            // set in the inspector.
            _angleBetweenSegments = 360f / maxSegments;
            _offsetTextureSegments = ((1.0f / maxSegments) - radiosWidthApproximation);

            // The buffer is built before SetUpMenu, which resets it to the saved option.
            menuOptionsRingBuffer = new MenuOptionsRingBuffer(selectables, defaultOption);

            ConfigurateWheel();

            // Looks for targetMaterial among the shared materials and takes the instance in the
            // same slot from materials, so only this renderer's copy is changed when the offset is
            // scrolled.
            Material[] rendererMaterials = menuRotatorRender.sharedMaterials;

            for (int i = 0; i < rendererMaterials.Length; i++)
            {
                if (rendererMaterials[i].Equals(targetMaterial))
                {
                    _rotatorInstanceMaterial = menuRotatorRender.materials[i];
                    break;
                }
            }
        }

        [ContextMenu("ConfigurateWheel")]
        public void ConfigurateWheel()
        {
            // Spreads maxSegments icons evenly: icon i is rotated -angle*i about Z and pushed out
            // along its own up direction by radio. Each call creates a new set of icons.
            wheelIcons = new WheelIcon[maxSegments];
            for (int i = 0; i < maxSegments; i++)
            {
                WheelIcon tempWheelIcon = Instantiate(wheelIconPrefab, wheelTransform).GetComponent<WheelIcon>();
                tempWheelIcon.transform.localPosition = Vector3.zero;
               
                tempWheelIcon.transform.localRotation = Quaternion.Euler(0, 0, -_angleBetweenSegments * i);

                tempWheelIcon.transform.localPosition = tempWheelIcon.transform.up * radio;

                wheelIcons[i] = tempWheelIcon;
            }
        }

        void Start()
        {
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

            // Restores the option saved by LoadSelectedScene, falling back to defaultOption when
            // nothing is stored.
            SetUpMenu(PlayerPrefs.GetInt("SelectedOption", defaultOption));
        }

        private void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void SetUpMenu(int value)
        {
            int currentSegments = selectables.Length;

            // Negative values count back from the end; others wrap by the option count.
            value = (value < 0) ? selectables.Length + value : value % currentSegments;
            menuOptionsRingBuffer.Reset(value);

            // Slot 1 becomes the highlighted slot. The buffer is rewound nextOffset+1 steps and
            // then read forward count+1 times, filling slots from 1-nextOffset onward, so the
            // chosen option lands in slot 1. Example with 5 options, 8 slots and value 2:
            // nextOffset is 2, the head rewinds to 4 and the first slot is -1, which wraps to 7;
            // slots 7, 0, 1, 2, 3 and 4 then receive options 0, 1, 2, 3, 4 and 0.
            _currectSelected = 1;
            CircularMenuOption iconSelected;
            int iconSelectedIndex;

            int offset = -1;
            nextOffset = currentSegments / 2;

            int firstToFetch = _currectSelected - nextOffset;
            int trueIndex = 0;
            for (int i = 0; i < nextOffset + 1; i++)
            {
                menuOptionsRingBuffer.TryGetPreviousOption(out CircularMenuOption icon, out _);
            }

            for (int i = 0; i < currentSegments + 1; i++)
            {
                trueIndex = firstToFetch + i;
                // Wraps the slot index over wheelIcons.Length, so a negative start such as -1
                // becomes the last slot.
                trueIndex = trueIndex < 0 ? wheelIcons.Length + trueIndex : trueIndex % wheelIcons.Length;

                if (menuOptionsRingBuffer.TryGetNextOption(out iconSelected, out iconSelectedIndex))
                {
                    wheelIcons[trueIndex].spriteRenderer.sprite = iconSelected.sprite;
                    wheelIcons[trueIndex].value = iconSelectedIndex;
                }
            }

            // offset is -1 here, so the rotator turns one segment in the positive direction along
            // rotationAxis, and the texture offset moves back by one step.
            Vector3 targetAnglePosition = menuRotatorTransform.localEulerAngles - (rotationAxis * _angleBetweenSegments * offset);
            menuRotatorTransform.DOLocalRotate(targetAnglePosition, rotateSpeed, rotateMode).OnComplete(HoverElement);

            //Then do texture replacing
            textureOffset = _rotatorInstanceMaterial.GetTextureOffset("_MainTex");

            if (Mathf.Approximately(textureOffset.x, .405f) && offset > 0)
            {
                textureOffset.x *= -1;
                offset *= -1;
            }

            textureOffset.x += _offsetTextureSegments * offset;

            _rotatorInstanceMaterial.SetTextureOffset("_MainTex", textureOffset);

            // Called directly as well as on tween completion, so the displays show the option at
            // once.
            HoverElement();

            SignalManager.Instance.EmitSignal("FadeIn");
        }

        private void OnInputEvent(InputEvent inputEvent)
        {
            // Player two's events are dropped unless enablePlayerTwoInputs is set.
            if (!enablePlayerTwoInputs && (int)inputEvent.playerIndex == 2)
                return;

            // While the lobby is shown, joystick moves its menu and a BUTTON_2 press cancels the
            // selection dialog if it is open, or otherwise goes back; the early return keeps the
            // wheel still.
            if (isShowingDialog)
            {
                if (inputEvent.id == InputEvent.eID.JOYSTICK)
                    multiglassesLobby.MoveMenu(InputControl.cast<Joystick>(inputEvent.control).axis);

                if (inputEvent.id == InputEvent.eID.BUTTON_2 && InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
                {
                    if (multiglassesLobby.SelectionDialog.activeSelf)
                        multiglassesLobby.CancelButton.onClick.Invoke();
                    else
                        multiglassesLobby.BackButton.onClick.Invoke();
                }

                return;
            }

            if (inputEvent.id == InputEvent.eID.BUTTON_TRIGGER && InputControl.cast<TriggerButton>(inputEvent.control).state == Button.eState.PRESSED)
            {
                SelectElement();
            }

            if (inputEvent.id == InputEvent.eID.JOYSTICK)
            {
                MoveMenu(InputControl.cast<Joystick>(inputEvent.control).axis);
            }
        }

        private void MoveMenu(Vector2 moveVector)
        {
            if (!this.rotating)
            {
                if (Mathf.Abs(moveVector.x) > this.inputDeathZone)
                {
                    // Pushing right (sign +1) fetches the previous option and pushing left fetches
                    // the next; if the buffer cannot move, the turn is abandoned before anything
                    // changes.
                    float sign = Mathf.Sign(moveVector.x);

                    CircularMenuOption circularMenuOption;
                    int optionIndex;

                    if (!(-sign > 0 && menuOptionsRingBuffer.TryGetNextOption(out circularMenuOption, out optionIndex))
                        && !(-sign < 0 && menuOptionsRingBuffer.TryGetPreviousOption(out circularMenuOption, out optionIndex)))
                        return;

                    // The highlighted slot moves opposite to sign and wraps: from slot 0 with sign
                    // +1 it goes to -1, which becomes the last slot.
                    _currectSelected -= (int)sign;

                    if (_currectSelected < 0)
                    {
                        _currectSelected = wheelIcons.Length - 1;
                    }
                    else
                    {
                        _currectSelected %= wheelIcons.Length;
                    }

                    // Picks the slot nextOffset places from the new highlight on the side the
                    // wheel turns toward and writes the fetched option there. With 8 slots,
                    // highlight 7, sign +1 and nextOffset 2, this is slot 5.
                    int nextFetch = _currectSelected - (int)sign * nextOffset;
                    nextFetch = nextFetch < 0 ? wheelIcons.Length + nextFetch : nextFetch % wheelIcons.Length;

                    wheelIcons[nextFetch].spriteRenderer.sprite = circularMenuOption.sprite;
                    wheelIcons[nextFetch].value = optionIndex;

                    //Then do rotation
                    Vector3 targetAnglePosition = menuRotatorTransform.localEulerAngles - (rotationAxis * _angleBetweenSegments * sign);
                    menuRotatorTransform.DOLocalRotate(targetAnglePosition, rotateSpeed, rotateMode).OnComplete(HoverElement);

                    //Then do texture replacing
                    if (Mathf.Approximately(textureOffset.x, .405f) && sign > 0)
                    {
                        textureOffset.x *= -1;
                        sign *= -1;
                    }
                    else if (Mathf.Approximately(textureOffset.x, -.45f) && sign < 0)
                    {
                        textureOffset.x *= -1;
                    }

                    textureOffset.x += _offsetTextureSegments * sign;

                    _rotatorInstanceMaterial.SetTextureOffset("_MainTex", textureOffset);

                    // Locks further turns until HoverElement runs from the tween's OnComplete.
                    rotating = true;
                }
            }
        }

        void HoverElement()
        {
            // Maps the highlighted slot back to its option and pushes that option's title,
            // description, material and audio to whichever displays are assigned.
            int SelectableSelected = wheelIcons[_currectSelected].value;

            var circularMenuOption = this.selectables[SelectableSelected];

            gameDisplayer?.ChangeOption(circularMenuOption.title, circularMenuOption.description);
            cartridgeDisplayer?.ChangeOption(circularMenuOption.material);

            if(audioPlayer != null)
            {
                audioPlayer.AudioName = circularMenuOption.audio;
                audioPlayer.PlayAudioFamilyElement();
            }

            this.rotating = false;
        }

        void SelectElement()
        {
            // Option index 0 quits the application; every other option goes through the lobby.
            if(wheelIcons[_currectSelected].value == 0)
            {
                // Exit
                Application.Quit();
                return;
            }

            ShowMultiplayerLobby();
        }

        void LoadSelectedScene()
        {
            // Saving the option index lets Start rebuild the wheel on this option the next time
            // the menu loads.
            PlayerPrefs.SetInt("SelectedOption", wheelIcons[_currectSelected].value);
            SceneChanger.Instance.ChangeScene(selectables[wheelIcons[_currectSelected].value].scene);
        }

        private void ShowMultiplayerLobby()
        {
            // Without a lobby, selection does nothing and the wheel stays active.
            if (multiglassesLobby != null)
                StartCoroutine(WaitForMultiglassesLobbySelection(multiglassesLobby));
        }

        private IEnumerator WaitForMultiglassesLobbySelection(MultiglassesLobby multiglassesLobby)
        {
            this.isShowingDialog = true;

            // The lobby is configured from the chosen option's multiplayer flag and player limit
            // before it is shown.
            multiglassesLobby.multiplayerEnabled = selectables[wheelIcons[_currectSelected].value].multiplayer;

            multiglassesLobby.maxPlayerCount = selectables[wheelIcons[_currectSelected].value].maxPlayerCount;

            multiglassesLobby.gameObject.SetActive(true);

            yield return new WaitUntil(() => (multiglassesLobby.readyToPlay || multiglassesLobby.canceled));

            multiglassesLobby.gameObject.SetActive(false);

            if (multiglassesLobby.canceled)
            {
                // After a cancel, input stays routed to the lobby until player one's right trigger
                // can be read and is below 0.1, so the wheel does not take input while that
                // trigger is still held.
                yield return new WaitUntil(() => (Input.TryGetTrigger(out float trigger, ControllerIndex.Right, PlayerIndex.One) && trigger < 0.1f));

                this.isShowingDialog = false;

                yield break;
            }

            this.isShowingDialog = false;

            LoadSelectedScene();
        }
    }
}
