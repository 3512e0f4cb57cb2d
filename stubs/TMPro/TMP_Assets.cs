// Stand-in for TMPro assets (TMP_FontAsset, TMP_SpriteAsset, TMP_Settings): named ScriptableObjects that
// hold a material and a few settings; no glyph data.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_Asset : ScriptableObject
    {
        public int hashCode;
        public Material material;
        public int materialHashCode;
    }

    public class TMP_FontAsset : TMP_Asset
    {
        public List<TMP_FontAsset> fallbackFontAssetTable = new List<TMP_FontAsset>();
        public Texture2D atlasTexture;
        public float pointSize = 90f;

        public bool HasCharacter(char character) => true;
        public bool HasCharacters(string text) => true;
    }

    public class TMP_SpriteAsset : TMP_Asset
    {
        public Texture spriteSheet;
        public List<TMP_SpriteAsset> fallbackSpriteAssets = new List<TMP_SpriteAsset>();
    }

    public class TMP_Settings : ScriptableObject
    {
        static TMP_Settings s_Instance;
        public static TMP_Settings instance => s_Instance != null ? s_Instance : (s_Instance = CreateInstance<TMP_Settings>());

        public TMP_FontAsset m_defaultFontAsset;
        public TMP_SpriteAsset m_defaultSpriteAsset;
        public float m_defaultFontSize = 36f;
        public bool m_enableWordWrapping = true;

        public static TMP_FontAsset defaultFontAsset { get => instance.m_defaultFontAsset; set => instance.m_defaultFontAsset = value; }
        public static TMP_SpriteAsset defaultSpriteAsset { get => instance.m_defaultSpriteAsset; set => instance.m_defaultSpriteAsset = value; }
        public static float defaultFontSize => instance.m_defaultFontSize;
        public static bool enableWordWrapping => instance.m_enableWordWrapping;
    }
}
