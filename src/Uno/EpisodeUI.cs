/*
 * Drives the episode selection screen: a fixed grid of cells pages through the episodes the player
 * can see, and one cell at a time can be pulled into a close-up. OnShow caches the visible episode
 * list and each cell anchor's starting position, fills the cells, sizes the page indicator and
 * subscribes to input; OnClose unsubscribes and closes the image loader. Each cell shows the
 * episode at its slot plus page times cell count, and RefreshCell sets that cell's overlays and
 * starts its image load. ShowCell tweens anchors between the cached positions and a show target,
 * and the prompts are recomputed from the close-up cell's overlays. Paging blocks input until
 * OnPageComplete restores it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

namespace Uno
{
    public class EpisodeUI : MonoBehaviour
    {
		private const string kPlay = "Play";
		private const string kView = "View";
		private const string kBuy = "Buy";

		[SerializeField] private EpisodeCell[] m_episodeCells;
		[SerializeField] private EpisodeCell m_eventEpisodeCell;
		[SerializeField] private Transform m_showTweenTarget;
		[SerializeField] private float m_showTweenDuration;
		[SerializeField] private TextMeshProUGUI m_totalEconomyLabel;
        [SerializeField] private GameObject m_LeftArrow;
        [SerializeField] private GameObject m_RightArrow;

		[Header("Prompt")]
		[SerializeField] private Transform m_PromptTransform;
		[SerializeField] private Transform m_PromptLowerPosition;
		[SerializeField] private Transform m_PrompUpperPosition;
		[SerializeField] private float m_PromptMoveDuration = 0.2f;
		[SerializeField] private TextMeshProUGUI m_TogglePromptLabel;
		[SerializeField] private TextMeshProUGUI m_PlayPromptLabel;

		[Header("Audio")]
		[SerializeField] private string m_buttonHighlightSound;
		[SerializeField] private string m_buttonPressSound;
		[SerializeField] private string m_buttonFlipSound;
		[SerializeField] private string m_purchaseSuccessfulSound;
		[SerializeField] private string m_purchaseErrorSound;

		/// <summary>
		/// Indexed by m_currentSubPage, so it must hold one entry for each sub page that the
		/// BUTTON_2 toggle can reach (0 and 1).
		/// </summary>
		private string[] kPromptLabels = { "Description", "Box Art" };

		private GamePlayer m_Player;
		private int m_PlayerProfileIndex;

		/// <summary>
		/// Slot index of the cell currently in close-up; -1 means the grid view with no close-up.
		/// </summary>
		private int m_currentShowedCell = -1;
		private bool m_AllowInput = true;
		/// <summary>
		/// Slot within the current page (0 to cell count minus 1) that was last highlighted or
		/// pressed, not an index into the episode list.
		/// </summary>
		private int m_currentIndex;
		private int m_currentPage;
		private int m_numPages;
		private int m_currentSubPage;

		private List<EpisodeDefinition> m_episodeList;

		/// <summary>
		/// World positions of each cell's parent anchor, which is what ShowCell tweens back to when
		/// a cell leaves close-up.
		/// </summary>
		Vector3[] m_OriginalCellPositions;

		public void OnShow(object parameter)
		{
			// The parameter is the player profile index, which selects the player whose ownership
			// states and economy total are shown.
			m_PlayerProfileIndex = Convert.ToInt32(parameter);
			m_Player = PlayerManager.Instance.players[m_PlayerProfileIndex];
			m_totalEconomyLabel.text = m_Player.totalEconomy.ToString();
			// Positions are captured before any close-up tween moves the anchors, so the grid
			// layout can be restored later.
			m_OriginalCellPositions = new Vector3[m_episodeCells.Length];
			for (int i = 0; i < m_episodeCells.Length; ++i)
			{
				// cache the orignal positions of each cell.
				m_OriginalCellPositions[i] = m_episodeCells[i].transform.parent.position;
			}
			// cache the episode list
			CacheEpisodeList();
			// set the image loader
			GetComponent<UICellImageLoader>().Initialize(m_episodeCells.Length);

			// reset the current page position.
			m_currentPage = 0;
			m_currentSubPage = 0;
			// refresh the cells
			RefreshCells();
			// init the toggle prompt
			RefreshTogglePrompt();
			// set the play prompt
			RefreshPlayPrompt();

			//Initialize the page indicator;
			m_numPages = Mathf.CeilToInt(m_episodeList.Count / (float)m_episodeCells.Length);
			//Clamp to 1 if there are no games to show.
			m_numPages = Mathf.Max(m_numPages, 1);
			GetComponent<PageIndicator>().Initialize(m_numPages, 0);

			// Paired with the unsubscribe in OnClose; the handler only acts on the flip button
			// while a cell is in close-up.
			SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
			SignalManager.Instance.EmitSignal("EndTemporaryCameraFilter");
		}

		public void OnClose()
		{
			GetComponent<UICellImageLoader>().OnClose();
            SignalManager.Instance.EmitSignal("ClearRewardPopUps");
			SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
		}

		public void OnCancel(BaseEventData eventData)
		{
			if (!m_AllowInput)
			{
				return;
			}
			// Cancel only leaves a close-up; in the grid view it does nothing.
			if (m_currentShowedCell >= 0)
			{
				ShowCell(-1);
			}
		}

		/// <summary>
		/// The menu framework's buttons: the page arrows (within the pages), and a cell (its index
		/// as the parameter) highlighted or pressed to show it close up.
		/// </summary>
		public void OnUIButtonPressed(string buttonType, object parameter)
		{
			if (!m_AllowInput)
			{
				return;
			}
			// The page checks stop the arrows at the ends, e.g. with 2 pages PageRight is ignored
			// once m_currentPage is 1.
			if (buttonType == UnoUIButtonDefinitions.kEpisode_PageLeft && m_currentPage > 0)
			{
				OnPageLeft();
			}
			else if (buttonType == UnoUIButtonDefinitions.kEpisode_PageRight && m_currentPage < m_numPages - 1)
			{
				OnPageRight();
			}
			else if (buttonType == UnoUIButtonDefinitions.kEpisode_ButtonHighlight)
			{
				m_currentIndex = Convert.ToInt32(parameter);
				RefreshPlayPrompt();
			}
			else if (buttonType == UnoUIButtonDefinitions.kEpisode_ButtonPressed)
			{
				m_currentIndex = Convert.ToInt32(parameter);
				TryShowCell(m_currentIndex);
			}
		}

		private void OnButtonPress(InputEvent inputEvent)
		{
			if (m_AllowInput)
			{
				if (m_currentShowedCell >= 0)
				{
					// Flipping cycles the sub page 0 to 1 and back to 0, since (1 + 1) % 2 is 0.
					if (inputEvent.id == InputEvent.eID.BUTTON_2 && InputControl.cast<Button>(inputEvent.control).state == Button.eState.PRESSED)
					{
						m_currentSubPage++;
						m_currentSubPage = m_currentSubPage % 2;
						m_episodeCells[m_currentShowedCell].GetComponent<Animator>().SetTrigger("Flip");
					}
				}
			}
		}

		private void AllowInput(bool allow)
		{
			m_AllowInput = allow;
			// Mouse selection is turned on only when input is allowed and no cell is in close-up.
			EnableMouseSelection(allow && m_currentShowedCell < 0);
		}

		private void EnableMouseSelection(bool enable)
		{
		}

		private void TryShowCell(int cellIndex)
		{
			if (cellIndex < 0)
			{
				ShowCell(-1);
				return;
			}

			// The slot maps to an absolute episode index; with 8 cells on page 1, slot 3 is
			// episode 11, and it only opens if the list has more than 11 entries.
			if ((cellIndex + (m_currentPage * m_episodeCells.Length)) < m_episodeList.Count)
			{
				ShowCell(cellIndex);
			}
			else
			{
				// An empty slot past the end of the list returns every cell to the grid instead of
				// opening.
				ShowCell(-1);
			}
		}

		private void ShowCell(int cellIndex)
		{
			// The outgoing close-up cell is reset to sub page 0 so it returns to the grid with its
			// instructions hidden.
			if (m_currentShowedCell >= 0)
			{
				RefreshCellSubMenu(m_episodeCells[m_currentShowedCell], 0);
			}

			m_currentShowedCell = cellIndex;
			m_currentSubPage = 0;

			for (int i = 0; i < m_episodeCells.Length; ++i)
			{
				Transform episodeCellAnchor = m_episodeCells[i].transform.parent;
				// Running tweens on the cell and its anchor are killed first so the new move,
				// scale and rotate tweens do not fight older ones.
				m_episodeCells[i].transform.DOKill();
				episodeCellAnchor.DOKill();

				if (i == cellIndex)
				{
					// The chosen anchor moves to the show target's position and scale and spins to
					// a random rotation; with cellIndex -1 no anchor matches and all of them
					// return.
					episodeCellAnchor.DOMove(m_showTweenTarget.position, m_showTweenDuration);
					episodeCellAnchor.DOScale(m_showTweenTarget.localScale, m_showTweenDuration);
					Vector3 r = FreePlayUI.GetRandomCellRotation();
					episodeCellAnchor.DOLocalRotate(r, m_showTweenDuration, RotateMode.FastBeyond360);
				}
				else
				{
					episodeCellAnchor.DOMove(m_OriginalCellPositions[i], m_showTweenDuration);
					episodeCellAnchor.DOScale(Vector3.one, m_showTweenDuration);
					episodeCellAnchor.DOLocalRotate(Vector3.zero, m_showTweenDuration, RotateMode.FastBeyond360);
				}
				Animator animator = m_episodeCells[i].GetComponent<Animator>();
				// Only the close-up cell has IsCloseup set; IsCloseupSlow is cleared on every cell
				// because the sub page has just been reset to 0.
				animator.SetBool("IsCloseup", i == cellIndex);
				animator.SetBool("IsCloseupSlow", false);
			}

			EnableMouseSelection(m_currentShowedCell < 0);

			// The prompt bar rises to the upper position during a close-up and drops back to the
			// lower position in the grid.
			Vector3 targetPromptPosition = m_currentShowedCell >= 0 ? m_PrompUpperPosition.position : m_PromptLowerPosition.position;
			m_PromptTransform.DOKill();
			m_PromptTransform.DOMove(targetPromptPosition, m_PromptMoveDuration);
			RefreshPlayPrompt();
			RefreshTogglePrompt();
		}

		private void OnPageLeft()
		{
			// Input stays blocked from here until OnPageComplete, so page arrows and cell presses
			// cannot stack during the page animation.
			AllowInput(false);
			EventSystem.current.SetSelectedGameObject(null);

			if (m_currentIndex % m_episodeCells.Length == 0)
			{
				GameObject nextSelection = m_episodeCells[2].gameObject;
			}
			else if (m_currentIndex % m_episodeCells.Length == 3)
			{
				GameObject nextSelection = m_episodeCells[4].gameObject;
			}
			else
			{
				GameObject nextSelection = m_episodeCells[7].gameObject;
			}

			// The page number and indicator change here; the visual page change is driven by the
			// PageLeft animator trigger.
			m_currentPage--;
			GetComponent<PageIndicator>().SetCurrentPage(m_currentPage);
			GetComponent<Animator>().SetTrigger("PageLeft");
		}

		private void OnPageRight()
		{
			AllowInput(false);
			EventSystem.current.SetSelectedGameObject(null);

			if (m_currentIndex % m_episodeCells.Length == 2)
			{
				GameObject nextSelection = m_episodeCells[0].gameObject;
			}
			else if (m_currentIndex % m_episodeCells.Length == 4)
			{
				GameObject nextSelection = m_episodeCells[3].gameObject;
			}
			else
			{
				GameObject nextSelection = m_episodeCells[5].gameObject;
			}

			// Mirrors OnPageLeft, moving one page forward.
			m_currentPage++;
			GetComponent<PageIndicator>().SetCurrentPage(m_currentPage);
			GetComponent<Animator>().SetTrigger("PageRight");
		}

		private void OnPageComplete(object nextSelection)
		{
			AllowInput(true);
			// The parameter is cast directly to GameObject and becomes the selected UI object once
			// input is allowed again.
			EventSystem.current.SetSelectedGameObject((GameObject)nextSelection);
		}

		public void RefreshCells()
		{
			for (int i = 0; i < m_episodeCells.Length; ++i)
			{
				RefreshCell(i);
			}
		}

		public void RefreshCell(int index)
		{
			// Same absolute index rule as TryShowCell: slot plus page times cell count.
			int curIndex = index + (m_currentPage * m_episodeCells.Length);
			GameObject loadingScreen = m_episodeCells[index].m_ScreenLoadingObject;

			// always reset the selected canvas hierarchy to active
			loadingScreen.SetActive(true);

			//If there are enough games loaded, continue setting the box art and data for the cell.
			if (curIndex >= 0 && curIndex < m_episodeList.Count)
			{
				EpisodeDefinition startingForward = m_episodeList[curIndex];
				OwnableItem.eState itemState = startingForward.GetStateForPlayer(m_Player);
				MerchandiseData startingMerch = startingForward.GetData<MerchandiseData>();
				PreviewData startingPreview = startingForward.GetData<PreviewData>();

				//If completely unlocked, just turn off all the side panels
				if (itemState == OwnableItem.eState.Owned)
				{
					m_episodeCells[index].m_LockedOverlay.gameObject.SetActive(false);
					m_episodeCells[index].m_PurchaseOverlay.gameObject.SetActive(false);
				}
				//If the game is available, show the purchase cost and turn off the other panels
				else if (itemState == OwnableItem.eState.Available && startingMerch != null)
				{
					m_episodeCells[index].m_LockedOverlay.gameObject.SetActive(false);
					m_episodeCells[index].m_PurchaseOverlay.gameObject.SetActive(true);
					m_episodeCells[index].m_PurchaseOverlay.GetComponentInChildren<TextMeshProUGUI>().text = startingMerch.Price.ToString();
				}
				//If the game is previewable, show the lock panel with the preview message and turn off the purchase panel.
				else if (itemState == OwnableItem.eState.Previewable && startingPreview != null)
				{
					m_episodeCells[index].m_PurchaseOverlay.gameObject.SetActive(false);
					m_episodeCells[index].m_LockedOverlay.gameObject.SetActive(true);
					m_episodeCells[index].m_LockedOverlay.GetComponentInChildren<TextMeshProUGUI>().text = startingPreview.PreviewMessage.ToString();
				}
				else
				{
					m_episodeCells[index].m_PurchaseOverlay.gameObject.SetActive(false);
					m_episodeCells[index].m_LockedOverlay.gameObject.SetActive(true);
					m_episodeCells[index].m_LockedOverlay.GetComponentInChildren<TextMeshProUGUI>().text = "";
				}

				// OnCellLoaded is handed the loading object, so the callback knows which cell's
				// loading screen to hide.
				StartCoroutine(GetComponent<UICellImageLoader>().SetRendererWithGameImage(m_episodeCells[index].m_EpisodeImage, startingForward.Image, startingForward.ImageBundle, index, OnCellLoaded, loadingScreen, 0));
				m_episodeCells[index].m_InstructionsLabel.text = startingForward.m_Description;
			}
			//Otherwise, clear the image.
			else
			{
				// Slots beyond the end of the list, such as the last slots of a partly filled
				// final page, get no overlays or description set, only their image cleared.
				GetComponent<UICellImageLoader>().ClearImage(index);
			}
		}
		private void OnCellLoaded(object loadingScreen)
		{
			((GameObject)loadingScreen).SetActive(false);
		}

		public void RefreshCellSubMenu()
		{
			// Applies the stored sub page to the close-up cell and updates the toggle label; with
			// no close-up nothing changes.
			if (m_currentShowedCell >= 0)
			{
				RefreshCellSubMenu(m_episodeCells[m_currentShowedCell], m_currentSubPage);
				RefreshTogglePrompt();
			}
		}

		public void RefreshCellSubMenu(EpisodeCell cell, int subPage)
		{
			// Sub page 0 hides the instruction object and 1 shows it; any other value only logs a
			// warning.
			switch (subPage)
			{
				case 0:
					cell.m_InstructionsObject.SetActive(false);
					break;
				case 1:
					cell.m_InstructionsObject.SetActive(true);
					break;
				default:
					Debug.LogWarning("Unknown sub page for showing episode cell.");
					break;
			}

			Animator animator = cell.GetComponent<Animator>();
			// Any nonzero sub page, including an unknown one, sets the slow close-up state.
			if (subPage == 0)
			{
				animator.SetBool("IsCloseupSlow", false);
			}
			else
			{
				animator.SetBool("IsCloseupSlow", true);
			}
		}

		private void RefreshTogglePrompt()
		{
			if (m_currentShowedCell >= 0)
			{
				// The label text is picked by sub page, so sub page 0 shows the first entry of
				// kPromptLabels and sub page 1 the second.
				m_TogglePromptLabel.text = kPromptLabels[m_currentSubPage];
				m_TogglePromptLabel.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				m_TogglePromptLabel.transform.parent.gameObject.SetActive(false);
			}
		}

		private void RefreshPlayPrompt()
		{
			// Returns before the list is cached, so a highlight arriving before OnShow cannot
			// index a null list.
			if (m_episodeList == null)
			{
				return;
			}

			// A slot outside the grid's range leaves the prompt exactly as it was.
			if (m_currentIndex >= 0 && m_currentIndex < m_episodeCells.Length)
			{
				int curIndex = m_currentIndex + (m_currentPage * m_episodeCells.Length);
				if (curIndex >= 0 && curIndex < m_episodeList.Count)
				{
					// In the grid view any slot that holds an episode offers "View", whatever its
					// ownership state.
					if (m_currentShowedCell < 0)
					{
						m_PlayPromptLabel.transform.parent.gameObject.SetActive(true);
						m_PlayPromptLabel.text = kView;
					}
					else
					{
						// In close-up the prompt follows the overlays RefreshCell left visible:
						// locked hides it, purchase shows "Buy", neither shows "Play". This reads
						// the close-up cell, not the highlighted slot.
						if (m_episodeCells[m_currentShowedCell].m_LockedOverlay != null && m_episodeCells[m_currentShowedCell].m_LockedOverlay.gameObject.activeInHierarchy)
						{
							m_PlayPromptLabel.transform.parent.gameObject.SetActive(false);
						}
						else if (m_episodeCells[m_currentShowedCell].m_PurchaseOverlay != null && m_episodeCells[m_currentShowedCell].m_PurchaseOverlay.gameObject.activeInHierarchy)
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
				else
				{
					// Highlighting an empty slot past the end of the list hides the prompt.
					m_PlayPromptLabel.transform.parent.gameObject.SetActive(false);
				}
			}
		}

		private void CacheEpisodeList()
		{
			// The episodes the player can see, in the item manager's sorted order.
			m_episodeList = OwnableItemManager.Instance.SortedEpisodes.FindAll(e => e.GetStateForPlayer(m_Player) != OwnableItem.eState.Hidden);
		}
	}
}
