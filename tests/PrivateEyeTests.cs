// PrivateEye, the photo hunt, built by play/'s scene builder: photos of the asked target with the camera on
// the wand, their scoring rules, the tutorial, the target timer and the special skydiver.
using Play;
using PrivateEye;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test calls Start itself, because some tests change the player count or connect player
    /// two before the scene loads.
    /// </summary>
    public class PrivateEyeTests : EngineTest
    {
        /// <summary>
        /// Found once after the load. The tests read currentTarget from it before and after a photo
        /// to see whether the target moved on.
        /// </summary>
        private PhotoTargetManager m_Manager;
        /// <summary>
        /// Every AddToScore payload of the test, in order. A test that expects one photo's points
        /// expects exactly one entry.
        /// </summary>
        private readonly System.Collections.Generic.List<int> m_Points = new System.Collections.Generic.List<int>();

        /// <summary>Loads the scene, dismisses the instructions and runs past the countdown with the camera open.</summary>
        private void Start()
        {
            // The seed is set again right before the load, so the scene's random draws, such as
            // the target order, do not depend on anything the test ran first.
            UnityEngine.Random.InitState(1);
            Scenes.RegisterAll();
            SceneManager.LoadNow("PrivateEye");
            m_Manager = Object.FindObjectOfType<PhotoTargetManager>();
            SignalManager.Instance.SubscribeToSignal<int>("AddToScore", m_Points.Add);
            Host.Connect(PlayerIndex.One);
            // One second for the instructions to appear. The trigger click then dismisses them,
            // and 5.5 s more passes the countdown, 6.6 s in all.
            EngineLoop.RunFor(1f);
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.1f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(5.5f);
        }

        /// <summary>Holds the wand at the given distance in front of and above the point, looking at it.</summary>
        private static Vector3 Aim(Vector3 point, float distance, PlayerIndex player = PlayerIndex.One)
        {
            // The offset direction (0, 0.5, -0.85) has length about 0.986. At distance 0.5 the
            // wand sits about 0.25 above and 0.43 in front of the point.
            var from = point + new Vector3(0, 0.5f, -0.85f).normalized * distance;
            // LookRotation of point minus from turns the wand's forward axis straight at the
            // point.
            Host.SetWandPose(player, ControllerIndex.Right, from, Quaternion.LookRotation(point - from));
            EngineLoop.RunFor(0.1f);
            return from;
        }

        /// <summary>
        /// Uses the centre of the first collider's bounds on the target or its children as the spot
        /// to aim at.
        /// </summary>
        private static Vector3 Center(PhotoTarget target) { return target.GetComponentInChildren<Collider>().bounds.center; }

        /// <summary>Takes a photo and waits until its points reached the score and the camera is open again.</summary>
        private static void Shoot(PlayerIndex player = PlayerIndex.One)
        {
            // A 0.1 s pull, then 2.4 s for the photo to be judged, its points to reach the score
            // and the camera to reopen, 2.5 s in all.
            Host.SetTrigger(player, 1f);
            EngineLoop.RunFor(0.1f);
            Host.SetTrigger(player, 0f);
            EngineLoop.RunFor(2.4f);
        }

        private void Stick()
        {
            // A full push right for 0.2 s, then 0.8 s with the stick centred, so each call takes
            // one second.
            Host.SetStick(PlayerIndex.One, new Vector2(1f, 0f));
            EngineLoop.RunFor(0.2f);
            Host.SetStick(PlayerIndex.One, Vector2.zero);
            EngineLoop.RunFor(0.8f);
        }

        [Fact]
        public void APhotoThatFramesTheCurrentTargetScoresReactsOnceAndMovesToTheNextTarget()
        {
            Start();
            var target = m_Manager.currentTarget;
            int starts = 0;
            // Counts PhotoStart events, so the assert can show the target reacted exactly once to
            // the one photo.
            target.PhotoStart += () => starts++;
            Aim(Center(target), 0.5f);
            Shoot();

            Assert.Equal(new[] { 100 }, m_Points);
            Assert.Equal(1, starts);
            Assert.NotEqual(target, m_Manager.currentTarget);
            Assert.Contains("text PointsText(Clone): 100", Output.ToString());
            Assert.Contains("sound: VO_PerfectPhoto", Output.ToString());
            Assert.Contains("sound: PE_Meow", Output.ToString());
        }

        [Fact]
        public void InATwoPlayerGamePlayerTwosPhoneShowsItsTimerAndItsPhotoScoresForPlayerTwo()
        {
            // Set before Start, because the EngineTest constructor resets the count to one and the
            // scene reads it when it loads.
            MultiglassesLobby.desiredPlayerCount = 2;
            Host.Connect(PlayerIndex.Two);
            Start();
            Aim(Center(m_Manager.currentTarget), 0.5f, PlayerIndex.Two);
            Shoot(PlayerIndex.Two);

            Assert.Equal(new[] { 100 }, m_Points);
            // Player two's photo must leave player one's score at zero.
            Assert.Equal(0f, ScoreMeter.Instance.playerOneScore);
            Assert.True(ScoreMeter.Instance.playerTwoScore > 0f);
            Assert.Contains("text PhoneTimer 2: 20", Output.ToString());
        }

        [Theory]
        [InlineData("sky", -50, "VO_Miss")]
        [InlineData("far", 21, "VO_SizePenalty")]
        [InlineData("blocked", 75, "VO_FramingPenalty")]
        public void APhotoLosesPointsForAMissASmallTargetAndABlockedView(string shot, int points, string voice)
        {
            Start();
            var target = m_Manager.currentTarget;
            var center = Center(target);
            // The wand is always posed at the centre first, so wand is the centre-aimed position.
            // The sky case then re-aims one unit above the centre.
            var wand = Aim(center, shot == "far" ? 2f : 0.5f);
            if (shot == "sky") Aim(center + Vector3.up, 0.5f);
            // Lerp with 0.3 places a 2 cm post 30% of the way from the target toward the wand, in
            // the camera's line of sight.
            if (shot == "blocked") Build.Obj("Post", null, Vector3.Lerp(center, wand, 0.3f)).AddComponent<BoxCollider>().size = Vector3.one * 0.02f;
            Shoot();

            Assert.Equal(new[] { points }, m_Points);
            Assert.Contains("sound: " + voice, Output.ToString());
            // Only a shot that loses points (the sky miss, -50) leaves the target in place. The
            // far and blocked shots still move on.
            Assert.Equal(points < 0, target == m_Manager.currentTarget);
        }

        [Fact]
        public void TheTutorialWaitsForAHalfTurnAndAPhotoThenTheTargetTimerMovesOnAndTheCommentaryPlaysOnce()
        {
            Start();
            Stick();
            // After one half-second push the tutorial is still on its first step, and the target
            // timer has stayed at 20.
            Assert.Equal(20f, m_Manager.playerOneTimer);
            Assert.Contains("text Tutorial: Tilt the ANALOG STICK to rotate the scene", Output.ToString());
            // One push is not yet the half turn, so the next step's text must not have appeared.
            // The second push below completes it.
            Assert.DoesNotContain("Click the ANALOG STICK", Output.ToString());
            Stick();
            Assert.Contains("text Tutorial: Click the ANALOG STICK to toggle photo mode", Output.ToString());
            Aim(Center(m_Manager.currentTarget), 0.5f);
            Shoot();

            var target = m_Manager.currentTarget;
            // Nine seconds after the photo the target is still the same. By 10.5 s the timer has
            // expired and moved it on with the miss sound.
            EngineLoop.RunFor(9f);
            Assert.Equal(target, m_Manager.currentTarget);
            EngineLoop.RunFor(1.5f);
            Assert.NotEqual(target, m_Manager.currentTarget);
            Assert.Contains("sound: PE_Miss01", Output.ToString());
            EngineLoop.RunFor(20f);
            // Twenty more seconds must not repeat the general commentary.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output.ToString(), "sound: PrivateEye_Commentary_General"));
        }

        [Fact]
        public void TheSpecialSkydiverScoresDoubleFallsWithoutHisParachuteAndTheLastLevelEndsTheGame()
        {
            Start();
            // Photographs each target in turn until the special one comes up, for at most eight
            // photos.
            for (int i = 0; i < 8 && !m_Manager.currentTarget.special; i++)
            {
                Aim(Center(m_Manager.currentTarget), 0.5f);
                Shoot();
            }
            var diver = m_Manager.currentTarget;
            Assert.Equal("Skydiver", diver.name);
            int gameOvers = 0;
            SignalManager.Instance.SubscribeToSignal("GameOver", () => gameOvers++);
            // A second's wait before the photo, taken from 0.4 instead of 0.5.
            EngineLoop.RunFor(1f);
            Aim(Center(diver), 0.4f);
            Shoot();

            // The diver's photo is the last score entry and is worth 200, double the 100 of a
            // framed regular target.
            Assert.Equal(200, m_Points[m_Points.Count - 1]);
            EngineLoop.RunFor(2f);
            Assert.Null(GameObject.Find("Parachute"));
            // With the parachute gone, the diver ends up on the ground, below 0.01 in height.
            Assert.True(diver.transform.position.y < 0.01f);
            EngineLoop.RunFor(6f);
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
            EngineLoop.RunFor(30f);
            // Thirty more seconds after the end prompt, and still only one GameOver and one
            // times-up sound.
            Assert.Equal(1, gameOvers);
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(Output.ToString(), "sound: MiniGames_TimesUp!"));
        }
    }
}
