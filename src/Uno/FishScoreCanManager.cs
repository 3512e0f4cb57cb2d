/*
 * Turns score signals into cans and score lines. Each kAddScoreCan spawns a can from the blueprint
 * for that score kind, sends it to the next row of the score rack and caches it. kSendCansToPile
 * sends every cached can to its pile with staggered delays, then empties the cache. kAddScoreLine
 * places the score text relative to how many rows are in use. canCounts gives each can its
 * stacking index within its pile and is never reset here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class FishScoreCanManager : MonoBehaviour
    {
        /// <summary>
        /// The values index m_regularCanBlueprints, m_canPiles and canCounts, so those lists must
        /// follow this order. kLast is only the count.
        /// </summary>
        public enum FishScore
        {
            kCarp,
            k100,
            k200,
            k300,
            k400,
            k500,
            kCarpb,
            k100b,
            k200b,
            k300b,
            k400b,
            k500b,
            kLast
        }

        [SerializeField]
        private List<FishScoreCanController> m_regularCanBlueprints = new List<FishScoreCanController>();

        [SerializeField]
        private List<Transform> m_canPiles = new List<Transform>();

        private List<FishScoreCanController> m_canCache = new List<FishScoreCanController>();

        [SerializeField]
        private Transform m_scoreOrigin = null;

        [SerializeField]
        private Transform m_scoreMargin = null;

        [SerializeField]
        private FishScoreController m_scoreText = null;

        /// <summary>
        /// Count of cans made per score kind since Start. It keeps growing across hands, so the
        /// piles stack higher.
        /// </summary>
        private int[] canCounts = new int[(int)FishScore.kLast];

        private float lineHeight = 2.0f;

        private void Start()
        {
            FishSignal.Instance.SubscribeToSignal<FishScore,float,int>(FishSignal.kAddScoreCan, OnAddScoreCan);
            FishSignal.Instance.SubscribeToSignal(FishSignal.kSendCansToPile, OnSendCansToPile);
            FishSignal.Instance.SubscribeToSignal<string, float>(FishSignal.kAddScoreLine, OnAddScoreLine);

            for (int i = 0; i < (int)(FishScore.kLast); ++i)
            {
                canCounts[i] = 0;
            }
        }

        private void OnDestroy()
        {
            FishSignal.Instance.UnsubscribeToSignal<FishScore, float, int>(FishSignal.kAddScoreCan, OnAddScoreCan);
            FishSignal.Instance.UnsubscribeToSignal(FishSignal.kSendCansToPile, OnSendCansToPile);
            FishSignal.Instance.UnsubscribeToSignal<string, float>(FishSignal.kAddScoreLine, OnAddScoreLine);
        }

        private void OnAddScoreCan(FishScore _score, float _delay, int _expectedLines)
        {
            int numShelf = m_canCache.Count;

            // Rows are centred on the margin. With 3 expected lines and lineHeight 2, the first
            // can goes to margin z + 3, the second to z + 1 and the third to z - 1.
            float shelfHeight = _expectedLines * lineHeight;

            Vector3 targetCan = m_scoreMargin.position;
            targetCan.z += shelfHeight*0.5f;
            targetCan.z -= numShelf * lineHeight;

            int idx = (int)_score;

            GameObject newCan = GameObject.Instantiate(m_regularCanBlueprints[idx].gameObject, transform);
            FishScoreCanController newController = newCan.GetComponent<FishScoreCanController>();

            // The stacking index is the count before this increment, so the first can of each kind
            // gets 0.
            newController.BeginCanJourney(canCounts[idx], m_canPiles[idx], m_scoreOrigin.localPosition, targetCan, _delay);

            ++canCounts[idx];

            m_canCache.Add(newController);
        }

        public void OnSendCansToPile()
        {
            float currentDelay = 0;
            for(int i = 0; i < m_canCache.Count; ++i)
            {
                m_canCache[i].HeadToPile(currentDelay);
                // Staggers the departures by 0.1 s: four cans leave at 0, 0.1, 0.2 and 0.3 s.
                currentDelay += 0.1f;
            }
            // Emptied so that the next hand's rows begin again at the top.
            m_canCache.Clear();
        }

        public void OnAddScoreLine(string _text, float _delay)
        {
            float shelfHeight = m_canCache.Count * lineHeight;

            Vector3 targetText = m_scoreMargin.position;
            targetText.z += shelfHeight * 0.5f;
            // The net offset is -Count*lineHeight/2: with 2 cached cans the text goes 2 units
            // below the margin on z.
            targetText.z -= m_canCache.Count * lineHeight;

            // Start and end are the same point, so the line grows in place without sliding.
            m_scoreText.TurnTextOnDelayed(_text, targetText, targetText, _delay, true);
        }

    }
}
