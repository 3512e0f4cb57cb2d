/*
 * Acts as the shared signal hub for the golf game: each key constant below names an event, and the
 * constructor registers each key with a signal whose generic arguments fix its payload types. The
 * components in these files subscribe in Awake or StartTracking and unsubscribe in OnDestroy or
 * StopTracking, while emitters call EmitSignal with the same key and type arguments, so senders
 * and receivers are linked only through the keys. The instance is made on first access to
 * Instance, so whichever component touches it first triggers registration of every signal.
 */
using SKSignals;
using UnityEngine;

namespace Uno
{
    namespace Golf
    {
        public class GolfSignal : SKSignalManager
        {
            //BALL SIGNALS
            public const string kStartGame = "StartGame";
            /// <summary>
            /// Each value is the key its signal is registered under, so all values must differ from
            /// one another; callers pass the constants, so the exact text only needs to stay
            /// distinct.
            /// </summary>
            public const string kPositionBall = "PositionBall";
            public const string kUpdateAimGizmo = "kUpdateAimGizmo";
            public const string kSwingTrigger = "kSwingTrigger";
            public const string kStrikeBall = "kStrikeBall";
            public const string kBallStopped = "kBallStopped";

            //COURSE SIGNALS
            public const string kSetBTest = "kSetBTest";
            public const string kRefreshTargets = "kRefreshTargets";
            public const string kEnableBallTrail = "kEnableBallTrail";
            public const string kDropReticleMarker = "kDropReticleMarker";
            public const string kDestroyGolfMarker = "kDestroyGolfMarker";
            public const string kMoveTargetToTee = "kMoveTargetToTee";
            public const string kReachedFinalHole = "kReachedFinalHole";
            public const string kMoveCourseToBall = "kMoveCourseToBall";
            /// <summary>
            /// Payload is the popper prefab to clone plus the PopperInfo holding its world
            /// position; GolfTargetValue emits it and GolfPopperManager handles it.
            /// </summary>
            public const string kFireGolfPopperGO = "kFireGolfPopperGO";
            public const string kStartNextShot = "kStartNextShot";
            public const string kRequestFlag = "kRequestFlag";
            public const string kRequestBonusFlag = "kRequestBonusFlag";
            public const string kRequestLastFlag = "kRequestLastFlag";
            public const string kMakeFlagsBig = "kMakeFlagsBig";
            public const string kMakeFlagsSmall = "kMakeFlagsSmall";
            public const string kAddBlock = "kAddBlock";
            public const string kStartBonusRun = "kStartBonusRun";
            public const string kNextBonusHole = "kNextBonusHole";
            public const string kRumbleVolcano = "kRumbleVolcano";
            public const string kShowBonusRoundSign = "kShowBonusRoundSign";
            public const string kDestroyBonusFlags = "kDestroyBonusFlags";
            public const string kDestroyFlagNearHere = "kDestroyFlagNearHere";

            //GOLFER SIGNALS
            public const string kGolfer = "kGolfer";
            public const string kGolferStrikesBall = "kGolferStrikesBall";
            public const string kAimGolfer = "kAimGolfer";

            //TEE BOARD SIGNALS
            public const string kRegisterTargets = "kLayoutCourse";
            public const string kMakeGolferAppear = "kMakeGolferAppear";
            public const string kSetupFirstTee = "kSetupFirstTee";

            public const string kBadShot = "kBadShot";
            /// <summary>
            /// Carries the current consecutive hole-in-one count; GolfTargetValue emits it only on
            /// a hole in one, and GolfTrophy reads it to track the best streak.
            /// </summary>
            public const string kUpdateHoleInOneStreak = "kUpdateHoleInOneStreak";

            protected static GolfSignal s_instance;

            /// <summary>
            /// Creates the instance on first read and returns the same one afterwards; the
            /// protected constructor keeps code outside this class and its subclasses from making
            /// another.
            /// </summary>
            public static GolfSignal Instance
            {
                get
                {
                    if (s_instance == null)
                    {
                        s_instance = new GolfSignal();
                    }

                    return s_instance;
                }
            }

