/*
 * Plays the configured animation once at start through the first AnimationController found on this
 * object or its children.
 */
using UnityEngine;
namespace Uno {
    [RequireComponent(typeof(AnimationController))]
    public class AnimateOnStart : MonoBehaviour {
        [SerializeField] string m_animation;

        void Start() {
            GetComponentInChildren<AnimationController>().PlayAnimation(m_animation);
        }
    }
}
