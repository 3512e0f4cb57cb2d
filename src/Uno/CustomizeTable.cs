/*
 * Holds a scene-wide list of accessory entries set in the Inspector and exposes it through a
 * static instance. Other code can look up an entry by display name or pick one at random.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class CustomizeTable : MonoBehaviour {
        private static CustomizeTable s_instance;

        public static CustomizeTable instance
        {
            get
            {
                return s_instance;
            }
        }

        /// <summary>
        /// The first CustomizeTable to run Start becomes the shared instance, and any later one
        /// destroys its own GameObject; before any Start has run, instance returns null.
        /// </summary>
        void Start () {
            if (s_instance == null)
            {
                s_instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }

        #region Hats

        [SerializeField]
        private List<AccessoryEntry> m_accessories = new List<AccessoryEntry>();

        /// <summary>
        /// Linear search that returns the first entry whose DisplayName matches exactly and
        /// case-sensitively, or null when none does.
        /// </summary>
        public AccessoryEntry GetAccessoryBlueprint(string _accessoryName)
        {
            for (int i = 0; i < m_accessories.Count; i++)
            {
                if (m_accessories[i].DisplayName == _accessoryName)
                {
                    return (m_accessories[i]);
                }
            }
            return null;
        }

        public AccessoryEntry GetRandomAccessoryEntry()
        {
            // The int form of Random.Range excludes its top, so 3 entries give rolls 0 to 2; an
            // empty list rolls 0 and the index throws.
            int roll = Random.Range(0, m_accessories.Count);
            return (m_accessories[roll]);
        }

        #endregion
    } 
}