            /// <summary>
            /// The type arguments given here must match those used by each SubscribeToSignal and
            /// EmitSignal call on the same key, for example GameObject and PopperInfo for
            /// kFireGolfPopperGO.
            /// </summary>
            protected GolfSignal()
            {
                base.AddSignal(kStartGame, new SKSignal());
                base.AddSignal<Vector3>(kPositionBall, new SKSignal<Vector3>());
                base.AddSignal<Transform>(kUpdateAimGizmo, new SKSignal<Transform>());
                base.AddSignal(kSwingTrigger, new SKSignal());
                base.AddSignal<Vector3, Vector3>(kStrikeBall, new SKSignal<Vector3, Vector3>());
                base.AddSignal<GameObject>(kBallStopped, new SKSignal<GameObject>());
                base.AddSignal<bool>(kSetBTest, new SKSignal<bool>());
                base.AddSignal(kRefreshTargets, new SKSignal());
                base.AddSignal<bool>(kEnableBallTrail, new SKSignal<bool>());
                base.AddSignal<float>(kDropReticleMarker, new SKSignal<float>());
                base.AddSignal(kDestroyGolfMarker, new SKSignal());
                base.AddSignal<GolfTargetBase>(kMoveTargetToTee, new SKSignal<GolfTargetBase>());
                base.AddSignal(kReachedFinalHole, new SKSignal());
                base.AddSignal<Vector3>(kMoveCourseToBall, new SKSignal<Vector3>());
                base.AddSignal<GameObject, PopperInfo>(kFireGolfPopperGO, new SKSignal<GameObject, PopperInfo>());
                base.AddSignal<bool>(kStartNextShot, new SKSignal<bool>());
                // The three flag requests share one payload shape: a Transform and a score band,
                // which GolfTargetValue.ShowFlag fills with the hole's own transform and score for
                // kRequestFlag.
                base.AddSignal<Transform, GolfFlagController.eFlagScore>(kRequestFlag, new SKSignal<Transform, GolfFlagController.eFlagScore>());
                base.AddSignal<Transform, GolfFlagController.eFlagScore>(kRequestBonusFlag, new SKSignal<Transform, GolfFlagController.eFlagScore>());
                base.AddSignal<Transform, GolfFlagController.eFlagScore>(kRequestLastFlag, new SKSignal<Transform, GolfFlagController.eFlagScore>());
                base.AddSignal(kMakeFlagsBig, new SKSignal());
                base.AddSignal(kMakeFlagsSmall, new SKSignal());
                base.AddSignal<float, Transform>(kAddBlock, new SKSignal<float, Transform>());
                base.AddSignal(kStartBonusRun, new SKSignal());
                base.AddSignal(kNextBonusHole, new SKSignal());
                base.AddSignal(kRumbleVolcano, new SKSignal());
                base.AddSignal(kShowBonusRoundSign, new SKSignal());
                base.AddSignal(kDestroyBonusFlags, new SKSignal());

                base.AddSignal<GolferController.eGolfAnim, float>(kGolfer, new SKSignal<GolferController.eGolfAnim, float>());
                base.AddSignal(kGolferStrikesBall, new SKSignal());
                base.AddSignal<Vector3>(kAimGolfer, new SKSignal<Vector3>());
                base.AddSignal(kRegisterTargets, new SKSignal());
                base.AddSignal(kMakeGolferAppear, new SKSignal());
                base.AddSignal(kSetupFirstTee, new SKSignal());

                base.AddSignal<Vector3>(kDestroyFlagNearHere, new SKSignal<Vector3>());
                base.AddSignal(kBadShot, new SKSignal());
                base.AddSignal<int>(kUpdateHoleInOneStreak, new SKSignal<int>());
            }
        }
    }
}
