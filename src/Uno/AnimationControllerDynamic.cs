/*
 * Plays clips loaded from a Resources folder by swapping them into the "Animation" slot of the
 * Animator's override controller, so one controller state can show any of them. Awake loads a
 * small Data resource naming the controller and the clip folder, finds the Animator and sizes a
 * per-layer state buffer. Start then loads the clips. PlayAnimation saves every layer's state and
 * time, assigns the new clip, and replays each layer where it was.
 */
using UnityEngine;

namespace Uno
{
    public class AnimationControllerDynamic : MonoBehaviour, IAnimationController
    {
        [SerializeField] string m_dataname;
        public string dataname
        {
            get { return m_dataname; }
            set { m_dataname = value; }
        }

        /// <summary>
        /// Loaded by dataname. animator is a Resources path to a controller; animations is a
        /// Resources folder of clips.
        /// </summary>
        public struct Data
        {
            public string name;
            public string animator;
            public string animations;
        }

        Data m_data;

        Animator m_animator;
        AnimatorOverrideController m_animatorOverrideController;

        AnimatorStateInfo[] m_layerInfo;

        AnimationClip[] m_animationClips;



        void Awake()
        {
            m_data = new Data();
            // Written as Uno.Data because the nested Data struct hides the outer type of that name
            // inside this class.
            Uno.Data.LoadResource<Data>(dataname, ref m_data);


            m_animator = GetComponent<Animator>();
            if (m_animator == null)
            {
                m_animator = GetComponentInChildren<Animator>();
            }

            // Animator
            if (m_data.animator != null && m_data.animator != "")
            {
                m_animator.runtimeAnimatorController = Resources.Load(m_data.animator) as RuntimeAnimatorController;
            }

            if (m_animator.runtimeAnimatorController != null)
            {
                // The animator's controller must be an AnimatorOverrideController; any other type
                // gives null here.
                m_animatorOverrideController = m_animator.runtimeAnimatorController as AnimatorOverrideController;
            }

            // The receiver goes on the Animator's object, which may be a child, so events from its
            // clips have handlers.
            m_animator.gameObject.AddComponent<AnimationEventReceiver>();
            // One slot per layer, sized once here and reused by every PlayAnimation call.
            m_layerInfo = new AnimatorStateInfo[m_animator.layerCount];
        }

        void Start()
        {
            // Loads every clip in the m_data.animations folder; the names of these clips are the
            // only ones PlayAnimation accepts.
            m_animationClips = Resources.LoadAll<AnimationClip>(m_data.animations);
        }

        public bool PlayAnimation(string animation)
        {
            bool result = false;

            AnimationClip animationClip = GetAnimationClip(animation);
            if (animationClip != null)
            {
                // Each layer's state and normalized time are saved before the override changes and
                // replayed afterwards, so the layers keep their place across the swap. Update(0)
                // then applies the change this frame without advancing time.
                for (int i = 0; i < m_layerInfo.Length; ++i)
                {
                    m_layerInfo[i] = m_animator.GetCurrentAnimatorStateInfo(i);
                }

                // Replaces the clip assigned to the override key "Animation", so the controller
                // needs a clip slot of that name.
                m_animatorOverrideController["Animation"] = animationClip;

                for (int i = 0; i < m_layerInfo.Length; ++i)
                {
                    m_animator.Play(m_layerInfo[i].fullPathHash, i, m_layerInfo[i].normalizedTime);
                }
                m_animator.Update(0);

                result = true;
            }

            return result;
        }

        public void StopAnimation()
        {
        }

        public string GetCurrentAnimation()
        {
            string result = "";

            // Reports the clip now in the "Animation" slot, or an empty string when none is set.
            if (m_animatorOverrideController["Animation"] != null)
            {
                result = m_animatorOverrideController["Animation"].name;
            }

            return result;
        }

        public string[] GetAnimations()
        {
            string[] result = null;

            // Returns null rather than an empty array when the folder held no clips.
            if (m_animationClips.Length > 0)
            {
                result = new string[m_animationClips.Length];
                for (int i = 0; i < m_animationClips.Length; ++i)
                {
                    result[i] = m_animationClips[i].name;
                }
            }

            return result;
        }

        AnimationClip GetAnimationClip(string name)
        {
            AnimationClip result = null;

            // The scan does not stop at a match, so with duplicate names the last clip wins. No
            // match gives null, and PlayAnimation then returns false.
            for (int i = 0; i < m_animationClips.Length; ++i)
            {
                if (m_animationClips[i].name == name)
                {
                    result = m_animationClips[i];
                }
            }

            return result;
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
