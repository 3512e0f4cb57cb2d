// The PongBoard scene: the Pong table with the pieces of the other SmorgasBall boards. Along the top the three
// grand-prize push-pop pins (three down drop the launch pipe's shield and raise them) and the AI paddle; on the walls
// the teleporter and the score pipe (a ball rides it); in the corners the cannon and the twirly-wirly (each takes the
// ball, plays its show and gives a new one); on the board the boxing glove (it punches back a ball of another kind), a
// moving push-pop, the push-pop cannon, a card spinner, the mountain walls that hold the ball, a ball-swap block, a
// block that flashes green, the mountain lights, a scrolling light strip, the magnet portal and a patch that frees the
// ball's axes; balloons fly in beside the paddle, which pops them. Every new ball rolls off down-left, so each piece
// hands its ball to the next: the launched ball rides the score pipe, comes out towards the glove, the glove's ball
// rolls into the teleporter, which sends it from the top left into the cannon; the cannon's ball rolls into the
// twirly-wirly, the twirl's ball onto the ball swap, whose level-2 ball comes off the shield up into the pins.
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        private static GameObject PongPiece(string name, Transform table, Vector3 position, Vector3 size, bool trigger)
        {
            var go = Obj(name, table, position);
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return go;
        }

        private static AudioSource PongSound(GameObject go, string clip)
        {
            var a = go.AddComponent<AudioSource>();
            a.playOnAwake = false;
            a.clip = new AudioClip(clip, 0.5f);
            return a;
        }

        private static Material PongMaterial(string name) { return new Material(Shader.Find("Standard")) { name = name }; }

        /// <summary>A prefab that only shows something (a cannon ball in flight, an explosion, a push-pop figure).</summary>
        private static GameObject PongShow(string name, params string[] clips)
        {
            var p = Prefab(name);
            if (clips.Length > 0) PongAnimation(p, System.Array.ConvertAll(clips, c => (c, 1f, WrapMode.Once)));
            return p;
        }

        private static void PongBoardPieces(Transform table, PongBalls balls, PongBalls gloveBalls, PongBalls teleportBalls, PongBalls pipeBalls, PointsText pointsText, PhysicMaterial bounce)
        {
            SoundGroups(1f, "SmorgasBall_Commentary_GrandPrize", "SmorgasBall_Commentary_PushPop");
            var pushPopFigure = PongShow("PushPopTarget");

            // The grand prize: three pins along the top; the third down drops the pipe's shield and raises them all.
            var shield = Obj("PipeShield", table, new Vector3(19, 0, 12));
            var grand = Obj("GrandPrize", table, new Vector3(0, 0, 33));
            var pins = new GameObject[3];
            var script = Add<Pong_PushPop_GrandPrize>(grand, ("PushPopPrefab", pushPopFigure), ("GrandScore", Obj("GrandScore", grand.transform)),
                ("MagnetEffect", Obj("MagnetEffect", grand.transform).AddComponent<ParticleSystem>()), ("PipeShield", shield),
                ("SoundPriority", AudioManager.ePriority.MEDIUM), ("SoundGroup", "SmorgasBall_Commentary_GrandPrize"), ("WaitTimeVO", 0f));
            for (int i = 0; i < 3; i++)
            {
                pins[i] = PongPiece("Pin" + (i + 1), grand.transform, new Vector3(-5 + 5 * i, 0, 0), new Vector3(2, 4, 1), false);
                pins[i].GetComponent<BoxCollider>().sharedMaterial = bounce;
                PongAnimation(pins[i], ("PinFall", 0.5f, WrapMode.ClampForever), ("PinReturn", 0.5f, WrapMode.ClampForever));
                Add<Pong_PushPop_GrandPrize_Collide>(pins[i], ("ParentScript", script), ("ParentObj", grand), ("FallingAnimation", "PinFall"),
                    ("TargetHitEffect", Obj("PinHitEffect", pins[i].transform).AddComponent<ParticleSystem>()));
            }
            Set(script, "Target1", pins[0]);
            Set(script, "Target2", pins[1]);
            Set(script, "Target3", pins[2]);
            var ai = PongPiece("AIPaddle", table, new Vector3(-18, 0, 18), new Vector3(4, 4, 1), false);
            Add<Pong_AI>(ai, ("farEnd", Obj("AIPaddleFarEnd", table, new Vector3(-8, 0, 18)).transform));

            // On the walls the teleporter and the score pipe, on the board the boxing glove.
            var teleporter = PongPiece("Teleporter", table, new Vector3(-19.5f, 0, -5), new Vector3(1, 4, 4), false);
            teleporter.AddComponent<Rigidbody>().isKinematic = true;
            Add<Teleporter>(teleporter, ("TeleportDestination", Obj("TeleportDestination", table, new Vector3(-19.4f, 0, 27.2f)).transform),
                ("CollidedObjTag", "Ball"), ("TeleportedBall", teleportBalls[0].GetComponent<Rigidbody>()));
            var glove = PongPiece("BoxingGlove", table, new Vector3(-9.9f, 0, 8), new Vector3(2, 4, 4), true);
            PongAnimation(glove, ("Boxing Glove", 0.3f, WrapMode.Once));
            Add<Boxing_Glove>(glove, ("Level1BallPrefab", gloveBalls[0]), ("Level2BallPrefab", gloveBalls[1]), ("Level3BallPrefab", gloveBalls[2]),
                ("Level4BallPrefab", gloveBalls[3]), ("Level5BallPrefab", gloveBalls[4]));
            var pipe = Obj("ScorePipe", table, new Vector3(19, 0, 30));
            pipe.AddComponent<MeshRenderer>().material = PongMaterial("ScorePipeDark");
            var pipeMouth = PongPiece("ScorePipeMouth", pipe.transform, Vector3.zero, new Vector3(2, 4, 2), true);
            Add<Ball_ScoreEvent>(pipeMouth, ("EndSpawnLocation", Obj("ScorePipeEnd", table, new Vector3(-6.5f, 0, 12.5f)).transform), ("WaitTime", 1.3f),
                ("Level1PipeBallPrefab", pipeBalls[0]), ("Level2PipeBallPrefab", pipeBalls[1]), ("Level3PipeBallPrefab", pipeBalls[2]),
                ("Level4PipeBallPrefab", pipeBalls[3]), ("Level5PipeBallPrefab", pipeBalls[4]), ("Level1BallPrefab", balls[0]), ("Level2BallPrefab", balls[1]),
                ("Level3BallPrefab", balls[2]), ("Level4BallPrefab", balls[3]), ("Level5BallPrefab", balls[4]), ("AnimationName", "Ball Right Pipe"),
                ("PipeLight", PongMaterial("ScorePipeLit")), ("Pipe", pipe));

            // In the corners: the cannon and the twirly-wirly.
            var cannon = PongPiece("Cannon", table, new Vector3(-17, 0, 24), new Vector3(3, 4, 3), true);
            Add<Cannon_Boom>(cannon, ("CannonGateCollider", Obj("CannonGate", cannon.transform, active: false)), ("CannonBallStart", PongShow("CannonBallStart")),
                ("CannonBallFire", PongShow("CannonBallFire")), ("CannonBallEnd", PongShow("CannonBallEnd")), ("NewPongBall", balls[0]),
                ("CannonFireTransform", Obj("CannonMuzzle", cannon.transform, new Vector3(2, 0, 0)).transform),
                ("NewBallSpawnTransform", Obj("CannonLanding", table, new Vector3(-8, 0, -13)).transform), ("ShooterExplosion", PongShow("CannonExplosion")),
                ("PushPopAY", PongSound(cannon, "PushPopAY")));
            var twirly = PongPiece("TwirlyWirly", table, new Vector3(-17, 0, -25), new Vector3(3, 4, 3), true);
            var scoreSpawn = Prefab("TwirlyScore");
            Add<ScoreTarget>(scoreSpawn, ("m_ScoreMode", ScoreTarget.eScoreMode.OnStart), ("m_PointsTextPrefab", pointsText), ("m_Points", 50));
            Add<TwirlyWirly>(twirly, ("TwirlyBall", PongShow("TwirlyBall")), ("PongBall", balls[0].GetComponent<Rigidbody>()),
                ("BallTwirlySpawnTransform", Obj("TwirlyExit", table, new Vector3(-2, 0, -9)).transform),
                ("Confetti", Obj("TwirlyConfetti", twirly.transform).AddComponent<ParticleSystem>()), ("TwirlyGateCollider", Obj("TwirlyGate", twirly.transform, active: false)),
                ("ScoreSpawn", scoreSpawn));

            // On the board.
            var moving = Obj("MovingPushPop", table, new Vector3(8, 0, -12));
            moving.AddComponent<SphereCollider>().radius = 1.5f;
            Add<Moving_PushPop>(moving, ("PushPopTarget", pushPopFigure), ("Geometry", Obj("PushPopGeometry", moving.transform)),
                ("SoundPriority", AudioManager.ePriority.MEDIUM), ("SoundGroup", "SmorgasBall_Commentary_PushPop"), ("WaitTimeVO", 0f));
            var pushPop = Prefab("PushPop");
            pushPop.tag = "Player";
            pushPop.AddComponent<SphereCollider>().radius = 0.5f;
            var pushPopCannon = PongPiece("PushPopCannon", table, new Vector3(-8, 0, -14), new Vector3(3, 4, 3), true);
            Add<Cannon_PushPop>(pushPopCannon, ("ShootingExplosion", PongShow("PushPopExplosion")),
                ("SpawnLocation", Obj("PushPopSpawn", pushPopCannon.transform).transform), ("PushPop", pushPop));
            var card = PongPiece("CardScore", table, new Vector3(-14, 0, 4), new Vector3(2, 4, 2), true);
            var spinner = Obj("CardSpinner", card.transform);
            PongAnimation(spinner, ("CardSpin", 1f, WrapMode.Once));
            spinner.AddComponent<AudioSource>();
            PongAnimation(card, ("CardSpin", 1f, WrapMode.Once));
            Add<CardScore>(card, ("SpinnerAnimation", "CardSpin"), ("HitSounds", new[] { new AudioClip("CardFlip", 0.3f) }), ("SpinnerParent", spinner));
            var holder = PongPiece("BallHolder", table, new Vector3(10, 0, -4), new Vector3(3, 4, 3), true);
            var walls = Obj("MountainWalls", holder.transform);
            PongAnimation(walls, ("MountainBumbersAnimate", 1f, WrapMode.Once));
            Add<Ball_Holder>(holder, ("WaitTime", 2f), ("HolderAudio", PongSound(holder, "MountainRumble")), ("MountainWalls", walls),
                ("Explosion", Obj("HolderExplosion", holder.transform).AddComponent<ParticleSystem>()));
            var swap = PongPiece("BallSwap", table, new Vector3(-12, 0, -22), new Vector3(3, 4, 1), false);
            Add<Ball_Swap>(swap, ("NewBall", balls[1]), ("NewBallTransform", Obj("BallSwapOut", table, new Vector3(10, 0, 25.35f)).transform));
            var flash = PongPiece("FlashBlock", table, new Vector3(5, 0, 3), new Vector3(2, 4, 1), false);
            Material red = PongMaterial("Red"), green = PongMaterial("Green");
            flash.AddComponent<MeshRenderer>().material = red;
            Add<Score_Change_Material>(flash, ("Red", red), ("Green", green), ("Confetti", Obj("FlashConfetti", flash.transform).AddComponent<ParticleSystem>()));
            var mountain = PongPiece("MountainLights", table, new Vector3(14, 0, 24), new Vector3(4, 4, 4), true);
            Material lightsOn = PongMaterial("SBLights"), lightsOff = PongMaterial("LightsOff");
            var lights = new System.Collections.Generic.List<(string, object)> { ("SBLights", lightsOn), ("LightsOff", lightsOff) };
            for (int i = 1; i <= 9; i++)
            {
                var l = Obj("MountainLight" + i, mountain.transform);
                l.AddComponent<MeshRenderer>().material = lightsOff;
                lights.Add(("MountainLight" + i, l));
            }
            Add<Mountain_Lights>(mountain, lights.ToArray());
            var strip = PongPiece("LightStrip", table, new Vector3(-14, 0, -10), new Vector3(3, 4, 3), true);
            Add<Light_Scroller>(strip, ("UScrollSpeed", 0.5f), ("m_renderer", strip.AddComponent<MeshRenderer>()));
            var portal = PongPiece("MagnetPortal", table, new Vector3(5.5f, 0, 19.35f), new Vector3(3, 4, 3), true);
            Add<MagnetPortal>(portal, ("PortalEffectAudio", PongSound(portal, "PortalWhoosh")), ("PortalEffect", portal.AddComponent<ParticleSystem>()));
            PongPiece("LooseAxes", table, new Vector3(-5, 0, -8), new Vector3(3, 4, 3), true).AddComponent<disable_rigidbody>();

            // Balloons fly in beside the paddle, which pops them.
            var balloons = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                balloons[i] = Prefab("Balloon" + (i + 1));
                balloons[i].tag = "Balloon";
                balloons[i].AddComponent<SphereCollider>().radius = 1f;
                balloons[i].AddComponent<Rigidbody>().useGravity = false;
                PongAnimation(balloons[i], ("Moving_Balloon_Left", 4f, WrapMode.Once), ("Moving_Balloon_Right", 4f, WrapMode.Once));
            }
            Add<Spawn_Balloons>(Obj("Balloons", table), ("Balloon1", balloons[0]), ("Balloon2", balloons[1]), ("Balloon3", balloons[2]),
                ("BalloonSpawnLocationLeft", Obj("BalloonsLeft", table, new Vector3(-6, 0, -20)).transform),
                ("BalloonSpawnLocationRight", Obj("BalloonsRight", table, new Vector3(6, 0, -20)).transform));
            var paddle = table.Find("Player/Paddle").gameObject;
            Add<Balloon_Pop>(paddle, ("BalloonPop", PongSound(Obj("BalloonPopSound", paddle.transform), "BalloonPop")));
        }
    }
}
