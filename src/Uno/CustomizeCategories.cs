/*
 * Asset listing the customization categories, each with an id, a name, an image reference and the
 * item entries that belong to it. Lookups are linear scans by string, category by m_Id and item by
 * CodeName, and they return the first match, or -1 or null when nothing matches. The avatar
 * controller walks m_Categories to apply, randomize and save looks.
 */
using UnityEngine;

namespace Uno
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "CustomizeCategories", menuName = "Manifests/CustomizeCategories", order = 200)]
    public class CustomizeCategories : ScriptableObject
    {
        [System.Serializable]
        public class Category
        {
            public string m_Id;
            public string m_Name;
            public string m_Image;
            public string m_ImageBundle;

            public CustomizeItemEntry[] m_Items;

            /// <summary>
            /// Returns the first item whose CodeName equals itemId, or null. A null itemId matches
            /// only an item whose CodeName is null.
            /// </summary>
            public CustomizeItemEntry GetItem(string itemId)
            {
                for (int itemIndex = 0; itemIndex < m_Items.Length; ++ itemIndex)
                {
                    if (m_Items[itemIndex].CodeName == itemId)
                    {
                        return m_Items[itemIndex];
                    }
                }

                return null;
            }
        }

        public Category[] m_Categories;

        public int GetIndexOfCategory(string id)
        {
            for (int index = 0; index < m_Categories.Length; ++index)
            {
                if (m_Categories[index].m_Id == id)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// An unknown category gives -1 before any item scan. An unknown item also gives -1, so
        /// callers cannot tell the two cases apart.
        /// </summary>
        public int GetIndexOfItem(string categoryId, string itemId)
        {
            int categoryIndex = GetIndexOfCategory(categoryId);
            if (categoryIndex < 0)
            {
                return -1;
            }
            
            return GetIndexOfItem(categoryIndex, itemId);
        }

        /// <summary>
        /// The caller must pass a valid categoryIndex, such as a non-negative result from
        /// GetIndexOfCategory.
        /// </summary>
        public int GetIndexOfItem(int categoryIndex, string itemId)
        {
            for (int index = 0; index < m_Categories[categoryIndex].m_Items.Length; ++ index)
            {
                if (m_Categories[categoryIndex].m_Items[index].CodeName == itemId)
                    return index;
            }
            
            return -1;
        }

        /// <summary>
        /// Categories are searched in order, so an item listed in two categories is found in the
        /// first one.
        /// </summary>
        public CustomizeItemEntry GetItem(string itemId)
        {
            CustomizeItemEntry result = null;

            for (int categoryIndex = 0; categoryIndex < m_Categories.Length; ++categoryIndex)
            {
                result = m_Categories[categoryIndex].GetItem(itemId);
                if (result != null)
                {
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Gives the image of the first category that contains the item, not an image of the item
        /// itself. When nothing matches, both outputs are empty and the result is false.
        /// </summary>
        public bool GetCategoryImageFromItemName(string i_ItemName, out string o_ImageName, out string o_ImageBundle)
        {
            for (int i = 0; i < m_Categories.Length; ++i)
            {
                Category cat = m_Categories[i];
                for (int j = 0; j < cat.m_Items.Length; ++j)
                {
                    if (cat.m_Items[j].CodeName == i_ItemName)
                    {
                        o_ImageName = cat.m_Image;
                        o_ImageBundle = cat.m_ImageBundle;
                        return true;
                    }
                }
            }

            o_ImageName = string.Empty;
            o_ImageBundle = string.Empty;
            return false;
        }
    }
}
