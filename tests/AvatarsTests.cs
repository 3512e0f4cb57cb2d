// The avatar room built by play/'s Avatar scene: customisation saved to and restored from the profile, accessories
// and their alternates, the tester's keys, the host's data-driven animations, VO cues and gaze; the co-host's swapped
// clips and plain gaze; the bystander's start animation and damage reactions.
using Play;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using Xunit;
using CharacterController = Uno.CharacterController;

namespace Program.Tests
{
    /// <summary>
    /// Each test loads the Avatar scene afresh and drives it through EngineLoop. It reads the
    /// result back from scene objects, material colours, animator states and the captured Output.
    /// </summary>
    public class AvatarsTests : EngineTest
    {
        /// <summary>
        /// Looked up on every access rather than cached, so after the restart in the first test
        /// this returns the component from the newly loaded scene; Wardrobe below works the same
        /// way.
        /// </summary>
        private static AvatarCustomizeController Avatar { get { return Object.FindObjectOfType<AvatarCustomizeController>(); } }
        private static Wardrobe Wardrobe { get { return Object.FindObjectOfType<Wardrobe>(); } }
        /// <summary>
        /// Host and CoHost are found by object name, and GameObject.Find only returns active
        /// objects, so both must be active whenever these are read.
        /// </summary>
        private static CharacterController Host { get { return GameObject.Find("Host").GetComponent<CharacterController>(); } }
        private static CharacterController CoHost { get { return GameObject.Find("CoHost").GetComponent<CharacterController>(); } }

        /// <summary>
        /// Half a second of running lets the scene's components start before a test inspects them.
        /// </summary>
        private static void Load()
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow("Avatar");
            EngineLoop.RunFor(0.5f);
        }

        /// <summary>
        /// Returns the name of the first child under an attach point, which for an instantiated
        /// prefab carries Unity's "(Clone)" suffix; an empty point gives "".
        /// </summary>
        private static string Worn(string point)
        {
            var ap = GameObject.Find(point).transform;
            return ap.childCount == 0 ? "" : ap.GetChild(0).name;
        }

        /// <summary>
        /// Reads the property from the renderer's material instance, where the tests check the
        /// colours the customisation applied.
        /// </summary>
        private static Color MaterialColor(string renderer, string property)
        {
            return GameObject.Find(renderer).GetComponent<Renderer>().material.GetColor(property);
        }

