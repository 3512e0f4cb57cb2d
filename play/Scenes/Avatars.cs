// The Avatar scene (the avatar test room): the player's avatar with its body, sleeves, dress, face and five
// accessory attach points, the accessory table and the customisation items (skin tones, faces, shirts, pants,
// hats, hair, glasses) on the globals' item manager as the editor links them, AvatarTester, an NPC, the host: a
// character whose animations, gaze and VO cues come from its data under src/Resources/Uno/Data/Avatar, the co-host
// (clip-swapped animations, unclamped gaze at a circling target) and a bystander that reacts to pokes. The avatar's
// and the bystander's animator states carry the random idle, fidget and reaction pickers, the dazed face and the
// event that turns the bystander's ragdoll limp.
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
using Uno;
using static Play.Build;
using CharacterController = Uno.CharacterController;

namespace Play
{
    public static partial class Scenes
    {
        [Scene("Avatar")]
        public static void Avatar()
        {
            // The room needs the session managers on the globals: the profiles and the item manager with the items.
            AvatarScene.Build();
        }
    }

    internal static class AvatarScene
    {
        private static Material Mat(string name) { return new Material(Shader.Find("Avatar")) { name = name }; }

        private static Renderer Rend(string name, Transform parent, string material)
        {
            var r = Obj(name, parent).AddComponent<MeshRenderer>();
            r.sharedMaterial = Mat(material);
            return r;
        }

        private static T Item<T>(string codeName) where T : CustomizeItemEntry
        {
            var item = ScriptableObject.CreateInstance<T>();
            item.name = codeName;
            Set(item, "_CodeName", codeName);
            Set(item, "_DisplayName", codeName.Replace('_', ' '));
            return item;
        }

        private static CustomizeItemEntry.ColorPair Pair(Color a, Color b) { return new CustomizeItemEntry.ColorPair { ColorA = a, ColorB = b }; }

        private static GameObject AccessoryPrefab(string name, AccessoryEntry entry)
        {
            var go = Prefab(name);
            Rend("Mesh", go.transform, "Accessory");
            Add<AccessoriesCustomizeController>(go, ("m_accessoryDescriptor", entry));
            return go;
        }

        private static AccessoryEntry Accessory(string codeName, CustomizeUtils.eAccessoryType type, bool none, params GameObject[] alts)
        {
            var entry = Item<AccessoryEntry>(codeName);
            entry.AccessoryType = type;
            entry.Colors = none ? new CustomizeItemEntry.ColorPair[0] : new[] { Pair(Color.red, Color.white), Pair(Color.blue, Color.yellow) };
            entry.ForceAltTypes = new CustomizeUtils.eAccessoryType[0];
            entry.ForceAltIndexes = new int[0];
            entry.AltBlueprints = alts;
            if (!none) entry.Blueprint = AccessoryPrefab(codeName, entry);
            return entry;
        }

        private static T Behaviour<T>(params (string field, object value)[] fields) where T : StateMachineBehaviour
        {
            var b = ScriptableObject.CreateInstance<T>();
            foreach (var (field, value) in fields) Set(b, field, value);
            return b;
        }

        private static CustomizeCategories.Category Category(string id, params CustomizeItemEntry[] items)
        {
            return new CustomizeCategories.Category { m_Id = id, m_Name = id, m_Items = items };
        }

