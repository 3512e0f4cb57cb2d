/*
 * Lays copies of hooked fish out along a chain of line transforms. Awake samples the line at
 * fifteen evenly spaced points and stores them as LinePosData entries. On kAddFishToHand a fish is
 * cloned into m_fishCopies; on kMoveHook the head of the line moves and the sampled points are
 * updated; each Update eases every live copy toward its sample point and facing. Copies are
 * nulled, not removed, when kCompleteHookedFish names their index, and the list is cleared on
 * kHandIsDone. OnDestroy undoes each Awake subscription with the same payload types.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Uno
{
    public class FishOnLureController : MonoBehaviour
    {
        /// <summary>
        /// Number of sample points along the line, and so the most distinct places a fish copy can
        /// hang.
        /// </summary>
        private const int c_posIdxMax = 15;

        //interact with other stuff
        [SerializeField]
        private List<Transform> m_fishLine = new List<Transform>();

        //my data

        private int m_skipCounter = 0;

        //position specific stuff
        private List<LinePosData> m_posData = new List<LinePosData>();
        /// <summary>
        /// Indexed in the order fish were added to the hand. An entry becomes null once that fish
        /// completes, so later indices keep their meaning.
        /// </summary>
        private List<FishController> m_fishCopies = new List<FishController>();

        /// <summary>
        /// Written on every kMoveHook, so other classes can read the latest hook position without a
        /// reference to this component.
        /// </summary>
        public static Vector3 s_lastLurePosition = Vector3.zero;

        void Awake()
        {
            FishSignal.Instance.SubscribeToSignal<FishController, int>(FishSignal.kAddFishToHand, OnAddFishToHand);
            FishSignal.Instance.SubscribeToSignal<int, float>(FishSignal.kCompleteHookedFish, OnCompleteHookedFish);
            FishSignal.Instance.SubscribeToSignal(FishSignal.kHandIsDone, OnHandIsDone);
            FishSignal.Instance.SubscribeToSignal<Vector3>(FishSignal.kMoveHook, OnMoveHook);
            FishSignal.Instance.SubscribeToSignal(FishSignal.kEnableFishRigBods, OnEnableFishRigBods);
            FishSignal.Instance.SubscribeToSignal(FishSignal.kDisableFishRigBods, OnDisableFishRigBods);

            //figure out this nonsense

            float numSegmentsPerLineSegment = (float)(m_fishLine.Count - 1) / c_posIdxMax;

            float startPos = 0;

            // The last sample sits at 14 steps, which stays below Count-1, so segment_idx_next
            // stays inside m_fishLine.
            for (int posIdx = 0; posIdx < c_posIdxMax; ++posIdx)
            {
                //find my segments
                int segment_idx = ((int)startPos);
                // Example: with 11 line transforms the step is 10/15 ≈ 0.667. posIdx 2 gives
                // startPos 1.333, which is segment 1, next segment 2 and a lerp remainder of
                // 0.333.
                int segment_idx_next = segment_idx + 1;

                //find lerp percentage
                float remainder = startPos - segment_idx;

                //find prev
                Transform prevTransform = null;
                // The first segment has no previous transform, so null is passed for it.
                if (segment_idx > 0)
                {
                    prevTransform = m_fishLine[segment_idx - 1];
                }

                LinePosData newPosData = new LinePosData(prevTransform, m_fishLine[segment_idx].transform, m_fishLine[segment_idx_next].transform, remainder);
                // Samples are added in order, so m_posData[i] is the i-th point counted from the
                // hook.
                m_posData.Add(newPosData);
                startPos += numSegmentsPerLineSegment;
            }
        }

        private void OnDestroy()
        {
            FishSignal.Instance.UnsubscribeToSignal<FishController, int>(FishSignal.kAddFishToHand, OnAddFishToHand);
            FishSignal.Instance.UnsubscribeToSignal<int, float>(FishSignal.kCompleteHookedFish, OnCompleteHookedFish);
            FishSignal.Instance.UnsubscribeToSignal(FishSignal.kHandIsDone, OnHandIsDone);
            FishSignal.Instance.UnsubscribeToSignal<Vector3>(FishSignal.kMoveHook, OnMoveHook);
            FishSignal.Instance.UnsubscribeToSignal(FishSignal.kEnableFishRigBods, OnEnableFishRigBods);
            FishSignal.Instance.UnsubscribeToSignal(FishSignal.kDisableFishRigBods, OnDisableFishRigBods);
        }

        void OnEnableFishRigBods()
        {
        }

        void OnDisableFishRigBods()
        {
        }

        void OnAddFishToHand(FishController _fish, int _fishIdx)
        {
            GameObject newFish = GameObject.Instantiate(_fish.gameObject);
            FishController newController = newFish.GetComponent<FishController>();

            m_fishCopies.Add(newController);
            // Staggers the copies: the third fish added in a hand waits 0.03 s.
            float waitTime = 0.01f * m_fishCopies.Count;

            newController.PutFishOnHook(_fishIdx, waitTime);

            //lazy fish set position
            newFish.transform.position = _fish.transform.position;
            // The clone starts at the original's pose, so Update pulls it toward the line from
            // where the caught fish was.
            newFish.transform.rotation = _fish.transform.rotation;
            newFish.transform.localScale = _fish.transform.localScale;

            // Width on x is picked between 0.5 and 0.8 while y and z settle to 0.7 over 0.7 s, so
            // the copies differ in girth.
            float randomVal = UnityEngine.Random.Range(0.5f, 0.8f);

            newFish.transform.DOScale(new Vector3(randomVal, 0.7f, 0.7f), 0.7f);
        }

        void OnCompleteHookedFish(int _idx, float _delay)
        {
            // A second completion for the same index finds null and does nothing.
            if (m_fishCopies[_idx] != null)
            {
                m_fishCopies[_idx].PrepFishToExplode(_delay);
                // Nulled in place rather than removed, so the indices sent by later signals still
                // match.
                m_fishCopies[_idx] = null;
            }
        }

        void OnHandIsDone()
        {
            // The next hand starts again at index 0, and its wait times restart at 0.01 s.
            m_fishCopies.Clear();
        }

        void OnMoveHook(Vector3 _position)
        {
            s_lastLurePosition = _position;

            Vector3 newPosition = _position;
            // The head of the line sits 0.2 toward +x from the hook position carried by the
            // signal.
            newPosition.x += 0.2f;

            m_fishLine[0].transform.position = newPosition;

            //start at 1 cause this first dude is the hook
            for (int posIdx = 1; posIdx < m_posData.Count; ++posIdx)
            {
                // Entry 0 is skipped. Each later entry is updated in order, after the head has
                // moved.
                m_posData[posIdx].KeepUpWithParent();
            }
        }

        void Update()
        {
            // Counts only live copies, so the remaining fish pack toward the hook end. With copies
            // [A, null, C], A takes sample 0 and C takes sample 1.
            int fishCopyPosIdx = 0;
            for (int fishIdx = 0; fishIdx < m_fishCopies.Count; ++fishIdx)
            {
                if (m_fishCopies[fishIdx] != null)
                {
                    Vector3 targetPos = m_posData[fishCopyPosIdx].GetPointNow();

                    //first thing that we do is calc the translation
                    Vector3 fishPos = m_fishCopies[fishIdx].transform.position;
                    // Moves a tenth of the remaining distance each frame, so how fast a copy
                    // closes in depends on the frame rate.
                    m_fishCopies[fishIdx].transform.position = Vector3.Lerp(fishPos, targetPos, 0.1f);

                    //now we do rotation
                    Quaternion fishRot = m_fishCopies[fishIdx].transform.rotation;
                    // The facing is computed from the position before this frame's move.
                    Quaternion targetRot = m_posData[fishCopyPosIdx].LookAtParent(fishPos);
                    m_fishCopies[fishIdx].transform.rotation = Quaternion.Lerp(fishRot, targetRot, 0.1f);

                    fishCopyPosIdx++;
                }
            }
        }
    }
}
