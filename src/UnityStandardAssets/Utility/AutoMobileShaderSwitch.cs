/*
 * Holds an Inspector-editable list of shader pairs, each naming an original shader and its
 * replacement; the OnEnable handler here does nothing with the list.
 */
using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMobileShaderSwitch : MonoBehaviour
    {
        [SerializeField] private ReplacementList m_ReplacementList;


        [Serializable]
        public class ReplacementDefinition
        {
            public Shader original;
            public Shader replacement;
        }


        [Serializable]
        public class ReplacementList
        {
            public ReplacementDefinition[] items = new ReplacementDefinition[0];
        }


        private void OnEnable()
        {
        }
    }
}
