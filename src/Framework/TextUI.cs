/*
 * Shows a TextMeshPro label and plays a timed sequence of events on it. Each event can start an
 * animation clip stretched to the event's duration and a 3D sound, then waits that duration before
 * the next. Awake looks for the text mesh and Animator on this object, then its children; Start
 * applies an optional material and launches the sequence coroutine.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Framework
{
    public class TextUI : MonoBehaviour
    {
        [System.Serializable]
        public struct UIEvent
        {
            [SerializeField] public AnimationClip animation;
            /// <summary>
            /// The 0.01 lower bound keeps the speed calculation in EventPlayer from dividing by
            /// zero when set in the inspector.
            /// </summary>
            [SerializeField] [Range(0.01f, 2)] public float time;
            [SerializeField] public string sfx;
        }

        [SerializeField] private UIEvent[] m_events;
        [SerializeField] private Vector3 m_offset;
        [SerializeField] private Material m_material;
        [SerializeField] private Transform m_target;
        [SerializeField] private string m_text;

        private TextMeshPro m_textMesh;
        private Animator m_animator;

        private Uno.AudioManager m_audioManager;

        public string text
        {
            get { return m_text; }
            set {
                // The value is stored even before Awake has found the mesh, and Awake applies it
                // then.
                m_text = value;
                if (m_textMesh != null)
                {
                    m_textMesh.text = m_text;
                }
            }
        }

        //---------------------------
        void Awake()
        {
            m_textMesh = GetComponent<TextMeshPro>();
            if (m_textMesh == null)
            {
                m_textMesh = GetComponentInChildren<TextMeshPro>();
            }

            m_textMesh.text = text;

            m_animator = GetComponent<Animator>();
            if (m_animator == null)
            {
                m_animator = GetComponentInChildren<Animator>();
            }

            // Subscribed in Awake and released in OnDestroy, so the handler stays registered while
            // the object exists.
            Uno.SignalManager.Instance.SubscribeToSignal("InitializeCore", OnInitializeCore);
        }

        //---------------------------
        void Start()
        {
            if (m_material != null)
            {
                m_textMesh.fontMaterial = m_material;
            }

            m_audioManager = Uno.AudioManager.Instance;

            // Started by name, so it can also be stopped by name with StopCoroutine.
            StartCoroutine("EventPlayer");
        }

        //---------------------------
        IEnumerator EventPlayer()
        {
            for (int i = 0; i < m_events.Length; i++)
            {
                var uiEvent = m_events[i];
                var time = uiEvent.time;

                if (uiEvent.animation != null)
                {
                    // Speed is clip length over event time, so the clip fills the slot: a 1.5 s
                    // clip in a 0.5 s event plays at speed 3.
                    var speed = uiEvent.animation.length / 1f * (1f / uiEvent.time);
                    m_animator.Play(uiEvent.animation.name);
                    m_animator.speed = speed;
                }

                // The manager is read in Start, and an empty sfx name skips the sound.
                if (m_audioManager != null && uiEvent.sfx != "")
                {
                    m_audioManager.PlaySound3D(uiEvent.sfx, transform);
                }

                // Events are spaced by their time whether or not they had an animation or sound.
                yield return new WaitForSeconds(time);
            }
        }


        //---------------------------
        void OnDestroy()
        {
            Uno.SignalManager.Instance.UnsubscribeToSignal("InitializeCore", OnInitializeCore);
        }

        //--------------------------
        void OnInitializeCore()
        {
        }
    }
}
