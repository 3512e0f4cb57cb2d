// The Snow scene (skiing): the round, the game controller, the skier (tagged Player: its physics body, player
// controller, respawn scanner, the character model whose poses the states set, and the alert scanner ahead of
// it) on a long slope running down +z, with respawn zones, gates with their flags and points popups, a ramp,
// hazards, the hazard alert over the camera, a cloud and the snow HUD.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityStandardAssets.Utility;
using Uno;
using static Play.Build;
using CharacterController = Uno.CharacterController;
using SnowGame = Uno.Snow.GameController;

namespace Play
{
    public static partial class Scenes
    {
        public const int SnowGroundLayer = 8;

        public static readonly string[] SnowSounds = { "SFX_PointsBonus" };

        /// <summary>The poses of the skier's model (its AnimationController data, Snow/Data/SkierAnimation).</summary>
        private static readonly string[] SnowPoses = { "Idle", "Ski", "Push", "Trick", "Crash" };

        /// <summary>What a pose's clip shows: the model's pose, printed as it starts.</summary>
        public class ShowPose : StateMachineBehaviour
        {
            public string pose;
            public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { EngineLoop.Print("pose " + animator.transform.parent.name + ": " + pose); }
        }

        [Scene("Snow")]
        public static void Snow()
        {
            LayerMask.Define("Ground", SnowGroundLayer);
            var round = Round.Add("Snow", 50f, 1, SnowSounds);
            // The scene starts with the fade and the instructions up; the countdown after them starts the game.
            round.Instructions.SetActive(true);
            Obj("ManualGameHandler").AddComponent<CustomLorvavioScript.ManualGameHandler>();

            var slope = Obj("Slope", null, new Vector3(0, -0.5f, 150f));
            slope.layer = SnowGroundLayer;
            slope.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 320f);
            // The ramp: a board tilted up toward downhill, its lip 1 m over the snow at z 61, in line with gate 2.
            var ramp = Obj("Ramp", null, new Vector3(4f, 0f, 58f));
            ramp.layer = SnowGroundLayer;
            ramp.transform.rotation = Quaternion.Euler(-18f, 0, 0);
            ramp.AddComponent<BoxCollider>().size = new Vector3(4f, 0.2f, 6.5f);
            Trigger<SnowRampTrigger>("RampZone", new Vector3(4f, 1f, 57f), new Vector3(4f, 3f, 8f));
            Trigger<SnowRampBoostTrigger>("RampBoost", new Vector3(4f, 1.5f, 60.5f), new Vector3(4f, 3f, 1f));

            for (int i = 0; i < 12; i++) Respawn("Respawn " + (i + 1), 25f * i);

            var points = SnowPointsText();
            Gate("Gate 1", new Vector3(0, 0, 25f), points);
            Gate("Gate 2", new Vector3(4f, 0, 45f), points);
            Gate("Gate 3", new Vector3(4f, 0, 90f), points);
            Gate("Gate 4", new Vector3(-3f, 0, 140f), points);
            Hazard("Rock", new Vector3(4f, 0.5f, 115f));
            Hazard("Tree", new Vector3(-9f, 1f, 175f));

            var skier = Skier(new Vector3(0, 0.6f, 2f));
            Add<SnowGame>(Obj("GameController"));

            // The camera follows the skier; the hazard alert and the HUD sit in front of it.
            var cam = round.Camera.transform;
            Add<FollowTarget>(cam.gameObject, ("target", skier.transform), ("offset", new Vector3(0, 3f, -6f)));
            var alertPrefab = Prefab("HazardAlert");
            Add<SnowAlert>(alertPrefab, ("m_rangeX", 2f), ("m_positionY", 1f), ("m_positionZ", 4f));
            Obj("Sign", alertPrefab.transform).AddComponent<MeshRenderer>();
            Add<SnowAlertController>(Obj("Alerts", cam), ("m_alertDescriptions", new List<SnowAlertController.AlertDescription>
                { new SnowAlertController.AlertDescription { id = "Hazard", prefab = alertPrefab } }));
            var hud = Obj("SnowHUD", cam);
            Add<SnowUI>(hud, ("m_positionY", -0.5f), ("m_positionZ", 2f));
            var cloud = Obj("Cloud", null, new Vector3(-10f, 6f, 80f));
            cloud.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            Add<SnowCloud>(cloud, ("m_minPosition", 0f), ("m_maxPosition", 4f), ("m_minAlpha", 0.3f));
        }

        private static GameObject Trigger<T>(string name, Vector3 position, Vector3 size) where T : Component
        {
            var go = Obj(name, null, position);
            var box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = true;
            go.AddComponent<T>();
            return go;
        }

