/*
 * Runs one player's phone camera: a second Camera renders into a texture shown on a preview quad,
 * and a shot scores the target manager's current target. The camera shows itself whenever it is
 * inactive. Update shows the player's target timer and starts cShutter when a shutter button reads
 * PRESSED. Button states come from the "InputEvent" signal, filtered by player index and by a flag
 * that the game-flow signals turn on and off. m_State gates every coroutine: the transition
 * coroutines act only from matching states, and TakingPicture makes Update idle until the shot
 * ends and the camera hides again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;
using TiltFive;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using CustomLorvavioScript;
using TMPro;

namespace PrivateEye
{
    public class PhotoCamera : MonoBehaviour
    {
        /// <summary>
        /// Set true when a shot is valid and reset to false once cSetInactive finishes hiding the
        /// camera.
        /// </summary>
        public bool targetFound { get; private set; }
    
    
        [Header("Object References")]
        [SerializeField] protected LaserPointer m_LaserPointer;
        /// <summary>
        /// Parent for the spawned points text.
        /// </summary>
        [SerializeField] protected Transform m_PhoneLocation;
        /// <summary>
        /// Renders into m_PreviewTexture. Its field of view at Awake is the base for every later
        /// FOV tween, and its frustum is what scoring tests against.
        /// </summary>
        [SerializeField] protected Camera m_Camera = null;
        [SerializeField] protected MeshRenderer m_Border = null;
    
        [SerializeField] protected TextMesh m_ZoomText = null;
        /// <summary>
        /// Its position is where the miss penalty is spawned, and it stays visible for m_ReactTime
        /// after a miss.
        /// </summary>
        [SerializeField] protected TextMesh m_MissText = null;
        [SerializeField] protected TextMesh m_TutorialText = null;

        /// <summary>
        /// Shows the current target's preview texture, refreshed each time the camera starts to
        /// show.
        /// </summary>
        [SerializeField] protected MeshRenderer m_TargetPreview = null;
        /// <summary>
        /// Shows the player's remaining timer with "F0", so 4.6 reads "5"; it is empty once the
        /// timer is zero or below.
        /// </summary>
        [SerializeField] protected TextMesh m_TargetTimer = null;
        /// <summary>
        /// Re-enabled at the end of cSetInactive.
        /// </summary>
        [SerializeField] protected Turntable m_Turntable = null;

        [Header("Preview")]
        [SerializeField] protected MeshRenderer m_Preview = null;
        /// <summary>
        /// Hidden during transitions and during the shot flash.
        /// </summary>
        [SerializeField] protected Transform m_Overlay = null;
        [SerializeField] protected Transform m_PreviewMinExtent = null;
        [SerializeField] protected Transform m_PreviewMaxExtent = null;
        [SerializeField] protected LayerMask m_CullingMask;
        /// <summary>
        /// Starting value of m_CurrentZoom, which divides the FOV in SetPreviewSize.
        /// </summary>
        [SerializeField] protected float m_DefaultZoom = 1f;
        [SerializeField] protected float m_MaxZoom = 1f;
        [SerializeField] protected float m_ZoomSpeed;
        /// <summary>
        /// Multiplies both the preview scale and the camera FOV while active; SetPreviewSize(1, 1)
        /// restores both.
        /// </summary>
        [SerializeField] protected float m_PreviewSize = 1f;
        /// <summary>
        /// Length of the scale and FOV tweens, and of the wait in both transition coroutines.
        /// </summary>
        [SerializeField] protected float m_TransitionTime;
        public GameObject shuttleCircle;
        /// <summary>
        /// Height in pixels of every render texture; the width is derived in Awake.
        /// </summary>
        [SerializeField] protected int m_PhotoResolution = 256;
    
        [Header("Picture Taking")]
        [SerializeField] protected PointsText m_PointsTextPrefab;
        /// <summary>
        /// Swapped onto the border and preview for 0.075 s as the shot flash.
        /// </summary>
        [SerializeField] protected Material m_FlashMaterial;
        /// <summary>
        /// Time between scoring and showing the result. The camera renders elsewhere during it, so
        /// the preview texture is not updated.
        /// </summary>
        [SerializeField] protected float m_SnapshotTime;
        [SerializeField] protected float m_ReactTime;
    
        [Header("Scoring")]
        [Tooltip("How much player will receive for perfect picture")]
        [SerializeField] protected int m_PerfectScore;
        /// <summary>
        /// Compared with viewSize in GetPhotoResults: the world distance between the preview-plane
        /// points of the bounds' min and max corners.
        /// </summary>
        [Tooltip("Minimum size object can be in frame w/o receiving size penalty (i.e. % of total view)")]
        [SerializeField] protected float m_TargetSize;
        [Tooltip("Smallest size object can be to receive any points whatsoever")]
        [SerializeField] protected float m_MinSize;
        /// <summary>
        /// Added to the score once for each of the three test points that is not visible, so with 2
        /// of 3 visible the score before size scaling is m_PerfectScore + m_FramingPenalty.
        /// </summary>
        [Tooltip("How much player loses when object not fully in picture")]
        [SerializeField] protected int m_FramingPenalty;
        [Tooltip("How many points player loses when missing the target")]
        [SerializeField] protected int m_MissPenalty;
        /// <summary>
        /// Supplies the current target, both players' timers and the PhotoTimerUp event.
        /// </summary>
        [Tooltip("Reference to current target manager")]
        [SerializeField] private PhotoTargetManager m_TargetManager;
        
        
    
        /// <summary>
        /// Cycle: Inactive → ToActive → Active → ToInactive → Inactive, with TakingPicture entered
        /// from Active and left back to Active just before hiding.
        /// </summary>
        enum eState
        {
            Inactive,
            ToActive,
            Active,
            ToInactive,
            TakingPicture
        }
    
        private int m_DefaultCullingMask;
        /// <summary>
        /// Texture width, scaled from m_PhotoResolution by the preview's aspect.
        /// </summary>
        private int m_HorizResolution;
        private bool m_InTutorial = false;
        private eState m_State;
        private float m_BaseFOV;
        private Vector3 m_BasePreviewScale;
        private float m_CurrentZoom = 1f;
        /// <summary>
        /// Camera target after a snapshot, so the preview texture keeps its last image until
        /// rendering is switched back.
        /// </summary>
        private RenderTexture m_UnusedTexture;
        private RenderTexture m_PreviewTexture;
        /// <summary>
        /// Multiplies the preview's negated local scale to get the plane extent used to map
        /// viewport points onto the preview in TestPosition.
        /// </summary>
        private const float m_PlaneSize = 15;
        /// <summary>
        /// Input events from other players are dropped, and it picks which timer is shown.
        /// </summary>
        [SerializeField] private PlayerIndex m_PlayerIndex = PlayerIndex.One;
        private Vector2 m_Joystick;
        /// <summary>
        /// The three buttons mirror state copied from input events; Update reads the two shutter
        /// buttons each frame.
        /// </summary>
        private Button m_ShutterSecondaryButton;
        private Button m_ShutterButton;
        private Button m_ToggleButton;


        private bool enabledInput { get { return EnInput; } 
            set { EnInput = value; } }

        /// <summary>
        /// Input is turned on by StartTimer and UnpauseGame and off by PauseGame and GameOver.
        /// Awake calls this once.
        /// </summary>
        public void SubscribeToGameFlowSignals()
        {
            SignalManager.Instance.SubscribeToSignal("StartTimer", EnableInput);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", EnableInput);
            SignalManager.Instance.SubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.SubscribeToSignal("GameOver", DisableInput);
        }

        /// <summary>
        /// Must mirror SubscribeToGameFlowSignals with the same handlers; OnDestroy calls it.
        /// </summary>
        private void UnsubscribeToGameFlowSignals()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartTimer", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", EnableInput);
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", DisableInput);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", DisableInput);
        }

        /// <summary>
        /// Activating the GameObject first also runs OnEnable, which hooks PhotoTimerUp again.
        /// </summary>
        public void EnableInput()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            enabledInput = true;
        }

        /// <summary>
        /// Activates the object like EnableInput, so signals that turn input off still leave the
        /// camera present.
        /// </summary>
        public void DisableInput()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            enabledInput = false;
        }
    
        /// <summary>
        /// False by default, so every input event is ignored until StartTimer or UnpauseGame
        /// arrives.
        /// </summary>
        bool EnInput;
        IEnumerator LateEnableInput(System.Action call)
        {
            yield return null;
            call?.Invoke();
        }

        /// <summary>
        /// The handler is only attached while the object is enabled; when a target timer expires,
        /// OnPhotoTimerUp hides the camera.
        /// </summary>
        void OnEnable()
        {
            m_TargetManager.PhotoTimerUp += OnPhotoTimerUp;
        }
        void OnDisable()
        {
            m_TargetManager.PhotoTimerUp -= OnPhotoTimerUp;
        }

        /// <summary>
        /// Worked width: a local scale of x 1.6 and z 0.9 with resolution 256 gives 1.777… × 256 =
        /// 455.1, truncated to 455. Both textures have a 24-bit depth buffer, and the preview
        /// material shows the texture the camera renders into.
        /// </summary>
        void Awake()
        {
            m_CurrentZoom = m_DefaultZoom;
            m_BaseFOV = m_Camera.fieldOfView;
            m_BasePreviewScale = m_Preview.transform.localScale;
            m_HorizResolution = (int)((m_Preview.transform.localScale.x / m_Preview.transform.localScale.z) * m_PhotoResolution);
            m_UnusedTexture = new RenderTexture(m_HorizResolution, m_PhotoResolution, 24);
            m_PreviewTexture = new RenderTexture(m_HorizResolution, m_PhotoResolution, 24);
            m_Camera.targetTexture = m_PreviewTexture;
            m_Preview.material.mainTexture = m_PreviewTexture;
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);

            m_ToggleButton = new Button(InputControl.eID.BUTTON_LEFT_THUMB);
            m_ShutterButton = new Button(InputControl.eID.BUTTON_TRIGGER);
            m_ShutterSecondaryButton = new Button(InputControl.eID.BUTTON_2);
            SubscribeToGameFlowSignals();
        }
        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
            UnsubscribeToGameFlowSignals();
        }
    
        // Update is called once per frame
        void Update()
        {
            // Nothing runs while a shot is in progress; cShutter owns the state until it sets
            // Active again.
            if(m_State != eState.TakingPicture)
            {
                // An inactive camera starts showing again on the next frame, so after a timeout or
                // a finished shot it comes straight back.
                if(m_State == eState.Inactive)
                {
                    ToggleActive();        
                }
            
                if(m_State == eState.Active)
                {
                    if (m_PlayerIndex == PlayerIndex.One && m_TargetManager.playerOneTimer > 0)
                    {
                        m_TargetTimer.text = m_TargetManager.playerOneTimer.ToString("F0");
                    }
                    else if (m_PlayerIndex == PlayerIndex.Two && m_TargetManager.playerTwoTimer > 0)
                    {
                        m_TargetTimer.text = m_TargetManager.playerTwoTimer.ToString("F0");
                    }
                    else
                    {
                        m_TargetTimer.text = "";
                    }
                
                    // cShutter sets TakingPicture before its first yield, so later frames skip
                    // this block and one press starts only one shot.
                    if (m_ShutterButton.state == Button.eState.PRESSED || m_ShutterSecondaryButton.state == Button.eState.PRESSED)
                    {
                        StartCoroutine(cShutter());
                    }
                }
            }
        }

        /// <summary>
        /// While a shot is in progress the state is TakingPicture, so cSetInactive does nothing and
        /// only the sound plays.
        /// </summary>
        void OnPhotoTimerUp()
        {
            AudioManager.Instance.PlaySound("PE_Miss01");
            StartCoroutine(cSetInactive());
        }
        /// <summary>
        /// Acts only from Inactive or ToInactive. The preview grows and the FOV tweens at the same
        /// time; after the wait the state becomes Active, and only then do the overlay and laser
        /// appear.
        /// </summary>
        IEnumerator cSetActive()
        {
            if(m_State == eState.Inactive || m_State == eState.ToInactive)
            {
                if (m_TargetManager.currentTarget != null)
                {
                    m_TargetPreview.material.SetTexture("_MainTex", m_TargetManager.currentTarget.previewTexture);
                }
                AudioManager.Instance.PlaySound("PE_CameraInOut");
                m_ZoomText.text = "";
                m_State = eState.ToActive;
                m_Border.gameObject.SetActive(true);            
                m_Preview.gameObject.SetActive(true);
                shuttleCircle.SetActive(true);

                SetPreviewSize(m_PreviewSize, m_CurrentZoom);
                yield return new WaitForSeconds(m_TransitionTime);
                m_State = eState.Active;
                m_Overlay.gameObject.SetActive(true);
                if (m_InTutorial)
                {
                   m_TutorialText.gameObject.SetActive(true);
                }
                m_LaserPointer.Active(true);
            }            
        }
        /// <summary>
        /// Reverses cSetActive: the laser and overlay go first, the preview shrinks to base scale
        /// and FOV, and after the wait the objects are hidden, targetFound is cleared and the
        /// turntable runs again.
        /// </summary>
        IEnumerator cSetInactive()
        {
            if(m_State == eState.Active || m_State == eState.ToActive)
            {
                m_LaserPointer.Active(false);
                if (m_InTutorial)
                {
                    m_TutorialText.gameObject.SetActive(false);
                }
                m_Overlay.gameObject.SetActive(false);
                AudioManager.Instance.StopSound("PE_Zoom01");
                AudioManager.Instance.PlaySound("PE_CameraInOut");
                m_ZoomText.text = "";            
                m_State = eState.ToInactive;
                SetPreviewSize(1f, 1f);
                yield return new WaitForSeconds(m_TransitionTime);
                m_Border.gameObject.SetActive(false);            
                m_Preview.gameObject.SetActive(false);
                shuttleCircle.SetActive(false);
                m_State = eState.Inactive;
                targetFound = false;
                m_Turntable.enabled = true;
            }            
        }
    
        /// <summary>
        /// The target is read once at the start, so the reactions and points below apply to the
        /// target that was current when the shutter fired.
        /// </summary>
        IEnumerator cShutter()
        {
            m_State = eState.TakingPicture;            
            PhotoTarget target = m_TargetManager.currentTarget;
            AudioManager.Instance.StopSound("PE_Zoom01");
            AudioManager.Instance.PlaySound("PE_Shot01");
            // The original materials are saved so they can be put back after the 0.075 s flash.
            Material borderMat = m_Border.material;
            Material previewMat = m_Preview.material;
            m_Border.material = m_FlashMaterial;
            m_Preview.material = m_FlashMaterial;
            m_Overlay.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.075f);
            m_Border.material = borderMat;
            m_Preview.material = previewMat;

            // Rendering into a temporary texture until the next fixed update, then into
            // m_UnusedTexture, leaves m_PreviewTexture showing the frame from before the shot.
            RenderTexture snapTexture = new RenderTexture(m_HorizResolution, m_PhotoResolution, 24);
            m_Camera.targetTexture = snapTexture;
            yield return new WaitForFixedUpdate();
            m_Camera.targetTexture = m_UnusedTexture;
            Destroy(snapTexture);
            // Scoring reads the live camera frustum, so it must run before the preview size or FOV
            // changes. A shot with no current target is a miss.
            PhotoResult result = target != null ? GetPhotoResults(target) : new PhotoResult();
            if(result.Valid)
            {
                targetFound = true;
                target.PlayStartReaction();
            }

            // The preview texture gets the camera back only after m_SnapshotTime.
            yield return new WaitForSeconds(m_SnapshotTime);
            m_Camera.targetTexture = m_PreviewTexture;
            
            if(result.Valid)
            {
                AudioManager.Instance.PlaySound("PE_Hit01");
                DisplayPoints(result.ScreenPos, result.Score);
                target.PlayEndReaction();
            }
            else
            {
                AudioManager.Instance.PlaySound("PE_Miss01");
                AudioManager.Instance.PlaySound("VO_Miss");
                // A miss shows m_MissPenalty at the miss text's position rather than at the
                // target.
                DisplayPoints(m_MissText.transform.position, m_MissPenalty);
                m_MissText.gameObject.SetActive(true);
            }      
            
            yield return new WaitForSeconds(m_ReactTime);
            m_MissText.gameObject.SetActive(false);
            // Active must be set before cSetInactive starts, because that coroutine only acts from
            // Active or ToActive.
            m_State = eState.Active;
            StartCoroutine(cSetInactive());
        }

    
        /// <summary>
        /// Only acts outside a transition. StopAllCoroutines cancels any coroutine on this
        /// component before cSetActive starts from Inactive.
        /// </summary>
        void ToggleActive()
        {
            if(m_State != eState.ToActive && m_State != eState.ToInactive)
            {
                StopAllCoroutines();
                if(m_State == eState.Inactive)
                {
                    StartCoroutine(cSetActive());
                }
            }
        }
        /// <summary>
        /// FOV = base × previewSize / zoom. With a base of 60, a preview size of 1.5 and a zoom of
        /// 1, it tweens to 90, and SetPreviewSize(1, 1) returns it to 60. The tweens are not
        /// awaited; callers wait m_TransitionTime themselves.
        /// </summary>
        void SetPreviewSize(float previewSize, float zoom)
        {
            Vector3 newScale = m_BasePreviewScale * previewSize;
            float newFOV = m_BaseFOV * previewSize / zoom;

            //  Scale of Preview
            ShortcutExtensions.DOScale(m_Preview.transform, newScale, m_TransitionTime);
            //  Field of View
            DOTween.To(()=>m_Camera.fieldOfView, x=>m_Camera.fieldOfView = x, newFOV, m_TransitionTime);
        }
    
        /// <summary>
        /// A new instance has Valid false and Score 0, which the code treats as a miss.
        /// </summary>
        class PhotoResult
        {
            public bool Valid;
            public Vector3 ScreenPos;
            public int Score;
        }
        /// <summary>
        /// Tests the first collider found on the target or its children against the frustum, then
        /// checks its center, min and max corners. Worked score: perfect 100, framing −20, 2 hits,
        /// viewSize 0.3, min 0.1, target 0.5 → size factor 0.2/0.4 = 0.5, (100 − 20) × 0.5 = 40,
        /// doubled to 80 for a special target. The result stays invalid when the bounds miss the
        /// frustum, no point is visible, or viewSize ≤ m_MinSize.
        /// </summary>
        PhotoResult GetPhotoResults(PhotoTarget target)
        {
            //  Frustrum
            Plane[] frustrumPlanes = GeometryUtility.CalculateFrustumPlanes(m_Camera);
        
            //  Object Box
            Collider cropCollider = target.GetComponentInChildren<Collider>();
            Bounds objBounds = target.GetComponentInChildren<Collider>().bounds;
        
            //  Make Empty Result
            PhotoResult result = new PhotoResult();
        
            //  Test Object Intersection
            if(GeometryUtility.TestPlanesAABB(frustrumPlanes, objBounds))
            {
                //  Test Center, Min, and Max positions
                PhotoResult centerResult = TestPosition(objBounds.center);
                PhotoResult minResult = TestPosition(objBounds.min);
                PhotoResult maxResult = TestPosition(objBounds.max);
            
                int validHits = (centerResult.Valid ? 1 : 0)
                                + (minResult.Valid ? 1 : 0)
                                + (maxResult.Valid ? 1 : 0);
            
                if(validHits > 0)
                {
                
                    float score = m_PerfectScore;
                    
                    // ScreenPos is filled even for points that are not visible, so the size can be
                    // measured from the corners when one of them is out of view.
                    float viewSize = (maxResult.ScreenPos - minResult.ScreenPos).magnitude;
                
                    if(viewSize > m_MinSize)
                    {
                        float framingPenalty = 0f;
                        float sizePenalty = 1f;
                        if(validHits < 3)
                        {
                            framingPenalty = (3 - validHits) * m_FramingPenalty;
                        }
                        if(viewSize < m_TargetSize)
                        {
                            sizePenalty = (viewSize - m_MinSize) / (m_TargetSize - m_MinSize);
                        }

                        Debug.Log("FRAME PENALTY: " + framingPenalty);
                        Debug.Log("SIZE PENALTY: " + sizePenalty);
                        Debug.Log("SIZE: " + viewSize);

                        score += framingPenalty;
                        score *= sizePenalty;

                        if (target.special)
                        {
                            score *= 2;
                        }

                        // Only one voice line plays: size below 0.3 comes first, then framing,
                        // then a perfect score compared after truncation to int.
                        if (sizePenalty < 0.3f)
                        {
                            AudioManager.Instance.PlaySound("VO_SizePenalty");
                        }
                        else if (validHits < 3)
                        {
                            AudioManager.Instance.PlaySound("VO_FramingPenalty");
                        }
                        else if((int)score == m_PerfectScore)
                        {
                            AudioManager.Instance.PlaySound("VO_PerfectPhoto");
                        }
                        
                        result.Valid = true;
                        result.Score = (int)score;
                        // The points appear at the center if it was visible, otherwise at the max
                        // corner, otherwise at the min corner.
                        if(centerResult.Valid)
                        {
                            result.ScreenPos = centerResult.ScreenPos;
                        }
                        else if(maxResult.Valid)
                        {
                            result.ScreenPos = maxResult.ScreenPos;
                        }
                        else
                        {
                            result.ScreenPos = minResult.ScreenPos;
                        }
                    }
                }
            }

            return result;
        }

        void DisplayPoints(Vector3 position, int points)
        {
            // Nudged 0.01 against this object's forward so it is not drawn at the same depth as
            // the preview, and parented to the phone. Its local rotation is reset so it lines up
            // with the phone.
            PointsText instantiatedText = Instantiate(m_PointsTextPrefab, position - transform.forward * 0.01f, Quaternion.identity, m_PhoneLocation);
            instantiatedText.transform.localRotation = Quaternion.identity;
            instantiatedText.playerIndex = m_PlayerIndex;
            instantiatedText.Points = points;
        }

        /// <summary>
        /// Maps a world point into the camera viewport and onto the preview plane in world space.
        /// The point counts as seen when it lies within a 10% margin outside the viewport and
        /// nothing but the current target blocks the line from the preview point to it.
        /// </summary>
        PhotoResult TestPosition(Vector3 pos)
        {
            PhotoResult result = new PhotoResult();

            //  Check View Position
            Vector3 viewPos = m_Camera.WorldToViewportPoint(pos);
            // Dropping depth keeps the mapping below two-dimensional.
            viewPos.z = 0f;
            Debug.Log("WORlD POINT: " + pos + ", VIEW POINT: " + viewPos);
        
            bool isInView = -0.1f < viewPos.x && viewPos.x < 1.1f
                            && -0.1f < viewPos.y && viewPos.y < 1.1f;
        
            //  Check Screen Position
            Vector3 planeSize = (m_Preview.transform.localRotation * (m_Preview.transform.localScale * -m_PlaneSize));
            planeSize.z = 0f;
            Vector3 planeStart = m_Preview.transform.localPosition - planeSize/2;
            Vector3 screenPos = transform.TransformPoint(planeStart + Vector3.Scale(viewPos, planeSize));
            result.ScreenPos = screenPos;
        
            if(isInView)
            {         
                RaycastHit hit;
                if(Physics.Linecast(screenPos, pos, out hit))
                {
                    // Seen when the first collider on the line belongs to the current target.
                    if(hit.collider.transform.IsChildOf(m_TargetManager.currentTarget.transform))
                    {
                        result.Valid = true;
                    }
                    else
                    {
                        Debug.Log("OBSTRUCTION: " + hit.collider.gameObject);
                    }
                
                }
                else
                {
                    result.Valid = true;
                }
            }

            return result;
        }

        void OnJoystickEvent(Vector2 joystick)
        {
            m_Joystick = joystick;
        }
    
        /// <summary>
        /// While input is off the joystick is zeroed and the event is dropped before any button
        /// state is copied.
        /// </summary>
        void OnInputEvent(InputEvent inputEvent)
        {
            if(!enabledInput)
            {
                m_Joystick = Vector2.zero;
                return;
            }

            if(inputEvent.playerIndex != m_PlayerIndex)
            {
                return;
            }
            // Each tracked button copies its state only from an event with the same control id.
            if (inputEvent.control.id == m_ShutterButton.id)
            {
                m_ShutterButton.state = InputControl.cast<Button>(inputEvent.control).state;
            }
            if (inputEvent.control.id == m_ShutterSecondaryButton.id)
            {
                m_ShutterSecondaryButton.state = InputControl.cast<Button>(inputEvent.control).state;
            }
            if (inputEvent.control.id == m_ToggleButton.id)
            {
                m_ToggleButton.state = InputControl.cast<Button>(inputEvent.control).state;
            }

            if(inputEvent.control.id == InputControl.eID.JOYSTICK)
            {
                m_Joystick = (InputControl.cast<Joystick>(inputEvent.control)).axis;
            }
        }
    }
}
