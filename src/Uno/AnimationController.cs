/*
 * Drives an Animator through integer parameters described by an AnimationData.Data resource. Each
 * block in that data names one int parameter, and each of the block's states maps to an id.
 * Playing a state sets its block's parameter to the state's id; reading the parameter back maps
 * the id to a name again. Awake must run first: it finds the Animator, adds an
 * AnimationEventReceiver beside it, loads the data named by dataname and may replace the
 * controller.
 */
using UnityEngine;

namespace Uno
{
    public class AnimationController : MonoBehaviour, IAnimationController
    {
        /// <summary>
        /// Name of the data resource read in Awake; setting it after Awake does not reload the
        /// data.
        /// </summary>
        [SerializeField] string m_dataname;
        public string dataname
        {
            get { return m_dataname; }
            set { m_dataname = value; }
        }

        AnimationData.Data m_data;

        Animator m_animator;
        public bool isInitialized
        {
            get { return m_animator.isInitialized; }
        }

        void Awake()
        {
            m_animator = GetComponent<Animator>();

            if (m_animator == null)
            {
                m_animator = GetComponentInChildren<Animator>();
            }

            // The receiver goes on the Animator's object, which may be a child, because clip
            // events are sent to that object.
            m_animator.gameObject.AddComponent<AnimationEventReceiver>();

            m_data = new AnimationData.Data();
            Data.LoadResource<AnimationData.Data>(dataname, ref m_data);

            // A null or empty path keeps whatever controller the Animator already has.
            if (m_data.animator != null && m_data.animator != "")
            {
                m_animator.runtimeAnimatorController = Resources.Load(m_data.animator) as RuntimeAnimatorController;
            }
        }

        public bool PlayAnimation(SplineKitPro.SKCmd cmd)
        {
            // Uses the command's AuxStrValue as the state name.
            return PlayAnimation(cmd.AuxStrValue);
        }

        public bool PlayAnimation(string animation)
        {
            bool result = false;

            // The state name alone picks the block. A -1 from either lookup leaves the Animator
            // untouched and returns false. Example: a state with id 3 in block "Body" sets int
            // parameter "Body" to 3.
            var blockId = m_data.GetBlockIDFromStateName(animation);
            if (blockId != -1)
            {
                var stateId = m_data.GetStateID(animation, blockId);
                if (stateId != -1)
                {
                    m_animator.SetInteger(m_data.blocks[blockId].name, stateId);
                    result = true;
                }
            }

            return result;
        }

        public void StopAnimation()
        {
        }

        public string GetCurrentAnimation()
        {
            string result = "";

            // Only the block that GetBlockID returns for an empty name is read, so states set in
            // other blocks are not reported here.
            var blockId = m_data.GetBlockID("");
            if (blockId != -1)
            {
                var stateId = m_animator.GetInteger(m_data.blocks[blockId].name);
                result = m_data.GetStateNameFromID(blockId, stateId);
            }

            return result;
        }

        public string[] GetAnimations()
        {
            // The first pass sums the states over all blocks to size the array; the second fills
            // it block by block in data order. Returns null rather than an empty array when there
            // are no states.
            string[] result = null;

            int numStates = 0;
            for (int i = 0; i < m_data.blocks.Count; ++i)
            {
                numStates += m_data.blocks[i].states.Count;
            }

            if (numStates > 0)
            {
                result = new string[numStates];
                int index = 0;
                for (int i = 0; i < m_data.blocks.Count; ++i)
                {
                    for (int j = 0; j < m_data.blocks[i].states.Count; ++j)
                    {
                        result[index++] = m_data.blocks[i].states[j].name;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns -1 when the block is not found; otherwise returns the raw value of the block's
        /// int parameter.
        /// </summary>
        int GetBlockStateID(string blockName = "")
        {
            int result = -1;

            var blockId = m_data.GetBlockID(blockName);
            if (blockId != -1)
            {
                result = m_animator.GetInteger(m_data.blocks[blockId].name);
            }

            return result;
        }

        /// <summary>
        /// Unlike SetState, the caller names the block here instead of having it found from the
        /// state name.
        /// </summary>
        bool SetBlockState(string stateName, string blockName)
        {
            bool result = false;

            var blockId = m_data.GetBlockID(blockName);
            if (blockId != -1)
            {
                var stateId = m_data.GetStateID(stateName, blockId);
                if (stateId != -1)
                {
                    m_animator.SetInteger(m_data.blocks[blockId].name, stateId);
                    result = true;
                }
            }

            return result;
        }

        bool SetState(string stateName)
        {
            bool result = false;

            var blockId = m_data.GetBlockIDFromStateName(stateName);
            if (blockId != -1)
            {
                var stateId = m_data.GetStateID(stateName, blockId);
                if (stateId != -1)
                {
                    m_animator.SetInteger(m_data.blocks[blockId].name, stateId);
                    result = true;
                }
            }

            return result;
        }

        string GetBlockStateName(string blockName = "")
        {
            string result = "";

            var blockId = m_data.GetBlockID(blockName);
            if (blockId != -1)
            {
                var stateId = m_animator.GetInteger(m_data.blocks[blockId].name);
                result = m_data.GetStateNameFromID(blockId, stateId);
            }

            return result;
        }


        /// <summary>
        /// A string-argument wrapper around SetState that discards its result.
        /// </summary>
        void AnimEventSetState(string name)
        {
            SetState(name);
        }

        /// <summary>
        /// The event's string parameter names the Animator int parameter, and the event's int
        /// parameter is the value.
        /// </summary>
        public void AnimationEventIntHandler(AnimationEvent animationEvent)
        {
            m_animator.SetInteger(animationEvent.stringParameter, animationEvent.intParameter);
        }

        /// <summary>
        /// Same pattern, using the event's float value.
        /// </summary>
        public void AnimationEventFloatHandler(AnimationEvent animationEvent)
        {
            m_animator.SetFloat(animationEvent.stringParameter, animationEvent.floatParameter);
        }
    }
}
