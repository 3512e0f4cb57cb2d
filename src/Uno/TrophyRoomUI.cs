/*
 * Drives the trophy room screen, showing a player's visible trophies a page at a time on a fixed
 * set of buttons. When a button is selected, it spawns that trophy's model and shows its text.
 * OnShow picks the player from its parameter and sets the static Player and optional
 * CellImageLoader that the buttons read. It then loads the trophies, counts the pages and fills
 * the buttons. A page press starts an animation and blocks input until OnPageComplete, and OnClose
 * clears the static state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnoBackend.Rewards;


namespace Uno
{
    /// <summary>
    /// The GUI for the Trophy Room
    /// </summary>
    [RequireComponent(typeof(PageIndicator))]
    public class TrophyRoomUI : MonoBehaviour
    {
        private Animator m_Animator;
        /// <summary>
        /// False from a page turn until OnPageComplete; presses in between are dropped.
        /// </summary>
        private bool m_AllowInput;

        [Header("Trophy Room UI")]
        [SerializeField]
        private TrophyButton[] m_TrophyButtons;

        [SerializeField]
        private TextMeshProUGUI m_TrophyDescriptionText;

        [SerializeField]
        private Transform m_TrophySpawnLocation;

        [SerializeField]
        private GameObject m_LockedTrophyPrefab;

        [SerializeField]
        private string m_NoTrophyMessage;

        [Header("Audio")]
        [SerializeField]
        private string m_SelectedOwnedTrophySound;

        [SerializeField]
        private string m_SelectedPreviewableTrophySound;

        [SerializeField]
        private string m_SelectedEmptyTrophySound;

        // Current Players Trophies
        private int m_PlayerProfileIndex;
        private PageIndicator m_PageIndicator;
        private int m_NumberOfPages;
        private int m_CurrentPage;
        private List<TrophyDefinition> m_SortedTrophies;

        // Display Vars
        private GameObject m_SelectedTrophy;
        /// <summary>
        /// Index of the selected button, or -1 when a null button was selected.
        /// </summary>
        private int m_SelectedCellIndex;

        public static GamePlayer Player { get; private set ; }

        public static UICellImageLoader CellImageLoader { get; private set; }

        public void OnShow(object parameter)
        {
            // The parameter is the player's index in PlayerManager's list.
            this.m_PlayerProfileIndex = Convert.ToInt32(parameter);
            Player = PlayerManager.Instance.players[m_PlayerProfileIndex];
            for (int i = 0; i < m_TrophyButtons.Length; i++)
            {
                // Each button's index doubles as its loader slot, which matches Initialize with
                // the button count below.
                m_TrophyButtons[i].CellImageLoaderIndex = i;
            }

            // CellImageLoader is optional, here and in OnClose.
            CellImageLoader = this.GetComponent<UICellImageLoader>();
            if (CellImageLoader != null)
            {
                CellImageLoader.Initialize(m_TrophyButtons.Length);
            }

            this.m_AllowInput = true;
            this.m_Animator = GetComponent<Animator>();

            // Order matters here. Pages are counted from the loaded list, and the buttons are
            // filled from the page that the paging step resets to 0.
            LoadTrophies();
            InitializePages();
            RefreshTrophies();

            Debug.LogError("TrophyRoomUI.OnShow - Initial Selected Option is not specified.");
            SignalManager.Instance.EmitSignal("EndTemporaryCameraFilter");
        }

        public void OnClose()
        {
            if (CellImageLoader != null)
            {
                CellImageLoader.OnClose();
            }
            CellImageLoader = null;
            // Cleared so buttons set after close see no player or loader.
            Player = null;
        }

        private void LoadTrophies()
        {
            // The trophies the player can see, in the item manager's sorted order.
            this.m_SortedTrophies = OwnableItemManager.Instance.SortedTrophies.FindAll(t => t.GetStateForPlayer(Player) != OwnableItem.eState.Hidden);
            if (m_SortedTrophies.Count <= 0)
            {
                Debug.LogErrorFormat(this.gameObject, "TrophyRoomUI.LoadTrophies '{0}' - Has 0 visible Trophies.", this.name);
            }
        }


        private void InitializePages()
        {
            // Returns before dividing by the button count, which leaves the page indicator
            // uninitialized.
            if (m_TrophyButtons.Length == 0)
            {
                Debug.LogErrorFormat(this.gameObject, "TrophyRoomUI.InitializePages '{0}' - Has 0 Trophy Cells specified.",
                    this.name);
                return;
            }

            // Init Pages.
            m_CurrentPage = 0;
            // A partial last page counts. For example, 10 trophies with 4 buttons give 3 pages.
            m_NumberOfPages = Mathf.CeilToInt(this.m_SortedTrophies.Count / (float)m_TrophyButtons.Length);
            this.m_PageIndicator = GetComponent<PageIndicator>();
            this.m_PageIndicator.Initialize(m_NumberOfPages, m_CurrentPage);
        }


        private void PageRight()
        {
            // At the last page the index stays put but the animation is still triggered, so input
            // waits for OnPageComplete as usual.
            AllowInput(false);
            if (this.m_CurrentPage + 1 < m_NumberOfPages)
            {
                this.m_CurrentPage += 1;

            }
            m_Animator.SetTrigger("PageRight");
        }

        private void PageLeft()
        {
            AllowInput(false);
            if (this.m_CurrentPage > 0)
            {
                this.m_CurrentPage -= 1;
            }
            this.m_Animator.SetTrigger("PageLeft");
        }

        /// <summary>
        /// Completion is from the Page Slide
        /// </summary>
        /// <param name="i_Object"></param>
        private void OnPageComplete(System.Object i_Object)
        {

            // Runs when the slide finishes. It syncs the indicator, focuses the given cell if one
            // is passed, then accepts input again.
            m_PageIndicator.SetCurrentPage(m_CurrentPage);
            GameObject cellThatWasSpawn = i_Object as GameObject;
            if (cellThatWasSpawn)
            {
                EventSystem.current.SetSelectedGameObject(cellThatWasSpawn);
            }
            AllowInput(true);
        }


        private void AllowInput(bool i_AllowInput)
        {
            m_AllowInput = i_AllowInput;
        }

        /// <summary>
        /// The menu framework's buttons: the page arrows, and a trophy button (its index as the
        /// parameter) selected.
        /// </summary>
        public void OnUIButtonPressed(string buttonType, object parameter)
        {
            if (!m_AllowInput)
            {
                return;
            }
            if (buttonType == UnoUIButtonDefinitions.kTrophyRoom_PageLeft)
            {
                PageLeft();
            }
            else if (buttonType == UnoUIButtonDefinitions.kTrophyRoom_PageRight)
            {
                PageRight();
            }
            else if (buttonType == UnoUIButtonDefinitions.kTrophyRoom_ButtonSelected)
            {
                // The parameter is a button's array index.
                SelectTrophyButton(m_TrophyButtons[Convert.ToInt32(parameter)]);
            }
        }


        private void RefreshTrophies()
        {
            // A page starts at the page number times the button count. For example, page 1 with 4
            // buttons and 6 trophies shows trophies 4 and 5 and clears the last two buttons.
            int index = this.m_CurrentPage * this.m_TrophyButtons.Length;
            foreach (TrophyButton trophyButton in this.m_TrophyButtons)
            {
                trophyButton.Trophy = (index < this.m_SortedTrophies.Count) ? m_SortedTrophies[index] : null;
                index += 1;
            }
        }

        private void SelectTrophyButton(TrophyButton i_TrophyButton)
        {
            // Only one model is shown at a time, so the previous one is destroyed first.
            if (m_SelectedTrophy != null)
            {
                UnityEngine.Object.Destroy(m_SelectedTrophy);
                m_SelectedTrophy = null;
            }

            if (i_TrophyButton == null)
            {
                m_SelectedCellIndex = -1;
                m_TrophyDescriptionText.text = string.Empty;
            }
            else
            {
                m_SelectedCellIndex = i_TrophyButton.CellImageLoaderIndex;
                TrophyDefinition trophyDef = i_TrophyButton.Trophy;
                if (trophyDef != null)
                {
                    // The new flag is cleared in the data right away but on the button only after
                    // the delay, so the indicator stays visible briefly.
                    if (trophyDef.IsNewForPlayer(Player))
                    {
                        // Clear New after a time.
                        i_TrophyButton.ClearNew(OwnableItem.kClearNewOnSelectDelay);
                        trophyDef.SetNewForPlayer(Player, false);
                    }
                    // Previewable shows the locked model and the preview message, falling back to
                    // the preview description. Owned shows the trophy's own model and description.
                    // Any other state shows only a fixed line of text.
                    if (trophyDef.GetStateForPlayer(Player) == OwnableItem.eState.Previewable)
                    {
                        m_SelectedTrophy = UnityEngine.Object.Instantiate<GameObject>(m_LockedTrophyPrefab, m_TrophySpawnLocation, false);
                        PreviewData previewData = trophyDef.GetData<PreviewData>();
                        m_TrophyDescriptionText.text = (previewData != null) ? previewData.PreviewMessage : trophyDef.PreviewDescription;
                    }
                    else
                    {
                        if (trophyDef.GetStateForPlayer(Player) == OwnableItem.eState.Owned)
                        {
                            m_SelectedTrophy = UnityEngine.Object.Instantiate<GameObject>(trophyDef.TrophyPrefab, m_TrophySpawnLocation, false);
                            m_TrophyDescriptionText.text = trophyDef.Description;
                        }
                        else
                        {
                            m_TrophyDescriptionText.text = "Trophy is Available...";
                        }
                    }
                }
                else
                {
                    // Reached when the button holds no trophy, such as a cell past the end of the
                    // list.
                    m_TrophyDescriptionText.text = m_NoTrophyMessage;
                }
            }
        }



        #region Statics

        /// <summary>
        /// Logs an error and returns false for any player.
        /// </summary>
        private static bool HasNewTrophiesForPlayer(GamePlayer i_Player)
        {
            Debug.LogError("TrophyRoomUI.HasNewTrophiesForPlayer - Cannot find OwnableItemManager");
            return false;
        }

        #endregion
    }
}
