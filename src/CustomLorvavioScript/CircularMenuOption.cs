using UnityEngine;

namespace CustomLorvavioScript
{
    /// <summary>
    /// One game on the circular menu: its wheel icon, texts, cartridge material, audio family, the
    /// scene it loads and its lobby settings.
    /// </summary>
    [System.Serializable]
    public class CircularMenuOption
    {
        public Sprite sprite;
        public string title;
        public string description;
        public Material material;
        public string audio;
        public string scene;
        public bool multiplayer;
        public uint maxPlayerCount;
    }
}
