/*
 * Holds a hole's score band, type and hole-in-one flag, and turns a landing into game events.
 * ShowFlag asks for a flag on hole-in-one holes, ShowScore updates a streak shared by all
 * instances, fires the matching popper and reports points and counter changes through the global
 * SignalManager, and DestroyTarget either switches the target's visual state or shrinks it and its
 * siblings away. The streak is static, so it carries across holes until a landing without a hole
 * in one, or ResetHoleInOne, sets it back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SKSignals;
using DG.Tweening;

namespace Uno
{
    namespace Golf
    {
        public class GolfTargetValue : MonoBehaviour
        {
            public enum eTargetType { kBasicHole, kFinalHole, kBonusHole, kEndofGameHole };
            [SerializeField] private GolfFlagController.eFlagScore m_score;
            [SerializeField] private eTargetType m_targetType;
            [SerializeField] private bool m_holeInOne;
            [SerializeField] private bool m_nonDestructable = false;
            [SerializeField] private int m_bonusHoleIndex;
            [SerializeField] private GolfTargetStateController m_stateController;
            [SerializeField] private List<GolfTargetValue> m_siblings = new List<GolfTargetValue>();

            private static int m_holesInOneCount = 0;
            /// <summary>
            /// Set once a flag is requested; it blocks repeat requests only on basic holes.
            /// </summary>
            private bool m_hasFlag = false;

            public static void ResetHoleInOne()
            {
                m_holesInOneCount = 0;
            }

            public void ShowFlag()
            {
                if (m_holeInOne == true)
                {
                    // A basic hole requests a flag only the first time, a final hole requests one
                    // on every call, and other types or holes without a hole in one request
                    // nothing.
                    if (m_targetType == eTargetType.kBasicHole && m_hasFlag == false)
                    {
                        GolfSignal.Instance.EmitSignal<Transform, GolfFlagController.eFlagScore>(
                            GolfSignal.kRequestFlag, gameObject.transform, m_score);
                        m_hasFlag = true;
                    }
                    else
                    if (m_targetType == eTargetType.kFinalHole)
                    {
                        GolfSignal.Instance.EmitSignal<Transform, GolfFlagController.eFlagScore>(
                            GolfSignal.kRequestFlag, gameObject.transform, m_score);
                        m_hasFlag = true;
                    }
                }
            }

            public void ShowScore(Vector3 _worldPos)
            {
                // Example: three holes in one in a row leave the count at 3; a fourth makes it 4,
                // which passes the check below and awards an extra ball, and any other landing
                // returns it to 0.
                if (m_holeInOne == true)
                {
                    ++m_holesInOneCount;
                }
                else
                {
                    ResetHoleInOne();
                }

                // A landing without a hole in one emits no update, so listeners such as GolfTrophy
                // keep the highest value they saw.
                if (m_holeInOne == true)
                {
                    GolfSignal.Instance.EmitSignal<int>(GolfSignal.kUpdateHoleInOneStreak, m_holesInOneCount);
                }

                // The check passes for the fourth and each later consecutive hole in one, adding
                // one to the counter each time.
                if (m_holesInOneCount > 3)
                {
                    PopperInfo grats = new PopperInfo(_worldPos, "", "smalljump");
                    GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, GolfFlagManager.instance.m_extraBallPopper, grats);
                    SignalManager.Instance.EmitSignal<float>("AddCounter", 1f);
                }

                // The branches are exclusive, so the final else handles kBasicHole only.
                if (m_targetType == eTargetType.kEndofGameHole)
                {
                    PopperInfo endGameScore = new PopperInfo(_worldPos, "", "smalljump");
                    GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, GolfFlagManager.instance.m_endOfGameHolePopper, endGameScore);
                    GolfSignal.Instance.EmitSignal(GolfSignal.kNextBonusHole);
                    GolfSignal.Instance.EmitSignal(GolfSignal.kDestroyBonusFlags);
                }
                else
                if (m_targetType == eTargetType.kFinalHole)
                {
                    GolfSignal.Instance.EmitSignal(GolfSignal.kReachedFinalHole);

                    // kReachedFinalHole and the volcano rumble fire now, while the bonus run and
                    // the bonus sign fire 1.25 seconds later.
                    GolfSignal.Instance.EmitSignalDelayed(GolfSignal.kStartBonusRun, 1.25f);
                    GolfSignal.Instance.EmitSignal(GolfSignal.kRumbleVolcano);
                    GolfSignal.Instance.EmitSignalDelayed(GolfSignal.kShowBonusRoundSign, 1.25f);
                    PopperInfo finalScore = new PopperInfo(_worldPos, "", "smalljump");
                    // Points come from ScoreValue using the band and hole-in-one flag; the same
                    // value is the popper's dataInt and is sent as AddToScore.
                    finalScore.dataInt = GolfFlagController.ScoreValue(m_score, m_holeInOne);
                    if (m_holeInOne == true)
                    {
                        GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, GolfFlagManager.instance.m_FinalHoleInOnePopper, finalScore);
                    }
                    else
                    {
                        GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, GolfFlagManager.instance.m_FinalHolePopper, finalScore);
                    }

                    SignalManager.Instance.EmitSignal<int>("AddToScore", finalScore.dataInt);
                }
                else
                if (m_targetType == eTargetType.kBonusHole)
                {
                    PopperInfo bonusScore = new PopperInfo(_worldPos, "", "smalljump");
                    // The helper receives the band, bonus index, hole-in-one flag and streak and
                    // returns the prefab to fire; AddToScore then sends bonusScore.dataInt as it
                    // stands after that call.
                    GameObject blueprint = GolfFlagController.SetupBonusHolePopper(bonusScore, m_score, m_bonusHoleIndex, m_holeInOne, m_holesInOneCount);
                    GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, blueprint, bonusScore);
                    if (m_holeInOne == true)
                    {
                        GolfSignal.Instance.EmitSignal(GolfSignal.kDestroyBonusFlags);
                        GolfSignal.Instance.EmitSignal(GolfSignal.kNextBonusHole);
                    }
                    SignalManager.Instance.EmitSignal<int>("AddToScore", bonusScore.dataInt);
                }
                else
                {
                    PopperInfo basicScore = new PopperInfo(_worldPos, "", "jump");

                    GameObject blueprint = GolfFlagController.SetupPopper(basicScore, m_score, m_holeInOne, m_holesInOneCount);
                    GolfSignal.Instance.EmitSignal<GameObject, PopperInfo>(GolfSignal.kFireGolfPopperGO, blueprint, basicScore);

                    SignalManager.Instance.EmitSignal<int>("AddToScore", basicScore.dataInt);

                    // A basic-hole landing without a hole in one takes one from the counter, while
                    // four or more holes in one in a row add one above.
                    if (m_holeInOne == false)
                    {
                        SignalManager.Instance.EmitSignal<float>("AddCounter", -1);
                    }
                }
            }

            public bool IsBadShot()
            {
                return (m_score == GolfFlagController.eFlagScore.k0);
            }

            public void DestroyTarget(float _delay)
            {
                // Non-destructible targets ignore destroy requests and stay as they are.
                if (m_nonDestructable == true)
                {
                    return;
                }

                StartCoroutine(DestroyTargetDoIt(_delay));
            }

            private IEnumerator DestroyTargetDoIt(float _delay)
            {
                yield return new WaitForSeconds(_delay);

                // With a state controller the object stays and only switches to its after visual;
                // without one, each sibling and this object shrink to zero over 0.5 seconds and
                // are destroyed.
                if (m_stateController)
                {
                    m_stateController.ChangeState();
                }
                else
                {
                    for (int i = 0; i < m_siblings.Count; ++i)
                    {
                        m_siblings[i].DestroyInTime(0.5f);
                    }

                    DestroyInTime(0.5f);
                }
            }

            public void DestroyInTime(float _duration)
            {
                // The object is destroyed only when the scale tween completes, so it stays in the
                // scene for the full _duration.
                transform.DOScale(Vector3.zero, _duration).OnComplete(() =>
                {
                    Destroy(gameObject);
                });
            }
        }
    }
}
