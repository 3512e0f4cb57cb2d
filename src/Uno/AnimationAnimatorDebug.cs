/*
 * Draws an in-game debug grid of buttons, one per animation clip of the animator's controller,
 * repeated for each animator layer. Clicking a button plays the state named like that clip on that
 * layer. Awake finds the Animator, Start copies the controller's clip list once, and OnGUI lays
 * out and draws the grid on every GUI event while m_active is set.
 */
using UnityEngine;

namespace Uno
{
    /// <summary>
    /// Debug overlay with one button per clip of the animator's controller; clicking plays that
    /// clip on the button's layer. Nothing is drawn unless m_active is ticked.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimationAnimatorDebug : MonoBehaviour
    {
        /// <summary>
        /// Grid origin, button size, gaps and buttons per row, in GUI pixels; they are read fresh
        /// on every OnGUI call, so inspector edits show at once.
        /// </summary>
        [SerializeField, Range(0, 100)] int m_x = 10;
        [SerializeField, Range(0, 100)] int m_y = 10;
        [SerializeField, Range(40, 120)] int m_width = 80;
        [SerializeField, Range(20, 120)] int m_height = 30;
        [SerializeField, Range(5, 40)] int m_spaceX = 10;
        [SerializeField, Range(5, 40)] int m_spaceY = 10;
        [SerializeField, Range(5, 15)] int m_numRow = 10;

        [SerializeField] bool m_active = false;

        Animator m_animator;

        // ANIMATOR
        System.Collections.Generic.List<AnimationClip> m_animationClips;

        void Awake()
        {
            m_animator = GetComponent<Animator>();
            
            if (m_animator == null)
            {
                // Reached only if this object has no Animator; the search then moves to the
                // children.
                m_animator = GetComponentInChildren<Animator>();
            }
        }
        void Start()
        {
            m_animationClips = new System.Collections.Generic.List<AnimationClip>();
            // The list is copied once, so a controller swapped in later gets no new buttons.
            foreach (var clip in m_animator.runtimeAnimatorController.animationClips)
            {
                m_animationClips.Add(clip);
            }
        }
        void OnGUI()
        {
            if (m_active == true)
            {
                Rect buttonRect = new Rect(m_x, m_y, m_width, m_height);


                // ANIMATOR
                for (int i = 0; i < m_animator.layerCount; ++i)
                {
                    for (int j = 0; j < m_animationClips.Count; ++j)
                    {
                        var animationClip = m_animationClips[j];
                        // White marks the clip whose name matches the layer's current state, so
                        // the highlight only works for states named after their clips.
                        GUI.color = m_animator.GetCurrentAnimatorStateInfo(i).IsName(animationClip.name) ? Color.white : Color.gray;
                        if (GUI.Button(buttonRect, animationClip.name))
                        {
                            m_animator.Play(animationClip.name, i);
                        }
                        buttonRect.x += m_width + m_spaceX;


                        // With m_numRow 10, the row wraps after j = 9, the tenth button. j
                        // restarts for each layer, but x and y carry on from the previous layer.
                        if ((j + 1) % m_numRow == 0)
                        {
                            buttonRect.x = m_x;
                            buttonRect.y += m_height + m_spaceY;
                        }
                    }
                }
            }
        }
    }
}
