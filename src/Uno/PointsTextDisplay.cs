/*
 * Text popup driven by an animator and run as a state machine in Update. Awake sets INACTIVE, and
 * Update does nothing in that state. Initialize must run before any active state, because the
 * states use the animator it caches. ENTER waits for the animator's Ready flag, then offsets the
 * object and tweens it. UPDATE and IDLE count down enterTime and idleTime in turn. EXIT waits for
 * Done, then deactivates the object and leaves it in REMOVE.
 */
namespace Uno
{
    using DG.Tweening;
    using TMPro;
    using UnityEngine;

    public class PointsTextDisplay : MonoBehaviour
    {
        public enum eState
        {
            ENTER,
            UPDATE,
            IDLE,
            EXIT,
            REMOVE,
            INACTIVE,
        }

        [System.Serializable]
        public struct Data
        {
            [HideInInspector] public string text;

            [SerializeField] public Vector3 startLocalPosition;
            [SerializeField] public Vector3 endLocalPosition;
            
            [SerializeField, Range(0f, 5f)] public float enterTime;
            [SerializeField, Range(0f, 5f)] public float idleTime;
        }

        /// <summary>
        /// Data is a struct, so this property returns a copy; to change a field, assign a whole new
        /// Data.
        /// </summary>
        public Data data { get; set; }

        PointsText m_pointsText;
        TextMeshPro m_textMeshPro;
        Animator m_animator;

        float m_timer;

        public eState state { get; set; }

        public string text { get { return m_textMeshPro.text; } set { m_textMeshPro.text = value; } }

        void Awake()
        {
            state = eState.INACTIVE;
        }

        public void Initialize()
        {
            m_textMeshPro = GetComponentInChildren<TextMeshPro>();
            m_animator = GetComponentInChildren<Animator>();
        }

        void Update()
        {
            switch (state)
            {
                case eState.ENTER:
                    {
                        if (m_animator.GetBool("Ready"))
                        {
                            // Both vectors are offsets: start is added to the current local
                            // position, then end is added to that for the tween target; e.g. from
                            // (0,0,0) with start (0,1,0) and end (0,2,0), the text jumps to
                            // (0,1,0) and moves to (0,3,0).
                            transform.localPosition = transform.localPosition + data.startLocalPosition;
                            transform.DOLocalMove(transform.localPosition + data.endLocalPosition, data.enterTime);

                            // The UPDATE countdown equals enterTime, so Idle is triggered as the
                            // move tween ends.
                            m_timer = data.enterTime;
                            state = eState.UPDATE;
                        }
                    }
                    break;

                case eState.UPDATE:
                    {
                        m_timer -= Time.deltaTime;
                        if (m_timer <= 0f)
                        {
                            m_animator.SetTrigger("Idle");
                            m_timer = data.idleTime;
                            state = eState.IDLE;
                        }
                    }
                    break;

                case eState.IDLE:
                    {
                        m_timer -= Time.deltaTime;
                        if (m_timer <= 0f)
                        {
                            m_animator.SetTrigger("Exit");
                            state = eState.EXIT;
                        }
                    }
                    break;

                case eState.EXIT:
                    {
                        if (m_animator.GetBool("Done"))
                        {
                            // REMOVE and INACTIVE have no case, so the object stays idle until its
                            // state is set again.
                            gameObject.SetActive(false);
                            state = eState.REMOVE;
                        }
                    }
                    break;
            }
        }
    }
}