        /// <summary>The customisation items by category, as the CustomizeCategories manifest holds them; the crown
        /// forces long hair into its tucked alternate.</summary>
        public static CustomizeCategories.Category[] Categories(out List<AccessoryEntry> accessories)
        {
            var light = Item<SkinToneEntry>("SkinTone_Light");
            light.m_Color = new Color(1f, 0.85f, 0.7f);
            var dark = Item<SkinToneEntry>("SkinTone_Dark");
            dark.m_Color = new Color(0.45f, 0.3f, 0.2f);
            var man = Item<FaceEntry>("Face_Man");
            var woman = Item<FaceEntry>("Face_Woman");
            woman.m_FaceStyle = CustomizeUtils.eFaceStyle.kWoman;
            var tee = Item<ShirtEntry>("Shirt_Tee");
            tee.m_Texture = new Texture2D(64, 64) { name = "TeeLogo" };
            tee.m_Colors = new[] { Pair(Color.white, Color.black), Pair(Color.green, Color.white) };
            tee.m_ArmStyle = CustomizeUtils.eArms.kShortSleeves;
            var dress = Item<ShirtEntry>("Shirt_Dress");
            dress.m_Texture = new Texture2D(64, 64) { name = "DressFlowers" };
            dress.m_Colors = new[] { Pair(Color.magenta, Color.yellow) };
            dress.m_ArmStyle = CustomizeUtils.eArms.kSleeveless;
            dress.m_TopStyle = CustomizeUtils.eTop.kDress;
            var jeans = Item<PantsEntry>("Pants_Jeans");
            jeans.m_Texture = new Texture2D(64, 64) { name = "JeansStitch" };
            jeans.m_Colors = new[] { Pair(Color.blue, Color.white), Pair(Color.black, Color.gray) };

            var hair = Accessory("Hair_Long", CustomizeUtils.eAccessoryType.kHair, false, AccessoryPrefab("Hair_Long_Tucked", null));
            hair.AltBlueprints[0].GetComponent<AccessoriesCustomizeController>().m_accessoryDescriptor = hair;
            var cap = Accessory("Hat_Cap", CustomizeUtils.eAccessoryType.kHat, false);
            var crown = Accessory("Hat_Crown", CustomizeUtils.eAccessoryType.kHat, false);
            crown.ForceAltTypes = new[] { CustomizeUtils.eAccessoryType.kHair };
            crown.ForceAltIndexes = new[] { 0 };
            var glasses = Accessory("Glasses_Round", CustomizeUtils.eAccessoryType.kGlasses, false);
            accessories = new List<AccessoryEntry> { cap, crown, hair, glasses };
            return new[]
            {
                Category("SkinTone", light, dark), Category("Face", man, woman), Category("Shirt", tee, dress), Category("Pants", jeans),
                Category("Hat", Accessory("Hat_None", CustomizeUtils.eAccessoryType.kHat, true), cap, crown),
                Category("Hair", Accessory("Hair_None", CustomizeUtils.eAccessoryType.kHair, true), hair),
                Category("Glasses", Accessory("Glasses_None", CustomizeUtils.eAccessoryType.kGlasses, true), glasses),
            };
        }

        public static void Build()
        {
            var itemManager = Resources.Load<GameObject>("Globals").GetComponent<OwnableItemManager>();
            List<AccessoryEntry> accessories = null;
            if (itemManager.m_CustomizeCategories.m_Categories.Length == 0)
                itemManager.m_CustomizeCategories.m_Categories = Categories(out accessories);
            else
                accessories = itemManager.m_CustomizeCategories.m_Categories.SelectMany(c => c.m_Items).OfType<AccessoryEntry>().Where(a => a.Blueprint != null).ToList();
            MasterAudio.RegisterGroup("Host_Hello", 2f);

            var scene = Obj("AvatarScene");
            Add<SceneCore>(Obj("SceneCore", scene.transform), ("m_gameName", "Avatar"));
            Obj("Title", scene.transform).AddComponent<TextMeshPro>().text = "Avatar room: D colours, A accessory, T arms";
            // The room opens once the globals are up, as it does when the front end loads it.
            var room = Obj("Room", scene.transform, active: false);
            Add<AvatarRoom>(scene, ("room", room));

            Add<CustomizeTable>(Obj("CustomizeTable", room.transform), ("m_accessories", accessories));
            var avatar = BuildAvatar(room.transform);
            var npc = BuildNpc(room.transform);
            BuildHost(room.transform);
            BuildCoHost(room.transform);
            BuildBystander(room.transform);
            var white = new List<Color> { Color.white, Color.gray, Color.black };
            Add<AvatarTester>(Obj("AvatarTester", room.transform), ("m_avatars", new List<AvatarCustomizeController> { avatar }),
                ("m_skinColors", new List<Color> { new Color(1f, 0.85f, 0.7f), new Color(0.45f, 0.3f, 0.2f) }),
                ("m_shirtColors", new List<Color> { Color.red, Color.green, Color.blue }), ("m_pantColors", white), ("m_logoColors", white));
            Add<Wardrobe>(Obj("Wardrobe", room.transform), ("avatar", avatar));
        }

