// StackAttack, built by play/'s scene builder: player one's wand points down at the spawners on the left, grabs
// a piece (one unit high: a cube or a brick), turns it with the stick and drops it onto the platform at the
// origin. Bonus markers stand at heights 1.5 (x2), 2.5 (x3) and 3.5 (x5); the sensor zone starts at 3.5.
using System.Collections.Generic;
using System.Linq;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Uno.StackAttack;
using Xunit;

namespace Program.Tests
{
    public class StackAttackTests : EngineTest
    {
        /// <summary>
        /// Names of the GameOver and ExitGame signals in the order they arrive; the tests compare
        /// these exact sequences.
        /// </summary>
        private readonly List<string> m_Signals = new List<string>();

        /// <summary>
        /// Loads the StackAttack scene fresh for each test and subscribes to both signals. It
        /// connects player one, clicks once with the wand over the spawner at z 0, then runs six
        /// seconds before any test step.
        /// </summary>
        private void Load()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("StackAttack");
            // Each lambda captures its own iteration's s, so each handler records only its own
            // signal name.
            foreach (var s in new[] { "GameOver", "ExitGame" }) SignalManager.Instance.SubscribeToSignal(s, () => m_Signals.Add(s));
            Host.Connect(PlayerIndex.One);
            Aim(-4, 2.5f, 0);
            EngineLoop.RunFor(1f);
            Click();
            EngineLoop.RunFor(6f);
        }

        /// <summary>Poses the wand pointing straight down.</summary>
        private static void Aim(float x, float y, float z)
        {
            Host.SetWandPose(PlayerIndex.One, ControllerIndex.Right, new Vector3(x, y, z), Quaternion.Euler(90, 0, 0));
            // Runs 0.2 seconds so the new pose takes effect before the next click reads it.
            EngineLoop.RunFor(0.2f);
        }

        /// <summary>Grabs the piece of the spawner at z, carries it to (x, y, 0), pulls the trigger and waits.</summary>
        private static Element Place(float z, float x, float y, float wait = 2f)
        {
            Aim(-4, 2.5f, z);
            Click();
            // Single throws unless exactly one piece is HELD, so a grab that missed fails here.
            var piece = Object.FindObjectsOfType<Element>().Single(e => e.state == Element.eState.HELD);
            Aim(x, y, 0);
            Click();
            EngineLoop.RunFor(wait);
            return piece;
        }

        /// <summary>
        /// GameObject.Find returns null for a missing object, so a wrong name fails with an
        /// exception, not a zero height.
        /// </summary>
        private static float Height(string name) { return GameObject.Find(name).transform.position.y; }

        [Fact]
        public void AGrabbedPieceTurnsWithTheStickAndSettlesOnTheStackScoringByItsHeight()
        {
            Load();
            var first = Place(-2.5f, 0, 2);
            // One piece on the empty platform is worth the base 100.
            Assert.Equal(100f, ScoreMeter.Instance.scoreTarget);

            Aim(-4, 2.5f, 0);
            Click();
            var second = Object.FindObjectsOfType<Element>().Single(e => e.state == Element.eState.HELD);
            // The stick is held right for one second, then released; the piece must end up turned
            // between 30 and 60 degrees.
            Host.SetStick(PlayerIndex.One, new Vector2(1, 0));
            EngineLoop.RunFor(1f);
            Host.SetStick(PlayerIndex.One, Vector2.zero);
            Assert.InRange(second.transform.eulerAngles.y, 30f, 60f);
            Aim(0, 3, 0);
            Click();
            EngineLoop.RunFor(2f);

            Assert.Equal(Element.eState.ACTIVE, second.state);
            Assert.Same(GameObject.Find("Stack").transform, second.transform.parent);
            // The piece lies on the first one, so its centre sits near 1.5.
            Assert.InRange(second.transform.position.y, 1.4f, 1.55f);
            // The second piece's centre reaches the x2 marker at 1.5, scoring 200; 100 + 200 =
            // 300.
            Assert.Equal(300f, ScoreMeter.Instance.scoreTarget);
            Assert.InRange(Height("HeightMarker"), -3.1f, -2.9f);
            Assert.Contains("sound: SFX_StackHit", Output.ToString());
            Assert.Equal(Element.eState.ACTIVE, first.state);
        }

        [Fact]
        public void APieceHeldInsideTheStackIsNotDroppedUntilItIsClear()
        {
            Load();
            Place(-2.5f, 0, 2);
            Aim(-4, 2.5f, 0);
            Click();
            var piece = Object.FindObjectsOfType<Element>().Single(e => e.state == Element.eState.HELD);
            // The stack's top is at 1, so a one-unit piece held at 1.3 overlaps it and the click
            // must not release it.
            Aim(0, 1.3f, 0);
            Click();
            Assert.Equal(Element.eState.HELD, piece.state);
            Aim(0, 2.5f, 0);
            Click();
            Assert.Equal(Element.eState.ACTIVE, piece.state);
        }

        [Fact]
        public void EachFallenPieceCostsALifeAndTheLastEndsTheGame()
        {
            Load();
            var fallen = Place(-2.5f, 5, 3, 3f);
            // Unity's == reports a destroyed object as null, so this checks the fallen piece was
            // removed.
            Assert.True(fallen == null);
            Assert.Contains("text Lives: 1", Output.ToString());
            Assert.Empty(m_Signals);
            Place(0, 5, 3);
            Assert.Contains("text Lives: 0", Output.ToString());
            Assert.Equal(new[] { "GameOver" }, m_Signals);
            // ExitGame follows GameOver only after more time has run.
            EngineLoop.RunFor(5f);
            Assert.Equal(new[] { "GameOver", "ExitGame" }, m_Signals);
        }

        [Fact]
        public void TheStackReachingTheSensorZoneLowersThePlatformAndTheBonusMarkersUntilItsTopIsAtTheZone()
        {
            Load();
            // The spawners are at z -2.5, 0 and 2.5, and each drop height is one unit above the
            // current top.
            for (int i = 0; i < 3; i++) Place(2.5f * (i - 1), 0, 2 + i);
            // The top is at 3, below the zone at 3.5, so the platform stays at 0. The score is 100
            // + 200 + 300 = 600.
            Assert.Equal(0f, Height("Stack"));
            Assert.Equal(600f, ScoreMeter.Instance.scoreTarget);

            var top = Place(-2.5f, 0, 5, 3f);
            // The fourth piece's centre reaches 3.5, the x5 marker: 600 + 500 = 1100.
            Assert.Equal(1100f, ScoreMeter.Instance.scoreTarget);
            // The top would be at 4, so the platform sinks about 0.5 to put it back at 3.5. The
            // markers move by the same amount.
            Assert.InRange(Height("Stack"), -0.6f, -0.4f);
            Assert.Equal(Height("Stack"), Height("Markers"));
            Assert.InRange(top.transform.position.y + 0.5f, 3.45f, 3.55f);
        }
    }
}
