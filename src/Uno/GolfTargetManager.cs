/*
 * Runs the row of targets on the course. When a ball stops on a target, it sends that target to
 * the tee, slides the targets in front of it off the board, and 0.75 seconds later emits
 * kRefreshTargets, which it also handles. A refresh with no active slot fills every slot;
 * otherwise it clears targets ahead of the first empty slot, shifts the remaining ones forward and
 * fills the gaps, each phase waiting out the staggered delays of the one before. Delays grow by
 * m_moveDelayDelta per target so moves play one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;

namespace Uno
{
    namespace Golf
    {
        public class GolfTargetManager : MonoBehaviour
        {
            [SerializeField] private bool m_groupActive;
            [SerializeField] private List<GolfSpawnContainer> m_spawners = new List<GolfSpawnContainer>(); //hole spots
            [SerializeField] private List<GolfTargetBase> m_targetBlueprints = new List<GolfTargetBase>(); //targets in the bank
            [SerializeField] private Transform m_beginningBoardPosition;
            [SerializeField] private Transform m_leavingBoardPosition;
            [SerializeField] private float m_offBoardHorzDistance;
            [SerializeField] private float m_moveDelayDelta = 0.25f;
            [SerializeField] private float m_minMaxHorzFinalX;


            private void Awake()
            {
                GolfSignal.Instance.SubscribeToSignal(GolfSignal.kRefreshTargets, OnRefreshTargets);
                GolfSignal.Instance.SubscribeToSignal<GameObject>(GolfSignal.kBallStopped, OnBallStopped);
            }

            private void OnDestroy()
            {
                GolfSignal.Instance.UnsubscribeToSignal(GolfSignal.kRefreshTargets, OnRefreshTargets);
                GolfSignal.Instance.UnsubscribeToSignal<GameObject>(GolfSignal.kBallStopped, OnBallStopped);
            }

            public int NumberOfActiveTargets()
            {
                int targets = 0;
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    if (m_spawners[i].IsTargetActive() == true)
                    {
                        ++targets;
                    }
                }

                return targets;
            }

            public void OnRefreshTargets()
            {
                // Same count as NumberOfActiveTargets; zero active slots means a fresh course.
                int targets = 0;
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    if (m_spawners[i].IsTargetActive() == true)
                    {
                        ++targets;
                    }
                }

                if (targets == 0)
                {
                    StartNewGame();
                    return;
                }

                StartCoroutine(FillInMissingPiece());
            }

            //Start course
            private void StartNewGame()
            {
                float delay = 0;
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    GenerateTargetOnLine(i, delay);
                    delay += m_moveDelayDelta;
                }
            }

            //Used while playing
            private IEnumerator FillInMissingPiece()
            {
                // Finds the first empty slot; if no slot is empty the index stays 0 and no target
                // is removed.
                int lastSpawl = 0;
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    if (m_spawners[i].IsTargetActive() == false)
                    {
                        lastSpawl = i;
                        break;
                    }
                }

                float delay0 = RemoveTargetsBeforeThis(lastSpawl);
                // Waits until the last removal has started; removed slots are already empty.
                yield return new WaitForSeconds(delay0);
                float delay1 = CollapseRemainingTargets();
                yield return new WaitForSeconds(delay1);
                FillEmptyTargets();
            }

            /// <summary>
            /// Example with five slots after a ball stops on slot 2: slots 0 to 2 are empty and 3
            /// and 4 hold targets, so slot 0 takes slot 3's target at delay 0 and slot 1 takes slot
            /// 4's at 0.25 with the default step, and 0.5 is returned.
            /// </summary>
            private float CollapseRemainingTargets()
            {
                //take indexes of active targets
                List<int> occupiedSpawners = new List<int>();
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    if (m_spawners[i].IsTargetActive() == true)
                    {
                        occupiedSpawners.Add(i);
                    }
                }

                //reposition beginning at 0
                float delay = 0;
                for (int i = 0; i < occupiedSpawners.Count; ++i)
                {
                    int oldContainerIndex = occupiedSpawners[i];
                    // The destination index counts occupied slots in order, so targets keep their
                    // relative order while moving toward the front.
                    m_spawners[i].TakeThisContainersChild(m_spawners[oldContainerIndex], delay);
                    delay += m_moveDelayDelta;
                }
                // The returned delay is one step past the last transfer's start, so waiting it
                // lets every transfer fill its slot before FillEmptyTargets checks.
                return delay;
            }

            /// <summary>
            /// Continuing the example, slots 2, 3 and 4 are empty and get new targets at delays 0,
            /// 0.25 and 0.5.
            /// </summary>
            private float FillEmptyTargets()
            {
                float delay = 0;
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    if (m_spawners[i].IsTargetActive() == false)
                    {
                        GenerateTargetOnLine(i, delay);
                        delay += m_moveDelayDelta;
                    }
                }
                return delay;
            }

            private void GenerateTargetOnLine(int _line, float _delay)
            {
                // Integer Random.Range excludes its upper bound, so the index is a valid blueprint
                // as long as the list holds at least one.
                int randTargetSelector = Random.Range(0, m_targetBlueprints.Count);
                Vector3 startPosition = m_beginningBoardPosition.position;
                // Targets start at the beginning board position with a random x between minus and
                // plus m_minMaxHorzFinalX; later moves change only z, so this x is the one the
                // target keeps on the board.
                startPosition.x = Random.Range(-m_minMaxHorzFinalX, m_minMaxHorzFinalX);

                m_spawners[_line].AddTarget(m_targetBlueprints[randTargetSelector], startPosition, _delay);
            }


            /// <summary>
            /// Removes slots 0 to _line minus 1 with staggered delays and returns the delay after
            /// the last step; a _line of 0 removes nothing and returns 0.
            /// </summary>
            private float RemoveTargetsBeforeThis(int _line)
            {
                float delay = 0;
                if (_line > 0)
                {
                    for (int i = 0; i < _line; ++i)
                    {
                        m_spawners[i].RemoveTarget(m_leavingBoardPosition, delay);
                        delay += m_moveDelayDelta;
                    }
                }
                return delay;
            }

            //Begin start scenario
            private void OnBallStopped(GameObject _target)
            {
                //Find target that got ball
                int tarIndex = -1;
                for (int i = 0; i < m_spawners.Count; ++i)
                {
                    if (m_spawners[i].DoesTargetHaveThisChild(_target) == true)
                    {
                        tarIndex = i;
                        break;
                    }
                }

                // A stopped ball that no slot's target claims leaves the row untouched and starts
                // no refresh.
                if (tarIndex != -1)
                {
                    Debug.Log("Ball stopped. Need to cleanup up. Landed on spawner: " + m_spawners[tarIndex].name);

                    // Slots in front of the landed one are cleared at once with staggered
                    // slide-outs; the landed target goes to the tee, and slots behind it keep
                    // their targets for the refresh to shift forward.
                    float delayToBallTarget = 0;
                    if (tarIndex > 0)
                    {
                        //close gap before
                        for (int i = 0; i < tarIndex; ++i)
                        {
                            m_spawners[i].RemoveTarget(m_leavingBoardPosition, delayToBallTarget);
                            delayToBallTarget += m_moveDelayDelta;
                        }
                    }

                    //move target bo the tee
                    m_spawners[tarIndex].SendTargetToTee(0);

                    //*******kickoff next shot
                    StartCoroutine(StartNextTeeOff(0.75f));
                }
            }

            /// <summary>
            /// Emitting instead of calling OnRefreshTargets directly reaches every kRefreshTargets
            /// subscriber, this manager included.
            /// </summary>
            private IEnumerator StartNextTeeOff(float _delay)
            {
                yield return new WaitForSeconds(_delay);
                GolfSignal.Instance.EmitSignal(GolfSignal.kRefreshTargets);
            }
        }
    }
}
