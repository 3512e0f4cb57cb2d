// The StackAttack scene: the round, the game component, the manipulator on player one's wand with its selector
// cursor, three spawners refilled with cubes and bricks, the platform (tagged "Stack") that placed pieces join,
// the bonus markers and height meter that move with it, the sensor that lowers the platform while the stack
// reaches its zone and raises it back when the zone empties, the death zone below, and the lives counter.
using TMPro;
using UnityEngine;
using Uno;
using Uno.StackAttack;
using static Play.Build;

namespace Play
{
    public static partial class Scenes
    {
        public const int StackTriggerLayer = 18, StackElementLayer = 19;

        [Scene("StackAttack")]
        public static void StackAttack()
        {
            var round = Round.Add("StackAttack", 120f, 1, "SFX_StackHit");
            // The game's own counter (lives left) ends it; nothing starts the round's timer, so the scene has none.
            round.Timer.gameObject.SetActive(false);
            // No game flow of its own raises the instructions: the scene shows them from the start and fades in.
            round.Instructions.SetActive(true);
            Obj("ManualGameHandler").AddComponent<CustomLorvavioScript.ManualGameHandler>();
            LayerMask.Define("Trigger", StackTriggerLayer);
            LayerMask.Define("Element", StackElementLayer);
            LivesCounter(round.Root.transform, 2);

            var stack = Obj("Stack");
            stack.tag = "Stack";
            var platform = Obj("Platform", stack.transform, new Vector3(0, -0.25f, 0));
            platform.transform.localScale = new Vector3(4f, 0.5f, 4f);
            platform.AddComponent<BoxCollider>();

            // The heights that count: bonus markers and the meter's locators, lowered along with the platform.
            var markers = Obj("Markers");
            var bonus = Obj("BonusMeter", markers.transform);
            bonus.AddComponent<BonusMeter>();
            int[] multipliers = { 2, 3, 5 };
            float[] heights = { 1.5f, 2.5f, 3.5f };
            for (int i = 0; i < multipliers.Length; i++)
                Add<BonusMarker>(Obj("Bonus x" + multipliers[i], bonus.transform, new Vector3(3f, heights[i], 0)), ("m_bonus", multipliers[i]));
            var bottom = Obj("MeterBottom", markers.transform, new Vector3(3f, 0, 2f));
            var top = Obj("MeterTop", markers.transform, new Vector3(3f, 6f, 2f));
            var meter = Obj("HeightMeter", null, new Vector3(3f, 0, 2f));
            Add<Meter>(meter, ("m_meter", Obj("HeightMarker", meter.transform, new Vector3(0, -5f, 0))), ("m_topLocator", top), ("m_bottomLocator", bottom));

            var sensor = Obj("StackSensor");
            sensor.layer = StackTriggerLayer;
            var zone = sensor.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.center = new Vector3(0, 4.25f, 0);
            zone.size = new Vector3(4f, 1.5f, 4f);
            Add<Sensor>(sensor, ("m_origin", markers.transform), ("m_owner", stack.transform), ("m_rate", new Vector3(0, -0.5f, 0)), ("m_condition", Sensor.eCondition.OCCUPIED));
            Add<Sensor>(sensor, ("m_origin", markers.transform), ("m_owner", stack.transform), ("m_rate", new Vector3(0, 0.5f, 0)), ("m_condition", Sensor.eCondition.VACANT), ("m_limit", true));

            var death = Obj("DeathZone", null, new Vector3(0, -8f, 0));
            death.layer = StackTriggerLayer;
            var deathBox = death.AddComponent<BoxCollider>();
            deathBox.isTrigger = true;
            deathBox.size = new Vector3(40f, 2f, 40f);
            death.AddComponent<DeathZone>();

            var spawnerRoot = Obj("Spawners");
            var spawners = new ElementSpawner[3];
            for (int i = 0; i < spawners.Length; i++)
            {
                var s = Obj("Spawner " + (i + 1), spawnerRoot.transform, new Vector3(-4f, 0.5f, -2.5f + 2.5f * i));
                s.layer = StackTriggerLayer;
                s.AddComponent<BoxCollider>().isTrigger = true;
                spawners[i] = s.AddComponent<ElementSpawner>();
            }
            Add<ElementSelection>(Obj("ElementSelection"), ("m_spawners", spawners),
                ("m_elements", new[] { Piece("Cube", new Vector3(1f, 1f, 1f), 1f), Piece("Brick", new Vector3(2f, 1f, 1f), 1.5f) }), ("m_parent", spawnerRoot.transform));

            var selector = Obj("Selector");
            var icon = Obj("Icon", selector.transform);
            icon.AddComponent<SelectorIcon>();
            icon.AddComponent<SelectorRotator>();
            for (int i = 0; i < 4; i++)
                Obj("Ring " + (i + 1), icon.transform).AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            var cursor = Add<Selector>(selector, ("m_interpRate", 5f));
            var manipulator = Add<Manipulator>(Obj("Manipulator", round.Wands[0]), ("m_selector", cursor), ("m_hitLayerMask", (LayerMask)(1 << StackElementLayer)));
            Set(cursor, "m_manipulator", manipulator);

            Add<Uno.StackAttack.StackAttack>(Obj("StackAttack"), ("m_manipulator", manipulator));
        }

        /// <summary>A piece: a box one unit high, waiting kinematic until it is released onto the stack.</summary>
        private static Element Piece(string name, Vector3 scale, float size)
        {
            var piece = Prefab(name);
            piece.layer = StackElementLayer;
            piece.transform.localScale = scale;
            piece.AddComponent<BoxCollider>();
            piece.AddComponent<Rigidbody>().isKinematic = true;
            piece.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
            return Add<Element>(piece, ("m_points", 100), ("m_size", size), ("m_restVelocity", 0.3f), ("m_restAngularVelocity", 0.05f),
                ("m_restTime", 0.5f), ("m_parentTag", "Stack"), ("m_hitSFX", "SFX_StackHit"));
        }

        /// <summary>The lives left: each fallen piece takes one off, none left ends the game.</summary>
        private static void LivesCounter(Transform parent, int lives)
        {
            var go = Obj("LivesCounter", parent, new Vector3(-0.6f, 0.3f, 0.5f));
            var digits = Obj("Lives", go.transform).AddComponent<TextMeshPro>();
            var info = new Counter.TypeInfo[(int)Counter.eType.TIMER + 1];
            info[(int)Counter.eType.COUNTER_LIVES] = new Counter.TypeInfo { type = Counter.eType.COUNTER_LIVES, text = digits };
            var data = new Counter.Data { type = Counter.eType.COUNTER_LIVES, start = lives, end = 0, endSFX = "", warningLimit = 0, warningSFX = "" };
            Add<Counter>(go, ("m_data", data), ("m_typeInfo", info), ("m_digits", digits), ("m_textColor", Color.white), ("m_textWarningColor", Color.red));
        }
    }
}
