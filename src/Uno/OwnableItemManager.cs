/*
 * Builds the session's index of ownable items keyed by CodeName, along with lists of episodes,
 * games and trophies sorted by priority. Initialize first fills the index from the customization
 * categories and from resource folders. It then attaches the Data objects found in manifests to
 * their items, and last instantiates reward objects for games and episodes; the reward step reads
 * the sorted lists, so it must run after they are loaded. GetItem serves typed lookups from the
 * index afterwards, and OwnEverything walks the index to set every item to Owned for a player.
 */
namespace Uno
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class OwnableItemManager : ManagerBase
    {
        /// <summary>
        /// Resolved through the ServiceLocator on every access; yields null when there is no
        /// locator.
        /// </summary>
        public static OwnableItemManager Instance { get { return ServiceLocator.Inst != null ? ServiceLocator.Inst.GetManager<OwnableItemManager>() : null; } }

        /// <summary>
        /// Affects only logging: a duplicate CodeName replaces the earlier item whether or not this
        /// flag is set.
        /// </summary>
        [SerializeField] bool m_CheckForDuplicates;

        public CustomizeCategories m_CustomizeCategories;

        [SerializeField] string m_EconomyItemPath;
        [SerializeField] string m_EpisodeLoadPath;
        [SerializeField] string m_TrophyLoadPath;
        [SerializeField] string m_MerchandiseDataManifestPath;
        [SerializeField] string m_PreviewDataManifestPath;

        [SerializeField] GameObject m_GlobalRewardObjects;

        // All Indexed Items

        private Dictionary<string, OwnableItem> m_AllItems = new Dictionary<string, OwnableItem>();

        /// <summary>
        /// Builds a new array of the keys on every call, in the dictionary's enumeration order.
        /// </summary>
        public string[] AllItemNames { get { return m_AllItems.Keys.ToArray(); } }

        /// <summary>
        /// Two failures both log an error and return null: a name that is not in the index, and a
        /// name whose item is not a T.
        /// </summary>
        public T GetItem<T>(string i_ItemName) where T : OwnableItem
        {
            OwnableItem item;
            if (m_AllItems.TryGetValue(i_ItemName, out item))
            {
                T typedItem = item as T;
                if (typedItem == null)
                {
                    Debug.LogErrorFormat(gameObject, "OwnableItemManager.GetItem<{0}> - Found an item '{1}', but it is not the right type.", typeof(T).ToString(), i_ItemName);
                }
                return typedItem;
            }
            Debug.LogErrorFormat(gameObject, "OwnableItemManager.GetItem<{0}> - No item  with name '{1}' could be found.", typeof(T).ToString(), i_ItemName);
            return null;
        }

        // Episodes

        [SerializeField] string m_GameLoadPath = "Uno/Data/Games/";

        private List<EpisodeDefinition> _SortedEpisodes = new List<EpisodeDefinition>();
        public List<EpisodeDefinition> SortedEpisodes { get { return _SortedEpisodes; } }

        // Games

        private List<GameDefinition> _SortedGames = new List<GameDefinition>();
        public List<GameDefinition> SortedGames { get { return _SortedGames; } }

        // Trophies

        private List<TrophyDefinition> _SortedTrophies = new List<TrophyDefinition>();
        public List<TrophyDefinition> SortedTrophies { get { return _SortedTrophies; } }

        // Unified Add/Remove

        private void AddItem(string i_ItemName, OwnableItem i_Item)
        {
            OwnableItem prevItem;
            // The last item added under a name wins, so the load order in Initialize decides which
            // of two same-named items is kept.
            if (m_CheckForDuplicates && m_AllItems.TryGetValue(i_ItemName, out prevItem))
            {
                Debug.LogErrorFormat("OwnableItemManager.AddItem - Duplicate CodeName '{0}' found.  '{1}' will replace '{2}'", i_ItemName, i_Item.name, prevItem.name);
            }
            m_AllItems[i_ItemName] = i_Item;
        }

        // Load Methods

        /// <summary>
        /// Loads every item and its data, then instantiates the reward objects.
        /// </summary>
        public override IEnumerator Initialize()
        {
            // Customization items are indexed first, so an item loaded from a resource folder
            // under the same CodeName replaces one from a category.
            LoadCustomizationItems();
            LoadItemDefinitions<GameDefinition>(m_GameLoadPath, _SortedGames);
            LoadItemDefinitions<EpisodeDefinition>(m_EpisodeLoadPath, _SortedEpisodes);
            LoadItemDefinitions<TrophyDefinition>(m_TrophyLoadPath, _SortedTrophies);
            // Economy items are indexed but given no list, so they have no sorted collection.
            LoadItemDefinitions<EconomyItemDefinition>(m_EconomyItemPath);
            // Manifests are loaded after all items are indexed; each entry carries its own item
            // reference, so attaching does not go through the index.
            LoadData<MerchandiseData, MerchandiseDataManifest>(m_MerchandiseDataManifestPath);
            LoadData<PreviewData, PreviewDataManifest>(m_PreviewDataManifestPath);
            // Must come after the game and episode loads, because it walks SortedGames and
            // SortedEpisodes.
            LoadRewardObjects();
            yield break;
        }

        private void LoadCustomizationItems()
        {
            foreach (var category in m_CustomizeCategories.m_Categories)
            {
                foreach (var item in category.m_Items)
                {
                    AddItem(item.CodeName, item);
                }
            }
        }

        /// <summary>
        /// Each loaded item goes into the optional list by a linear scan on SortPriority, which
        /// keeps the list in ascending priority order across repeated loads into the same list.
        /// </summary>
        private void LoadItemDefinitions<T>(string i_LoadPath, List<T> i_SortedList = null) where T : OwnableItem
        {
            var itemGroup = UnityEngine.Resources.LoadAll<T>(i_LoadPath);
            foreach (var item in itemGroup)
            {
                AddItem(item.CodeName, item);
                if (i_SortedList != null)
                {
                    // Example: with priorities [1, 2, 2, 5] and a new item of priority 2, pos ends
                    // at 3, giving [1, 2, 2, new, 5]; equal priorities keep their load order.
                    int pos = 0;
                    for (int i = 0; i < i_SortedList.Count; i++)
                    {
                        if (i_SortedList[i].SortPriority > item.SortPriority)
                            break;
                        // we want to be after any exactly matching priority so equal works
                        pos = i + 1;
                    }
                    i_SortedList.Insert(pos, item);
                }
            }
        }

        /// <summary>
        /// Loads every manifest of type M under the path and attaches each entry to its item
        /// through AddData, keyed by T.
        /// </summary>
        void LoadData<T,M>(string i_DataLoadPath) where T : OwnableItem.Data where M : OwnableItem.DataManifest<T>
        {
            List<T> dupList = new List<T>();

            var manifestGroup = UnityEngine.Resources.LoadAll<M>(i_DataLoadPath);
            foreach (var manifest in manifestGroup)
            {
                for (int i = 0; i < manifest.AllData.Length; i++)
                {
                    var entry = manifest.AllData[i];
                    // Entries with no item reference are skipped.
                    if (entry.Item != null)
                    {
                        var oldEntryItem = entry.Item.GetData<T>();
                        // A second entry for the same item and type, within one manifest or across
                        // manifests, logs a warning and then replaces the earlier one, because
                        // AddData calls Remove on the old entry.
                        if (oldEntryItem != null)
                        {
                            // Update the item with latest data
                            Debug.LogWarningFormat(entry.Item, "OwnableItemManager.LoadData - Item '{0}' has duplicate '{1}' in Manifest '{2}'.", entry.Item.name, typeof(T).ToString(), manifest.name);
                            dupList.Add(oldEntryItem);
                        }
                        entry.Item.AddData(entry);
                    }
                }
            }
        }

        [SerializeField] ItemReward[] m_TestItemRewards;
        [SerializeField] EconomyReward[] m_TestEconomyRewards;
        /// <summary>
        /// Item rewards and economy rewards from the inspector are combined, item rewards first,
        /// and granted in a single GiveRewardsToPlayer call.
        /// </summary>
        public void GiveTestRewards(GamePlayer i_Player)
        {
            List<Reward> rewards = new List<Reward>();
            foreach (var itemRew in m_TestItemRewards)
            {
                rewards.Add(itemRew);
            }
            foreach (var econRewards in m_TestEconomyRewards)
            {
                rewards.Add(econRewards);
            }
            Reward.GiveRewardsToPlayer(i_Player, rewards.ToArray());
        }

        /// <summary>
        /// Parents the global reward prefab directly under this manager, and the game and episode
        /// prefabs under two new holder objects in sorted order; InitializeRewardObjects is emitted
        /// only after all of them exist.
        /// </summary>
        void LoadRewardObjects()
        {
            if (m_GlobalRewardObjects)
            {
                var rewardObject = GameObject.Instantiate(m_GlobalRewardObjects);
                rewardObject.transform.parent = transform;
            }

            // The holder objects are created even when no game or episode has a reward prefab.
            GameObject gameRewardObjects = new GameObject("GameRewardObjects");
            gameRewardObjects.transform.parent = transform;
            foreach (var game in SortedGames)
            {
                if (game.GameRewardObject)
                {
                    var rewardObject = GameObject.Instantiate(game.GameRewardObject);
                    rewardObject.transform.parent = gameRewardObjects.transform;
                }
            }

            GameObject episodeRewardObjects = new GameObject("EpisodeRewardObjects");
            episodeRewardObjects.transform.parent = transform;
            foreach (var episode in SortedEpisodes)
            {
                if (episode.EpisodeRewardObject)
                {
                    var rewardObject = GameObject.Instantiate(episode.EpisodeRewardObject);
                    rewardObject.transform.parent = episodeRewardObjects.transform;
                }
            }

            SignalManager.Instance.EmitSignal("InitializeRewardObjects");
        }

        /// <summary>
        /// Items already Owned are skipped; for the rest, SetStateForPlayer stores Owned, emits its
        /// change signal and, with TrackNew, marks the item new. The player's data is changed in
        /// place and is not saved here.
        /// </summary>
        public void OwnEverything(GamePlayer i_Player)
        {
            foreach (var ownableItem in m_AllItems.Values)
            {
                if (ownableItem.GetStateForPlayer(i_Player) != OwnableItem.eState.Owned)
                {
                    ownableItem.SetStateForPlayer(i_Player, OwnableItem.eState.Owned);
                }
            }
        }
    }
}
