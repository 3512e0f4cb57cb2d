// The pieces the Unity assets host and the tools, through play/'s Hosted scenes: PlayMaker actions in a host-built
// FSM, uSequencer events on a timeline, InControl over the gamepad, PellaRen's loopback UDP, camera filters, debug
// tools and the signal demo.
using System;
using HutongGames.PlayMaker;
using InControl;
using Play;
using TiltFive;
using UnityEngine;
using UnityEngine.SceneManagement;
using Uno;
using WellFired;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Each test loads one hosted scene and checks effects through scene objects, FSM state and the
    /// lines written to Output.
    /// </summary>
    public class HostedTests : EngineTest
    {
        /// <summary>
        /// 0.1 s of engine time lets the loaded scene run its first frames before the test acts.
        /// </summary>
        private static void Load(string scene)
        {
            Scenes.RegisterAll();
            SceneManager.LoadNow(scene);
            Host.Connect(TiltFive.PlayerIndex.One);
            EngineLoop.RunFor(0.1f);
        }

        /// <summary>
        /// Looks up the Director's FSM again on each access, so it always reads the current state.
        /// </summary>
        private static Fsm Director { get { return GameObject.Find("Director").GetComponent<PlayMakerFSM>().Fsm; } }

        [Fact]
        public void FsmInputListenerGreetsAndTheFadeSignalsQuietTheMixLoadASoundGroupAndTheGameMode()
        {
            Load("HostedFsm");
            // B is ignored and leaves the FSM Idle. A moves it to Greet and plays the greeting,
            // and 1.5 s later it is back in Idle.
            Press(TiltFive.Input.WandButton.B);
            Assert.Equal("Idle", Director.ActiveStateName);
            Press(TiltFive.Input.WandButton.A);
            Assert.Equal("Greet", Director.ActiveStateName);
            Assert.Contains("sound: VO_Hosted_Hello", Output.ToString());
            EngineLoop.RunFor(1.5f);
            Assert.Equal("Idle", Director.ActiveStateName);

            // Fading out hides the instructions, starts a 0.5 s Pause snapshot on the master
            // mixer, loads a sound group and puts the FSM in Fade. After a further 1.1 s it is
            // Idle again.
            GameObject.Find("Fade").GetComponent<CustomLorvavioScript.FadeManager>().FadeOut();
            EngineLoop.RunFor(0.6f);
            Assert.Contains("Director: instructions hidden", Output.ToString());
            Assert.Contains("mixer Master: snapshot Pause over 0.5 s", Output.ToString());
            Assert.Equal("Fade", Director.ActiveStateName);
            Assert.True(DarkTonic.MasterAudio.MasterAudio.SoundGroupExists("SFX_Hosted_Loaded"));
            EngineLoop.RunFor(1.1f);
            Assert.Equal("Idle", Director.ActiveStateName);
            // The Mode variable must hold an object named "Classic". Value is dereferenced, so an
            // unset variable throws here.
            Assert.Equal("Classic", Director.Variables.GetFsmObject("Mode").Value.name);
        }

        [Fact]
        public void GameOverReachesTheFsmThroughFsmGameEventsAndAGlobalEventBringsItBack()
        {
            Load("HostedFsm");
            // No engine time runs between the emits and the asserts. The FSM state must therefore
            // change during the EmitSignal call itself.
            SignalManager.Instance.EmitSignal("GameOver");
            Assert.Equal("Over", Director.ActiveStateName);
            SignalManager.Instance.EmitSignal("ExitGame");
            Assert.Equal("Exit", Director.ActiveStateName);
            // The "Restart" global event brings the FSM back from Exit to Idle and logs that the
            // ready gate is ready.
            GameObject.Find("Sequencer").GetComponent<SendGlobalEvent>().SendEvent("Restart");
            Assert.Equal("Idle", Director.ActiveStateName);
            Assert.Contains("ReadyGate: ready", Output.ToString());
        }

        [Fact]
        public void SequenceEventsPlayAtTheirTimesAndTheRewardsEventHoldsTheSequenceUntilThePopUpsClose()
        {
            Load("HostedSequence");
            // The intro voice line must start between 1.3 s and 1.5 s into the timeline. By 3.1 s
            // the host is playing Wave.
            EngineLoop.RunFor(1.3f);
            Assert.DoesNotContain("sound: VO_Cutscene_Intro", Output.ToString());
            EngineLoop.RunFor(0.2f);
            Assert.Contains("sound: VO_Cutscene_Intro", Output.ToString());
            EngineLoop.RunFor(1.6f);
            Assert.Equal("Wave", GameObject.Find("Host").GetComponent<Uno.CharacterController>().GetAnimation());

            // At about 4.1 s the rewards event has paused the sequence and opened the result
            // screen. A further second with no outro shows the pause holds.
            EngineLoop.RunFor(1f);
            var sequence = GameObject.Find("Cutscene").GetComponent<USSequencer>();
            Assert.True(sequence.IsPaused);
            Assert.Equal(RewardPopUpUI.eDialogType.ResultScreen, RewardPopUpUI.DialogType);
            EngineLoop.RunFor(1f);
            Assert.DoesNotContain("sound: VO_Cutscene_Outro", Output.ToString());

            // Closing the pop-ups resumes the sequence. Within 0.6 s the dialog type is back to
            // Default and the outro has played.
            SignalManager.Instance.EmitSignal("RewardPopUpsComplete");
            EngineLoop.RunFor(0.6f);
            Assert.Equal(RewardPopUpUI.eDialogType.Default, RewardPopUpUI.DialogType);
            Assert.Contains("sound: VO_Cutscene_Outro", Output.ToString());
        }

        [Fact]
        public void GamepadStickReachesInControlAndAnUnknownJoysticksRawControlsKeepTheirOwnTypes()
        {
            Load("HostedDevices");
            var pads = GameObject.Find("Pads").GetComponent<PadHost>();
            // The pad connected as number 1 is InControl's first device. It reports the stick's
            // 0.5 and button A as Action1.
            pads.PadConnect(1);
            pads.PadStickX(0.5f);
            pads.PadPress("A");
            EngineLoop.RunFor(0.1f);
            var pad = InControl.InputManager.Devices[0];
            Assert.Equal(0.5f, pad.LeftStickX.Value);
            Assert.True(pad.Action1.IsPressed);

            // An unknown joystick keeps its raw control types: Analog0 reads 0.75 and Button0
            // reads 1, while LeftStickX stays 0.
            pads.PlugJoystick("Generic");
            pads.JoystickAnalog0(0.75f);
            pads.JoystickButton0(true);
            EngineLoop.RunFor(0.1f);
            var joystick = InControl.InputManager.Devices[1];
            Assert.Equal(0.75f, joystick.GetControl(InputControlType.Analog0).Value);
            Assert.Equal(1f, joystick.GetControl(InputControlType.Button0).Value);
            Assert.Equal(0f, joystick.GetControl(InputControlType.LeftStickX).Value);
            // Disconnecting pad 1 logs its detach under the name "XInput Controller 1".
            pads.PadDisconnect(1);
            EngineLoop.RunFor(0.1f);
            Assert.Contains("Detached: XInput Controller 1", Output.ToString());
        }

        [Fact]
        public void ADatagramSentOnLoopbackIsReceivedAndParsed()
        {
            // Picks a port from 42000 to 46999 based on the process id, so test processes running
            // side by side are unlikely to share a port.
            Environment.SetEnvironmentVariable(PellaRenLink.PortSetting, (42000 + Environment.ProcessId % 5000).ToString());
            try
            {
                Load("HostedPellaRen");
                var link = GameObject.Find("PellaRen").GetComponent<PellaRenLink>();
                link.SendHost("TumblyTowers");
                link.SendColor("red");
                EngineLoop.RunFor(0.1f);
                // The host packet is parsed into a game name, a player count and an address whose
                // port matches PellaRenLink.Port.
                Assert.Contains("PellaRen: received from 127.0.0.1: game TumblyTowers (Uno), 1/4 players at 127.0.0.1:" + PellaRenLink.Port, Output.ToString());
                Assert.Contains("PellaRen: received from 127.0.0.1: colour RGBA(1.000, 0.000, 0.000, 1.000)", Output.ToString());
                // Loads Boot to leave the hosted scene before the port setting is cleared.
                SceneManager.LoadNow("Boot");
                EngineLoop.RunFor(0.1f);
            }
            finally { Environment.SetEnvironmentVariable(PellaRenLink.PortSetting, null); }
        }

        [Fact]
        public void FiltersAreAddedAndTweenedInThenFadeOutAndAreRemovedAndTheDebuggerCyclesThem()
        {
            Load("HostedDebug");
            var camera = GameObject.Find("FilterCamera");
            var filterer = camera.GetComponent<CameraFilterer>();
            // The first ApplyFilter returns true. A second call while the filter is already on
            // returns false.
            Assert.True(filterer.ApplyFilter(0.5f));
            Assert.False(filterer.ApplyFilter(0.5f));
            EngineLoop.RunFor(0.6f);
            // After the 0.5 s fade-in, blur size is 6 and grayscale fade is 0.85, compared to
            // three decimal places.
            Assert.Equal(6f, camera.GetComponent<CameraFilterPack_Blur_GaussianBlur>().Size);
            Assert.Equal(0.85f, camera.GetComponent<CameraFilterPack_Color_GrayScale>()._Fade, 3);
            // Ending the filter fades it out and removes the blur component. Applying it again
            // with zero duration then succeeds.
            filterer.EndFilter(0.5f);
            EngineLoop.RunFor(0.6f);
            Assert.Null(camera.GetComponent<CameraFilterPack_Blur_GaussianBlur>());
            Assert.True(filterer.ApplyFilter(0f));

            // On this scene, B adds the 3D Computer filter to the camera and A removes it.
            Press(TiltFive.Input.WandButton.B);
            Assert.NotNull(camera.GetComponent<CameraFilterPack_3D_Computer>());
            Press(TiltFive.Input.WandButton.A);
            Assert.Null(camera.GetComponent<CameraFilterPack_3D_Computer>());
        }

        [Fact]
        public void DebugToolsMoveWithTheStickAndTheActiveFieldDebuggerShowsItsValue()
        {
            Load("HostedDebug");
            // F1 is held for only 0.05 s, then the stick is pushed right for a second.
            UnityEngine.Input.SetKey(KeyCode.F1, true);
            EngineLoop.RunFor(0.05f);
            UnityEngine.Input.SetKey(KeyCode.F1, false);
            Host.SetStick(TiltFive.PlayerIndex.One, new Vector2(1f, 0f));
            EngineLoop.RunFor(1f);
            Host.SetStick(TiltFive.PlayerIndex.One, Vector2.zero);
            EngineLoop.RunFor(0.1f);
            // Precision 1 rounds to one decimal place. The slider's x must round to zero, the
            // spinner must be unrotated, and the lamp must read 3.
            Assert.Equal(-0.0f, GameObject.Find("Slider").transform.localPosition.x, 1);
            Assert.True(GameObject.Find("Spinner").transform.localRotation == Quaternion.identity);
            Assert.Equal(3f, GameObject.Find("Lamp").GetComponent<Light>().intensity, 1);
            Assert.Contains("text LampReadout: intensity: 3", Output.ToString());
        }

        [Fact]
        public void DemoHandlersHearEachSignalOnceAndNothingWhileDisabled()
        {
            // Clears the demo bus's static instance through reflection, like the golf bus. A
            // renamed field makes this throw NullReferenceException.
            typeof(DemoSignalManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Load("HostedDemos");
            var light = GameObject.Find("DemoLight").GetComponent<Light>();
            // The first toggle turns the light off.
            DemoSignalManager.Instance.EmitSignal(DemoSignalManager.kToggleLight);
            Assert.False(light.enabled);
            var handler = light.GetComponent<DemoLightSignalHandler>();
            // Disabling and re-enabling the handler, then toggling once, must turn the light back
            // on. Had the toggle been heard twice, the light would end up off again.
            handler.enabled = false;
            handler.enabled = true;
            DemoSignalManager.Instance.EmitSignal(DemoSignalManager.kToggleLight);
            Assert.True(light.enabled);

            var cube = GameObject.Find("DemoCube");
            // With the cube's handler disabled, the colour signal leaves the shared material
            // white.
            cube.GetComponent<DemoCubeSignalHandler>().enabled = false;
            DemoSignalManager.Instance.EmitSignal(DemoSignalManager.kSignalColor, Color.blue);
            Assert.Equal(Color.white, cube.GetComponent<Renderer>().sharedMaterial.color);
        }
    }
}
