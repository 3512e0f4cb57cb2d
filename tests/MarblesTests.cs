// The Marbles race, built by play/'s scene builder: start screens, rolling, coins, checkpoint and death plane,
// finish, end screen and reset; the track dressing, the fireworks and race clock, the practice marble; the rules for hard hits, the time limit, a dropped player, a player connected before
// the start screens close and the sliding platform; a one-player choice racing one marble, which the board follows; the
// networked start with its spinner sync and rolling marble.
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Drives the Marbles race scene with simulated input and fixed steps of engine time, then
    /// checks avatar positions, coin counts and the shared Output log, which records entries such
    /// as "text", "sound" and "log". Most tests call StartRace first, then steer with the sticks
    /// and let the engine loop run a set number of seconds before asserting. The practice-marble
    /// test loads the scene without StartRace, so the start screens are still up while it runs. The
    /// networked test loads a separate scene and resets the network peer type in a finally block,
    /// so later tests never start as a server.
    /// </summary>
    public class MarblesTests : EngineTest
    {
        /// <summary>Loads the race for the players the lobby chose (two unless told), closes the start screens with a
        /// key, connects both players, dismisses the instructions and runs through the countdown.</summary>
        private static void StartRace(uint players = 2)
        {
            // The lobby count is static and read when the scene builds, so it must be set before
            // LoadNow; the one-player test passes 1 here to get a single marble.
            MultiglassesLobby.desiredPlayerCount = players;
            // The round clock's start is a static that outlives a scene: a fresh program starts it at 0.
            typeof(Game_Marbles).GetField("s_StartTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0f);
            Scenes.RegisterAll();
            SceneManager.LoadNow("Marbles");
            // The 1.2 s wait lets the start screens come up before Return is held for 0.1 s, and
            // the key is released explicitly so it is not still held down when the race begins.
            EngineLoop.RunFor(1.2f);
            UnityEngine.Input.SetKey(KeyCode.Return, true);
            EngineLoop.RunFor(0.1f);
            UnityEngine.Input.SetKey(KeyCode.Return, false);
            // Players connect only after the start screens close; the test for players connected
            // earlier calls Connect before this helper, so these calls then run a second time.
            Host.Connect(PlayerIndex.One);
            Host.Connect(PlayerIndex.Two);
            EngineLoop.RunFor(0.5f);
            // A 0.2 s full trigger pull by player one dismisses the instructions, and the 5 s run
            // covers the countdown, so the race is live when the helper returns.
            Host.SetTrigger(PlayerIndex.One, 1f);
            EngineLoop.RunFor(0.2f);
            Host.SetTrigger(PlayerIndex.One, 0f);
            EngineLoop.RunFor(5f);
        }

        /// <summary>
        /// Avatar names are 1-based while PlayerController.Fetch is 0-based, so Avatar(1) belongs
        /// to Fetch(0); Find returns null for a player the scene never built.
        /// </summary>
        private static GameObject Avatar(int player) { return GameObject.Find("Player_" + player + "_Avatar"); }

        [Fact]
        public void MarblesRollPickUpCoinsFinishAndTheEndScreenShowsNameCoinsAndTime()
        {
            StartRace();
            // Only player one steers, and (0, 1) rolls along +z, so player two must still be at z
            // 0 to one decimal while player one passes z 59 within 12 s.
            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            EngineLoop.RunFor(12f);
            var pc = PlayerController.Fetch(0);
            Assert.Equal(3, pc.m_Coins);
            Assert.True(Avatar(1).transform.position.z > 59f);
            Assert.Equal(0f, Avatar(2).transform.position.z, 1);
            // Exactly three coins must be collected on the straight run, and both the coin label
            // and the counter show the same 3.
            Assert.Contains("text P1 Coins: Coins: 3", Output.ToString());
            Assert.Contains("text P1 CoinCounter: 3", Output.ToString());
            Assert.Contains("sound: Fireworks", Output.ToString());
            // The race reports no player's score: player one's win is not called a draw on the end panel.
            Assert.Contains("text Prompt: 1: play again   2: main menu", Output.ToString());
            Assert.DoesNotContain("text GameResult", Output.ToString());

            // The output is captured after F12 so that the reset check below reads only what Space
            // adds; the time pattern accepts 9 or 10 whole seconds followed by four more digits,
            // which allows for frame timing.
            Key(KeyCode.F12);
            string output = Output.ToString();
            Assert.Contains("text P1 Name: <color=#ff0000ff>Player1</color>\\n", output);
            Assert.Contains("text P1 Coins Total: 3\\n", output);
            Assert.Matches(@"text P1 Time: 00:(09|10):\d{4}\\n", output);
            Assert.Contains("text P2 Coins Total: 0\\n", output);

            Key(KeyCode.Space);
            // Reading only the new output means the start prompt must be shown again by the reset,
            // not just remain from the first start.
            Assert.Contains("text P1 Start: Roll to the finish! Any key to start", Output.ToString().Substring(output.Length));
        }

        [Fact]
        public void AOnePlayerChoiceRacesOneMarbleAndTheBoardFollowsIt()
        {
            StartRace(1);
            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            EngineLoop.RunFor(2f);
            // With one player only the Player_1 avatar exists, while the second slot in m_players
            // is kept but inactive.
            Assert.Null(Avatar(2));
            Assert.False(Object.FindObjectOfType<PlayerManager_Marbles>().m_players[1].activeSelf);
            Assert.True(Avatar(1).transform.position.z > 3f);
            // Exact equality with the avatar position shows the board is moved onto the marble
            // rather than lagging behind it.
            Assert.Equal(Avatar(1).transform.position, GameObject.Find("GameBoard").transform.position);
        }

        [Fact]
        public void FallingOnTheDeathPlaneRespawnsAtTheLastCheckpoint()
        {
            StartRace();
            // Player two rolls forward for 3 s to pass the checkpoint, then steers along +x off
            // the track for 4 s; the burst sound plus the position (0, 1, 12) show a respawn at
            // that checkpoint rather than at the start.
            Host.SetStick(PlayerIndex.Two, new Vector2(0, 1));
            EngineLoop.RunFor(3f);
            Host.SetStick(PlayerIndex.Two, new Vector2(1, 0));
            EngineLoop.RunFor(4f);
            Assert.Contains("sound: MarbleBurst", Output.ToString());
            Assert.Equal(new Vector3(0, 1, 12), Avatar(2).transform.position);
        }

        [Fact]
        public void AMarbleOnTheSlidingPlatformRidesIt()
        {
            StartRace();
            var platform = GameObject.Find("Platform").transform;
            // The marble is placed 0.6 above the platform and given 0.3 s to settle before
            // sampling, so the 0.2 s comparison measures riding rather than landing.
            Avatar(2).transform.position = platform.position + new Vector3(0, 0.6f, 0);
            EngineLoop.RunFor(0.3f);
            float platformX = platform.position.x, marbleX = Avatar(2).transform.position.x;
            EngineLoop.RunFor(0.2f);
            // The platform must move more than 0.1 in x, and the marble's x shift must match it to
            // one decimal.
            Assert.True(Mathf.Abs(platform.position.x - platformX) > 0.1f);
            Assert.Equal(platform.position.x - platformX, Avatar(2).transform.position.x - marbleX, 1);
        }

        [Fact]
        public void AHardHitBetweenMarblesEjectsTheFasterHoldersCoins()
        {
            StartRace();
            var holder = PlayerController.Fetch(0);
            // Ten coins, and a 12 units/s run along z into a marble offset 0.4 in x, leave the
            // holder with 9, so this glancing hit ejects one coin.
            holder.m_Coins = 10;
            // A glancing hit: the holder keeps its sideways speed, so the one it hits ends up slower.
            Avatar(2).transform.position = new Vector3(-0.4f, 0.5f, 2);
            Avatar(1).GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 12);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(9, holder.m_Coins);
            Assert.Contains("sound: CoinsLost", Output.ToString());
        }

        [Fact]
        public void APendingPenaltyTakesATenthOfTheCoinsOnAHardHitOnTheTrack()
        {
            StartRace();
            var holder = PlayerController.Fetch(0);
            // From 25 coins the holder keeps 23: a tenth of 25 is 2.5 and two coins are taken, so
            // the fraction is dropped; the flag is then cleared, so the penalty applies only once.
            holder.m_Coins = 25;
            Avatar(1).GetComponent<CoinPouch>().m_CoinPenalty = true;
            // Dropped onto the track: no other player is hit, so only the pending penalty counts.
            Avatar(1).transform.position = new Vector3(-1, 3, 0);
            Avatar(1).GetComponent<Rigidbody>().velocity = new Vector3(0, -10, 0);
            EngineLoop.RunFor(0.5f);
            Assert.Equal(23, holder.m_Coins);
            Assert.False(Avatar(1).GetComponent<CoinPouch>().m_CoinPenalty);
        }

        [Fact]
        public void TheTimeLimitEndsTheGame()
        {
            StartRace();
            // Build.Set writes the private limit field by name; after 2 s there are no results
            // yet, but by 4 s the 3 s limit has ended the game, and player two, who never
            // finished, shows a time of 00:03.
            Build.Set(Object.FindObjectOfType<GameLifetime>(), "m_TotalGameTime", 3f);
            EngineLoop.RunFor(2f);
            Assert.DoesNotContain("text P1 Results", Output.ToString());
            EngineLoop.RunFor(2f);
            Assert.Contains("text P1 Results: Results", Output.ToString());
            Assert.Contains("text P2 Time: 00:03:", Output.ToString());
        }

        [Fact]
        public void ADisconnectedPlayerStopsRollingUntilAllAreBack()
        {
            StartRace();
            // While player two is away, player one's full forward stick moves its marble less than
            // 0.05 in 2 s.
            Host.Disconnect(PlayerIndex.Two);
            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            EngineLoop.RunFor(2f);
            Assert.Equal(0f, Avatar(1).transform.position.z, 1);
        }

        [Fact]
        public void PlayersConnectedBeforeTheStartScreensCloseRoll()
        {
            Host.Connect(PlayerIndex.One);
            Host.Connect(PlayerIndex.Two);
            StartRace();
            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            EngineLoop.RunFor(2f);
            Assert.True(Avatar(1).transform.position.z > 3f);
        }

        [Fact]
        public void TrackPiecesTurnTheFlagWavesFromTheStartAndTheRampKeepsItsOwnMesh()
        {
            StartRace();
            var windmill = GameObject.Find("Windmill").transform;
            // The windmill turns 45 degrees per second and the sign's yaw tracks Time.time × 30
            // from time zero; DeltaAngle keeps both checks correct when the angle wraps past 360.
            float before = windmill.eulerAngles.y;
            EngineLoop.RunFor(1f);
            Assert.Equal(45f, Mathf.DeltaAngle(before, windmill.eulerAngles.y), 0);
            Assert.Equal(0f, Mathf.DeltaAngle(Time.time * 30f, GameObject.Find("Sign").transform.eulerAngles.y), 0);
            Assert.True(GameObject.Find("Flag").GetComponent<Animation>().isPlaying);
            var ramp = GameObject.Find("Ramp");
            // The ramp's collider mesh is a generated one whose name starts with "Mesh_", and it
            // is the same instance as the mesh its filter shows.
            Assert.StartsWith("Mesh_", ramp.GetComponent<MeshCollider>().sharedMesh.name);
            Assert.Same(ramp.GetComponent<MeshFilter>().sharedMesh, ramp.GetComponent<MeshCollider>().sharedMesh);
        }

        [Fact]
        public void TheGateCheersAndTheFinishThrowsSparksThatGoAndShowsTheRaceClocksFinalTime()
        {
            StartRace();
            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            // Within 10 s of forward stick player one passes the gate, which cheers, and finishes;
            // a final time starting with "00:0" means under ten seconds.
            EngineLoop.RunFor(10f);
            Assert.Contains("sound: Cheer", Output.ToString());
            Assert.Contains("text FinalTime: 00:0", Output.ToString());
            Assert.True(GameObject.Find("FinalTime").activeSelf);
            // Find returns one spark among the clones; it must have a 0.8 red channel and rise
            // over 0.3 s, and after 3 s more no spark or fireworks clone may remain.
            var spark = GameObject.Find("Spark(Clone)");
            float y = spark.transform.position.y;
            Assert.Equal(0.8f, spark.GetComponent<Renderer>().material.color.r, 2);
            EngineLoop.RunFor(0.3f);
            Assert.True(spark.transform.position.y > y);
            EngineLoop.RunFor(3f);
            Assert.True(GameObject.Find("Spark(Clone)") == null && GameObject.Find("Fireworks(Clone)") == null);
        }

        [Fact]
        public void ThePracticeMarbleRollsWithPlayerTwosStickOnly()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Marbles");
            Host.Connect(PlayerIndex.One);
            Host.Connect(PlayerIndex.Two);
            var marble = GameObject.Find("PracticeMarble").transform;
            // Player one's stick must leave the practice marble within 0.01 of z 0, and only
            // player two's stick moves it past 0.2.
            Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
            EngineLoop.RunFor(0.5f);
            Assert.Equal(0f, marble.position.z, 2);
            Host.SetStick(PlayerIndex.Two, new Vector2(0, 1));
            EngineLoop.RunFor(0.5f);
            Assert.True(marble.position.z > 0.2f);
        }

        [Fact]
        public void TheServerSyncsPlayersAndCoinsThenStartsTheClockAndTheLocalMarbleRollsWithOnePairOfGlasses()
        {
            Scenes.RegisterAll();
            // The finally block resets the peer type even when an assertion fails, since the
            // network state is static and would otherwise carry into later tests.
            try
            {
                Host.Connect(PlayerIndex.One);
                SceneManager.LoadNow("MarblesNetworked");
                // The 4.5 s wait covers server start-up and the player sync, which creates the
                // local controller before the start screen can appear.
                EngineLoop.RunFor(4.5f);
                // The start screen entered once the player sync made the local controller; a key closes it.
                Assert.True(GameObject.Find("StartScreen").activeInHierarchy);
                Key(KeyCode.Return);
                EngineLoop.RunFor(3f);
                // Both coins and spinners get their network views enabled once the game has
                // started.
                Assert.True(Object.FindObjectOfType<Coin>().GetComponent<NetworkingShim.NetworkView>().enabled);
                Assert.True(Object.FindObjectOfType<SpinnerSync>().GetComponent<NetworkingShim.NetworkView>().enabled);
                // Three seconds after the key the race clock reads between 0 and 1, so it started
                // shortly before this check and not when the scene loaded.
                Assert.InRange(Game_Marbles.time, 0f, 1f);
                Assert.Contains("log: OnServerInitialized()", Output.ToString());
                Assert.Contains("log: ServerStartGame", Output.ToString());
                Host.SetStick(PlayerIndex.One, new Vector2(0, 1));
                EngineLoop.RunFor(2f);
                Assert.Contains("text P1 Coins: Coins: 2", Output.ToString());
                Key(KeyCode.F12);
                Assert.Contains("text P1 Coins Total: 3\\n", Output.ToString());
                // No exception may be logged anywhere along this networked path.
                Assert.DoesNotContain("exception", Output.ToString());
            }
            finally { NetworkingShim.Network.SetPeerType(NetworkingShim.NetworkPeerType.Disconnected); }
        }
    }
}
