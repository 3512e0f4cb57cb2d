// The Pong table with the other boards' pieces (PongBoard): the pieces that take a ball and give a new one, the
// cannon and twirly-wirly shows, one launched ball going round them in turn, the grand-prize pins, and the pieces
// that answer a ball and go back.
using System.Linq;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The constructor loads the board before every test and runs one second of engine time, so
    /// each test starts on a fresh table.
    /// </summary>
    public class PongBoardTests : EngineTest
    {
        public PongBoardTests()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("PongBoard");
            Host.Connect(PlayerIndex.One);
            EngineLoop.RunFor(1f);
        }

        [Fact]
        public void OneLaunchedBallGoesRoundThePiecesEachGivingTheNextBall()
        {
            // Click, wait, then pull down on the stick to launch one ball. The 17.5 s that follow
            // cover its whole trip round the pieces.
            Click();
            EngineLoop.RunFor(5f);
            Stick(0f, -1f, 0.6f, 0.1f);
            // Score pipe, glove, teleporter, cannon, twirly-wirly, then the ball swap's level-2 ball.
            EngineLoop.RunFor(17.5f);
            string output = Output.ToString();
            // The cannon's show must start before the twirl's. Two balls are handed out along the
            // way, and the trip ends with one level-2 grand-prize ball.
            Assert.True(output.IndexOf("log: Start the Cannon") < output.IndexOf("log: Start the twirl"));
            Assert.Equal(2, output.Split('\n').Count(l => l.Contains("log: New Ball Spawned")));
            Assert.Equal(1, Count("GPBall_L2(Clone)"));
        }

        [Fact]
        public void TeleporterGloveSwapAndScorePipeEachTakeTheBallAndGiveANewOne()
        {
            // The static letter count is set before the balls fly. The swap and pipe balls
            // asserted below are the L2 kinds, and the teleporter's is L1.
            Score_Multiplier.AllLettersHit = 1;
            // The teleporter's ball would roll on into the cannon.
            GameObject.Find("Cannon").SetActive(false);
            // Four test balls are fired at the teleporter, glove, ball swap and score pipe. After
            // 0.3 s none of the test balls remains, and each piece has given its own ball.
            Ball(new Vector3(-16, 0, -5), new Vector3(-30, 0, 0), trail: true);
            Ball(new Vector3(-6, 0, 8), new Vector3(-30, 0, 0), trail: true);
            Ball(new Vector3(-12, 0, -18), new Vector3(0, 0, -30), trail: true);
            Ball(new Vector3(16, 0, 30), new Vector3(30, 0, 0), trail: true);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(0, Count("TestBall"));
            Assert.Equal(1, Count("SEBall_L1(Clone)"));
            Assert.Equal(1, Count("SWBall_L2(Clone)"));
            Assert.Equal(1, Count("GPBall_L2(Clone)"));
            // While the pipe ball plays its animation, the pipe is lit and its mouth collider is
            // solid.
            Assert.True(GameObject.Find("PipeBall_L2(Clone)").GetComponent<Animation>().IsPlaying("Ball Right Pipe"));
            Assert.Equal("ScorePipeLit", GameObject.Find("ScorePipe").GetComponent<Renderer>().sharedMaterial.name);
            var mouth = GameObject.Find("ScorePipeMouth").GetComponent<Collider>();
            Assert.False(mouth.isTrigger);
            // Once the pipe ball is gone, 1.2 s later, the mouth turns back into a trigger.
            EngineLoop.RunFor(1.2f);
            Assert.Equal(0, Count("PipeBall_L2(Clone)"));
            Assert.True(mouth.isTrigger);
        }

        [Fact]
        public void CannonAndTwirlyWirlyPlayTheirShowThenGiveANewBallAndTheTwirlScores()
        {
            // The twirl's new ball would go on round the board through the ball swap and back into the cannon.
            GameObject.Find("BallSwap").SetActive(false);
            // One ball goes into the cannon and one into the twirly-wirly. Both gates are active
            // while their shows run.
            Ball(new Vector3(-17, 0, 20), new Vector3(0, 0, 30), trail: true);
            Ball(new Vector3(-17, 0, -21), new Vector3(0, 0, -30), trail: true);
            EngineLoop.RunFor(0.5f);
            Assert.Contains("log: Start the Cannon", Output.ToString());
            Assert.Contains("log: Start the twirl", Output.ToString());
            Assert.True(GameObject.Find("CannonGate").activeSelf && GameObject.Find("TwirlyGate").activeSelf);
            // By 5 s, three point sounds have played, the twirl has paid 50 points, and exactly
            // one new ball has spawned.
            EngineLoop.RunFor(4.5f);
            Assert.Equal(3, Output.ToString().Split('\n').Count(l => l.Contains("sound: SFX_Points")));
            Assert.Contains("log: Player One scored 50 points!", Output.ToString());
            Assert.Single(Output.ToString().Split('\n'), l => l.Contains("log: New Ball Spawned"));
            // 2.5 s later the second new ball has spawned, and the cannon's gate is closed again.
            EngineLoop.RunFor(2.5f);
            Assert.Contains("sound: PushPopAY", Output.ToString());
            Assert.Equal(2, Output.ToString().Split('\n').Count(l => l.Contains("log: New Ball Spawned")));
            Assert.False(GameObject.Find("Cannon").transform.Find("CannonGate").gameObject.activeSelf);
        }

        [Fact]
        public void ThreePinsDownDropThePipeShieldAndRaiseThePins()
        {
            // Each ball hits a different pin, at x = -5, 0 and 5. The hit count reads 1, then 2,
            // and drops to 0 when the third pin goes down.
            for (int i = 0; i < 3; i++)
            {
                Ball(new Vector3(-5 + 5 * i, 0, 29), new Vector3(0, 0, 30), trail: true);
                EngineLoop.RunFor(0.8f);
                Assert.Equal(i == 2 ? 0 : i + 1, GameObject.Find("GrandPrize").GetComponent<Pong_PushPop_GrandPrize>().PushPopsHit);
            }
            Assert.Contains("sound: SmorgasBall_Commentary_GrandPrize", Output.ToString());
            Assert.Contains("log: Pins Coming back up.", Output.ToString());
            Assert.False(GameObject.Find("Table").transform.Find("PipeShield").gameObject.activeSelf);
            Assert.True(GameObject.Find("Pin1").GetComponent<Animation>().IsPlaying("PinReturn"));
        }

        [Fact]
        public void OnePinHitThreeTimesLeavesThePipeShieldUp()
        {
            // Hitting the same pin three times leaves the count at 1. The pipe shield therefore
            // stays up.
            for (int i = 0; i < 3; i++)
            {
                Ball(new Vector3(-5, 0, 29), new Vector3(0, 0, 30), trail: true);
                EngineLoop.RunFor(0.8f);
            }
            Assert.Equal(1, GameObject.Find("GrandPrize").GetComponent<Pong_PushPop_GrandPrize>().PushPopsHit);
            Assert.True(GameObject.Find("Table").transform.Find("PipeShield").gameObject.activeSelf);
        }

        [Fact]
        public void LightsAndEffectsAnswerABallAndGoBack()
        {
            // The first ball has its y frozen. The assertion expects a piece it hits to clear all
            // its constraints within 0.3 s.
            var loose = Ball(new Vector3(-5, 0, -4), new Vector3(0, 0, -30), trail: true);
            loose.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
            Ball(new Vector3(14, 0, 29), new Vector3(0, 0, -30), trail: true);
            Ball(new Vector3(5, 0, -1), new Vector3(0, 0, 30), trail: true);
            Ball(new Vector3(8, 0, -8), new Vector3(0, 0, -30), trail: true);
            Ball(new Vector3(-14, 0, 0), new Vector3(0, 0, 30), trail: true);
            Ball(new Vector3(10, 0, -8), new Vector3(0, 0, 30), trail: true);
            EngineLoop.RunFor(0.3f);
            Assert.Equal(RigidbodyConstraints.None, loose.GetComponent<Rigidbody>().constraints);
            // The mountain light and flash block answer at once. After 2.5 s the flash block is
            // red, the moving push-pop is gone, and the rumble has sounded at least twice.
            Assert.Equal("SBLights", GameObject.Find("MountainLight9").GetComponent<Renderer>().sharedMaterial.name);
            Assert.Equal("Green", GameObject.Find("FlashBlock").GetComponent<Renderer>().sharedMaterial.name);
            Assert.Contains("sound: SmorgasBall_Commentary_PushPop", Output.ToString());
            Assert.Contains("sound: CardFlip", Output.ToString());
            EngineLoop.RunFor(2.5f);
            Assert.Equal("Red", GameObject.Find("FlashBlock").GetComponent<Renderer>().sharedMaterial.name);
            Assert.Null(GameObject.Find("MovingPushPop"));
            Assert.True(Output.ToString().Split('\n').Count(l => l.Contains("sound: MountainRumble")) >= 2);
            // Two more seconds, 4.8 s in all, turn the mountain light off again.
            EngineLoop.RunFor(2f);
            Assert.Equal("LightsOff", GameObject.Find("MountainLight9").GetComponent<Renderer>().sharedMaterial.name);
        }

        [Fact]
        public void BalloonsFlyInBesideThePaddleWhichPopsThemAndTheAiPaddleSweeps()
        {
            // The AI paddle's x must change within 19 s.
            var ai = GameObject.Find("AIPaddle").transform;
            float x = ai.position.x;
            EngineLoop.RunFor(19f);
            Assert.NotEqual(x, ai.position.x);
            // The first balloon clone is moved one unit in front of the paddle along z, and it
            // must pop within 0.2 s.
            var balloon = Object.FindObjectsOfType<Transform>().First(t => t.name.StartsWith("Balloon") && t.name.EndsWith("(Clone)"));
            balloon.position = GameObject.Find("Paddle").transform.position + new Vector3(0, 0, 1f);
            EngineLoop.RunFor(0.2f);
            Assert.Contains("sound: BalloonPop", Output.ToString());
        }
    }
}
