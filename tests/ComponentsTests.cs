// The general components (Framework, visuals, followers, timed and audio helpers) in the Components scene, and
// FlashOnPenalty on the ActionShooter player's visor.
using System.Collections.Generic;
using System.Linq;
using Framework;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test runs against the Components scene loaded after Boot, or against hand-built
    /// objects, and checks timings by running EngineLoop for set spans.
    /// </summary>
    public class ComponentsTests : EngineTest
    {
        /// <summary>
        /// Boot runs for a tenth of a second before Components loads, and player one's glasses are
        /// connected afterwards.
        /// </summary>
        private static void Load()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Boot");
            EngineLoop.RunFor(0.1f);
            SceneManager.LoadNow("Components");
            Host.Connect(PlayerIndex.One);
        }

        /// <summary>
        /// Throws a NullReferenceException if no active object has that name.
        /// </summary>
        private static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>
        /// A state action that counts its own updates and completes on the second one, logging its
        /// entry and exit to the owner list.
        /// </summary>
        private class Step : StateAction<List<string>, string>
        {
            private int m_frames;
            public Step(List<string> log) : base(log) { }
            public override void Enter() { m_frames = 0; owner.Add("enter"); }
            /// <summary>
            /// m_frames is reset in Enter, so a re-entered step again takes two updates.
            /// </summary>
            public override eResult Update() { return ++m_frames == 2 ? eResult.COMPLETE : eResult.CONTINUE; }
            public override void FixedUpdate() { }
            public override void Exit() { owner.Add("exit"); }
        }

        [Fact]
        public void StateMachineMovesOnItsEventAndCompletesToTheEndState()
        {
            var log = new List<string>();
            var machine = new StateMachine<List<string>, string>(log) { stateID = "Idle" };
            machine.AddTransition("Idle", "Go", "Done", new Step(log));
            // Idle has no transition for Stop, so nothing is entered and the log stays empty.
            machine.HandleEvent("Stop");
            Assert.Empty(log);
            machine.HandleEvent("Go");
            // After the first Update the machine is in its UPDATE stage; the second Update returns
            // COMPLETE, which runs Exit and moves stateID to Done.
            machine.Update();
            Assert.Equal(StateMachine<List<string>, string>.eStage.UPDATE, machine.stage);
            machine.Update();
            Assert.Equal(new[] { "enter", "exit" }, log);
            Assert.Equal("Done", machine.stateID);
        }

        [Fact]
        public void ObjectPoolHandsOutItsObjectsAndReusesReturnedOnesLast()
        {
            Load();
            var pool = Get<ObjectPool>("Pool");
            // Every taken object comes out active and detached from any parent.
            var taken = Enumerable.Range(0, 3).Select(_ => pool.GetObject()).ToList();
            Assert.All(taken, o => Assert.True(o.activeSelf && o.transform.parent == null));
            // A returned object is deactivated and is the next one handed out.
            pool.ReturnObject(taken[1]);
            Assert.False(taken[1].activeSelf);
            Assert.Same(taken[1], pool.GetObject());
        }

        [Fact]
        public void FollowWandFollowsTheWandAndButtonOneTogglesItToTheCamera()
        {
            Load();
            // A wand at (0.2, 0.4, 0) puts the hand at (0.2, 0.45, 0.1), an offset of 0.05 up and
            // 0.1 forward.
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0.2f, 0.4f, 0f), Quaternion.identity);
            EngineLoop.RunFor(0.2f);
            var hand = GameObject.Find("Hand").transform;
            Assert.True((new Vector3(0.2f, 0.45f, 0.1f) - hand.position).magnitude < 1e-4f);
            // Button one moves the hand to the fixed point (0, 1, -0.7).
            Host.SetButton(PlayerIndex.One, TiltFive.Input.WandButton.One, true);
            EngineLoop.RunFor(0.1f);
            Assert.True((new Vector3(0f, 1f, -0.7f) - hand.position).magnitude < 1e-4f);
        }

        [Fact]
        public void EachDartFollowsItsWandsArcDownOntoTheBoard()
        {
            Load();
            Host.Connect(PlayerIndex.Two);
            // Both wands are pitched 30 degrees; after 0.85 s each dart keeps its wand's x, lies
            // within 5 cm of the board and has landed 0.1 to 0.8 m along z.
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(0f, 0.3f, 0f), Quaternion.Euler(30, 0, 0));
            Host.SetWandPose(PlayerIndex.Two, ControllerIndex.Right, new Vector3(0.3f, 0.3f, 0f), Quaternion.Euler(30, 0, 0));
            EngineLoop.RunFor(0.85f);
            foreach (var (name, x) in new[] { ("Dart", 0f), ("Dart2", 0.3f) })
            {
                var dart = GameObject.Find(name).transform.position;
                Assert.Equal(x, dart.x, 2);
                Assert.InRange(dart.y, 0f, 0.05f);
                Assert.InRange(dart.z, 0.1f, 0.8f);
            }
        }

        [Fact]
        public void WhenTheLevelClockRunsOutTheLevelEndLoadsTheNextSceneASecondLater()
        {
            Load();
            // Load already logged "scene: Boot", so only the output after this index is searched.
            int start = Output.ToString().Length;
            // The next Boot load comes between 6.5 s and 7.5 s after the level starts.
            EngineLoop.RunFor(6.5f);
            Assert.DoesNotContain("scene: Boot", Output.ToString().Substring(start));
            EngineLoop.RunFor(1f);
            Assert.Contains("scene: Boot", Output.ToString().Substring(start));
        }

        [Fact]
        public void AHitOnTheShooterFlashesItsVisorRedAndHidesItAgain()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("ActionShooter");
            EngineLoop.RunFor(0.5f);
            var visor = Get<MeshRenderer>("HitFlash");
            var shot = new GameObject("Shot");
            // A small collider with a gravity-free rigidbody is placed at (0, 0.5, -0.6); within
            // 0.3 s the visor shows at alpha 0.6, and it is hidden again by 0.8 s.
            shot.AddComponent<SphereCollider>().radius = 0.03f;
            shot.AddComponent<Rigidbody>().useGravity = false;
            shot.transform.position = new Vector3(0, 0.5f, -0.6f);
            EngineLoop.RunFor(0.3f);
            Assert.True(visor.enabled);
            Assert.Equal(0.6f, visor.material.color.a, 2);
            EngineLoop.RunFor(0.5f);
            Assert.False(visor.enabled);
        }

        [Fact]
        public void TimedHelpersActAtTheirTimes()
        {
            Load();
            // Flare is still active at 1.9 s and gone by 2.1 s, Bubble is gone by 2.6 s, and the
            // Sign's Billboard is off by 4.1 s.
            EngineLoop.RunFor(1.9f);
            Assert.True(GameObject.Find("Flare").activeSelf);
            Assert.NotNull(GameObject.Find("Bubble"));
            Assert.True(Get<Billboard>("Sign").enabled);
            EngineLoop.RunFor(0.2f);
            Assert.Null(GameObject.Find("Flare"));
            EngineLoop.RunFor(0.5f);
            Assert.Null(GameObject.Find("Bubble"));
            EngineLoop.RunFor(1.5f);
            Assert.False(Get<Billboard>("Sign").enabled);
        }

        [Fact]
        public void UISystemCreatesAPopUpThatPlaysItsStepSoundsAndIsRemovedAfterThreeSeconds()
        {
            Load();
            EngineLoop.RunFor(0.1f);
            Get<UISystem>("UISystem").Create("Points", "+100", Vector3.up, Quaternion.identity);
            // An unknown popup type creates nothing, so only one child is found.
            Get<UISystem>("UISystem").Create("Unknown", "-", Vector3.up, Quaternion.identity);
            EngineLoop.RunFor(1f);
            var popup = GameObject.Find("UISystem").transform.GetChild(0);
            Assert.Equal(1, GameObject.Find("UISystem").transform.childCount);
            Assert.Equal("+100", popup.GetComponent<TextUI>().text);
            Assert.Contains("sound: SFX_PopIn", Output.ToString());
            EngineLoop.RunFor(2.1f);
            // Uses == because a destroyed Unity object compares equal to null while its reference
            // is not null; the popup is removed between 1.0 s and 3.1 s after creation.
            Assert.True(popup == null);
        }

        [Fact]
        public void SoundHelpersPlayTheirSoundsAndTheChimeStopsWithItsObject()
        {
            Load();
            // Gong sounds by 0.9 s and Chime between 0.9 s and 1.1 s.
            EngineLoop.RunFor(0.9f);
            Assert.Contains("sound: SFX_Gong", Output.ToString());
            Assert.DoesNotContain("sound: SFX_Chime", Output.ToString());
            EngineLoop.RunFor(0.2f);
            Assert.Contains("sound: SFX_Chime", Output.ToString());
            // Destroying the chime's object while it plays must log no exception.
            Object.Destroy(GameObject.Find("Chime"));
            EngineLoop.RunFor(0.1f);
            Assert.DoesNotContain("exception", Output.ToString());
        }

        [Fact]
        public void MusicPlayerFadesInAndStopFadesItOut()
        {
            Load();
            EngineLoop.RunFor(1f);
            var source = Get<AudioSource>("Music");
            // One second into the fade-in the volume is near 0.4; after Stop it is near 0.2 at
            // 0.25 s, then 0 with the player INACTIVE at 0.55 s.
            Assert.InRange(source.volume, 0.35f, 0.45f);
            Get<MusicPlayer>("Music").Stop();
            EngineLoop.RunFor(0.25f);
            Assert.InRange(source.volume, 0.15f, 0.25f);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(0f, source.volume);
            Assert.Equal(MusicPlayer.eState.INACTIVE, Get<MusicPlayer>("Music").state);
        }

        [Fact]
        public void BulbStepperStepsOncePerItsTime()
        {
            Load();
            EngineLoop.RunFor(1.1f);
            // After 1.1 s one step has moved the texture offset to (0.5, 0).
            Assert.Equal(new Vector2(0.5f, 0f), Get<MeshRenderer>("Bulbs").material.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void EventSwitchTellsItsListenersWhatEnteredIt()
        {
            Load();
            var entered = new List<string>();
            // The listener is subscribed after Load, yet DroppedBall is still reported because it
            // enters within the first half second.
            Get<EventSwitch>("TrapdoorSwitch").On += go => entered.Add(go.name);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(new[] { "DroppedBall" }, entered);
        }

        [Fact]
        public void RandomSamplerDoesNotRepeatUntilExhausted()
        {
            // Values run from 3 to 7 with 8 excluded; five draws return each value once and leave
            // none remaining.
            var sampler = new RandomSampler(3, 8);
            var drawn = Enumerable.Range(0, 5).Select(_ => sampler.Next()).OrderBy(v => v);
            Assert.Equal(new[] { 3, 4, 5, 6, 7 }, drawn);
            Assert.Equal(0, sampler.sizeRemaining);
        }

        [Fact]
        public void OnlyACometTheTriggerLaunchesMoves()
        {
            // A Comet placed directly stays at the origin, while the instantiated one with
            // MoveComet set passes z = 10 within half a second.
            var placed = new GameObject("Comet").AddComponent<Comet>();
            var template = EngineLoop.MakePrefab(new GameObject("CometPrefab"));
            template.AddComponent<Comet>();
            var launched = Object.Instantiate(template).GetComponent<Comet>();
            launched.MoveComet = true;
            EngineLoop.RunFor(0.5f);
            Assert.Equal(Vector3.zero, placed.transform.position);
            Assert.True(launched.transform.position.z > 10f);
        }
    }
}
