// Stand-in for the Tilt Five device service (glasses and wands reached over USB/radio): holds, per
// player, what the host has set (connection, poses, buttons, trigger, stick) and moves the pose
// objects of the scene's Tilt Five manager to the set poses every frame.
using System.Collections.Generic;
using UnityEngine;

namespace TiltFive
{
    internal static class DeviceState
    {
        internal const int MaxPlayers = 4;

        internal sealed class ButtonState
        {
            internal bool held;
            // The frame (Time.frameCount) in which the last press/release shows as an edge: the
            // first frame that begins after the host's change.
            internal int downFrame = -1, upFrame = -1;

            internal bool IsDown => downFrame == Time.frameCount;
            internal bool IsUp => upFrame == Time.frameCount;

            internal void Set(bool pressed)
            {
                if (pressed == held) return;
                held = pressed;
                if (pressed) downFrame = Time.frameCount + 1;
                else upFrame = Time.frameCount + 1;
            }
        }

        internal sealed class WandState
        {
            internal bool connected;
            internal bool hasPose;
            internal Vector3 position;
            internal Quaternion rotation = Quaternion.identity;
            internal float trigger;
            internal Vector2 stick;
            readonly Dictionary<Input.WandButton, ButtonState> buttons = new Dictionary<Input.WandButton, ButtonState>();

            /// <summary>Forgets edges from before a (re)connection; held buttons stay held.</summary>
            internal void ClearEdges()
            {
                foreach (var b in buttons.Values) b.downFrame = b.upFrame = -1;
            }

            internal ButtonState Button(Input.WandButton button)
            {
                if (!buttons.TryGetValue(button, out var state))
                    buttons[button] = state = new ButtonState();
                return state;
            }
        }

        internal sealed class PlayerState
        {
            internal bool glassesConnected;
            internal bool hasGlassesPose;
            internal Vector3 glassesPosition;
            internal Quaternion glassesRotation = Quaternion.identity;
            internal readonly WandState[] wands = { new WandState(), new WandState() };
            // The pose object made here when the scene's manager names no head pose camera.
            internal GameObject createdPoseRoot;
        }

        static readonly PlayerState[] players = new PlayerState[MaxPlayers];

        static DeviceState()
        {
            for (int i = 0; i < MaxPlayers; i++) players[i] = new PlayerState();
        }

        /// <summary>(Re)subscribes the per-frame pose update; EngineLoop.Reset drops hooks, so every
        /// host call makes sure it is there.</summary>
        internal static void EnsureHooked()
        {
            EngineLoop.OnUpdate -= ApplyPoses;
            EngineLoop.OnUpdate += ApplyPoses;
        }

        internal static bool IsValid(PlayerIndex player) => player >= PlayerIndex.One && (int)player <= MaxPlayers;

        /// <summary>The state of a valid player, or null for None or out-of-range values.</summary>
        internal static PlayerState Get(PlayerIndex player) => IsValid(player) ? players[(int)player - 1] : null;

        /// <summary>Throws for an index the host must not use.</summary>
        internal static PlayerState Require(PlayerIndex player)
        {
            EnsureHooked();
            var state = Get(player);
            if (state == null)
                throw new System.ArgumentOutOfRangeException(nameof(player), player, "Tilt Five player must be One..Four");
            return state;
        }

        internal static WandState Wand(PlayerState state, ControllerIndex controller)
        {
            int i = (int)controller;
            if (i < 0 || i >= state.wands.Length)
                throw new System.ArgumentOutOfRangeException(nameof(controller), controller, "Tilt Five wand must be Right or Left");
            return state.wands[i];
        }

        /// <summary>A wand that can be read: its player's glasses and the wand are connected.</summary>
        internal static WandState ConnectedWand(PlayerIndex player, ControllerIndex controller)
        {
            var state = Get(player);
            if (state == null || !state.glassesConnected) return null;
            int i = (int)controller;
            if (i < 0 || i >= state.wands.Length) return null;
            var wand = state.wands[i];
            return wand.connected ? wand : null;
        }

        internal static void ResetAll()
        {
            for (int i = 0; i < MaxPlayers; i++)
            {
                var old = players[i];
                players[i] = new PlayerState { createdPoseRoot = old.createdPoseRoot };
            }
        }

        // ---- poses ----

        /// <summary>The settings the scene's manager holds for a player, or null.</summary>
        internal static PlayerSettings SettingsFor(PlayerIndex player)
        {
            if (!IsValid(player)) return null;
            var manager2 = TiltFiveSingletonHelper.Manager2;
            if (manager2 != null) return manager2.allPlayerSettings[(int)player - 1];
            var manager = TiltFiveSingletonHelper.Manager1;
            if (manager != null && player == PlayerIndex.One) return manager.PlayerOneSettings;
            return null;
        }

        internal static GameObject PoseRoot(PlayerIndex player)
        {
            var state = Get(player);
            if (state == null) return null;
            var settings = SettingsFor(player);
            var camera = settings?.glassesSettings?.headPoseCamera;
            if (camera != null)
            {
                // A scene's camera stands at the glasses' pose whenever it is asked for.
                ApplyGlasses(state, settings);
                return camera.gameObject;
            }
            if (state.createdPoseRoot == null)
            {
                state.createdPoseRoot = new GameObject("Tilt Five Glasses (Player " + player + ")");
                ApplyGlasses(state, settings);
            }
            return state.createdPoseRoot;
        }

        /// <summary>Moves every pose object to the poses last set by the host. Poses are in the
        /// player's game board space when the scene has a board for that player, else world space.</summary>
        internal static void ApplyPoses()
        {
            for (int i = 0; i < MaxPlayers; i++)
            {
                var state = players[i];
                if (!state.glassesConnected) continue;
                var settings = SettingsFor((PlayerIndex)(i + 1));
                ApplyGlasses(state, settings);
                if (settings == null) continue;
                ApplyWand(state.wands[0], settings.rightWandSettings, settings);
                ApplyWand(state.wands[1], settings.leftWandSettings, settings);
            }
        }

        static void ApplyGlasses(PlayerState state, PlayerSettings settings)
        {
            if (!state.glassesConnected || !state.hasGlassesPose) return;
            var camera = settings?.glassesSettings?.headPoseCamera;
            GameObject root = camera != null ? camera.gameObject : state.createdPoseRoot;
            if (root == null) return;
            Place(root, state.glassesPosition, state.glassesRotation, settings);
        }

        static void ApplyWand(WandState wand, WandSettings wandSettings, PlayerSettings settings)
        {
            if (wandSettings == null || !wand.connected || !wand.hasPose) return;
            Place(wandSettings.gripPoint, wand.position, wand.rotation, settings);
            Place(wandSettings.aimPoint, wand.position, wand.rotation, settings);
            Place(wandSettings.fingertipPoint, wand.position, wand.rotation, settings);
        }

        static void Place(GameObject target, Vector3 position, Quaternion rotation, PlayerSettings settings)
        {
            if (target == null) return;
            var board = settings?.gameboardSettings?.currentGameBoard;
            if (board != null)
            {
                var t = board.transform;
                target.transform.position = t.TransformPoint(position);
                target.transform.rotation = t.rotation * rotation;
            }
            else
            {
                target.transform.position = position;
                target.transform.rotation = rotation;
            }
        }
    }
}
