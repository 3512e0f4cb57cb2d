/*
 * A sequencer event that plays a named animation on the affected object's Uno.CharacterController,
 * skipping when the name is empty or the controller is missing. FireEvent starts the animation,
 * ProcessEvent plays it again only when the controller reports a different current animation, and
 * StopEvent stops whatever the controller is playing. Update keeps the event's Duration equal to
 * m_duration.
 */
using UnityEngine;

using Uno;

namespace WellFired
{
    [USequencerFriendlyName("Play Animation")]
    [USequencerEvent("Uno/Play Animation")]
    public class USUnoPlayAnimationoEvent : USEventBase
    {
        public string m_animation;

        public void Update()
        {
            Duration = m_duration;
        }

        public override void FireEvent()
        {
            // Null and empty names are both rejected; a whitespace-only name passes this check.
            if (m_animation == null || m_animation == "")
            {
                Debug.Log("Attempting to play an animation on a GameObject but you haven't given the event an animation clip from USUnoPlayAnimationoEvent::FireEvent");
                return;
            }

            var controller = AffectedObject.GetComponent<Uno.CharacterController>();
            if (controller == null)
            {
                Debug.Log("Attempting to play an animation on a GameObject without a Controller Component from USUnoPlayAnimationoEvent.FireEvent");
                return;
            }
            controller.PlayAnimation(m_animation);
        }

        // Process the Event over a duration.
        public override void ProcessEvent(float deltaTime)
        {
            if (m_animation == null || m_animation == "")
                return;

            var controller = AffectedObject.GetComponent<Uno.CharacterController>();
            if (controller == null)
            {
                Debug.Log("Attempting to play an animation on a GameObject without a Controller Component from USUnoPlayAnimationoEvent.FireEvent");
                return;
            }

            // Comparing first keeps the clip from restarting on every processed frame; it is
            // replayed only when another animation has replaced it.
            if (controller.GetAnimation() != m_animation)
            {
                controller.PlayAnimation(m_animation);
            }
        }

        public override void StopEvent()
        {
            // Here a missing affected object is tolerated, whereas FireEvent and ProcessEvent call
            // GetComponent on it directly.
            if (AffectedObject != null)
            {
                var controller = AffectedObject.GetComponent<Uno.CharacterController>();
                if (controller)
                {
                    controller.StopAnimation();
                }
            }
        }

        public UnityEngine.WrapMode m_wrapMode;
        public float m_duration;
        public float m_playbackSpeed = 1.0f;
    }
}
