/*
 * Draws the pick cursor that Manipulator drives by setting state and element. Each frame it
 * follows the element and copies its size, then eases its color toward the color for its state.
 * Finally it passes size and color to its SelectorIcon.
 */
using UnityEngine;
using Uno;

namespace Uno.StackAttack
{
    public class Selector : MonoBehaviour
    {
        [SerializeField] private Manipulator m_manipulator;
        
        [SerializeField] [Range( 1,  20)] private float m_interpRate = 1.0f;
        [SerializeField] private Color m_inactiveColor = new Color(0,0,0,0);
        [SerializeField] private Color m_activeColor = Color.white;
        [SerializeField] private Color m_highlightColor = Color.yellow;
        [SerializeField] private Color m_validColor = Color.green;
        [SerializeField] private Color m_invalidColor = Color.red;
        
        private SelectorIcon m_selectorIcon;

        public enum eState
        {
            INACTIVE,
            ACTIVE,
            HIGHLIGHT,
            HOLD,
            RELEASE
        }
        public eState state {get; set;}
        public Element element {get; set;}
        public Color color {get; set;}
        public float size {get; set;}

        void Awake()
        {
            state = eState.INACTIVE;
            color = m_inactiveColor;
            element = null;
        }
        
        void Start()
        {
            m_selectorIcon = GetComponentInChildren<SelectorIcon>();
        }

        void Update()
        {
            if (element != null)
            {
                // With no element, the last position and size are kept.
                transform.position = element.transform.position;
                size = element.size;
            }

            switch (state)
            {
                // Lerp with t = deltaTime × rate eases the color. At rate 1 and 60 fps, each frame
                // covers about 1/60 of the remaining gap.
                case eState.INACTIVE: color = Color.Lerp(color, m_inactiveColor, Time.deltaTime * m_interpRate);break;
                case eState.ACTIVE: color = Color.Lerp(color, m_activeColor, Time.deltaTime * m_interpRate);break;
                case eState.HIGHLIGHT: color = Color.Lerp(color, m_highlightColor, Time.deltaTime * m_interpRate);break;
                case eState.HOLD: 
                    // The cursor turns the valid color while the held element is not colliding,
                    // and the invalid color otherwise.
                    Color c = (element != null) && ((element.status & Element.eStatus.COLLIDE) == 0) ? m_validColor : m_invalidColor;
                    color = Color.Lerp(color, c, Time.deltaTime * m_interpRate);
                break;
            }

            // The icon is found in Start, which Unity runs before the first Update.
            m_selectorIcon.size = size;
            m_selectorIcon.color = color;
        }
    }
}