        private static AvatarCustomizeController BuildAvatar(Transform parent)
        {
            var go = Obj("Avatar", parent, new Vector3(-0.2f, 0, 0.3f));
            var body = Obj("Body", go.transform).transform;
            Transform Part(string name) { return Obj(name, body).transform; }
            var shader = new AvatarShaderController();
            Set(shader, "m_skinRenderers", new List<Renderer> { Rend("Skin", body, "Avatar_Skin") });
            var shirt = Part("Shirt");
            var dress = Part("Dress");
            var shirtRenderers = new List<Renderer> { Rend("ShirtMesh", shirt, "Avatar_Shirt"), Rend("DressMesh", dress, "Avatar_Shirt") };
            Set(shader, "m_shirtRenderers", shirtRenderers);
            Set(shader, "m_logoRenderers", shirtRenderers);
            Set(shader, "m_pantsRenderers", new List<Renderer> { Rend("Pants", body, "Avatar_Pants") });
            var face = Obj("Face", go.transform).transform;
            Set(shader, "m_leftEye", Rend("LeftEye", face, "Avatar_Face"));
            Set(shader, "m_rightEye", Rend("RightEye", face, "Avatar_Face"));
            Set(shader, "m_mouth", Rend("Mouth", face, "Avatar_Face"));
            var points = new[] { "HatPoint", "HairPoint", "GlassesPoint", "BackPoint", "FacialHairPoint" }.Select(n => Obj(n, go.transform).transform).ToArray();

            // Idle picks when to fidget, which fidget and how fast it plays; a reaction picks one of three ways to react.
            var c = new AnimatorControllerAsset("Avatar");
            c.AddState("Idle", 1f, true).AddBehaviour(new ShowPlay { state = "Idle" })
                .AddBehaviour(Behaviour<AnimationRandomTimer>(("m_Min", 1.5f), ("m_Max", 3f), ("m_ParameterName", "IdleTimer")))
                .AddBehaviour(Behaviour<AnimationRandomSelector>(("m_numSelections", 3), ("m_parameterName", "Fidget")))
                .AddBehaviour(Behaviour<AnimationRandomFloat>(("m_Min", 0.5f), ("m_Max", 2f), ("m_ParameterName", "FidgetSpeed")));
            c.AddState("React", 0.8f).AddBehaviour(new ShowPlay { state = "React" }).AddBehaviour(Behaviour<AnimationSetInt>(("m_parameterName", "ActionState")))
                .AddBehaviour(Behaviour<AnimationRandomInteger>(("m_Min", 1), ("m_Max", 4), ("m_ParameterName", "Reaction")));
            c.AddTransition(null, "React").When("ActionState", AnimatorConditionMode.Equals, 6).canTransitionToSelf = false;
            string[] fidgets = { "LookAround", "Stretch", "Yawn" }, reactions = { "Cheer", "Clap", "Nod" };
            for (int i = 0; i < 3; i++)
            {
                // The idle loop checks its timer once a cycle, half-way through.
                c.AddState(fidgets[i], 1f).AddBehaviour(new ShowPlay { state = fidgets[i] }).speedParameter = "FidgetSpeed";
                c.AddTransition("Idle", fidgets[i], exitTime: 0.5f).When("IdleTimer", AnimatorConditionMode.Less, 0).When("Fidget", AnimatorConditionMode.Equals, i);
                c.AddTransition(fidgets[i], "Idle", exitTime: 1f);
                c.AddState(reactions[i], 0.4f).AddBehaviour(new ShowPlay { state = reactions[i] });
                c.AddTransition("React", reactions[i], exitTime: 1f).When("Reaction", AnimatorConditionMode.Equals, i + 1);
                c.AddTransition(reactions[i], "Idle", exitTime: 1f);
            }
            Animator(go, c);
            return Add<AvatarCustomizeController>(go, ("m_loadOnStart", AvatarCustomizeController.LoadOnStartType.GameDirectorPlayer),
                ("m_sleeveless", Part("Sleeveless")), ("m_shortSleeves", Part("ShortSleeves")), ("m_longSleeves", Part("LongSleeves")),
                ("m_shirt", shirt), ("m_dress", dress), ("m_manFace", new Texture2D(64, 64) { name = "ManFace" }),
                ("m_womanFace", new Texture2D(64, 64) { name = "WomanFace" }), ("m_accessoryAP", points), ("m_shaderCtrl", shader));
        }