        /// <summary>A respawn point at the start of the 25 m stretch it covers: the skier's scanner sees it while the skier is there.</summary>
        private static void Respawn(string name, float z)
        {
            var go = Obj(name, null, new Vector3(0, 0.6f, z + 2f));
            go.tag = "Respawn";
            var box = go.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 0.5f, 12.5f);
            box.size = new Vector3(200f, 4f, 25f);
            box.isTrigger = true;
        }

        /// <summary>A gate: passing between its flags scores; a flag pole the skier hits falls (its collider goes off).</summary>
        private static void Gate(string name, Vector3 position, PointsTextNew points)
        {
            var gate = Obj(name, null, position);
            var box = gate.AddComponent<BoxCollider>();
            box.center = new Vector3(0, 1.5f, 0);
            box.size = new Vector3(3f, 3f, 0.5f);
            box.isTrigger = true;
            Add<SnowGate>(gate, ("m_value", 100), ("m_points", points));
            foreach (var x in new[] { -1.75f, 1.75f })
            {
                var flag = Obj("Flag", gate.transform, new Vector3(x, 1f, 0));
                flag.AddComponent<BoxCollider>().size = new Vector3(0.2f, 2f, 0.2f);
                flag.AddComponent<SnowFlag>();
            }
        }

        private static void Hazard(string name, Vector3 position)
        {
            var go = Obj(name, null, position);
            go.tag = "Hazard";
            go.AddComponent<BoxCollider>().size = new Vector3(2f, 1f + position.y, 1f);
            go.AddComponent<SnowHazard>();
        }

        private static GameObject Skier(Vector3 position)
        {
            var skier = Obj("Skier", null, position);
            skier.tag = "Player";
            var capsule = skier.AddComponent<CapsuleCollider>();
            capsule.radius = 0.4f;
            capsule.height = 1.2f;
            // Skis glide: next to no friction on the snow.
            capsule.sharedMaterial = new PhysicMaterial("Skis") { dynamicFriction = 0.02f, staticFriction = 0.02f, frictionCombine = PhysicMaterialCombine.Minimum };
            var body = skier.AddComponent<Rigidbody>();
            body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            var ski = new Uno.Snow.PlayerController.PhysicsParameters
            {
                pushForce = 3f, minForce = 1f, force = 6f, minVelocity = 0.5f, maxVelocity = 6f, drag = 1f, angularDrag = 2f,
                torque = 0.15f, torqueBoost = 1f, modifierBoost = 1f, collisionDistance = 0.7f,
            };
            var air = new Uno.Snow.PlayerController.PhysicsParameters
            {
                pushForce = 0f, minForce = 0f, force = 0f, minVelocity = 0f, maxVelocity = 8f, drag = 0.1f, angularDrag = 0.5f,
                torque = 1f, torqueBoost = 2f, modifierBoost = 1f, collisionDistance = 0.7f,
            };
            var controls = new Uno.Snow.PlayerController.ControlParameters
            {
                velocity = 4f, maxVelocity = 1f, dampTime = 0.1f, autoThreshold = 0.05f, autoAngleMax = 50f, autoAngleMin = 5f, autoVelocity = 0.05f,
            };
            var player = Add<Uno.Snow.PlayerController>(skier, ("m_controller", controls), ("m_skiPhysics", ski), ("m_airPhysics", air),
                ("m_jumpImpulse", 5f), ("m_rampImpulse", 7f), ("m_rampForce", 12f), ("m_resetTime", 2f), ("m_landThreshold", 45f),
                ("m_contactLayer", (LayerMask)(1 << SnowGroundLayer)));
            Add<Uno.Snow.PlayerSki>(skier, ("m_player", player));
            skier.AddComponent<Uno.Snow.PlayerScanner>();

            var model = Obj("Model", skier.transform);
            var c = new AnimatorControllerAsset("Skier");
            for (int i = 0; i < SnowPoses.Length; i++)
            {
                c.AddState(SnowPoses[i], 1f, true).AddBehaviour(new ShowPose { pose = SnowPoses[i] });
                c.AddTransition(null, SnowPoses[i]).When("Pose", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            c.AddParameter("Pose", AnimatorControllerParameterType.Int);
            Animator(model, c);
            Add<AnimationController>(model, ("m_dataname", "Snow/Data/SkierAnimation"));
            Add<CharacterController>(model, ("m_dataname", "Snow/Data/Skier"));

            // The alert scanner looks 12 m ahead; its own kinematic body keeps it out of the skier's.
            var scanner = Obj("AlertScanner", skier.transform, new Vector3(0, 0, 8f));
            var zone = scanner.AddComponent<BoxCollider>();
            zone.size = new Vector3(16f, 3f, 12f);
            zone.isTrigger = true;
            scanner.AddComponent<Rigidbody>().isKinematic = true;
            scanner.AddComponent<SnowAlertScanner>();
            return skier;
        }

        /// <summary>The gate points popup.</summary>
        private static PointsTextNew SnowPointsText()
        {
            return PointsTextNewPrefab("GatePoints", 10, 6f);
        }
    }
}
