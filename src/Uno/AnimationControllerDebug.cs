/*
 * Draws a debug grid of buttons, one per animation name of the first IAnimationController on this
 * object, and plays the clicked name through that controller. The name list is fetched once in
 * Start. The current animation is queried on every OnGUI call and drawn in white.
 */
using UnityEngine;

namespace Uno
{
    /// <summary>
    /// Debug overlay listing the controller's animations as buttons, with the current one in white.
    /// Nothing is drawn unless m_active is ticked.
    /// </summary>
    public class AnimationControllerDebug : MonoBehaviour
    {
        [SerializeField, Range(0, 100)] int m_x = 40;
        [SerializeField, Range(0, 100)] int m_y = 15;
        [SerializeField, Range(40, 120)] int m_width = 80;
        [SerializeField, Range(20, 120)] int m_height = 30;
        [SerializeField, Range(5, 40)] int m_spaceX = 10;
        [SerializeField, Range(5, 40)] int m_spaceY = 10;
        [SerializeField, Range(5, 15)] int m_numRow = 8;

        IAnimationController m_animationController;

        [SerializeField] bool m_active = false;

        string[] m_animations;

        void Start()
        {
            // Takes the first non-null controller found among this object's components.
            IAnimationController[] animationControllers = GetComponents<IAnimationController>();
            for (int i = 0; i < animationControllers.Length; ++i)
            {
                if (animationControllers[i] != null)
                {
                    m_animationController = animationControllers[i];
                    break;
                }
            }
            // Cached once, so animations that become available later get no button.
            m_animations = m_animationController.GetAnimations();
        }

        void OnGUI()
        {
            if (m_active == true)
            {
                var currentAnimation = m_animationController.GetCurrentAnimation();

                Rect buttonRect = new Rect(m_x, m_y, m_width, m_height);
                int numRow = 0;
                for (int i = 0; i < m_animations.Length; ++i)
                {
                    GUI.color = m_animations[i] == currentAnimation ? Color.white : Color.gray;
                    if (GUI.Button(buttonRect, m_animations[i]))
                    {
                        m_animationController.PlayAnimation(m_animations[i]);
                    }
                    buttonRect.x += m_width + m_spaceX;
                
                    numRow++;
                    // The row wraps when numRow reaches m_numRow - 1, so with the default of 8
                    // each row holds 7 buttons.
                    if (numRow == m_numRow - 1)
                    {
                        numRow = 0;
                        buttonRect.x = m_x;
                        buttonRect.y += m_height + m_spaceY;
                    }
                }
            }
        }
    }
}