        private static NPCCustomizeController BuildNpc(Transform parent)
        {
            var go = Obj("NPC", parent, new Vector3(0.2f, 0, 0.3f));
            var shader = new NPCShaderController();
            Set(shader, "m_bodyRenderers", new List<Renderer> { Rend("Outfit", go.transform, "NPC_Body") });
            var face = Obj("Face", go.transform).transform;
            Set(shader, "m_leftEye", Rend("LeftEye", face, "Avatar_Face"));
            Set(shader, "m_rightEye", Rend("RightEye", face, "Avatar_Face"));
            Set(shader, "m_mouth", Rend("Mouth", face, "Avatar_Face"));
            return Add<NPCCustomizeController>(go, ("SkinColors", new List<Color> { new Color(1f, 0.85f, 0.7f), new Color(0.45f, 0.3f, 0.2f) }),
                ("ShirtColors", new List<Color> { Color.red, Color.cyan }), ("PantsColors", new List<Color> { Color.black, Color.blue }),
                ("m_shaderCtrl", shader), ("m_manFace", new Texture2D(64, 64) { name = "ManFace" }), ("m_womanFace", new Texture2D(64, 64) { name = "WomanFace" }));
        }

        /// <summary>The host: its controller's int parameter "State" picks the state its data names; waving says hello
        /// (an animation event on the VO channel), and the line's cue makes it talk until the line ends. Its head follows
        /// a target that the gaze tester moves around in front of it.</summary>
        private static void BuildHost(Transform parent)
        {
            var go = Obj("Host", parent, new Vector3(0, 0, 0.6f));
            go.transform.rotation = Quaternion.Euler(0, 180, 0);
            Obj("Head", Obj("Neck", go.transform, new Vector3(0, 0.3f, 0)).transform, new Vector3(0, 0.05f, 0));
            var c = new AnimatorControllerAsset("Host");
            string[] states = { "Idle", "Wave", "Talk", "Point", "Laugh" };
            for (int i = 0; i < states.Length; i++)
            {
                var clip = states[i] == "Wave" ? Clip("Wave", 1f, new AnimationEvent(0.3f, "PlayAudioChannelEventHandler") { stringParameter = "Host_Hello" }) : new AnimationClip(states[i], 1f, true);
                c.AddState(states[i], clip);
                c.AddTransition(null, states[i]).When("State", AnimatorConditionMode.Equals, i).canTransitionToSelf = false;
            }
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            Animator(go, c);
            go.AddComponent<AnimationAudioReceiver>();
            Add<AnimationController>(go, ("m_dataname", "Uno/Data/Avatar/HostAnimation"));
            Add<CharacterController>(go, ("m_dataname", "Uno/Data/Avatar/Host"));
            Add<VODialogHandler>(go, ("m_CharacterType", VODialogObject.eCharacterType.Host));

            var target = Obj("GazeTarget", parent, new Vector3(0, 0.4f, 0.1f));
            Add<CharacterGazeTester>(target, ("m_xRange", 0.8f), ("m_xRate", 1f), ("m_yRange", 0.1f), ("m_yRate", 1f));
            Add<CharacterControllerGaze>(go, ("m_dataname", "Uno/Data/Avatar/HostGaze"), ("m_target", target.transform));
            Add<CharacterWatch>(Obj("HostWatch", parent), ("character", go.GetComponent<CharacterController>()), ("head", go.transform.Find("Neck/Head")));

            var line = MasterAudio.GrabGroup("Host_Hello").groupVariations[0].gameObject;
            Add<VODialogObject>(line, ("m_AnimationEvents", new List<VODialogObject.AnimationEvent>
            {
                new VODialogObject.AnimationEvent { m_AnimationName = "Talk", m_CharacterType = VODialogObject.eCharacterType.Host, m_ExitAnimationName = "Idle" },
                new VODialogObject.AnimationEvent { m_AnimationName = "Laugh", m_CharacterType = VODialogObject.eCharacterType.CoHost, m_ExitAnimationName = "Idle" },
            }));
        }

