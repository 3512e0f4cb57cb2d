/*
 * Receives animation events whose string parameter is a sound name and passes that name to
 * AudioManager: as a 2D one-shot, as a 3D one-shot at this object's transform, on the VO channel
 * with FORCE priority, or as a stop request.
 */
using UnityEngine;

namespace Uno
{
    [RequireComponent(typeof(Animator))]
    public class AnimationAudioReceiver : MonoBehaviour
    {
        public void PlayAudioEventHandler(AnimationEvent animationEvent)
        {
            AudioManager.Instance.PlaySoundOneShot(animationEvent.stringParameter);
        }

        public void PlayAudio3DEventHandler(AnimationEvent animationEvent)
        {
            AudioManager.Instance.PlaySound3DOneShot(animationEvent.stringParameter, gameObject.transform);
        }

        public void PlayAudioChannelEventHandler(AnimationEvent animationEvent)
        {
            AudioManager.Instance.PlaySoundChannel(animationEvent.stringParameter, AudioManager.eChannel.VO, AudioManager.ePriority.FORCE, 100.0f, 0.0f, null);
        }

        public void StopAudioEventHandler(AnimationEvent animationEvent)
        {
            AudioManager.Instance.StopSound(animationEvent.stringParameter);
        }
    }
}
