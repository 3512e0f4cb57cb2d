using UnityEngine;

namespace Uno
{
    [CreateAssetMenu(fileName = "EpisodeDefinition", menuName = "Manifests/EpisodeDefinition", order = 400)]
    public class EpisodeDefinition : OwnableItem
    {
#region Member Variables
        [Header("Episode Specific")]
        public string[]     m_Sequence = null;       //The suffix for each stage of the episode   
        /// <summary>
        /// Index order matters, because each entry stands for a player in a specific character
        /// slot.
        /// </summary>
        public GamePlayer.eType[]   m_Players = null; // these players are players in specific character order
        [GameIdAttribute]
        public string[]             m_Games = null;
        [GameIdAttribute]
        public string[]     m_GamesFeatured = null;

        [TextArea]
        public string               m_Description;
        [SerializeField]
        private GameObject _EpisodeRewardObject = null;
        public GameObject EpisodeRewardObject { get { return _EpisodeRewardObject; } }
#endregion
    }
}
