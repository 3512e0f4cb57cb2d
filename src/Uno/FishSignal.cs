/*
 * Registry of named, game-wide signals. Each constant is a key, and the constructor registers a
 * signal under it with a fixed list of payload types. Subscribers, publishers and unsubscribers
 * must use the same key with the same type arguments. For example, the controllers here use
 * kAddFishToHand as <FishController, int> and kAddScoreCan as <FishScore, float, int>. One shared
 * instance is created on first use of Instance, and FishStateManager's Update forwards each
 * frame's delta time to it through GameUpdate.
 */
using UnityEngine;

namespace Uno
{
    public class FishSignal : SKSignals.SKSignalManager 
    {
        /// <summary>
        /// The string values, not the constant names, are the lookup keys. kMoveCamera is
        /// registered under "MoveDiarama" and kHelpUpdate under "kUpdateHelpPos", so callers should
        /// use the constants rather than literals.
        /// </summary>
        public const string kSetupShell = "SetupShell";
        public const string kInitGame = "InitGame";
        public const string kStartGame = "StartGame";
        public const string kUpdateDiaramaPosition = "UpdateDiaramaPosition";

        public const string kMoveCamera = "MoveDiarama";

        public const string kSpawnFish = "SpawnFish";

        public const string kMoveLureCursor = "MoveLureCursor";
        public const string kMoveHook = "MoveHook";
        public const string kApplyHookForce = "ApplyHookForce";
        public const string kReelInHook = "ReelInHook";
        public const string kReleaseHook = "ReleaseHook";
        public const string kUseHook = "UseHook";
        public const string kHookFull = "kHookFull";

        public const string kFishHooked = "FishHooked";
        public const string kAttachHookToLureCursor = "AttachHookToLureCursor";
        public const string kAttachHookToDiarama = "AttachHookToDiarama";

        public const string kPlayEffect = "PlayEffect";
        public const string kPlayAnimatedEffect = "kPlayAnimatedEffect";

        public const string kAddFishToHand = "AddFishToHand";

        public const string kCompleteHand = "CompleteHand";
        public const string kHandIsDone = "HandIsDone";
        public const string kCompleteHookedFish = "kCompleteHookedFish";

        public const string kKarlAnim = "KarlAnim";

        public const string kAddScoreLine = "AddScoreLine";
        public const string kResetScoreLines = "ResetScoreLines";

        public const string kFishScurry = "fishScurry";
        public const string kReactToCatch = "reactToCatch";

        public const string kDisableFishRigBods = "kDisableFishRigBods";
        public const string kEnableFishRigBods = "kEnableFishRigBods";

        public const string kSetBobberOpacity = "kSetBobberOpacity";

        public const string kCaughtTuber = "kCaughtTuber";

        public const string kAddCan = "kAddCan";

        public const string kHelpUpdate = "kUpdateHelpPos";
        public const string kHelpSetHookState = "kHelpSetHookState";
        public const string kHelpPlayerMovedLure = "kHelpPlayerMovedLure";
        public const string kHelpPlayerCast = "kHelpPlayerCast";
        public const string kHelpPlayerReeledIn = "kHelpPlayerReeledIn";

        public const string kAddScoreCan = "kAddScoreCan";

        public const string kSendCansToPile = "kSendCansToPile";


