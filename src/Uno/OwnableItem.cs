/*
 * Defines the base asset for anything a player can own, identified by its CodeName. A player's
 * state for an item lives in that player's data as an entry under CodeName, and the item's
 * InitialState stands in whenever no entry is found. SetStateForPlayer writes the entry only on a
 * real change, then emits OwnableItemStateChanged and, when TrackNew is set, adds the CodeName to
 * the player's new-item names. Each item also holds at most one attached Data object per Data
 * type, swapped in through AddData so that the old one is removed before the new one is added.
 */
namespace Uno
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class OwnableItem : ScriptableObject
    {
        [SerializeField] string _CodeName;
        public string CodeName { get { return _CodeName; } }

        /// <summary>
        /// States are saved as their int values (Owned 0, Available 1, Previewable 2, Hidden 3), so
        /// reordering the members would change how existing saved values read back.
        /// </summary>
        public enum eState
        {
            Owned,
            Available,
            Previewable,
            Hidden,
        }

        [SerializeField] eState _InitialState = eState.Available;
        public eState InitialState { get { return _InitialState; } }

        [Header("Display Values")]

        [SerializeField] string _DisplayName;
        public string DisplayName { get { return _DisplayName; } }

        [SerializeField] string _Image;
        public string Image { get { return _Image; } }

        [SerializeField] string _ImageBundle;
        public string ImageBundle { get { return _ImageBundle; } }

        [SerializeField] float _SortPriority;
        public float SortPriority { get { return _SortPriority; } }

        /// <summary>
        /// The state saved for the player, or InitialState when none is saved (or there is no
        /// player data).
        /// </summary>
        public eState GetStateForPlayer(GamePlayer i_Player)
        {
            if (i_Player == null || i_Player.data == null) return InitialState;
            // This read passes false and treats a null result as "nothing saved";
            // SetStateForPlayer passes true when it writes.
            GamePlayer.Data.Entry entry = i_Player.data.FindEntry(i_Player.data.m_ItemStates, CodeName, false);
            // The stored int is cast back to eState, e.g. a stored 0 reads as Owned.
            return entry != null ? (eState)entry.value : InitialState;
        }

        // "New" flag.

        public const float kClearNewOnSelectDelay = 3.0f;

        public bool IsNewForPlayer(GamePlayer i_Player)
        {
            // Membership is tested by CodeName, so items sharing a CodeName also share one new
            // flag.
            return i_Player.data.m_NewItemNames.Contains(CodeName);
        }

        public void SetNewForPlayer(GamePlayer i_Player, bool i_IsNew)
        {
            // Removing before the optional Add means repeated calls with true do not add further
            // copies of CodeName.
            i_Player.data.m_NewItemNames.Remove(CodeName);
            if (i_IsNew)
            {
                i_Player.data.m_NewItemNames.Add(CodeName);
            }
        }

        /// <summary>
        /// Off by default; when set, each real state change made by SetStateForPlayer also flags
        /// the item as new for that player.
        /// </summary>
        public bool TrackNew { get; set; }

        /// <summary>
        /// Stores the state in the player's data, then signals and marks the item new, only when
        /// the requested state differs from GetStateForPlayer.
        /// </summary>
        public virtual void SetStateForPlayer(GamePlayer i_Player, eState i_State)
        {
            // Comparing against the effective state means that setting an item to its InitialState
            // when nothing is saved writes nothing and emits no signal.
            eState itemState = GetStateForPlayer(i_Player);
            if (i_State != itemState)
            {
                // The true argument is used here because the result is written to, unlike the
                // read-only lookup in GetStateForPlayer.
                i_Player.data.FindEntry(i_Player.data.m_ItemStates, CodeName, true).value = (int)i_State;
                // Listeners receive the player, this item, the previous effective state and the
                // new one, in that order.
                SignalManager.Instance.EmitSignal("OwnableItemStateChanged", i_Player, this, itemState, i_State);
                if (TrackNew)
                {
                    SetNewForPlayer(i_Player, true);
                }
            }
        }

        ////

        [Serializable]
        public abstract class Data
        {
            /// <summary>
            /// Back-reference to the owning item, set by the constructor that takes an item; the
            /// parameterless constructor leaves it for serialization to fill.
            /// </summary>
            [SerializeField] protected OwnableItem _Item;

            /// <summary>
            /// AddData calls Remove on a displaced Data object before it calls Add on the newcomer.
            /// </summary>
            public abstract void Add();
            public abstract void Remove();

            protected Data() { }
            protected Data(OwnableItem i_Item)
            {
                _Item = i_Item;
            }

            public OwnableItem Item { get { return _Item; } }
        }


        ////

        public abstract class DataManifest<T> : ScriptableObject
        {
            /// <summary>
            /// Manifest assets list Data objects of one type; OwnableItemManager loads them and
            /// attaches each entry to the item it references.
            /// </summary>
            public abstract T[] AllData { get; }
        }

        ////

        private Dictionary<Type, Data> m_DataTable = new Dictionary<Type, Data>();

        /// <summary>
        /// The lookup key is the type argument T, not the runtime type of the stored object; it
        /// returns null when nothing is stored under T.
        /// </summary>
        public T GetData<T>() where T : Data
        {
            Data data;
            if (m_DataTable.TryGetValue(typeof(T), out data))
            {
                return data as T;
            }
            return default(T);
        }

        /// <summary>
        /// Keyed by the static type T, so each item keeps at most one Data per T. Calling this with
        /// the object already stored runs Remove and then Add on that same object.
        /// </summary>
        public void AddData<T>(T i_Data) where T : Data
        {
            Data data;
            if (m_DataTable.TryGetValue(typeof(T), out data))
            {
                data.Remove();
            }
            i_Data.Add();
            m_DataTable[typeof(T)] = i_Data;
        }
    }
}
