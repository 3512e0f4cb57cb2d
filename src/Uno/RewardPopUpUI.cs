/*
 * Queues reward names in a static list and shows them a page at a time in a pop-up dialog.
 * ShowPopUp and ShowPopUps append names and open the dialog by name unless it is already open.
 * OnShow then starts a coroutine that fills every cell from the front of the queue, waits, plays
 * the animator's Exit state, and repeats until the queue is empty. A name with the economy prefix
 * shows an amount, and any other name is looked up as an owned item that reads the static Player
 * and CellImageLoader the dialog holds while open. OnClose, which the ClearRewardPopUps signal
 * also reaches, resets that shared state and emits RewardPopUpsComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnoBackend.Rewards;

namespace Uno
{
    public class ItemRewardPopUp : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_DisplayName;

        [SerializeField]
        private GameObject m_NewStar;

        [SerializeField]
        private ItemRewardPopUpCost m_Purchasable;

        [SerializeField]
        private Renderer m_Icon;

        /// <summary>
        /// Slot in the dialog's image loader that this cell's icon is tracked under. It must be
        /// below the count the loader was initialized with.
        /// </summary>
        public int CellImageLoaderIndex { get; set; }

        private OwnableItem _Item;
        public OwnableItem Item
        {
            get
            {
                return _Item;
            }
            set
            {
                // Reads RewardPopUpUI.Player, so the result only has meaning while the dialog has
                // set a player.
                if (value != null)
                {
                    m_DisplayName.text = value.DisplayName;
                    m_NewStar.SetActive(value.IsNewForPlayer(RewardPopUpUI.Player));

                    // Show for Purchasable
                    bool isPurchasable = false;
                    // The price badge shows only for items in the Available state that also carry
                    // merchandise data. Otherwise it is hidden, so a reused cell never keeps an
                    // old price.
                    if (value.GetStateForPlayer(RewardPopUpUI.Player) == OwnableItem.eState.Available)
                    {
                        MerchandiseData merchData = value.GetData<MerchandiseData>();
                        if (merchData != null)
                        {
                            m_Purchasable.Cost = merchData.Price.ToString();
                            isPurchasable = true;
                        }
                    }
                    m_Purchasable.gameObject.SetActive(isPurchasable);

                    // Show Image.
                    if (RewardPopUpUI.CellImageLoader != null)
                    {
                        // Skipped when no dialog is open, because the loader exists only between
                        // OnShow and OnClose.
                        StartCoroutine(
                            RewardPopUpUI.CellImageLoader.SetRendererWithGameImage(m_Icon,
                                value.Image,
                                value.ImageBundle,
                                CellImageLoaderIndex));
                    }
                    _Item = value;
                }
                else
                {
                    m_DisplayName.text = string.Empty;
                    m_NewStar.SetActive(false);
                    m_Purchasable.gameObject.SetActive(false);
                    if (RewardPopUpUI.CellImageLoader != null)
                    {
                        // Empties the loader's slot for this cell. The renderer's current texture
                        // is left in place.
                        RewardPopUpUI.CellImageLoader.ClearImage(CellImageLoaderIndex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Price label for a purchasable item. Cost reads and writes the label's text directly.
    /// </summary>
    public class ItemRewardPopUpCost : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _Cost;

        public string Cost
        {
            set
            {
                _Cost.text = value;
            }
            get
            {
                return _Cost.text;
            }
        }
    }


    public class RewardPopUpCell : MonoBehaviour
    {
        [SerializeField]
        private ItemRewardPopUp m_ItemEarned;
        [SerializeField]
        private EconomyRewardPopUp m_EconomyEarned;

        /// <summary>
        /// A value that starts with DailyRewardClaim.kEconomyPrefix carries an amount after the
        /// prefix; for example, the prefix followed by 50 shows 50. Any other value is treated as
        /// an item id. An unknown id only logs an error and leaves both child objects as they were.
        /// </summary>
        public void SetReward(string i_Value)
        {
            if (i_Value.StartsWith(DailyRewardClaim.kEconomyPrefix))
            {
                string value = i_Value.Substring(DailyRewardClaim.kEconomyPrefix.Length);
                m_EconomyEarned.Amount = value;
                m_EconomyEarned.gameObject.SetActive(true);
                m_ItemEarned.gameObject.SetActive(false);
            }
            else
            {
                OwnableItem item = OwnableItemManager.Instance.GetItem<OwnableItem>(i_Value);
                if (item != null)
                {
                    // The item child is activated before Item is assigned so the setter's
                    // StartCoroutine runs on an active object.
                    m_ItemEarned.gameObject.SetActive(true);
                    m_ItemEarned.Item = item;
                    m_EconomyEarned.gameObject.SetActive(false);
                }
                else
                {
                    Debug.LogErrorFormat("RewardPopUpCell.SetReward - Cannot find OwnableItem for '{0}'.", i_Value);
                }
            }
        }

    }

    public class RewardPopUpUI : MonoBehaviour
    {
        /// <summary>
        /// Picks which dialog ShowPopUps opens. None maps to an empty name, and ShowPopUps then
        /// drops the queue instead of opening anything.
        /// </summary>
        public enum eDialogType
        {
            Default,
            ResultScreen,
            None
        }
        private const string kDialogName = "RewardPopUpUI";
        private const string kResultsDialogName = "ResultRewardUI";
        /// <summary>
        /// Scale applied to the dialog on its next OnShow. OnClose resets it to 1, so a caller
        /// wanting another scale must set it before each show.
        /// </summary>
        private static float _Scale = 1f;
        public static eDialogType DialogType { get; set; }

        public static float Scale
        {
            set
            {
                _Scale = value;
            }
            get
            {
                return _Scale;
            }
        }

        public static string DialogName
        {
            get
            {
                switch (DialogType)
                {
                    case eDialogType.Default: return kDialogName;
                    case eDialogType.ResultScreen: return kResultsDialogName;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Read by the cells while the dialog is open. It is set when pop-ups are shown and cleared
        /// on close.
        /// </summary>
        public static GamePlayer Player { get; private set; }
        /// <summary>
        /// Set in OnShow and cleared in OnClose, so a non-null value also marks the dialog as open.
        /// </summary>
        public static UICellImageLoader CellImageLoader { get; private set; }

        /// <summary>
        /// Seconds each page of cells stays up before the Exit animation starts.
        /// </summary>
        [SerializeField]
        private float m_PopUpDuration;

        [SerializeField]
        private RewardPopUpCell[] m_RewardPopUpCells;

        private Animator m_Animator;


        /// <summary>
        /// Pending reward names shared by all instances. The front entry is shown first and is
        /// removed as it is placed in a cell.
        /// </summary>
        private static List<string> s_InstantPopUps = new List<string>();


        public static void ShowPopUp(GamePlayer i_Player, string i_PopUpName)
        {
            s_InstantPopUps.Add(i_PopUpName);
            ShowPopUps(i_Player, null);
        }

        public static void ShowPopUps(GamePlayer i_Player, List<string> i_PopUpNames)
        {
            if (i_PopUpNames != null)
            {
                foreach (string popUpName in i_PopUpNames) { s_InstantPopUps.Add(popUpName); };
            }
            // With no dialog to open, every queued name is discarded, including names added by
            // earlier calls.
            if (DialogName == string.Empty)
            {
                s_InstantPopUps = new List<string>();
            }
            else
            {
                // The player is replaced even while a dialog is already open, so cells filled
                // later read the newest player.
                Player = i_Player;
                // An open dialog (it holds the image loader until it closes) pages the new ones too.
                if (CellImageLoader == null)
                {
                    ControllerShim.UIManager.Show(DialogName);
                }
            }
        }

        /// <summary>
        /// Order matters here. The loader must exist and be sized to the cell count, and the
        /// animator must be fetched, before the paging coroutine fills cells and triggers Exit.
        /// </summary>
        public void OnShow(object parameter = null)
        {
            transform.localScale = Vector3.one * Scale;
            CellImageLoader = GetComponent<UICellImageLoader>();
            CellImageLoader.Initialize(m_RewardPopUpCells.Length);
            m_Animator = GetComponent<Animator>();

            SignalManager.Instance.SubscribeToSignal("ClearRewardPopUps", OnClearRewardPopUps);
            StartCoroutine(ShowAllPopUps());
        }
        private void OnClearRewardPopUps()
        {
            // Stops the paging coroutine first so it cannot show another page, or close a second
            // time, while the clear animation plays.
            StopAllCoroutines();
            StartCoroutine(ClearPopUps());
        }

        /// <summary>
        /// Each pass shows one page, then waits until the animator has entered Exit and left it
        /// again, so the next page starts only after the exit animation ends. For example, 5 queued
        /// names with 3 cells give a page of 3, then a page of 2 with the third cell hidden, then a
        /// closing pass.
        /// </summary>
        private System.Collections.IEnumerator ShowAllPopUps()
        {
            while (ShowNextNotifications())
            {
                yield return new WaitForSeconds(m_PopUpDuration);
                m_Animator.SetTrigger("Exit");
                // Wait for to be in Exit
                while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Exit"))
                {
                    yield return null;
                }
                // Wait for Animation to finish
                while (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Exit"))
                {
                    yield return null;
                };
            }
        }

        private System.Collections.IEnumerator ClearPopUps()
        {
            m_Animator.SetTrigger("Exit");
            // Wait for to be in Exit
            while (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Exit"))
            {
                yield return null;
            }
            // Wait for Animation to finish
            while (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Exit"))
            {
                yield return null;
            };
            // The queue is emptied before OnClose so a later ShowPopUps does not replay names that
            // were cleared.
            s_InstantPopUps.Clear();
            this.OnClose();
        }

        /// <summary>
        /// Resets the static scale, loader and player for the next show.
        /// </summary>
        public void OnClose()
        {
            Scale = 1;
            CellImageLoader.OnClose();
            CellImageLoader = null;
            Player = null;
            SignalManager.Instance.UnsubscribeToSignal("ClearRewardPopUps", OnClearRewardPopUps);

            SignalManager.Instance.EmitSignal("RewardPopUpsComplete");
        }

        /// <summary>
        /// Returns false and closes the dialog when nothing is queued. Otherwise it fills the cells
        /// in order and hides any left over.
        /// </summary>
        private bool ShowNextNotifications()
        {

            if (s_InstantPopUps.Count <= 0)
            {
                OnClose();
                return false;
            }

            for (int index = 0; index < m_RewardPopUpCells.Length; index++)
            {
                var popUpUI = m_RewardPopUpCells[index];
                if (s_InstantPopUps.Count > 0)
                {
                    popUpUI.gameObject.SetActive(true);
                    popUpUI.SetReward(s_InstantPopUps[0]);
                    s_InstantPopUps.RemoveAt(0);
                }
                else
                {
                    popUpUI.gameObject.SetActive(false);
                }
            }
            return true;
        }
    }

}
