/*
 * Shows a paged grid of game cards for one player profile and lets the player open a card close
 * up, flip through its sub-pages, buy it or launch it. OnShow builds the list of visible games,
 * preloads one instruction inset per game, fills the cells for page 0 and subscribes to input;
 * OnClose releases the image loader and unsubscribes. RefreshCell, TryShowCell, ShowCell,
 * RefreshPlayPrompt and the submit handler all find a cell's game as cell index plus page times
 * cell count. ShowCell sets the Play/View/Buy prompt text, and the submit handler later reads that
 * text to decide whether to buy or play. Page changes turn input off, and OnPageComplete turns it
 * back on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;
using HutongGames.PlayMaker;

namespace Uno
{
    /// <summary>
    /// @class FreePlayUI
    /// </summary>
	[RequireComponent(typeof(PageIndicator))]
    public class FreePlayUI : MonoBehaviour
    {
        private const int kLEFT_ARROW = -2;
        private const int kRIGHT_ARROW = -3;
        /// <summary>
        /// The prompt label's text doubles as state: the submit handler compares it against these
        /// strings, so the text set in RefreshPlayPrompt and the comparisons must stay in step.
        /// </summary>
        private const string kPlay = "Play";
        private const string kView = "View";
        private const string kBuy = "Buy";
        /// <summary>
        /// Indexed by m_ShowingGameSubPage, and each entry names what the next flip shows: sub-page
        /// 0 (the front) shows "Instructions", and sub-page 4 (online leaderboard) shows "Box Art"
        /// because the next flip wraps back to the front.
        /// </summary>
        private string[] kPromptLabels = { "Instructions", "Controls", "Leaderboard", "Online", "Box Art" };

        [Header("Free Play UI")]
        [SerializeField]
        private FreePlayCell[] m_FreePlayCells;
        [SerializeField]
        private FreePlayCell m_FreePlayEventCell;
        /// <summary>
        /// Cards are tweened to this transform's world position and local scale when opened close
        /// up.
        /// </summary>
        [SerializeField]
        private Transform m_ShowTweenTarget;
        [SerializeField]
        private float m_ShowTweenDuration = 0.4f;
        [SerializeField]
        private GameObject m_LeftArrow;
        [SerializeField]
        private GameObject m_RightArrow;

        [SerializeField]
        private Animator m_TreasureChestAnimator;

        [Header("Prompt")]
        [SerializeField]
        private Transform m_PromptTransform;
        [SerializeField]
        private Transform m_PromptLowerPosition;
        [SerializeField]
        private Transform m_PrompUpperPosition;
        [SerializeField]
        private float m_PromptMoveDuration = 0.2f;
        [SerializeField]
        private GameObject m_TogglePrompt;

        [SerializeField]
        TextMeshProUGUI m_GameTitleLabel;
        [SerializeField]
        TextMeshProUGUI m_PlayPromptLabel;
        [SerializeField]
        TextMeshProUGUI m_TogglePromptLabel;
        [SerializeField]
        TextMeshProUGUI m_EconomyLabel;

        [SerializeField]
        [Header("Audio")]
        string m_buttonSelectSound;
        [SerializeField]
        string m_buttonPressSound;
        [SerializeField]
        string m_buttonFlipSound;
        [SerializeField]
        string m_buttonPurchasedSound;
        [SerializeField]
        string m_buttonFailedSound;

        private GamePlayer m_Player;
        private int m_PlayerProfileIndex;

        /// <summary>
        /// Games the player can see, in SortPriority order; this is the list that cell and page
        /// indices are mapped into.
        /// </summary>
        private List<GameDefinition> m_GameList = new List<GameDefinition>();
        /// <summary>
        /// Built in the same order as m_GameList, so a game index also selects its instruction
        /// inset. Each inset sits inactive until RefreshCell moves it into a cell.
        /// </summary>
        private List<GameObject> m_CachedGameInstructions = new List<GameObject>();

        private GameDefinition m_EventGameDefinition;

        private int m_CurrentPage;

        private GameObject m_EventBanner;
        /// <summary>
        /// The card currently open close up, or null while the grid is showing.
        /// </summary>
        private FreePlayCell m_ShowingCell;
        /// <summary>
        /// Ranges from 0 to 4 and is reset to 0 whenever a different card, or none, is shown.
        /// </summary>
        private int m_ShowingGameSubPage;

        /// <summary>
        /// Set to false during page animations; every input entry point returns early while it is
        /// false.
        /// </summary>
        private bool m_AllowInput = true;

        /// <summary>
        /// Shows the grid of games for the profile at the index given (0 for a null parameter),
        /// from the first page.
        /// </summary>
        public void OnShow(object parameter)
        {
            // This index also selects the entry in PlayerManager's players list, so it must be a
            // valid profile index.
            m_PlayerProfileIndex = Convert.ToInt32(parameter);
            m_Player = PlayerManager.Instance.players[m_PlayerProfileIndex];
            // The event game is read once per show; the event cell is only used while this is
            // non-null.
            m_EventGameDefinition = GameEventUI.EventData != null ? GameEventUI.EventData.Game : null;
            // Must run before the page indicator is set up, because the page count is derived from
            // m_GameList.Count.
            CacheGameList();
            GetComponent<UICellImageLoader>().Initialize(m_FreePlayCells.Length);
            m_CurrentPage = 0;
            // Float division rounds the page count up: 14 games over 6 cells gives 2.33, so 3
            // pages. Integer division would give 2 and lose the last partial page.
            GetComponent<PageIndicator>().Initialize(Mathf.CeilToInt(m_GameList.Count / (float)m_FreePlayCells.Length), 0);
            Refresh();
            // Starts in grid view: no card close up, prompt bar at its lower position, and no cell
            // animator in close-up.
            ShowCell(null);
            // Matched by the unsubscribe in OnClose, so each OnShow must be followed by an
            // OnClose.
            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
        }

        /// <summary>
        /// The menu framework's buttons: a page arrow pages while it shows, a cell (its index as the
        /// parameter) is shown close up, and submit on a shown card plays it (the parameter is the
        /// player count, 1 when none) or buys it.
        /// </summary>
        public void OnUIButtonPressed(string buttonType, object parameter)
        {
            if (!m_AllowInput)
            {
                return;
            }
            // An arrow press only counts while that arrow's object is active, so a hidden arrow
            // can't move past the first or last page.
            if (buttonType == UnoUIButtonDefinitions.kFreePlay_PageLeft && m_LeftArrow.activeSelf)
            {
                OnPageLeft();
            }
            else if (buttonType == UnoUIButtonDefinitions.kFreePlay_PageRight && m_RightArrow.activeSelf)
            {
                OnPageRight();
            }
            else if (buttonType == UnoUIButtonDefinitions.kFreePlay_ButtonSelect)
            {
                TryShowCell(Convert.ToInt32(parameter));
            }
            else if (buttonType == UnoUIButtonDefinitions.kFreePlay_Submit && m_ShowingCell != null && m_PlayPromptLabel.transform.parent.gameObject.activeSelf)
            {
                // Array.IndexOf gives -1 for the event cell, which selects the event game instead
                // of a grid game.
                int cellIndex = Array.IndexOf(m_FreePlayCells, m_ShowingCell);
                GameDefinition game = cellIndex < 0 ? m_EventGameDefinition : m_GameList[cellIndex + (m_CurrentPage * m_FreePlayCells.Length)];
                // RefreshPlayPrompt sets "Buy" only when the card's purchase overlay is active.
                if (m_PlayPromptLabel.text == kBuy)
                {
                    // The sound plays on failure too, but the profile, cell and labels are updated
                    // only after a successful purchase.
                    bool bought = game.GetData<MerchandiseData>().PurchaseForPlayer(m_Player);
                    AudioManager.Instance.PlaySound(bought ? m_buttonPurchasedSound : m_buttonFailedSound);
                    if (bought)
                    {
                        PlayerManager.Instance.Save();
                        RefreshCell(cellIndex);
                        RefreshEconomyLabel();
                        // Called after RefreshCell because the prompt is chosen from the overlays'
                        // active state, which RefreshCell has just updated; the prompt then
                        // changes from Buy to Play once the game is owned.
                        RefreshPlayPrompt(cellIndex);
                    }
                }
                else if (m_PlayPromptLabel.text == kPlay)
                {
                    AudioManager.Instance.PlaySound(m_buttonPressSound);
                    // The game name and player count are written into the GameDirector FSM's
                    // variables before the FreePlay event is sent, so the FSM reads the new values
                    // when it handles the event.
                    PlayMakerFSM director = ActionHelpers.GetGameObjectFsm(GameDirector.Instance.gameObject, "GameDirector");
                    director.FsmVariables.GetFsmString("GameName").Value = game.CodeName;
                    director.FsmVariables.GetFsmInt("PlayerCount").Value = parameter != null ? Convert.ToInt32(parameter) : 1;
                    director.SendEvent("FreePlay");
                }
            }
        }

        ///
        /// Called before the scene is going to close.
        /// 
        public void OnClose()
        {
            GetComponent<UICellImageLoader>().OnClose();
            SignalManager.Instance.EmitSignal("ClearRewardPopUps");
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
        }

        /// <summary>
        /// From a close-up, cancel returns to the grid; in grid view it does nothing.
        /// </summary>
        public void OnCancel(BaseEventData eventData)
        {
            if (!m_AllowInput)
            {
                return;
            }
            if (m_ShowingCell != null)
            {
                ShowCell(null);
                RefreshTogglePrompt();
            }
        }

        /// <summary>
        /// Only a BUTTON_2 press while a card is open does anything. It advances the sub-page and
        /// triggers the flip animation, but leaves the card's content alone; RefreshCellSubMenu()
        /// is what applies m_ShowingGameSubPage to the card.
        /// </summary>
        private void OnButtonPress(InputEvent inputEvent)
        {
            if (!m_AllowInput)
            {
                return;
            }
            if (m_ShowingCell != null && inputEvent.id == InputEvent.eID.BUTTON_2 && InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
            {
                m_ShowingGameSubPage++;
                // Wraps 4 back to 0, which matches the five labels in kPromptLabels and the
                // sub-pages 0 to 4 that RefreshCellSubMenu handles.
                m_ShowingGameSubPage %= 5;
                m_ShowingCell.GetComponent<Animator>().SetTrigger("Flip");
            }
        }

        /// <summary>
        /// Opens the event card close up when an event game exists; otherwise it returns to the
        /// grid.
        /// </summary>
        private void TryShowEventCell()
        {
            if (m_EventGameDefinition != null)
            {
                ShowCell(m_FreePlayEventCell);

            }
            else
            {
                ShowCell(null);
            }
        }

        /// 
        /// Called to potentially show the given cell.
        /// 
        private void TryShowCell(int cellIndex)
        {
            // Out-of-range cell indices are ignored and leave the current view as it is.
            if (cellIndex < 0 || cellIndex >= m_FreePlayCells.Length)
            {
                return;
            }

            int gameIndex = cellIndex + (m_CurrentPage * m_FreePlayCells.Length);

            // On a last page that isn't full, the trailing cells have no game: with 14 games and 6
            // cells, cell 3 on page 2 maps to game 15, which is not below 14, so the view returns
            // to the grid.
            if (gameIndex >= 0 && gameIndex < m_GameList.Count)
            {
                FreePlayCell cell = m_FreePlayCells[cellIndex];
                ShowCell(cell);
            }
            else
            {
                ShowCell(null);
            }

        }

        /// 
        /// Shows the cell in the main view.
        /// 
        private void ShowCell(FreePlayCell i_FreePlayCell)
        {
            // The tweens move the card's parent, while the card's own Animator handles close-up
            // poses. DOKill stops tweens still running, so a quick reselect can't leave two tweens
            // fighting over the same transform.
            if (m_ShowingCell != null)
            {
                Transform cell = m_ShowingCell.transform.parent;
                cell.DOKill();
                cell.DOMove(m_ShowingCell.OriginalPosition, m_ShowTweenDuration);
                cell.DOScale(Vector3.one, m_ShowTweenDuration);
                cell.DOLocalRotate(Vector3.zero, m_ShowTweenDuration, RotateMode.FastBeyond360);
                // Sets the outgoing card back to sub-page 0 (the front) so it shows the front when
                // it reopens.
                RefreshCellSubMenu(m_ShowingCell, 0);
                int defaultLayer = LayerMask.NameToLayer("UI");
            }

            m_ShowingCell = i_FreePlayCell;
            m_ShowingGameSubPage = 0;
            // -1 when showing nothing or the event card.
            int cellIndex = Array.IndexOf(m_FreePlayCells, m_ShowingCell);

            if (m_ShowingCell != null)
            {
                Transform cell = m_ShowingCell.transform.parent;
                cell.DOKill();
                cell.DOMove(m_ShowTweenTarget.position, m_ShowTweenDuration);
                cell.DOScale(m_ShowTweenTarget.localScale, m_ShowTweenDuration);
                // A full 360-degree turn ends at the starting orientation, so the card visibly
                // spins (FastBeyond360 allows this) but lands upright.
                Vector3 rotation = GetRandomCellRotation();
                cell.DOLocalRotate(rotation, m_ShowTweenDuration, RotateMode.FastBeyond360);

                // The event cell is not in the grid, so its cell index is -1.
                int gameIndex = cellIndex + (m_CurrentPage * m_FreePlayCells.Length);
                // Stays empty when no game matches, which skips the leaderboard request.
                string codeName = "";
                if (cellIndex < 0 && m_EventGameDefinition != null)
                {
                    codeName = m_EventGameDefinition.CodeName;
                }
                else if (gameIndex >= 0 && gameIndex < m_GameList.Count)
                {
                    codeName = m_GameList[gameIndex].CodeName;
                }

                if (!string.IsNullOrEmpty(codeName))
                {
                    m_ShowingCell.m_Leaderboard.GatherScores(codeName);
                }
            }

            // The prompt bar rises while a card is open and drops back in grid view.
            Vector3 promptPos = (m_ShowingCell == null) ? m_PromptLowerPosition.position : m_PrompUpperPosition.position;
            m_PromptTransform.DOKill();
            m_PromptTransform.DOMove(promptPos, m_PromptMoveDuration);

            EnableMouseSelection(m_ShowingCell == null);
            RefreshTogglePrompt();
            // With a cell index of -1 this leaves the prompt unchanged.
            RefreshPlayPrompt(cellIndex);

            for (int cellIdx = 0; cellIdx < m_FreePlayCells.Length; cellIdx++)
            {
                Animator animator = m_FreePlayCells[cellIdx].GetComponent<Animator>();
                // Only the card being shown gets IsCloseup; IsCloseupSlow is cleared on every cell
                // because each starts at sub-page 0.
                animator.SetBool("IsCloseup", m_ShowingCell == m_FreePlayCells[cellIdx]);
                animator.SetBool("IsCloseupSlow", false);
            }

            // The event cell isn't in the grid array, so it needs its own update.
            Animator eventCellAnimator = m_FreePlayEventCell.GetComponent<Animator>();
            eventCellAnimator.SetBool("IsCloseup", m_ShowingCell == m_FreePlayEventCell);
            eventCellAnimator.SetBool("IsCloseupSlow", false);
 
            if (m_ShowingCell != null)
            {
                int overlayLayer = LayerMask.NameToLayer("WorldOverlay");
            }
        }


        /// 
        /// Called when going to the previous page.
        /// 
        private void OnPageLeft()
        {
            // Input stays off until OnPageComplete. The selection is cleared so no stale cell
            // stays highlighted while the page animates.
            AllowInput(false);
            EventSystem.current.SetSelectedGameObject(null);

            // No bounds check is done here; paging only happens through the arrows, which are
            // gated on being active.
            m_CurrentPage--;
            RefreshPagination();
            GetComponent<Animator>().SetTrigger("PageLeft");

            GameObject lastCellObject = m_FreePlayCells[m_FreePlayCells.Length - 1].gameObject;
        }

        /// 
        /// Called when going to the next page.
        /// 
        private void OnPageRight()
        {
            AllowInput(false);
            EventSystem.current.SetSelectedGameObject(null);

            m_CurrentPage++;
            RefreshPagination();
            GetComponent<Animator>().SetTrigger("PageRight");

            GameObject firstCellObject = m_FreePlayCells[0].gameObject;
        }

        /// <summary>
        /// A data value that isn't a GameObject becomes null through the "as" cast, which leaves
        /// nothing selected.
        /// </summary>
        private void OnPageComplete(object data)
        {
            AllowInput(true);

            EventSystem.current.SetSelectedGameObject(data as GameObject);
        }

        private void AllowInput(bool allow)
        {
            m_AllowInput = allow;
            // Mouse selection is on only when input is allowed and the grid is showing.
            EnableMouseSelection(allow && m_ShowingCell == null);
        }

        private void EnableMouseSelection(bool enable)
        {
            for (int cellIdx = 0; cellIdx < m_FreePlayCells.Length; cellIdx++)
            {
            }
        }

        /// 
        /// Refreshes the current view.
        /// 
        private void Refresh()
        {
            // Cells are refreshed before the economy label; all three steps read m_CurrentPage and
            // m_Player, so these must be set first.
            RefreshCells();
            RefreshPagination();
            RefreshEconomyLabel();
        }

        /// 
        /// Refreshes the cell at the given cell index.
        /// 
        public void RefreshCell(int cellIndex)
        {
            // Example: cell 2 on page 1 with 6 cells gives game index 8.
            int gameIndex = cellIndex + (m_CurrentPage * m_FreePlayCells.Length);

            // The loading object is shown first. The loader's callback receives the same object
            // and hides it once the image is in place, so it stays visible for cells with no game.
            m_FreePlayCells[cellIndex].m_ScreenLoadingObject.SetActive(true);

            if (gameIndex >= 0 && gameIndex < m_GameList.Count)
            {
                GameDefinition gameDefinition = m_GameList[gameIndex];

                // Game Image
                StartCoroutine(GetComponent<UICellImageLoader>().SetRendererWithGameImage(
                    m_FreePlayCells[cellIndex].m_GameImage,
                    m_GameList[gameIndex].Image,
                    m_GameList[gameIndex].ImageBundle,
                    cellIndex,
                    ((data) =>
                    {
                        GameObject loadingScreen = (GameObject)data;
                        loadingScreen.SetActive(false);
                    }),
                    m_FreePlayCells[cellIndex].m_ScreenLoadingObject,
                    0 ));


                // Game Instructions
                for (int childIndex = 0; childIndex < m_FreePlayCells[cellIndex].m_InstructionSpawnPoint.childCount; childIndex++)
                {
                    // Insets left over from the cell's previous game are hidden and moved back
                    // under this object so they can be placed again later.
                    Transform child = m_FreePlayCells[cellIndex].m_InstructionSpawnPoint.GetChild(childIndex);
                    child.gameObject.SetActive(false);
                    child.SetParent(transform);
                }

                // The insets were cached in m_GameList order, so the game index also selects the
                // inset.
                if (gameIndex < m_CachedGameInstructions.Count)
                {
                    //add new instructions inset as child to this entity.
                    GameObject instructions = m_CachedGameInstructions[gameIndex];
                    instructions.transform.SetParent(m_FreePlayCells[cellIndex].m_InstructionSpawnPoint);

                    instructions.SetActive(true);
                    // The local transform is reset so the inset sits exactly on the spawn point,
                    // whatever parent it had before.
                    instructions.transform.localScale = Vector3.one;
                    instructions.transform.localPosition = Vector3.zero;
                    instructions.transform.localRotation = Quaternion.identity;


                }

                // Overlay
                OwnableItem.eState state = gameDefinition.GetStateForPlayer(m_Player);
                // Owned shows no overlay. Previewable shows the locked overlay with the preview
                // message, or "???" when there is none. Available shows the purchase overlay with
                // the price. RefreshPlayPrompt later reads these overlays.
                if (state == OwnableItem.eState.Owned)
                {
                    m_FreePlayCells[cellIndex].m_PurchaseOverlay.gameObject.SetActive(false);
                    m_FreePlayCells[cellIndex].m_LockedOverlay.gameObject.SetActive(false);
                }
                else if (state == OwnableItem.eState.Previewable)
                {
                    m_FreePlayCells[cellIndex].m_LockedOverlay.gameObject.SetActive(true);
                    m_FreePlayCells[cellIndex].m_PurchaseOverlay.gameObject.SetActive(false);
                    PreviewData previewData = gameDefinition.GetData<PreviewData>();
                    if (previewData != null)
                    {
                        m_FreePlayCells[cellIndex].m_LockedOverlay.GetComponentInChildren<TextMeshProUGUI>().text = previewData.PreviewMessage;
                    }
                    else
                    {
                        m_FreePlayCells[cellIndex].m_LockedOverlay.GetComponentInChildren<TextMeshProUGUI>().text = "???";
                    }
                }
                else if (state == OwnableItem.eState.Available)
                {
                    m_FreePlayCells[cellIndex].m_LockedOverlay.gameObject.SetActive(false);
                    m_FreePlayCells[cellIndex].m_PurchaseOverlay.gameObject.SetActive(true);
                    MerchandiseData merchDataToClone = gameDefinition.GetData<MerchandiseData>();
                                    if(merchDataToClone != null) 
                                        m_FreePlayCells[cellIndex].m_PurchaseOverlay.GetComponentInChildren<TextMeshProUGUI>().text = merchDataToClone.Price.ToString();
                                    else 
                                        m_FreePlayCells[cellIndex].m_PurchaseOverlay.GetComponentInChildren<TextMeshProUGUI>().text = "???";

                }
                
            }
        }

        /// 
        /// Refreshes all the cells.
        /// 
        private void RefreshCells()
        {
            // Each cell is refreshed against the current page.
            for (int cellIdx = 0; cellIdx < m_FreePlayCells.Length; cellIdx++)
            {
                RefreshCell(cellIdx);
            }
        }

        /// <summary>
        /// Applies the current sub-page to the open card and updates the toggle label to match.
        /// </summary>
        public void RefreshCellSubMenu()
        {
            RefreshCellSubMenu(m_ShowingCell, m_ShowingGameSubPage);

            RefreshTogglePrompt();
        }

        /// <summary>
        /// Sub-page 0 is the front (banner shown, inset and leaderboard hidden). Sub-page 1 shows
        /// the instructions facing front, 2 shows them turned 180 degrees about Y, 3 shows the
        /// offline leaderboard and 4 the online one. Any other value only logs a warning before the
        /// animator update.
        /// </summary>
        public void RefreshCellSubMenu(FreePlayCell cell, int subPage)
        {
            if (cell.m_EventBannerLocator != null)
            {
                cell.m_EventBannerLocator.gameObject.SetActive(subPage == 0);
            }

            Transform instructionInset = cell.InstructionInset;

            // instructions
            if (subPage == 0)
            {
                cell.m_InstructionSpawnPoint.gameObject.SetActive(false);

                cell.m_Leaderboard.gameObject.SetActive(false);
            }
            else if (subPage == 1)
            {      
                // Front instructions
                if (instructionInset != null)
                {
                    instructionInset.localEulerAngles = Vector3.zero;
                }

                cell.m_InstructionSpawnPoint.gameObject.SetActive(true);

                cell.m_Leaderboard.gameObject.SetActive(false);
                
            }
            else if (subPage == 2)
            {
                
                // Back instructions
                if (instructionInset != null)
                {
                    instructionInset.localEulerAngles = new Vector3(0,180,0);
                }

                cell.m_InstructionSpawnPoint.gameObject.SetActive(true);

                cell.m_Leaderboard.gameObject.SetActive(false);
            }
            else if (subPage == 3)
            {
                // Leaderboard
                cell.m_InstructionSpawnPoint.gameObject.SetActive(false);

                GameLeaderboard leaderboard = cell.m_Leaderboard;
                leaderboard.gameObject.SetActive(true);
                leaderboard.GoToOffline();
 
            }
            else if (subPage == 4)
            {
                cell.m_InstructionSpawnPoint.gameObject.SetActive(false);

                // Leaderboard Online
                GameLeaderboard leaderboard = cell.m_Leaderboard;
                leaderboard.gameObject.SetActive(true);
                leaderboard.GoToOnline();
            }
            else
            {
                Debug.LogWarning("Unknown sub page for showing game cell.");
            }

            Animator animator = cell.GetComponent<Animator>();

            // Every sub-page except the front uses the slow close-up pose.
            if (subPage == 0)
            {
                animator.SetBool("IsCloseupSlow", false);
            }
            else
            {
                animator.SetBool("IsCloseupSlow", true);
            }
        }

        /// 
        /// Refreshes the number of pagination dots.
        /// 
        private void RefreshPagination()
        {
            // Only the current page is passed on; the page count was set in OnShow.
            GetComponent<PageIndicator>().SetCurrentPage(m_CurrentPage);

            GameObject currentSelectedGameObj = EventSystem.current.currentSelectedGameObject;

            // If the selected arrow has just become inactive, selection moves to the first cell so
            // controller navigation isn't left on a hidden object.
            if ((currentSelectedGameObj == m_LeftArrow && !m_LeftArrow.activeSelf) ||
                (currentSelectedGameObj == m_RightArrow && !m_RightArrow.activeSelf))
            {
                EventSystem.current.SetSelectedGameObject(m_FreePlayCells[0].gameObject);
            }
        }

        /// 
        /// Refreshes the total economy label.
        /// 
        private void RefreshEconomyLabel()
        {
            m_EconomyLabel.text = m_Player.totalEconomy.ToString();
        }

        /// 
        /// Refreshes the toggle prompt if applicable.
        /// 
        private void RefreshTogglePrompt()
        {
            // The label is shown only while a card is open and the sub-page is a valid index into
            // kPromptLabels.
            if (m_ShowingCell != null && m_ShowingGameSubPage >= 0 && m_ShowingGameSubPage < kPromptLabels.Length)
            {
                m_TogglePromptLabel.text = kPromptLabels[m_ShowingGameSubPage];
                m_TogglePrompt.SetActive(true);
            }
            else
            {
                m_TogglePrompt.SetActive(false);
            }
        }

        /// 
        /// Shows the Play/View/Buy prompt.
        /// 
        private void RefreshPlayPrompt(int buttonId)
        {
            // buttonId is a cell index; any value outside the grid, including -1 for the event
            // cell, leaves the prompt as it is.
            if (m_GameList == null) { return; }

            if (buttonId >= 0 && buttonId < m_FreePlayCells.Length)
            {
                int gameIndex = buttonId + (m_CurrentPage * m_FreePlayCells.Length);
                // Empty cells on the last page hide the prompt, so submit does nothing for them.
                if (gameIndex < 0 || gameIndex >= m_GameList.Count)
                {
                    m_PlayPromptLabel.transform.parent.gameObject.SetActive(false);
                    return;
                }

                // Grid view always offers "View". In close-up, an active locked overlay hides the
                // prompt, an active purchase overlay gives "Buy", and otherwise the prompt is
                // "Play". The overlay checks use activeInHierarchy, which depends on the overlays
                // set in RefreshCell.
                if (m_ShowingCell == null)
                {
                    m_PlayPromptLabel.transform.parent.gameObject.SetActive(true);

                    m_PlayPromptLabel.text = kView;

                }
                else if (m_FreePlayCells[buttonId].m_LockedOverlay != null && m_FreePlayCells[buttonId].m_LockedOverlay.gameObject.activeInHierarchy)
                {
                    m_PlayPromptLabel.transform.parent.gameObject.SetActive(false);
                }
                else if (m_FreePlayCells[buttonId].m_PurchaseOverlay != null && m_FreePlayCells[buttonId].m_PurchaseOverlay.gameObject.activeInHierarchy)
                {
                    m_PlayPromptLabel.transform.parent.gameObject.SetActive(true);

                    m_PlayPromptLabel.text = kBuy;
                }
                else
                {
                    m_PlayPromptLabel.transform.parent.gameObject.SetActive(true);
                    m_PlayPromptLabel.text = kPlay;
                }
            }
        }

        
        /// 
        /// Caching code.
        /// 
        private void CacheGameList()
        {
            // Cleared first so calling OnShow again doesn't add the same games twice.
            m_GameList.Clear();
            foreach (GameDefinition game in OwnableItemManager.Instance.SortedGames)
            {
                // Event games never appear in the grid; they are reached only through the event
                // cell.
                if (game.IsAnEvent)
                {
                    continue;
                }

                if (game.GetStateForPlayer(m_Player) != OwnableItem.eState.Hidden)
                {
                    m_GameList.Add(game);
                }
            }

            // sort by priority
            m_GameList.Sort((a, b) => a.SortPriority.CompareTo(b.SortPriority));

            CacheGameInstructions();
        }

        /// 
        /// Caches the game instructions.
        /// 
        private void CacheGameInstructions()
        {            
            // Adds one inset per game, in the same order as m_GameList.
            for (int i = 0; i < m_GameList.Count; ++i)
            {
                m_CachedGameInstructions.Add (LoadInstructions (m_GameList[i]));
            }
        }

        private GameObject LoadInstructions(GameDefinition i_GameDefinition)
        {
            // Loads the prefab at the game's DataPath plus "Data/InstructionsInset" from Resources
            // and instantiates it under this object.
            GameObject assetListeningObject = GameObject.Instantiate(
                    Resources.Load<GameObject>(Path.Combine(i_GameDefinition.DataPath, "Data/InstructionsInset")), transform);
            assetListeningObject.SetActive(false);
            return assetListeningObject;

        }

        ///
        /// Returns a random full rotation for the game cell.
        ///
        public static Vector3 GetRandomCellRotation()
        {
            // Randomly picks a direction of +1 or -1, then a full turn about either x or z. For
            // example, -1 with axis 1 gives (0, 0, -360): one backward spin about z.
            Vector3 rotation = Vector3.zero;

            int direction = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;

            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    rotation.x = 360 * direction;
                    break;
                case 1:
                    rotation.z = 360 * direction;
                    break;
                default:
                    rotation.x = 360 * direction;
                    direction = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
                    rotation.z = 360 * direction;
                    break;
            }

            return rotation;
        }
    }
}
