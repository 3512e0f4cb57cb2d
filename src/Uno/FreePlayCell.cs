/*
 * Holds the scene references for one free-play cell, records its world position in Awake and
 * forwards sub-menu refreshes to the FreePlayUI above it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Uno
{
    public class FreePlayCell : MonoBehaviour
    {
        public Renderer m_GameImage;
        public GameObject m_NewMarker;
        public Transform m_InstructionSpawnPoint;
		public Image m_PurchaseOverlay;
		public Image m_LockedOverlay;
		public GameObject m_ScreenLoadingObject;

		public GameLeaderboard m_Leaderboard;
		public Transform m_EventBannerLocator;
		public TextMeshProUGUI m_EventComingSoonDateText;
		public GameObject m_EventComingSoonIcon;
		public TextMeshProUGUI m_EventMessageText;

        public Vector3 OriginalPosition { get; private set; }

        private FreePlayUI m_ParentUI;
        private Transform m_InstructionInset;
        public Transform InstructionInset
        {
            get
            {
                // The inset is taken as the spawn point's first child and kept once found; it
                // stays null while the spawn point has no children.
                if (m_InstructionInset == null && m_InstructionSpawnPoint.childCount > 0)
                {
                    m_InstructionInset = m_InstructionSpawnPoint.GetChild(0);
                }

                return m_InstructionInset;
            }
        }

        private void Awake()
        {
            OriginalPosition = transform.position;

            m_ParentUI = GetComponentInParent<FreePlayUI>();
        }

        public void RefreshSubMenu()
        {
            m_ParentUI.RefreshCellSubMenu();
        }
    }
}