        /// <summary>
        /// Shared by every caller. It is created on the first Instance read and kept from then on.
        /// </summary>
        protected static FishSignal s_instance;
        public static FishSignal Instance
        {
            get
            {
                if( s_instance == null )
                {
                    s_instance = new FishSignal(  );
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Protected, so instances come only through Instance or a subclass. Every signal below
        /// exists from construction onward.
        /// </summary>
        protected FishSignal()
        {
            // Signals without a payload are subscribed without type arguments, as kHandIsDone and
            // kSendCansToPile are.
            AddSignal(kSetupShell, new SKSignals.SKSignal());
            AddSignal(kInitGame, new SKSignals.SKSignal());
            AddSignal(kStartGame, new SKSignals.SKSignal());
            AddSignal<Vector3>(kMoveCamera, new SKSignals.SKSignal<Vector3>());
            AddSignal<FishSpawner>(kSpawnFish, new SKSignals.SKSignal<FishSpawner>());
            AddSignal<Vector3,Vector3>(kApplyHookForce, new SKSignals.SKSignal<Vector3, Vector3>());
            // The Vector3 is the hook position, which FishOnLureController stores and offsets
            // before moving its line.
            AddSignal<Vector3>(kMoveHook, new SKSignals.SKSignal<Vector3>());
            AddSignal<Vector3>(kMoveLureCursor, new SKSignals.SKSignal<Vector3>());
            AddSignal(kReelInHook, new SKSignals.SKSignal());
            AddSignal(kReleaseHook, new SKSignals.SKSignal());
            AddSignal<FishController>(kFishHooked, new SKSignals.SKSignal<FishController>());
            AddSignal<Vector3>(kUseHook, new SKSignals.SKSignal<Vector3>());
            AddSignal<HookController>(kAttachHookToLureCursor, new SKSignals.SKSignal<HookController>());
            AddSignal<HookController>(kAttachHookToDiarama, new SKSignals.SKSignal<HookController>());
            AddSignal<string,Vector3>(kPlayEffect, new SKSignals.SKSignal<string,Vector3>());
            AddSignal<GameObject, Vector3>(kPlayAnimatedEffect, new SKSignals.SKSignal<GameObject, Vector3>());
            AddSignal(kCompleteHand, new SKSignals.SKSignal());
            // Carries an index into the hand and a delay, matching the handler in
            // FishOnLureController that hands the delay to the fish copy at that index.
            AddSignal<int,float>(kCompleteHookedFish, new SKSignals.SKSignal<int, float>());
            AddSignal(kHookFull, new SKSignals.SKSignal());
            // The int is the fish's index in the hand, passed on to PutFishOnHook.
            AddSignal<FishController, int>(kAddFishToHand, new SKSignals.SKSignal<FishController,int>());
            AddSignal(kHandIsDone, new SKSignals.SKSignal());
            AddSignal<KarlController.eKarlAnim>(kKarlAnim, new SKSignals.SKSignal<KarlController.eKarlAnim>());
            AddSignal<string, float>(kAddScoreLine, new SKSignals.SKSignal<string, float>());
            // The payload is the score kind, a delay and the expected number of lines, which
            // FishScoreCanManager uses to centre the rack rows.
            AddSignal<FishScoreCanManager.FishScore, float, int>(kAddScoreCan, new SKSignals.SKSignal<FishScoreCanManager.FishScore, float, int>());
            AddSignal(kResetScoreLines, new SKSignals.SKSignal());
            AddSignal<float>(kResetScoreLines, new SKSignals.SKSignal<float>());
            AddSignal(kSendCansToPile, new SKSignals.SKSignal());
            AddSignal<Vector3,float>(kFishScurry, new SKSignals.SKSignal<Vector3,float>());
            AddSignal(kReactToCatch, new SKSignals.SKSignal());
            AddSignal(kDisableFishRigBods, new SKSignals.SKSignal());
            AddSignal(kEnableFishRigBods, new SKSignals.SKSignal());
            AddSignal<float>(kSetBobberOpacity, new SKSignals.SKSignal<float>());
            AddSignal<GameObject>(kCaughtTuber, new SKSignals.SKSignal<GameObject>());
            AddSignal<Vector3,int>(kAddCan, new SKSignals.SKSignal<Vector3,int>());
            AddSignal<Vector3>(kHelpUpdate, new SKSignals.SKSignal<Vector3>());
            AddSignal<HookController.eHookState>(kHelpSetHookState, new SKSignals.SKSignal<HookController.eHookState>());
            AddSignal(kHelpPlayerMovedLure, new SKSignals.SKSignal());
            AddSignal(kHelpPlayerCast, new SKSignals.SKSignal());
            AddSignal(kHelpPlayerReeledIn, new SKSignals.SKSignal());
        }
    }
}
