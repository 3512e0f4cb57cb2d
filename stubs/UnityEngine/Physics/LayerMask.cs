// Stand-in for UnityEngine.LayerMask (Unity engine): a 32-bit layer mask with int conversions, and the project's
// layer-name table (Unity's built-in layers plus what the host adds with LayerMask.Define).

namespace UnityEngine
{
    public struct LayerMask
    {
        private int m_Mask;

        private static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        /// <summary>Host-side: names a layer (0-31) as the project's Tags and Layers settings would.</summary>
        public static void Define(string layerName, int layer)
        {
            if (layer < 0 || layer > 31) throw new System.ArgumentOutOfRangeException(nameof(layer), "Layer must be 0-31.");
            for (int i = 0; i < 32; i++) if (s_Names[i] == layerName) s_Names[i] = null;
            s_Names[layer] = layerName;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++) if (s_Names[i] == layerName) return i;
            return -1;
        }

        public override string ToString() { return m_Mask.ToString(); }
    }
}
