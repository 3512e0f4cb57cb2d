/*
 * Gives an NPC a random look and a blink loop. On Start it has its NPCShaderController gather the
 * body materials, picks skin, shirt and pants colors from the Inspector lists, then pushes colors,
 * eye and mouth expressions and the face texture to the shader controller, which writes them into
 * materials. Blinking runs as two coroutines that start each other in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class NPCCustomizeController : MonoBehaviour
    {
        // Store a bunch of skin colors/shirt colors/pants colors
        [SerializeField] private List<Color> SkinColors = new List<Color>();
        [SerializeField] private List<Color> ShirtColors = new List<Color>();
        [SerializeField] private List<Color> PantsColors = new List<Color>();

        public Color SkinColor { get; set; }
        public Color ShirtColor { get; set; }
        public Color PantsColor { get; set; }

        /// <summary>
        /// Serializable plain class, so its renderer references are filled in the Inspector as part
        /// of this component.
        /// </summary>
        [SerializeField] private NPCShaderController m_shaderCtrl = new NPCShaderController();

        // I guess these will just be randomized and not "cached" like on the player
        // probably not enough bits/complexity to warrant cache.
        public CustomizeUtils.eEyeExpressions LeftEyeExpression { get; set; }
        /// <summary>
        /// These expression values stay at 0 (kDefault) until SetRandomFaceExpression runs; Start
        /// never calls it, so a new NPC shows default expressions.
        /// </summary>
        public CustomizeUtils.eEyeExpressions RightEyeExpression { get; set; }
        public CustomizeUtils.eMouthExpressions MouthExpression { get; set; }
        [SerializeField] private CustomizeUtils.eFaceStyle FaceStyle { get; set; }

        /// <summary>
        /// Ticking this in the Inspector rerolls colors and expressions and reapplies them on the
        /// next Update, then it clears itself so it fires only once.
        /// </summary>
        [SerializeField] bool m_debug = false;

        // Man and Woman Face Textures
        [SerializeField] private Texture2D m_manFace;
        [SerializeField] private Texture2D m_womanFace;

        private void Start()
        {
            // Cache Shader (Do we need to do this for NPC's as well as the player?)
            m_shaderCtrl.CacheShaders();

            // Randomize Colors (Maybe we can have random and cached colors?)
            // Maybe the player should start off with random colors, but the NPC is able to keep them
            RandomizeColors();

            // Single function to update all NPC Customization
            UpdateCharacterCustomization();

            // Starts the blink cycle; BlinkManager and UnblinkManager keep it going by starting
            // each other.
            StartCoroutine(BlinkManager());
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        private void Update()
        {
            if (m_debug)
            {
                RandomizeColors();
                SetRandomFaceExpression();
                UpdateCharacterCustomization();

                m_debug = false;
            }
        }

        public void RandomizeColors()
        {
            print("Randomized colors...");
            // The int form of Random.Range excludes its top, so 4 colors give indices 0 to 3; an
            // empty list throws. The colors are only stored until UpdateCharacterCustomization
            // applies them.
            SkinColor = SkinColors[Random.Range(0, SkinColors.Count)];
            ShirtColor = ShirtColors[Random.Range(0, ShirtColors.Count)];
            PantsColor = PantsColors[Random.Range(0, PantsColors.Count)];
        }

        public void UpdateCharacterCustomization()
        {
            // Set all colors
            m_shaderCtrl.SetSkinColor(SkinColor);
            m_shaderCtrl.SetShirtColor(ShirtColor);
            m_shaderCtrl.SetPantsColor(PantsColor);
            // Each enum goes out as its integer index, matching the shader order it mirrors; kSad,
            // for example, is sent as 1.
            m_shaderCtrl.SetLeftEyeExpression((int)LeftEyeExpression);
            m_shaderCtrl.SetRightEyeExpression((int)RightEyeExpression);
            m_shaderCtrl.SetMouthExpression((int) MouthExpression);
            SetFaceStyle(FaceStyle);
        }

        private void SetRandomFaceExpression()
        {
            // kLast is excluded by the roll, so eyes get 0 to 6 (kBlink included) and the mouth 0
            // to 7; one eye roll feeds both eyes, so they always match.
            CustomizeUtils.eEyeExpressions eyeExpressions = (CustomizeUtils.eEyeExpressions)Random.Range(0, (int)CustomizeUtils.eEyeExpressions.kLast);
            CustomizeUtils.eMouthExpressions MouthExpressions =
                (CustomizeUtils.eMouthExpressions) Random.Range(0, (int) CustomizeUtils.eMouthExpressions.kLast);

            LeftEyeExpression = eyeExpressions;
            RightEyeExpression = eyeExpressions;
            MouthExpression = MouthExpressions;
        }

        private void SetFaceStyle(CustomizeUtils.eFaceStyle _faceStyle)
        {
            // Only kMan selects the man face; kWoman and any other value fall through to the woman
            // face.
            switch (_faceStyle)
            {
                case (CustomizeUtils.eFaceStyle.kMan):
                    m_shaderCtrl.SetFaceTexture(m_manFace);
                    break;
                default:
                    m_shaderCtrl.SetFaceTexture(m_womanFace);
                    break;
            }
        }

        // For now. Maybe this logic belongs in the shader controller
        private IEnumerator BlinkManager()
        {
            // Each NPC rolls its own wait of 0.5 to 3 seconds, so NPCs blink at different times.
            yield return new WaitForSeconds(Random.Range(0.5f, 3.0f));

            m_shaderCtrl.Blink();

            StartCoroutine(UnblinkManager()); // this will handle the restart
        }

        private IEnumerator UnblinkManager()
        {
            // The eyes stay closed for 0.05 to 0.1 seconds, then a fresh BlinkManager restarts the
            // loop.
            yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
            m_shaderCtrl.Unblink();
            StartCoroutine(BlinkManager());
        }
    }

    /// <summary>
    /// Writes NPC appearance into materials: colors go to the cached body materials, while
    /// expression, blink and face texture go straight to each eye and mouth renderer's own
    /// material.
    /// </summary>
    [System.Serializable]
    public class NPCShaderController
    {
        [SerializeField] private List<Renderer> m_bodyRenderers = new List<Renderer>(); // Probably only needs 1
        /// <summary>
        /// Filled by CacheShaders, which appends on each call, so calling it a second time lists
        /// every material twice.
        /// </summary>
        public List<Material> m_bodyMaterials = new List<Material>();

        [SerializeField] private Renderer m_leftEye;
        [SerializeField] private Renderer m_rightEye;
        [SerializeField] private Renderer m_mouth;

        public void CacheShaders()
        {
            CustomizeUtils.CacheList(ref m_bodyRenderers, ref m_bodyMaterials, null);
        }

        public void SetSkinColor(Color _color)
        {
            // Skin, shirt and pants each write a different property to the same full material
            // list, so one material can carry all three colors.
            CustomizeUtils.SetMaterialColor(ref m_bodyMaterials, CustomizeUtils.s_skinColor, _color);
        }
        public void SetShirtColor(Color _color)
        {
            CustomizeUtils.SetMaterialColor(ref m_bodyMaterials, CustomizeUtils.s_colorA, _color);
        }

        public void SetPantsColor(Color _color)
        {
            CustomizeUtils.SetMaterialColor(ref m_bodyMaterials, CustomizeUtils.s_colorB, _color);
        }

        public void SetLeftEyeExpression(int _y)
        {
            // Renderer.material gives this renderer its own material instance, so the change
            // affects only this NPC.
            m_leftEye.material.SetFloat(CustomizeUtils.s_expression, _y);
        }

        public void SetRightEyeExpression(int _y)
        {
            m_rightEye.material.SetFloat(CustomizeUtils.s_expression, _y);
        }

        public void SetMouthExpression(int _y)
        {
            m_mouth.material.SetFloat(CustomizeUtils.s_expression, _y);
        }

        public void SetFaceTexture(Texture2D _texture)
        {
            m_leftEye.material.SetTexture(CustomizeUtils.s_faceTexture, _texture);
            m_rightEye.material.SetTexture(CustomizeUtils.s_faceTexture, _texture);
            m_mouth.material.SetTexture(CustomizeUtils.s_faceTexture, _texture);
        }

        public void Blink()
        {
            // Sets the blink property to 1 on both eyes; Unblink sets it back to 0.
            m_leftEye.material.SetFloat(CustomizeUtils.s_blink, 1);
            m_rightEye.material.SetFloat(CustomizeUtils.s_blink, 1);
        }

        public void Unblink()
        {
            m_leftEye.material.SetFloat(CustomizeUtils.s_blink, 0);
            m_rightEye.material.SetFloat(CustomizeUtils.s_blink, 0);
        }
    }
}
