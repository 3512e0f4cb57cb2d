// The SpaceFling scene: the round, the GameManager, four planets in a row (each with its gravity field and the
// slingshot that launches to the next one along a path through that hop's obstacle set), the player's figure
// starting on the first planet with the radar that reveals rings and the planets counter that ends the game (the ring
// trophy is on the game's reward object, Sessions.cs). The second hop's gate may send a comet across; the third has a
// meteor orbiting the last planet.
using System.Collections.Generic;
using SpaceFling;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        public static readonly string[] SpaceFlingSounds =
        {
            "OutToLaunch_Commentary_BadLanding", "OutToLaunch_Commentary_MediumLandingBonus", "OutToLaunch_Commentary_PerfectLandingBonus",
            "OutToLaunch_Commentary_Launch", "OutToLaunch_Commentary_SmashThroughMeteor", "OutToLaunch_Commentary_HitByMeteor",
            "OutToLaunch_Commentary_AstronautSmashesThroughMeteorForYou", "OutToLaunch_Commentary_LoseAstronaut", "OutToLaunch_Commentary_RingBonus",
            "SE_Takeoff", "SE_MeteorExplodeSuccess", "SE_MeteorExplodeFail", "SE_LosePushPop", "SE_PickupPushPop", "SE_Landing",
        };

        /// <summary>The animation states the figures play, one int parameter "Pose" (AnimationController data).</summary>
        private static readonly string[] SpaceFlingPoses = { "Idle", "Fly", "FlySpin", "FlyHit", "FlyLand", "FlyCrouch", "FlyIdle", "FlyFloat" };

        [Scene("SpaceFling")]
        public static void SpaceFling()
        {
            var round = Round.Add("SpaceFling", 120f, 1, SpaceFlingSounds);
            // The game's own counter (planets left) ends it; nothing starts the round's timer, so the scene has none.
            round.Timer.gameObject.SetActive(false);
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();
            RegisterPoseData();
            // No game flow of its own raises the instructions: the scene shows them from the start and fades in.
            round.Instructions.SetActive(true);
            Obj("ManualGameHandler").AddComponent<CustomLorvavioScript.ManualGameHandler>();

            PlanetsCounter(round.Root.transform, 3);

            // Planets 100 apart along z; every hop climbs over the gap and comes down on the next planet's top.
            var planets = new GameObject[4];
            for (int i = 0; i < planets.Length; i++) planets[i] = Planet("Planet " + (i + 1), new Vector3(0, 0, 100 * i));
            var sets = new[] { FirstHop(pointsText), SecondHop(pointsText), ThirdHop(pointsText, planets[3]), Prefab("Empty Space") };
            var slings = new Slingshot[planets.Length];
            for (int i = 0; i < planets.Length; i++)
            {
                var target = planets[(i + 1) % planets.Length];
                var sling = Obj("Slingshot", planets[i].transform);
                float z = 100 * i;
                slings[i] = Add<Slingshot>(sling, ("m_Target", target), ("m_WorldObjPrefab", new List<GameObject> { sets[i] }),
                    ("m_pos1", Obj("Path 1", null, new Vector3(0, 25, z + 20)).transform),
                    ("m_pos2", Obj("Path 2", null, new Vector3(0, 30, z + 50)).transform),
                    ("m_pos3", Obj("Path 3", null, new Vector3(0, 25, z + 80)).transform));
                Add<PlanetController>(planets[i], ("m_Sling", sling), ("m_LandingPushpopPoints", 50));
            }

            var pop = Player(planets[0], pointsText, round.Camera);
            Set(slings[0], "m_LaunchObject", pop.gameObject);
            Add<global::SpaceFling.GameManager>(Obj("GameManager"), ("m_PopController", pop), ("m_StartSling", slings[0]));
        }

        private static void RegisterPoseData()
        {
            var states = string.Join(",", System.Array.ConvertAll(SpaceFlingPoses, s => "{\"name\":\"" + s + "\"}"));
            Resources.Register("SpaceFling/PoseData", new TextAsset("{\"animator\":\"\",\"blocks\":[{\"name\":\"Pose\",\"states\":[" + states + "]}]}"));
        }

        /// <summary>An Animator whose states follow the "Pose" parameter, and the AnimationController that sets it.</summary>
        private static AnimationController Poses(GameObject go)
        {
            var c = new AnimatorControllerAsset("Pop");
            for (int i = 0; i < SpaceFlingPoses.Length; i++)
            {
                c.AddState(SpaceFlingPoses[i], 1f, true);
                c.AddTransition(null, SpaceFlingPoses[i]).When("Pose", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            Animator(go, c);
            return Add<AnimationController>(go, ("m_dataname", "SpaceFling/PoseData"));
        }

        private static ParticleSystem Particles(string name, Transform parent)
        {
            var ps = Obj(name, parent).AddComponent<ParticleSystem>();
            var main = ps.main;
            main.playOnAwake = false;
            return ps;
        }

        /// <summary>The counter of planets still to reach: each landing takes one off, none left ends the game.</summary>
        private static void PlanetsCounter(Transform parent, int planets)
        {
            var go = Obj("PlanetsCounter", parent, new Vector3(-0.6f, 0.3f, 0.5f));
            var digits = Obj("Planets", go.transform).AddComponent<TextMeshPro>();
            var info = new Counter.TypeInfo[(int)Counter.eType.TIMER + 1];
            info[(int)Counter.eType.COUNTER_PLANETS] = new Counter.TypeInfo { type = Counter.eType.COUNTER_PLANETS, text = digits };
            var data = new Counter.Data { type = Counter.eType.COUNTER_PLANETS, start = planets, end = 0, endSFX = "", warningLimit = 0, warningSFX = "" };
            Add<Counter>(go, ("m_data", data), ("m_typeInfo", info), ("m_digits", digits), ("m_textColor", Color.white), ("m_textWarningColor", Color.red));
        }

        private static GameObject Planet(string name, Vector3 position)
        {
            var planet = Obj(name, null, position);
            planet.AddComponent<SphereCollider>().radius = 10f;
            var field = Obj("GravityField", planet.transform);
            var trigger = field.AddComponent<SphereCollider>();
            trigger.radius = 20f;
            trigger.isTrigger = true;
            field.AddComponent<GravityField>();
            return planet;
        }

        /// <summary>The player: the path-following root and its steerable figure (the "Ball").</summary>
        private static PopController Player(GameObject startPlanet, PointsText pointsText, Camera camera)
        {
            var root = Obj("Pop", null, startPlanet.transform.position + new Vector3(0, 10.6f, 0));
            var ball = Obj("PushPop", root.transform);
            ball.tag = "Ball";
            ball.AddComponent<SphereCollider>().radius = 0.5f;
            var body = ball.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            body.drag = 5f;
            Poses(ball);
            Add<PointsManager>(ball, ("m_PointsText", pointsText));
            Add<PushPopChainController>(ball, ("m_PositionList", new List<Vector2> { new Vector2(-3, 0), new Vector2(3, 0), new Vector2(0, 3) }));
            GameObject Thruster(string n)
            {
                var t = Obj(n, root.transform);
                Particles("Flame", t.transform);
                t.AddComponent<TrailRenderer>();
                return t;
            }
            // The ring radar: rings stay hidden until it reaches them (EnableRings).
            var radar = Obj("RingRadar", root.transform);
            var reach = radar.AddComponent<SphereCollider>();
            reach.radius = 20f;
            reach.isTrigger = true;
            radar.AddComponent<Rigidbody>().isKinematic = true;
            radar.AddComponent<EnableRings>();
            var cam = Add<CameraFollow>(camera.gameObject, ("whomToFollow", root), ("whomToLook", root), ("m_MaxCameraSpeed", 10f));
            return Add<PopController>(root, ("m_currentPlanet", startPlanet), ("m_SmokeTrail", Particles("SmokeTrail", root.transform)),
                ("m_LaunchVFX", Particles("LaunchVFX", root.transform)), ("m_SpinAttackVFX", Particles("SpinVFX", root.transform)),
                ("m_LandingParticles", Particles("LandingBad", root.transform)), ("m_LandingParticlesBetter", Particles("LandingMedium", root.transform)),
                ("m_LandingParticlesBest", Particles("LandingPerfect", root.transform)), ("m_ThrusterLeft", Thruster("ThrusterLeft")),
                ("m_ThrusterRight", Thruster("ThrusterRight")), ("m_PushpopGuy", ball), ("m_PushpopGuyRotation", ball), ("m_Cam", cam));
        }

        private static GameObject Explosion(string name)
        {
            var p = Prefab(name);
            Particles("Burst", p.transform);
            return p;
        }

        private static void Meteor(Transform set, Vector3 position, int points, PointsText pointsText)
        {
            var meteor = Obj("Meteor", set, position);
            var trigger = meteor.AddComponent<SphereCollider>();
            trigger.radius = 1.5f;
            trigger.isTrigger = true;
            var rocks = new List<GameObject>();
            for (int i = 0; i < 2; i++) rocks.Add(Obj("Rock " + i, meteor.transform, active: false));
            Add<PointsManager>(meteor, ("m_PointsText", pointsText), ("m_Points", -25));
            Add<MeteorExplode>(meteor, ("m_ExplosionParticles", Explosion("MeteorExplosion")), ("m_SpinExplosionParticles", Explosion("MeteorSmash")),
                ("m_Points", points), ("m_Asteroid", rocks));
        }

        private static void Ring(Transform set, Vector3 position, PointsText pointsText)
        {
            var ring = Obj("Ring", set, position);
            ring.tag = "Coins";
            var trigger = ring.AddComponent<SphereCollider>();
            trigger.radius = 1.5f;
            trigger.isTrigger = true;
            ring.AddComponent<MeshRenderer>().enabled = false;
            Add<PointsManager>(ring, ("m_PointsText", pointsText), ("m_Points", 25));
            Add<RingExplode>(ring, ("m_ExplosionParticles", Explosion("RingSparkle")));
            ring.AddComponent<TargetRings>();
            // It bobs up and down: 0.01 a frame at the sine's peak, starting at 270 degrees so it swings about where it is placed.
            Add<OscillateRings>(ring, ("m_MoveDirection", new Vector3(0, 0.01f, 0)), ("m_StartingPhaseDeg", 270));
        }

        /// <summary>A stranded astronaut: picked up by the figure's touch, then tethered behind it.</summary>
        private static void Astronaut(Transform set, Vector3 position, PointsText pointsText)
        {
            var astronaut = Obj("Astronaut", set, position);
            astronaut.tag = "Follower";
            astronaut.AddComponent<SphereCollider>().radius = 0.5f;
            var body = astronaut.AddComponent<Rigidbody>();
            body.useGravity = false;
            var reach = Obj("Reach", astronaut.transform).AddComponent<SphereCollider>();
            reach.radius = 2f;
            reach.isTrigger = true;
            Obj("Tether", astronaut.transform).AddComponent<LineRenderer>().positionCount = 2;
            Add<TheDrop.AnimController>(astronaut, ("m_AnimController", Poses(astronaut)));
            Add<PointsManager>(astronaut, ("m_PointsText", pointsText));
            Add<FloatingPushPopController>(astronaut, ("m_CameraSpeed", 10f));
        }

        // The obstacle sets (placed at the origin, in world coordinates). Path points of hop i: (0,25,100i+20),
        // (0,30,100i+50), (0,25,100i+80); the curve halfway between the last two is at (0,29.4,100i+65.6).
        private static GameObject FirstHop(PointsText pointsText)
        {
            var set = Prefab("Hop 1");
            Ring(set.transform, new Vector3(0, 30, 50), pointsText);
            Astronaut(set.transform, new Vector3(0, 29.4f, 65.6f), pointsText);
            Meteor(set.transform, new Vector3(0, 25, 80), 75, pointsText);
            return set;
        }

        private static GameObject SecondHop(PointsText pointsText)
        {
            var set = Prefab("Hop 2");
            Ring(set.transform, new Vector3(3, 30, 150), pointsText);
            // Passing the gate may (one time in two) send a comet across the hop, far out on the left.
            var gate = Obj("Comet Gate", set.transform, new Vector3(0, 25, 120));
            var zone = gate.AddComponent<SphereCollider>();
            zone.radius = 3f;
            zone.isTrigger = true;
            var comet = Prefab("Comet");
            comet.AddComponent<MeshRenderer>();
            comet.AddComponent<Comet>();
            var spawn = Obj("Comet Spawn", set.transform, new Vector3(-60, 40, 140));
            spawn.transform.rotation = Quaternion.Euler(0, 90, 0);
            Add<CometTrigger>(gate, ("m_SpawnPointComet", spawn), ("m_CometObject", comet));
            return set;
        }

        private static GameObject ThirdHop(PointsText pointsText, GameObject lastPlanet)
        {
            var set = Prefab("Hop 3");
            Astronaut(set.transform, new Vector3(0, 30, 250), pointsText);
            Meteor(set.transform, new Vector3(-3, 29.4f, 265.6f), 75, pointsText);
            Meteor(set.transform, new Vector3(0, 25, 280), 75, pointsText);
            Add<MeteorRevolution>(Obj("Orbiting Meteor", set.transform, new Vector3(0, 14, 300)), ("m_ParentPlanet", lastPlanet), ("m_GravityAcceleration", 5f));
            return set;
        }
    }
}