        [Fact]
        public void TheSavedLookIsWhatTheAvatarWearsAndComesBackAfterARestart()
        {
            Load();
            // A ":n" suffix picks the item's colour index; entries without a suffix are worn with
            // no index given.
            foreach (var item in new[] { "SkinTone_Dark", "Face_Woman", "Shirt_Tee:1", "Pants_Jeans:1", "Hat_Cap:1" }) Wardrobe.Wear(item);
            Wardrobe.Save();
            var data = GameDirector.Instance.player.data;
            Assert.Equal("Shirt_Tee", data.GetEquippedItem("Shirt"));
            Assert.Equal(1, data.GetEquippedItemColor("Shirt"));
            Assert.Equal("Hat_Cap", data.GetEquippedItem("Hat"));
            Assert.Equal(1, data.GetEquippedItemColor("Hat"));
            // No hair was worn, so the profile records Hair_None for that category rather than
            // leaving it out.
            Assert.Equal("Hair_None", data.GetEquippedItem("Hair"));

            // Resetting the engine loop and clearing SignalManager's private static s_instance by
            // reflection acts as a restart, so the second Load must rebuild the look from what
            // Save stored.
            EngineLoop.Reset();
            typeof(SignalManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Load();
            var avatar = Avatar;
            Assert.Equal(CustomizeUtils.eFaceStyle.kWoman, avatar.FaceStyle);
            // Colour index 1 resolves per item: green for the shirt, black for the jeans and blue
            // for the cap, so each item has its own colour list.
            Assert.Equal(Color.green, avatar.ShirtColor);
            Assert.Equal(Color.green, MaterialColor("ShirtMesh", "_ColorA"));
            Assert.Equal(new Color(0.45f, 0.3f, 0.2f), MaterialColor("Skin", "_SkinColor"));
            Assert.Equal(Color.black, avatar.PantsColor);
            // The short-sleeved part is switched on by the Tee chosen above.
            Assert.True(GameObject.Find("ShortSleeves").activeSelf);
            Assert.Equal("Hat_Cap(Clone)", Worn("HatPoint"));
            Assert.Equal(Color.blue, GameObject.Find("HatPoint").GetComponentInChildren<Renderer>().material.GetColor("_ColorA"));
        }

        [Fact]
        public void SavedItemsLoadByProfileIndexAndARandomLookDressesEveryCategory()
        {
            Load();
            // CreateNewPlayer adds a second profile, which the load below reaches as index 1.
            var second = PlayerManager.Instance.CreateNewPlayer();
            second.data.SetEquippedItem("Glasses", "Glasses_Round");
            second.data.SetEquippedItem("Shirt", "Shirt_Dress");
            Avatar.SetAvatarToSavedItems(AvatarCustomizeController.LoadOnStartType.PlayerProfileIndex, 1);
            Assert.Equal("Glasses_Round(Clone)", Worn("GlassesPoint"));
            Assert.Equal(CustomizeUtils.eTop.kDress, Avatar.TopStyle);

            // The random look is copied into a temporary player so its recorded items can be
            // counted: seven categories are filled.
            Avatar.SetAvatarToSavedItems(AvatarCustomizeController.LoadOnStartType.Random);
            var look = PlayerManager.CreateTemporaryPlayer();
            Avatar.SetGamePlayerToAvatarItems(look);
            Assert.Equal(7, look.data.m_EquippedItems.Count);
        }

        [Fact]
        public void AnAccessoryGoesToItsSlotForcesItsAlternateAndGivesItBack()
        {
            Load();
            // The crown forces the long hair into its tucked alternate even though the hair is
            // worn after the hat; a tenth of a second lets the swap take effect.
            Wardrobe.Wear("Hat_Crown");
            Wardrobe.Wear("Hair_Long");
            EngineLoop.RunFor(0.1f);
            Assert.Equal("Hat_Crown(Clone)", Worn("HatPoint"));
            Assert.Equal("Hair_Long_Tucked(Clone)", Worn("HairPoint"));

            // Replacing the crown with the cap hands back the plain long hair, and the cap's
            // colour index 1 shows as blue.
            Wardrobe.Wear("Hat_Cap:1");
            EngineLoop.RunFor(0.1f);
            Assert.Equal("Hair_Long(Clone)", Worn("HairPoint"));
            Assert.Equal(Color.blue, GameObject.Find("HatPoint").GetComponentInChildren<Renderer>().material.GetColor("_ColorA"));
            // An entry whose Colors array has two slots reports two available colours.
            Assert.Equal(2, new AccessoryEntry { Colors = new CustomizeItemEntry.ColorPair[2] }.NumColorsAvailable());
        }

        [Fact]
        public void TesterKeysChangeTheAvatarWhichReactsAndTheNpcTakesColoursFromItsLists()
        {
            Load();
            // Each key is held for one 0.05 s step and released before the next key is pressed.
            foreach (var key in new[] { "D", "A" })
            {
                UnityEngine.Input.SetKey(key, true);
                EngineLoop.RunFor(0.05f);
                UnityEngine.Input.SetKey(key, false);
            }
            EngineLoop.RunFor(0.3f);
            // The new shirt colour is one of three, and the mesh's material must agree with the
            // controller's value.
            Assert.Contains(Avatar.ShirtColor, new[] { Color.red, Color.green, Color.blue });
            Assert.Equal(Avatar.ShirtColor, MaterialColor("ShirtMesh", "_ColorA"));
            // Changing accessories must leave exactly one controller under the avatar, not stack a
            // second one.
            Assert.Single(GameObject.Find("Avatar").GetComponentsInChildren<AccessoriesCustomizeController>());
            // The change puts the animator in React, and within two more seconds it is back in
            // Idle.
            Assert.True(Avatar.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("React"));
            EngineLoop.RunFor(2f);
            Assert.True(Avatar.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            // The NPC's outfit colour comes from its own list: red or cyan.
            Assert.Contains(MaterialColor("Outfit", "_ColorA"), new[] { Color.red, Color.cyan });
        }

        [Fact]
        public void AStateNamePlaysThroughTheAnimationData()
        {
            Load();
            // The state name maps to animator integer 3 through the host's animation data; an
            // unknown name such as Dance returns false and leaves the current state unchanged.
            Host.SetState("Point");
            EngineLoop.RunFor(0.1f);
            var animator = Host.GetComponent<Animator>();
            Assert.Equal(3, animator.GetInteger("State"));
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Point"));
            Assert.False(Host.GetComponent<AnimationController>().PlayAnimation("Dance"));
            Assert.Equal("Point", Host.GetState());
        }

        [Fact]
        public void AVoCuePlaysItsCharactersAnimationThenTheExitAfterItsDurationUnlessStopped()
        {
            Load();
            Host.SetState("Wave");
            EngineLoop.RunFor(0.5f);
            // Wave starts the Host_Hello cue, which puts the host in Talk; by 2.4 s in all, the
            // exit state Idle has played.
            Assert.Contains("sound: Host_Hello", Output.ToString());
            Assert.Equal("Talk", Host.GetState());
            EngineLoop.RunFor(1.9f);
            Assert.Equal("Idle", Host.GetState());

            Host.SetState("Wave");
            EngineLoop.RunFor(1f);
            // Stopping the VO channel cancels the pending exit, so the host is still in Talk two
            // seconds later.
            AudioManager.Instance.StopChannel(AudioManager.eChannel.VO);
            EngineLoop.RunFor(2f);
            Assert.Equal("Talk", Host.GetState());
        }

        [Fact]
        public void GazeTurnsTowardTheTargetWithinItsClamps()
        {
            Load();
            var target = GameObject.Find("GazeTarget");
            // The tester that moves the target is switched off so the test can place the target by
            // hand.
            target.GetComponent<CharacterGazeTester>().enabled = false;
            var head = Host.transform.Find("Neck/Head");
            var gaze = Host.GetComponent<CharacterControllerGaze>();

            // A target 0.2 m to the side and 0.5 m along -z is within reach, and the head tracks
            // it to under a degree.
            target.transform.position = head.position + new Vector3(0.2f, 0, -0.5f);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(CharacterControllerGaze.eState.TRACKING, gaze.state);
            Assert.True(Vector3.Angle(head.forward, target.transform.position - head.position) < 1f);

            // Placed far to the side, the target makes the gaze break, and the head stops about 45
            // degrees from the body's forward.
            target.transform.position = head.position + new Vector3(1f, 0, -0.2f);
            EngineLoop.RunFor(0.9f);
            Assert.Equal(CharacterControllerGaze.eState.BREAKING, gaze.state);
            Assert.InRange(Vector3.Angle(head.forward, Host.transform.forward), 44f, 46f);
        }

        [Fact]
        public void TheCoHostsCueSwapsInItsClipThenTheExitAndItsHeadPointsStraightAtItsTarget()
        {
            Load();
            Host.SetState("Wave");
            EngineLoop.RunFor(0.5f);
            Assert.Equal("Laugh", CoHost.GetState());
            // The co-host's swapped-in clip plays in its generic Animation state, and the co-host
            // returns to Idle when the host's cue ends.
            Assert.True(CoHost.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Animation"));
            EngineLoop.RunFor(1.9f);
            Assert.Equal("Idle", CoHost.GetState());
            Assert.False(CoHost.GetComponent<AnimationControllerDynamic>().PlayAnimation("Dance"));

            var target = GameObject.Find("CoHostGazeTarget").transform;
            var head = CoHost.transform.Find("Neck/Head");
            // The direction is measured from the co-host's body position rather than from the head
            // and must match within a degree; the target itself moves during the next half second.
            Assert.True(Vector3.Angle(head.forward, target.position - CoHost.transform.position) < 1f);
            var before = target.position;
            EngineLoop.RunFor(0.5f);
            Assert.NotEqual(before, target.position);
        }

        [Fact]
        public void TheBystanderWavesOnStartLaughsAtAHitAndFallsAtItsLastHitPoint()
        {
            Load();
            // After each poke the output is checked at its end, so only the latest reaction line
            // counts; TrimEnd drops the trailing newline.
            Assert.Contains("log: Bystander plays Wave", Output.ToString());
            var poker = Object.FindObjectOfType<Poker>();
            // The first poke gives Laugh, and the second, at the last hit point, gives Fall.
            poker.Poke();
            EngineLoop.RunFor(0.1f);
            Assert.EndsWith("Bystander plays Laugh", Output.ToString().TrimEnd());
            poker.Poke();
            EngineLoop.RunFor(0.5f);
            Assert.EndsWith("Bystander plays Fall", Output.ToString().TrimEnd());
        }
    }
}
