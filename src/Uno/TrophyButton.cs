/*
 * Shows one trophy cell in the trophy room. Assigning Trophy fills the name, the locked and new
 * indicators, and the image from TrophyRoomUI's static Player and CellImageLoader, or clears them
 * all for null. ClearNew hides the new indicator after a delay, and assigning another trophy
 * cancels that pending hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnoBackend.Rewards;

namespace Uno
{
    public class TrophyButton : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_NewIndicator;

        [SerializeField]
        private GameObject m_LockedIndicator;

        [SerializeField]
        private TextMeshProUGUI m_TrophyName;

        [SerializeField]
        private Image m_TrophyImage;

        private TrophyDefinition _Trophy;
        private Coroutine m_DelayedClearNew;

        /// <summary>
        /// Slot in the room's image loader. TrophyRoomUI sets it to the button's array index.
        /// </summary>
        public int CellImageLoaderIndex { get; set; }

        public TrophyDefinition Trophy
        {
            get
            {
                return _Trophy;
            }
            set
            {
                // Cancelling first keeps a delayed hide meant for the previous trophy from hiding
                // this trophy's new indicator.
                if (m_DelayedClearNew != null)
                {
                    StopCoroutine(m_DelayedClearNew);
                    m_DelayedClearNew = null;
                }
                if (value == null)
                {
                    m_NewIndicator.SetActive(false);
                    m_LockedIndicator.SetActive(false);
                    m_TrophyName.text = string.Empty;
                    if (TrophyRoomUI.CellImageLoader != null)
                    {
                        TrophyRoomUI.CellImageLoader.ClearImage(CellImageLoaderIndex);
                    }
                }
                else
                {
                    // The locked indicator shows only for the Previewable state.
                    m_LockedIndicator.SetActive(value.GetStateForPlayer(TrophyRoomUI.Player) == OwnableItem.eState.Previewable);
                    m_NewIndicator.SetActive(value.IsNewForPlayer(TrophyRoomUI.Player));
                    m_TrophyName.text = value.DisplayName;
                    if (TrophyRoomUI.CellImageLoader != null)
                    {
                        StartCoroutine(
                            TrophyRoomUI.CellImageLoader.SetImageWithGameImage(m_TrophyImage,
                                value.Image,
                                value.ImageBundle,
                                CellImageLoaderIndex));
                    }
                }
                _Trophy = value;
            }
        }

        /// <summary>
        /// The handle is kept so the Trophy setter can cancel the hide.
        /// </summary>
        public void ClearNew(float i_Delay)
        {
            m_DelayedClearNew = StartCoroutine(DelayedClearNew(i_Delay));
        }

        private IEnumerator DelayedClearNew(float i_Delay)
        {
            yield return new WaitForSeconds(i_Delay);
            m_NewIndicator.SetActive(false);
        }
    }
}
