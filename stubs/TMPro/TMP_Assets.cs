// Stand-in for TMPro assets (TMP_FontAsset, TMP_SpriteAsset, TMP_Settings): named ScriptableObjects that
// hold a material and a few settings; no glyph data.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
        public Material material;
    }

    public class TMP_FontAsset : TMP_Asset
    {
    }

    public class TMP_SpriteAsset : TMP_Asset
    {
    }

    public class TMP_Settings : ScriptableObject
    {
        static TMP_Settings s_Instance;
        public static TMP_Settings instance => s_Instance != null ? s_Instance : (s_Instance = CreateInstance<TMP_Settings>());

        public bool m_enableWordWrapping = true;
    }
}
