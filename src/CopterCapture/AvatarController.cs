using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Uno;

namespace CopterCapture
{
    /// <summary>
    /// Used to just have fun and play around with the avatar character.
    /// </summary>

    public class AvatarController : MonoBehaviour
    {
        protected AnimationController m_AnimController;
        protected CharacterControllerGaze m_GazeController;

        void Start()
        {
            // Each subscription here is matched by an unsubscribe in OnDestroy so the signal
            // manager holds no handler for a destroyed avatar.
            SignalManager.Instance.SubscribeToSignal("TargetMissed", TargetMissed);
            SignalManager.Instance.SubscribeToSignal("PointsGained", PointsGained);
            SignalManager.Instance.SubscribeToSignal("StarEarned", StarEarned);

            m_AnimController = GetComponent<AnimationController>();

            m_GazeController = GetComponent<CharacterControllerGaze>();
            // Requires a CopterController in the scene at start; without one this line throws.
            m_GazeController.target = FindObjectOfType<CopterController>().transform;

        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("TargetMissed", TargetMissed);
            SignalManager.Instance.UnsubscribeToSignal("PointsGained", PointsGained);
            SignalManager.Instance.UnsubscribeToSignal("StarEarned", StarEarned);
        }

        void TargetMissed()
        {
            SetAnim("Fail");
        }

        void PointsGained()
        {
            SetAnim("Celebrate");
        }

        void StarEarned()
        {
            StartCoroutine(cStarEarned());
        }

        // this pattern goes from Celebrate to Clap and back to Celebrate
        IEnumerator cStarEarned()
        {

            SetAnim("Celebrate");
            yield return new WaitForSeconds(0.5f);
            SetAnim("Clap");
            yield return new WaitForSeconds(0.5f);
            SetAnim("Celebrate");
        }

        // plays an animation if it is not already the current animation being played
        public void SetAnim(string anim)
        {
            // Skipping the current animation keeps repeated signals from restarting it from the
            // beginning.
            if ( m_AnimController.GetCurrentAnimation() != anim)
            {
                m_AnimController.PlayAnimation(anim);
            }
        }


    } //!Class

} //!Copter
