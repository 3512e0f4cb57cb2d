using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    /// <summary>
    /// Sits on an accessory prefab: names the entry it was made from and applies that entry's color
    /// pairs to the accessory's materials.
    /// </summary>
    public class AccessoriesCustomizeController : MonoBehaviour
    {
        public AccessoryEntry m_accessoryDescriptor;

        private List<Material> m_materials = new List<Material>();

        /// <summary>
        /// The colour pair last applied; zero until one is.
        /// </summary>
        public int ColorIndex { get; private set; }

        public void SetColorIndex(int colorIndex)
        {
            if (m_accessoryDescriptor == null || m_accessoryDescriptor.Colors == null || colorIndex < 0 || colorIndex >= m_accessoryDescriptor.Colors.Length)
            {
                return;
            }
            ColorIndex = colorIndex;
            m_materials.Clear();
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            {
                m_materials.AddRange(r.materials);
            }
            CustomizeUtils.SetMaterialColor(ref m_materials, CustomizeUtils.s_colorA, m_accessoryDescriptor.Colors[colorIndex].ColorA);
            CustomizeUtils.SetMaterialColor(ref m_materials, CustomizeUtils.s_colorB, m_accessoryDescriptor.Colors[colorIndex].ColorB);
        }
    }
}
