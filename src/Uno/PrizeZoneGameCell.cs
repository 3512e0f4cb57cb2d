/*
 * Holds a screen renderer, a loading object and a price label; it has no behaviour.
 */
using UnityEngine;
using TMPro;

namespace Uno
{
    public class PrizeZoneGameCell : MonoBehaviour {

        public MeshRenderer m_Screen;
        public GameObject m_ScreenLoadingObject;

        public TextMeshProUGUI m_PriceLabel;
        
    }
}
