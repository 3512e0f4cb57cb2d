// The TargetShooting scene ("Tumbly Towers"): the round, the Flow, two tower spawners fed from the manifest's
// pool, each player's wand launcher, the floating spline targets, the push-pop flying its spline and the help.
using SplineKitPro;
using TargetShooting;
using TargetShooter;
using UnityEngine;
using Uno;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        /// <summary>
        /// Handed whole to Round.Add; the player launchers name "SE_Shoot" as their fire sound, so
        /// renaming that entry means renaming it there too.
        /// </summary>
        public static readonly string[] TargetShootingSounds =
        {
            "TumblyTowers_Instructions", "TumblyTowers_Commentary_RedBlocksShot", "TumblyTowers_Commentary_TowersShot",
            "TumblyTowers_Commentary_GameCloseToEnding", "AU_Sigh", "SE_Shoot",
        };

        [Scene("TargetShooting")]
        public static void TargetShooting()
        {
            // The round supplies the wands, the instructions object and the points-text prefab
            // read below; Wands[1] is read only in the two-player branch.
            var round = Round.Add("TargetShooting", 60f, 2, TargetShootingSounds);
            // One PointsText component is shared by the tower spawners, every tower block and the
            // floating block.
            var pointsText = round.PointsTextPrefab.GetComponent<PointsText>();

            // Built in memory and filled field by field, then handed to the Flow as m_Manifest.
            var manifest = ScriptableObject.CreateInstance<TTManifest>();
            manifest.name = "GameManifest";
            manifest.spawnPool = TowerPool(pointsText);
            // The index values follow the tier order TowerPool builds (Tier 0 plain, Tier 1 with a
            // red block), so the tier loop and these arrays have to stay in step.
            manifest.waves = new[]
            {
                new SpawnWave { Description = "Small towers", Indices = new[] { 0 }, StationaryTime = 8f },
                new SpawnWave { Description = "Towers with red blocks", Indices = new[] { 0, 1 }, StationaryTime = 6f },
            };
            // There is one floating target type: the spline animator of a 250-point block, with
            // three spawn times.
            manifest.floatingTargets = new[] { new FloatingTarget { Prefab = FloatingBlock(pointsText), SpawnTimes = new[] { 10f, 25f, 40f } } };

            // A box 0.1 high centred at y -0.05 puts the table's top face at y 0.
            var table = Obj("Table", null, new Vector3(0, -0.05f, 0.3f));
            table.AddComponent<BoxCollider>().size = new Vector3(2f, 0.1f, 1.6f);

            var spawners = Obj("Spawners");
            // Two spawners sit 0.5 apart, at x -0.25 and 0.25; a spawn offset of one unit up,
            // added to a spawner's y of -1, gives y 0, the table's top.
            foreach (var x in new[] { -0.25f, 0.25f })
                Add<TargetGroupSpawner>(Obj("Spawner", spawners.transform, new Vector3(x, -1f, 0.5f)),
                    ("m_ResetDelay", 1f), ("m_SpawnDelay", 0.5f), ("m_MoveSpeed", 2f), ("m_EaseIn", DG.Tweening.Ease.OutQuad),
                    ("m_EaseOut", DG.Tweening.Ease.InQuad), ("m_SpawnOffsets", new[] { new Vector3(0, 1f, 0) }), ("m_BonusTextPrefab", pointsText));

            var projectile = Prefab("Projectile");
            // Each block's FlashOnCollide matches this tag in Block, so the flash depends on it.
            projectile.tag = "Projectile";
            projectile.AddComponent<SphereCollider>().radius = 0.03f;
            // Kept as a variable because the one-player launcher takes the Rigidbody, not the
            // GameObject, as its projectile prefab.
            var body = projectile.AddComponent<Rigidbody>();
            Add<TimedDestroy>(projectile, ("m_Lifetime", 3f));
            // One player fires the game's own launcher; two players each fire their own wand's, whose shots score for them.
            GameObject launcher1, launcher2;
            // Read once while the scene is built; both branches must leave launcher1 and launcher2
            // non-null, because the Flow setup reads their transforms.
            if (MultiglassesLobby.desiredPlayerCount > 1)
            {
                // The one Munition on the shared projectile prefab feeds both players' launchers.
                var munition = Add<Munition>(projectile, ("m_damage", 1), ("m_reactions", new ReactProperties[0]));
                launcher1 = Launcher("Launcher Player 1", 1, round.Wands[0], munition);
                launcher2 = Launcher("Launcher Player 2", 2, round.Wands[1], munition);
            }
            else
            {
                // Only the one-player projectile gets DamageOnCollide; the two-player projectile
                // carries Munition instead.
                Add<DamageOnCollide>(projectile, ("m_Damage", 1), ("m_DamageOther", true), ("m_ObjectTag", ""));
                launcher1 = Obj("Launcher Player 1");
                Add<global::TargetShooting.Launcher>(launcher1, ("m_LaunchOrigin", round.Wands[0]), ("m_ProjectilePrefab", body), ("m_UseTriggerToLaunch", true),
                    ("m_TriggerThreshold", 0.5f), ("m_LaunchSpeed", 6f), ("m_Cooldown", 0.25f));
                // An empty object with no launcher on it, so m_LauncherPly2 still gets a
                // transform.
                launcher2 = Obj("Launcher Player 2");
            }

            // Created inactive; its spline's three points are child objects, unlike the flight
            // path below, whose Points are set directly.
            var splines = Obj("Splines", active: false);
            var spline = Obj("Spline", splines.transform).AddComponent<SKSpline>();
            foreach (var p in new[] { new Vector3(-0.6f, 0.4f, 0.6f), new Vector3(0f, 0.5f, 0.8f), new Vector3(0.6f, 0.4f, 0.6f) })
                Obj("Point", spline.transform, p);
            // A push-pop flying a loop over the towers on its own spline; its controller finds the rider's spline animator and Animator.
            var flying = Obj("FlyingPushPop");
            var path = Obj("FlightPath", flying.transform).AddComponent<SKSpline>();
            // Closed, so the four points form a loop that runs from the last point back to the
            // first.
            path.Closed = true;
            path.Points = new[] { new Vector3(-0.6f, 0.7f, 0.4f), new Vector3(0f, 0.8f, 0.9f), new Vector3(0.6f, 0.7f, 0.4f), new Vector3(0f, 0.6f, 0.1f) };
            var rider = Obj("PushPop", flying.transform);
            var ride = rider.AddComponent<SKSplineAnimator>();
            ride.SetSpline(path);
            ride.Speed = 0.3f;
            // A controller with the single state Fly for the rider's Animator.
            var fly = new AnimatorControllerAsset("FlyingPushPop");
            fly.AddState("Fly", 1f, true);
            Animator(rider, fly);
            flying.AddComponent<FlyingPushPopController>();
            // Starts inactive; the Flow receives it as m_Help.
            var help = Obj("Help", active: false);
            help.AddComponent<TMPro.TextMeshPro>().text = "Shoot the blocks off the towers!";

            var flow = Obj("Flow");
            // Every piece built above meets here: the Flow is the one component given the
            // spawners, both launchers, the splines, the help, the manifest and the round's
            // instructions.
            Add<Flow>(flow, ("m_Spawners", spawners.transform), ("m_LauncherPly1", launcher1.transform), ("m_LauncherPly2", launcher2.transform),
                ("m_Splines", splines.transform), ("m_Help", help.transform), ("m_Manifest", manifest), ("instructions", round.Instructions));
        }

        /// <summary>A player's launcher: the trigger of that player's wand fires, and the shot's hits score for that player.</summary>
        private static GameObject Launcher(string name, int player, Transform wand, Munition projectile)
        {
            var go = Obj(name);
            // A fire speed of 6 and a cooldown of 0.25 s match the one-player launcher's
            // m_LaunchSpeed and m_Cooldown.
            Add<Uno.Launcher>(go, ("m_origin", wand), ("m_projectilePrefab", projectile), ("m_fireSpeed", 6f), ("m_cooldown", 0.25f), ("m_fireSound", "SE_Shoot"));
            // The trigger serves as both the fire and the secondary fire button, and the primary
            // button reloads; PlayerNumber comes from the player argument, 1 or 2 as called above.
            Add<WeaponInputMulti>(go, ("m_fireButton", InputEvent.eID.BUTTON_TRIGGER), ("m_secondaryFireButton", InputEvent.eID.BUTTON_TRIGGER),
                ("m_reloadButton", InputEvent.eID.BUTTON_PRIMARY), ("m_type", WeaponInputMulti.eWeaponType.Automatic), ("PlayerNumber", player));
            return go;
        }

        /// <summary>A block of a tower: knocked out by one hit, it scores its points (negative for red ones).</summary>
        private static GameObject Block(string name, Transform parent, Vector3 position, int points, PointsText pointsText)
        {
            var block = Obj(name, parent, position);
            // Blocks are 0.1 cubes, which the 0.1 spacing in TowerPool stacks without gaps.
            block.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            block.AddComponent<BoxCollider>();
            // Kinematic, so gravity and hits do not move the block; Health with one hit point and
            // m_DestroyOnDeath removes it 0.1 s after death.
            block.AddComponent<Rigidbody>().isKinematic = true;
            // The colour follows the sign of the points: below zero gives red, zero or above gives
            // white.
            block.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard")) { color = points < 0 ? Color.red : Color.white };
            Add<Health>(block, ("m_MaxHP", 1), ("m_DestroyOnDeath", true), ("m_DestroyWaitTime", 0.1f), ("m_CallerTag", ""), ("m_InvincibleTime", 0f));
            // OnDestroy score mode ties the block's points to its destruction.
            Add<ScoreTarget>(block, ("m_ScoreMode", ScoreTarget.eScoreMode.OnDestroy), ("m_PointsTextPrefab", pointsText), ("m_Points", points), ("m_CallerTag", ""));
            Add<TargetShooter.FlashOnCollide>(block, ("m_CollidingObjectTag", "Projectile"), ("m_FlashColor", Color.yellow), ("m_FlashTime", 0.2f));
            return block;
        }

        /// <summary>The manifest's pool: tier 0 holds plain towers, tier 1 towers with a red block.</summary>
        private static GameObject TowerPool(PointsText pointsText)
        {
            var pool = Prefab("TowerPool");
            // Two tiers, each holding one tower of three blocks; the blocks sit at y 0.05, 0.15
            // and 0.25, so the 0.1 cubes fill y 0 to 0.3.
            for (int tier = 0; tier < 2; tier++)
            {
                var t = Obj("Tier " + tier, pool.transform);
                var group = Obj("Tower", t.transform);
                // Only the middle block (i == 1) of tier 1 is worth -50 and so turns red; every
                // other block is worth 100.
                for (int i = 0; i < 3; i++)
                    Block("Block " + i, group.transform, new Vector3(0, 0.05f + i * 0.1f, 0), tier == 1 && i == 1 ? -50 : 100, pointsText);
            }
            return pool;
        }

        /// <summary>
        /// The floating target is a 250-point block under a spline animator set to run its spline
        /// once; the manifest takes the animator, not the GameObject.
        /// </summary>
        private static SKSplineAnimator FloatingBlock(PointsText pointsText)
        {
            var prefab = Prefab("FloatingBlock");
            var block = Block("Block", prefab.transform, Vector3.zero, 250, pointsText);
            block.GetComponent<Rigidbody>().isKinematic = true;
            var animator = prefab.AddComponent<SKSplineAnimator>();
            animator.Speed = 0.3f;
            animator.LoopMode = SKSplineAnimator.eLoopMode.Once;
            return animator;
        }
    }
}
