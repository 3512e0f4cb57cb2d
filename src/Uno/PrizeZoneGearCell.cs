/*
 * Holds an item label, a celebration particle system and a settable ItemReward.
 */
using UnityEngine;

using TMPro;

namespace Uno
{
    public class PrizeZoneGearCell : MonoBehaviour {
        public TextMeshProUGUI m_ItemLabel;

        public ParticleSystem m_CelebrateParticle;

		public ItemReward Gear { get; set; }
    }
}