        /// <summary>The co-host: its animations are clips swapped into the one slot of its override controller (its data
        /// names the controller and the clip folder), so the host's hello line makes it laugh; its head points straight
        /// at a target circling in front of it (no clamps).</summary>
        private static void BuildCoHost(Transform parent)
        {
            var go = Obj("CoHost", parent, new Vector3(-0.4f, 0, 0.6f));
            go.transform.rotation = Quaternion.Euler(0, 180, 0);
            Obj("Head", Obj("Neck", go.transform, new Vector3(0, 0.3f, 0)).transform, new Vector3(0, 0.05f, 0));
            var c = new AnimatorControllerAsset("CoHost");
            c.AddState("Animation", new AnimationClip("Animation", 1f, true));
            Animator(go, c);
            Resources.Register("Uno/Animators/CoHost", new AnimatorOverrideController(c) { name = "CoHost" });
            foreach (var n in new[] { "Idle", "Laugh", "Talk" }) Resources.Register("Uno/Animations/CoHost/" + n, new AnimationClip(n, 1f, true));
            Add<AnimationControllerDynamic>(go, ("m_dataname", "Uno/Data/Avatar/CoHostAnimation"));
            Add<CharacterController>(go, ("m_dataname", "Uno/Data/Avatar/CoHost"));
            Add<VODialogHandler>(go, ("m_CharacterType", VODialogObject.eCharacterType.CoHost));
            var target = Obj("CoHostGazeTarget", parent, new Vector3(-0.4f, 0.4f, 0.1f));
            Add<CircularMotion>(target, ("m_xRange", 0.3f), ("m_xRate", 1f), ("m_yRange", 0.1f), ("m_yRate", 1f));
            Add<CharacterGazeController>(go, ("m_dataname", "Uno/Data/Avatar/CoHostGaze"), ("m_target", target.transform));
            Add<CharacterWatch>(Obj("CoHostWatch", parent), ("character", go.GetComponent<CharacterController>()), ("head", go.transform.Find("Neck/Head")));
        }

        /// <summary>A bystander with the host's animation data: it waves when it starts; a poke that leaves it standing makes it
        /// laugh (by its data), the one that takes its last hit point fires its animator's "Hit" trigger (it falls and goes limp).</summary>
        private static void BuildBystander(Transform parent)
        {
            var go = Obj("Bystander", parent, new Vector3(0.4f, 0, 0.6f));
            var c = new AnimatorControllerAsset("Bystander");
            string[] states = { "Idle", "Wave", "Talk", "Point", "Laugh" };
            foreach (var n in states) c.AddState(n, 1f, true).AddBehaviour(new ShowPlay { state = n });
            // The states follow "State" among themselves; once fallen it stays down.
            foreach (var from in states)
                for (int i = 0; i < states.Length; i++)
                    if (from != states[i]) c.AddTransition(from, states[i]).When("State", AnimatorConditionMode.Equals, i);
            c.AddParameter("State", AnimatorControllerParameterType.Int);
            // The fall shows the dazed face and, half-way, an event lets its ragdoll go limp onto the floor.
            c.AddState("Fall", Clip("Fall", 1f, Event(0.5f, "Ragdoll"))).AddBehaviour(new ShowPlay { state = "Fall" })
                .AddBehaviour(Behaviour<AnimationSetTexture>(("m_texture", new Texture2D(64, 64) { name = "BystanderDazed" })));
            c.AddTransition(null, "Fall").When("Hit");
            Animator(go, c);
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Bystander", mainTexture = new Texture2D(64, 64) { name = "BystanderFace" } };
            go.AddComponent<Rigidbody>().isKinematic = true;
            var body = go.AddComponent<CapsuleCollider>();
            body.center = new Vector3(0, 0.5f, 0);
            body.radius = 0.15f;
            body.height = 1f;
            Obj("Floor", parent).AddComponent<BoxCollider>().size = new Vector3(2f, 0.02f, 2f);
            Transform Joint(string name, Transform at, Vector3 position)
            {
                var joint = Obj(name, at, position);
                joint.AddComponent<Rigidbody>().isKinematic = true;
                var sphere = joint.AddComponent<SphereCollider>();
                sphere.radius = 0.06f;
                sphere.enabled = false;
                return joint.transform;
            }
            var hips = Joint("Hips", go.transform, new Vector3(0, 0.4f, 0));
            Joint("Head", Joint("Spine", hips, new Vector3(0, 0.2f, 0.05f)), new Vector3(0, 0.2f, 0.05f));
            Add<RagdollController>(go, ("m_RagdollRoot", hips.GetComponent<Rigidbody>()));
            Add<AnimationController>(go, ("m_dataname", "Uno/Data/Avatar/HostAnimation"));
            Add<AnimateOnStart>(go, ("m_animation", "Wave"));
            var health = Add<Health>(go, ("m_MaxHP", 2), ("m_CallerTag", ""));
            Add<AnimationReaction>(go, ("m_origin", health), ("m_HPComparison", DamageReaction.eComparison.GreaterThan), ("m_HPTarget", 0), ("m_animation", "Laugh"));
            Add<AnimatorTriggerReaction>(go, ("m_origin", health), ("m_HPComparison", DamageReaction.eComparison.EqualTo), ("m_HPTarget", 0), ("m_triggerName", "Hit"));
            Add<Poker>(Obj("Poker", parent), ("target", health));
        }
    }

