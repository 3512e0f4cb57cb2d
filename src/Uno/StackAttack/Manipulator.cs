/*
 * Picks and moves stack pieces with a ray along this object's forward axis, and drives the
 * Selector that shows what is aimed at. In ACTIVE and HIGHLIGHT it raycasts every frame, swaps
 * which element is highlighted and updates the selector. A trigger press in HIGHLIGHT grabs the
 * piece and enters HOLD; a press in HOLD releases it unless it is colliding. While a piece is
 * held, joystick input rotates it. RELEASE lasts one frame before going back to ACTIVE, and
 * StackAttack switches the state between ACTIVE and INACTIVE.
 */
using UnityEngine;
using Uno;
using ExtensionMethods;

namespace Uno.StackAttack
{
    public class Manipulator : MonoBehaviour
    {
        [SerializeField] private Selector m_selector;

        [SerializeField] [Range(0,  20)] private float m_defaultDistance = 8.0f;
        [SerializeField] [Range(0, 200)] private float m_rotateRate = 50.0f;

        [SerializeField] private LayerMask m_hitLayerMask;

        /// <summary>
        /// The ray length, reset to the default whenever a piece is released.
        /// </summary>
        private float m_distance;
        /// <summary>
        /// The element that is highlighted or held, or null when there is none.
        /// </summary>
        private Element m_element;

        public enum eState
        {
            INACTIVE,
            ACTIVE,
            HIGHLIGHT,
            HOLD,
            RELEASE
        }
        public eState state { get; set; }

        void Awake()
        {
            state = eState.INACTIVE;
            m_element = null;
            m_distance = m_defaultDistance;

            // Input arrives in every state, but the handler acts only in HIGHLIGHT or HOLD.
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }
        
        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnInputEvent);
        }

        void Update()
        {
            switch (state)
            {
                case eState.ACTIVE:
                case eState.HIGHLIGHT:
                    Element element = DetectElementHit();
                    // Work happens only when the target changes; the old piece goes back to READY
                    // and the new one becomes HIGHLIGHTED.
                    if ( element != m_element )
                    {
                        if (m_element != null) m_element.state = Element.eState.READY;
                        m_element = element;
                        if (m_element != null) m_element.state = Element.eState.HIGHLIGHTED;
                        m_selector.state = (m_element != null) ? Selector.eState.HIGHLIGHT : Selector.eState.ACTIVE;
                        m_selector.element = m_element;
                    }
                    // Unity's bool conversion is false for a null or destroyed element.
                    state = (m_element) ? eState.HIGHLIGHT :eState.ACTIVE;
                break;
                case eState.HOLD:
                    m_selector.state = Selector.eState.HOLD;
                break;
                case eState.RELEASE:
                    // RELEASE lasts one frame; the selector is turned off and aiming resumes.
                    state = eState.ACTIVE;
                    m_selector.state = Selector.eState.INACTIVE;
                break;
            }
        }
        
        void LateUpdate()
        {
        }
        
        public Element DetectElementHit()
        {
            Element element = null;
            RaycastHit hit;
            // The first piece along the manipulator's forward within m_distance; pieces already placed
            // are left alone so they stay ACTIVE.
            if (Physics.Raycast(transform.position, transform.forward, out hit, m_distance, m_hitLayerMask))
            {
                element = hit.collider.GetComponent<Element>();
                // This test depends on the declaration order of Element.eState: only states up to
                // HIGHLIGHTED can be picked.
                if (element != null && element.state > Element.eState.HIGHLIGHTED) element = null;
            }
            return element;
        }

        public void OnInputEvent(InputEvent inputEvent)
        {
            if ( inputEvent.id == InputEvent.eID.BUTTON_TRIGGER )
            {
                // HIGHLIGHT is set only while m_element is non-null, so the Hold call has a
                // target.
                if ( (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED) && ( state == eState.HIGHLIGHT ) )
                {
                    state = eState.HOLD;
                    m_element.Hold(this);
                }
                else if ( (InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED) && ( state == eState.HOLD ) )
                {
                    // A press while the piece collides is ignored, and the piece stays held.
                    if ( !m_element.status.Any(Element.eStatus.COLLIDE))
                    {
                        state = eState.RELEASE;
                        m_element.Release();
                        m_element = null;
                        m_distance = m_defaultDistance;
                    }
                }
            }
            if ( inputEvent.id == InputEvent.eID.JOYSTICK )
            {
                if ( (state == eState.HOLD) && ( m_element != null))
                {
                    Vector2 axis = InputControl.cast<Joystick>(inputEvent.control).axis;
                    // Stick y pitches the piece around x and stick x turns it around y. At full
                    // stick, a rate of 50 and 60 fps, each event turns it about 0.83°.
                    Vector3 v = new Vector3(axis.y, axis.x, 0) * Time.deltaTime * m_rotateRate;
                    m_element.Rotate( Quaternion.Euler(v) );
                }
            }
        }
    }
}
