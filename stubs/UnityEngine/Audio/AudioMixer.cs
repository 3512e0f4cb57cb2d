// Stand-in for UnityEngine.Audio.AudioMixer / AudioMixerGroup / AudioMixerSnapshot (Unity's mixer asset): exposed
// parameters the host declares, each valued by the active snapshot (blended over a transition's time) unless a
// SetFloat override holds it; ClearFloat returns it to the snapshot. A snapshot transition is printed. Nothing is mixed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Audio
{
    public enum AudioMixerUpdateMode { Normal = 0, UnscaledTime = 1 }

    public class AudioMixer : Object
    {
        [SerializeField] List<string> m_ParamNames = new List<string>();
        [SerializeField] List<float> m_ParamDefaults = new List<float>();
        [SerializeField] List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();
        [SerializeField] List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
        public AudioMixerUpdateMode updateMode = AudioMixerUpdateMode.Normal;

        [NonSerialized] Dictionary<string, float> m_Overrides;
        [NonSerialized] Dictionary<string, float> m_From;          // values when the running transition began
        [NonSerialized] Dictionary<string, float> m_Target;        // the blend being reached
        [NonSerialized] float m_TransStart, m_TransLength;

        public AudioMixer() { }
        public AudioMixer(string name) { this.name = name; }

        // ---- host side ----
        /// <summary>Declares an exposed parameter (as the mixer asset would), with its value in snapshots that do not set it.</summary>
        public void ExposeParameter(string parameter, float defaultValue = 0f)
        {
            int i = m_ParamNames.IndexOf(parameter);
            if (i >= 0) m_ParamDefaults[i] = defaultValue;
            else { m_ParamNames.Add(parameter); m_ParamDefaults.Add(defaultValue); }
        }

        /// <summary>Adds a snapshot; the first one is the mixer's start snapshot.</summary>
        public AudioMixerSnapshot AddSnapshot(string snapshotName)
        {
            var s = new AudioMixerSnapshot { name = snapshotName };
            s.m_Mixer = this;
            m_Snapshots.Add(s);
            return s;
        }

        public AudioMixerGroup AddGroup(string groupName, AudioMixerGroup parent = null)
        {
            var g = new AudioMixerGroup { name = groupName };
            g.m_Mixer = this;
            g.m_Path = parent != null ? parent.m_Path + "/" + groupName : groupName;
            m_Groups.Add(g);
            return g;
        }

        // ---- Unity API ----
        public bool SetFloat(string name, float value)
        {
            if (!m_ParamNames.Contains(name)) return false;
            Overrides[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            value = 0f;
            if (!m_ParamNames.Contains(name)) return false;
            float v;
            value = Overrides.TryGetValue(name, out v) ? v : SnapshotValue(name);
            return true;
        }

        public bool ClearFloat(string name)
        {
            if (!m_ParamNames.Contains(name)) return false;
            Overrides.Remove(name);
            return true;
        }

        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            if (snapshots == null || weights == null || snapshots.Length != weights.Length) throw new ArgumentException("snapshots and weights must have the same length");
            var from = new Dictionary<string, float>();
            foreach (var p in m_ParamNames) from[p] = SnapshotValue(p);
            var target = new Dictionary<string, float>();
            float total = weights.Sum(w => Math.Max(0f, w));
            foreach (var p in m_ParamNames)
            {
                if (total <= 0f) { target[p] = from[p]; continue; }
                float v = 0f;
                for (int i = 0; i < snapshots.Length; i++) if (snapshots[i] != null) v += Math.Max(0f, weights[i]) / total * snapshots[i].ValueOf(p, Default(p));
                target[p] = v;
            }
            m_From = from;
            m_Target = target;
            m_TransStart = Now;
            m_TransLength = Math.Max(0f, timeToReach);
        }

        // ---- internals ----
        Dictionary<string, float> Overrides { get { return m_Overrides ?? (m_Overrides = new Dictionary<string, float>()); } }
        float Now { get { return updateMode == AudioMixerUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time; } }
        float Default(string p) { int i = m_ParamNames.IndexOf(p); return i >= 0 && i < m_ParamDefaults.Count ? m_ParamDefaults[i] : 0f; }

        float SnapshotValue(string p)
        {
            if (m_Target == null)
                return m_Snapshots.Count > 0 && m_Snapshots[0] != null ? m_Snapshots[0].ValueOf(p, Default(p)) : Default(p);
            float to = m_Target.TryGetValue(p, out var t) ? t : Default(p);
            float from = m_From.TryGetValue(p, out var f) ? f : to;
            if (m_TransLength <= 0f) return to;
            float k = Mathf.Clamp01((Now - m_TransStart) / m_TransLength);
            return from + (to - from) * k;
        }
    }

    public class AudioMixerGroup : Object
    {
        [NonSerialized] internal AudioMixer m_Mixer;
        [NonSerialized] internal string m_Path = "";
    }

    public class AudioMixerSnapshot : Object
    {
        [NonSerialized] internal AudioMixer m_Mixer;
        [SerializeField] List<string> m_Names = new List<string>();
        [SerializeField] List<float> m_Values = new List<float>();

        /// <summary>Host side: the value this snapshot gives an exposed parameter.</summary>
        public AudioMixerSnapshot SetValue(string parameter, float value)
        {
            int i = m_Names.IndexOf(parameter);
            if (i >= 0) m_Values[i] = value; else { m_Names.Add(parameter); m_Values.Add(value); }
            return this;
        }

        internal float ValueOf(string parameter, float fallback)
        {
            int i = m_Names.IndexOf(parameter);
            return i >= 0 ? m_Values[i] : fallback;
        }

        /// <summary>Blends the mixer to this snapshot over timeToReach seconds (the mixer's update mode picks scaled or unscaled time).</summary>
        public void TransitionTo(float timeToReach)
        {
            if (m_Mixer == null) { Debug.LogWarning("AudioMixerSnapshot '" + name + "' belongs to no mixer"); return; }
            m_Mixer.TransitionToSnapshots(new[] { this }, new[] { 1f }, timeToReach);
            // This printed line is the stub's own; Unity prints nothing when a snapshot transition
            // starts.
            EngineLoop.Print("mixer " + m_Mixer.name + ": snapshot " + name + " over " + timeToReach + " s");
        }
    }
}
