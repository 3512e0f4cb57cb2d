// Stand-in for DarkTonic.MasterAudio.MasterAudio (the Master Audio sound-manager asset): sound groups by name, each
// with variations (a GameObject with an AudioSource and a SoundGroupVariation). The host registers groups with
// RegisterGroup(name, clipLength); PlaySound*/Stop*/Pause*/volume calls act on them; each played group is printed
// ("sound: <group>"); an unknown group logs a warning and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        static MasterAudio s_Instance;
        [NonSerialized] readonly Dictionary<string, MasterAudioGroup> m_Groups = new Dictionary<string, MasterAudioGroup>();
        [NonSerialized] static readonly HashSet<string> s_WarnedMissing = new HashSet<string>();

        void Awake()
        {
            if (s_Instance == null || s_Instance == this) s_Instance = this;
        }

        void OnDestroy() { if (s_Instance == this) s_Instance = null; }

        /// <summary>The live Master Audio object (made on first use; it survives scene loads).</summary>
        public static MasterAudio Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = FindObjectOfType<MasterAudio>();
                    if (s_Instance == null)
                    {
                        // When no MasterAudio object is found, this stub makes one and keeps it
                        // across scene loads; the real Master Audio expects its prefab to be
                        // placed in the scene and does not create one itself.
                        var go = new GameObject("MasterAudio");
                        DontDestroyOnLoad(go);
                        s_Instance = go.AddComponent<MasterAudio>();
                    }
                }
                return s_Instance;
            }
        }

        // ---------------- host side ----------------
        /// <summary>Registers a sound group whose variations each play a clip of the given length in seconds.</summary>
        public static MasterAudioGroup RegisterGroup(string groupName, float clipLength, int variations = 1)
        {
            var lengths = new float[Math.Max(1, variations)];
            for (int i = 0; i < lengths.Length; i++) lengths[i] = clipLength;
            return RegisterGroup(groupName, lengths);
        }

        /// <summary>Registers a sound group with one variation per clip length given. A group of that name is replaced.</summary>
        public static MasterAudioGroup RegisterGroup(string groupName, float[] variationLengths)
        {
            if (string.IsNullOrEmpty(groupName)) throw new ArgumentException("group name is empty");
            var ma = Instance;
            RemoveGroup(groupName);
            var gGo = new GameObject(groupName);
            gGo.transform.SetParent(ma.transform, false);
            var group = gGo.AddComponent<MasterAudioGroup>();
            group.m_Name = groupName;
            var lengths = variationLengths == null || variationLengths.Length == 0 ? new[] { 1f } : variationLengths;
            for (int i = 0; i < lengths.Length; i++)
            {
                var vGo = new GameObject(lengths.Length == 1 ? groupName : groupName + " " + (i + 1));
                vGo.transform.SetParent(gGo.transform, false);
                var src = vGo.AddComponent<AudioSource>();
                src.playOnAwake = false;
                src.m_Quiet = true;
                src.clip = new AudioClip(vGo.name, lengths[i]);
                var v = vGo.AddComponent<SoundGroupVariation>();
                v.Init(group, src);
                group.groupVariations.Add(v);
            }
            ma.m_Groups[groupName] = group;
            s_WarnedMissing.Remove(groupName);
            return group;
        }

        /// <summary>Removes a sound group (its objects are destroyed).</summary>
        public static void RemoveGroup(string groupName)
        {
            if (s_Instance == null) return;
            MasterAudioGroup g;
            if (!s_Instance.m_Groups.TryGetValue(groupName, out g)) return;
            s_Instance.m_Groups.Remove(groupName);
            if (g != null)
            {
                foreach (var v in g.groupVariations) if (v != null) v.Stop();
                Destroy(g.gameObject);
            }
        }

        public static MasterAudioGroup GrabGroup(string sType, bool logIfMissing = true)
        {
            MasterAudioGroup g = null;
            if (s_Instance != null && sType != null && s_Instance.m_Groups.TryGetValue(sType, out g) && g != null) return g;
            if (logIfMissing && s_WarnedMissing.Add(sType ?? "(null)"))
                Debug.LogWarning("MasterAudio could not find Sound Group '" + sType + "'.");
            return null;
        }

        public static bool SoundGroupExists(string sType) { return GrabGroup(sType, false) != null; }

        static IEnumerable<MasterAudioGroup> AllGroups()
        {
            if (s_Instance == null) return Enumerable.Empty<MasterAudioGroup>();
            return s_Instance.m_Groups.Values.Where(g => g != null).ToList();
        }

        static IEnumerable<SoundGroupVariation> AllVariations() { return AllGroups().SelectMany(g => g.groupVariations).Where(v => v != null).ToList(); }

        // ---------------- playing ----------------
        static PlaySoundResult Play(string sType, float volumePercentage, float? pitch, float delaySoundTime, string variationName,
                                    Transform sourceTrans, Vector3? position, bool follow)
        {
            var group = GrabGroup(sType);
            if (group == null) return null;
            var v = group.PickVariation(variationName);
            if (v == null)
            {
                Debug.LogWarning("MasterAudio: Sound Group '" + sType + "' has no Variation" + (variationName != null ? " named '" + variationName + "'" : "") + " to play.");
                return null;
            }
            if (v.IsPlaying) v.Stop();
            v.Begin(volumePercentage, pitch, delaySoundTime, sourceTrans, position, follow);
            return new PlaySoundResult { ActingVariation = v, SoundPlayed = delaySoundTime <= 0f, SoundScheduled = delaySoundTime > 0f };
        }

        /// <summary>
        /// Builds the line this stub prints each time a variation starts playing, such as "sound:
        /// Footstep" for a group named Footstep; the real Master Audio prints no such line and
        /// plays the clip through Unity's audio instead.
        /// </summary>
        internal static string Describe(SoundGroupVariation v) { return "sound: " + v.ParentGroup.GameObjectName; }

        public static bool PSRAsSuccessBool(PlaySoundResult psr) { return psr != null && (psr.SoundPlayed || psr.SoundScheduled); }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        { return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, null, null, false); }

        public static bool PlaySoundAndForget(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        { return PSRAsSuccessBool(PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName)); }

        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        { return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, sourceTrans, null, false); }

        public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        { return PSRAsSuccessBool(PlaySound3DAtTransform(sType, sourceTrans, volumePercentage, pitch, delaySoundTime, variationName)); }

        public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        { return Play(sType, volumePercentage, pitch, delaySoundTime, variationName, sourceTrans, null, true); }

        public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
        { return PSRAsSuccessBool(PlaySound3DFollowTransform(sType, sourceTrans, volumePercentage, pitch, delaySoundTime, variationName)); }

        /// <summary>Coroutine: plays the sound and yields until it finishes, then calls completedAction.</summary>
        public static IEnumerator PlaySoundAndWaitUntilFinished(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, Action completedAction = null)
        { return WaitFor(PlaySound(sType, volumePercentage, pitch, delaySoundTime, variationName), completedAction); }

        public static IEnumerator PlaySound3DAtTransformAndWaitUntilFinished(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, Action completedAction = null)
        { return WaitFor(PlaySound3DAtTransform(sType, sourceTrans, volumePercentage, pitch, delaySoundTime, variationName), completedAction); }

        public static IEnumerator PlaySound3DFollowTransformAndWaitUntilFinished(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, Action completedAction = null)
        { return WaitFor(PlaySound3DFollowTransform(sType, sourceTrans, volumePercentage, pitch, delaySoundTime, variationName), completedAction); }

        static IEnumerator WaitFor(PlaySoundResult psr, Action completedAction)
        {
            if (!PSRAsSuccessBool(psr) || psr.ActingVariation == null) yield break;
            var v = psr.ActingVariation;
            int id = v.PlayId;
            while (v != null && v.PlayId == id && v.IsPlaying) yield return null;
            completedAction?.Invoke();
        }

        // ---------------- stopping, pausing, volume ----------------
        public static void StopAllOfSound(string sType)
        {
            var g = GrabGroup(sType);
            if (g != null) foreach (var v in g.groupVariations) if (v != null && v.IsPlaying) v.Stop();
        }

        /// <summary>
        /// This stops only sound group variations; the real StopEverything also stops Master
        /// Audio's playlists.
        /// </summary>
        public static void StopEverything() { foreach (var v in AllVariations()) if (v.IsPlaying) v.Stop(); }
        public static void PauseMixer() { foreach (var v in AllVariations()) v.Pause(); }
        /// <summary>
        /// This pauses only sound group variations, the same as PauseMixer; the real
        /// PauseEverything also pauses Master Audio's playlists, and UnpauseEverything below
        /// likewise leaves playlists out here.
        /// </summary>
        public static void PauseEverything() { PauseMixer(); }
        public static void UnpauseMixer() { foreach (var v in AllVariations()) v.Unpause(); }
        public static void UnpauseEverything() { UnpauseMixer(); }

        public static void SetGroupVolume(string sType, float volumeLevel)
        {
            var g = GrabGroup(sType);
            if (g == null) return;
            g.groupMasterVolume = volumeLevel;
            foreach (var v in g.groupVariations) if (v != null) v.ApplyVolume();
        }
    }

    /// <summary>What a play call did: whether it started (or was scheduled) and on which variation.</summary>
    public class PlaySoundResult
    {
        public bool SoundPlayed { get; set; }
        public bool SoundScheduled { get; set; }
        public SoundGroupVariation ActingVariation { get; set; }
    }
}
