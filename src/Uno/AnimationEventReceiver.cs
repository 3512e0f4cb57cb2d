/*
 * Turns animation events into Animator parameter changes. The event's string parameter names the
 * parameter; its int or float parameter gives the value, and a trigger needs only the name.
 */
using UnityEngine;

namespace Uno
{
    public class AnimationEventReceiver : MonoBehaviour
    {
        Animator m_animator;

        void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        public void AnimationEventTriggerHandler(AnimationEvent animationEvent)
        {
            m_animator.SetTrigger(animationEvent.stringParameter);
        }

        public void AnimationEventBoolHandler(AnimationEvent animationEvent)
        {
            // Any nonzero int sets the bool to true; 0 sets it to false.
            m_animator.SetBool(animationEvent.stringParameter, animationEvent.intParameter != 0);
        }

        public void AnimationEventIntHandler(AnimationEvent animationEvent)
        {
            m_animator.SetInteger(animationEvent.stringParameter, animationEvent.intParameter);
        }

        public void AnimationEventFloatHandler(AnimationEvent animationEvent)
        {
            m_animator.SetFloat(animationEvent.stringParameter, animationEvent.floatParameter);
        }
    }
}