    /// <summary>What a character's clips show: the state it enters, as a line.</summary>
    public class ShowPlay : StateMachineBehaviour
    {
        public string state;
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { Debug.Log(animator.name + " plays " + state); }
    }

    /// <summary>Whatever hits the bystander in the room: one hit point per poke.</summary>
    public class Poker : MonoBehaviour
    {
        [SerializeField] private Health target;

        public void Poke() { target.Damage(1, gameObject); }
    }

    /// <summary>Opens the room when the scene core has set up the globals (InitializeGame), as the room is only
    /// loaded once they are up in the game.</summary>
    public class AvatarRoom : MonoBehaviour
    {
        [SerializeField] private GameObject room;

        private void Awake() { SignalManager.Instance.SubscribeToSignal("InitializeGame", Open); }
        private void OnDestroy() { SignalManager.Instance.UnsubscribeToSignal("InitializeGame", Open); }
        private void Open() { room.SetActive(true); }
    }

    /// <summary>What the room's viewer sees of a character: the state it plays (as its data names it), whether its
    /// gaze tracks, and where its head points (yaw and pitch against its body, in degrees).</summary>
    public class CharacterWatch : MonoBehaviour
    {
        [SerializeField] private CharacterController character;
        [SerializeField] private Transform head;

        public void Show()
        {
            var turn = (Quaternion.Inverse(character.transform.rotation) * head.rotation).eulerAngles;
            var gaze = character.GetComponent<CharacterControllerGaze>();
            print(character.name + " plays " + character.GetState() + (gaze != null ? ", gaze " + gaze.state : "") +
                  ", head yaw " + Mathf.RoundToInt(Mathf.DeltaAngle(0, turn.y)) + " pitch " + Mathf.RoundToInt(Mathf.DeltaAngle(turn.x, 0)));
        }
    }

    /// <summary>The customise screen's part (absent from the project): puts an item on the avatar ("Code:colour"),
    /// shows what the avatar wears, and saves the look to the profile.</summary>
    public class Wardrobe : MonoBehaviour
    {
        [SerializeField] private AvatarCustomizeController avatar;

        public void Wear(string item)
        {
            var parts = item.Split(':');
            var entry = OwnableItemManager.Instance.m_CustomizeCategories.GetItem(parts[0]);
            entry.ApplyToPlayer(avatar, parts.Length > 1 ? int.Parse(parts[1]) : 0);
            avatar.UpdateCharacterCustomization();
        }

        public void Show()
        {
            var look = PlayerManager.CreateTemporaryPlayer();
            avatar.SetGamePlayerToAvatarItems(look);
            print("Avatar wears: " + string.Join(", ", look.data.m_EquippedItems.Select(e => e.key + "=" + e.item + (e.value > 0 ? ":" + e.value : ""))));
        }

        public void Save()
        {
            avatar.SetGamePlayerToAvatarItems(GameDirector.Instance.player);
            PlayerManager.Instance.Save();
            print("Saved the look to " + PlayerManager.FullSaveFilePath.Substring(PlayerManager.FullSaveFilePath.LastIndexOf('/') + 1));
        }
    }
}
