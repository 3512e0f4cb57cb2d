using System.Collections.Generic;

namespace Uno
{
    /// <summary>
    /// The block and state tables of an AnimationController, loaded from a JSON resource: each block
    /// names an Animator int parameter, and a state's id is its index in its block.
    /// </summary>
    public class AnimationData
    {
        [System.Serializable]
        public class State
        {
            public string name;
        }

        [System.Serializable]
        public class Block
        {
            public string name;
            public List<State> states = new List<State>();
        }

        [System.Serializable]
        public class Data
        {
            public string animator;
            public List<Block> blocks = new List<Block>();

            /// <summary>
            /// An empty name means the default block, the first one. -1 when not found.
            /// </summary>
            public int GetBlockID(string blockName)
            {
                if (blockName == "")
                {
                    return blocks.Count > 0 ? 0 : -1;
                }
                return blocks.FindIndex(b => b.name == blockName);
            }

            public int GetBlockIDFromStateName(string state)
            {
                return blocks.FindIndex(b => b.states.Exists(s => s.name == state));
            }

            public int GetStateID(string state, int blockId)
            {
                return blocks[blockId].states.FindIndex(s => s.name == state);
            }

            public string GetStateNameFromID(int blockId, int stateId)
            {
                var states = blocks[blockId].states;
                return stateId >= 0 && stateId < states.Count ? states[stateId].name : "";
            }
        }
    }
}
