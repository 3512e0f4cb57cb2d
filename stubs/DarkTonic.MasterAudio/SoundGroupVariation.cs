// Stand-in for DarkTonic.MasterAudio.SoundGroupVariation / MasterAudioGroup (Master Audio's runtime objects): a group
// holds variations; a variation plays its AudioSource (VarAudio) at a volume/pitch, optionally at or following a
// transform, and raises SoundFinished once when the clip's length has elapsed or it is stopped.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudioGroup : MonoBehaviour
    {
        [NonSerialized] internal string m_Name;
        public float groupMasterVolume = 1f;
        public List<SoundGroupVariation> groupVariations = new List<SoundGroupVariation>();
        [NonSerialized] int m_Next;

        public string GameObjectName { get { return m_Name ?? name; } }

        /// <summary>The named variation, else the next idle one in turn, else the one that has played longest.</summary>
        internal SoundGroupVariation PickVariation(string variationName)
        {
            var live = groupVariations.Where(v => v != null).ToList();
            if (live.Count == 0) return null;
            if (!string.IsNullOrEmpty(variationName)) return live.FirstOrDefault(v => v.name == variationName);
            // Without a variation name, this stub takes idle variations in turn from m_Next,
            // unlike the real group, whose default variation mode picks them at random.
            for (int k = 0; k < live.Count; k++)
            {
                var v = live[(m_Next + k) % live.Count];
                if (!v.IsPlaying) { m_Next = (m_Next + k + 1) % live.Count; return v; }
            }
            return live.OrderBy(v => v.StartedAt).First();
        }
    }

    public class SoundGroupVariation : MonoBehaviour
    {
        public delegate void SoundFinishedEventHandler();
        /// <summary>Raised once when the current play ends (finished or stopped); the subscribers are then cleared.</summary>
        [field: NonSerialized] public event SoundFinishedEventHandler SoundFinished;

        public float original_pitch = 1f;
        [NonSerialized] MasterAudioGroup m_Group;
        [NonSerialized] AudioSource m_Audio;
        [NonSerialized] bool m_Playing, m_Paused;
        [NonSerialized] float m_Volume = 1f;
        [NonSerialized] Transform m_Source;
        [NonSerialized] bool m_Follow;
        [NonSerialized] int m_PlayId;
        [NonSerialized] float m_StartedAt;

        internal void Init(MasterAudioGroup group, AudioSource src)
        {
            m_Group = group;
            m_Audio = src;
            src.PlaybackStarted += () => EngineLoop.Print(MasterAudio.Describe(this));
            src.PlaybackEnded += Finished;
        }

        public AudioSource VarAudio { get { return m_Audio != null ? m_Audio : (m_Audio = GetComponent<AudioSource>()); } }
        public MasterAudioGroup ParentGroup { get { return m_Group != null ? m_Group : (m_Group = GetComponentInParent<MasterAudioGroup>()); } }
        public bool IsPlaying { get { return m_Playing; } }
        public bool IsPaused { get { return m_Playing && m_Paused; } }
        internal int PlayId { get { return m_PlayId; } }
        internal float StartedAt { get { return m_StartedAt; } }

        internal void Begin(float volumePercentage, float? pitch, float delay, Transform source, Vector3? position, bool follow)
        {
            var src = VarAudio;
            m_PlayId++;
            m_Playing = true;
            m_Paused = false;
            m_Volume = volumePercentage;
            m_Source = source;
            m_Follow = follow && source != null;
            m_StartedAt = Time.unscaledTime;
            if (position.HasValue) transform.position = position.Value;
            else if (source != null) transform.position = source.position;
            src.spatialBlend = source != null || position.HasValue ? 1f : 0f;
            src.pitch = pitch ?? original_pitch;
            ApplyVolume();
            int id = m_PlayId;
            if (delay > 0f) src.PlayDelayed(delay); else src.Play();
            // A source that could not start (inactive object) ends the play at once.
            if (id == m_PlayId && m_Playing && !src.isPlaying) Finished();
        }

        internal void ApplyVolume()
        {
            if (VarAudio == null) return;
            float group = ParentGroup != null ? ParentGroup.groupMasterVolume : 1f;
            VarAudio.volume = m_Volume * group;
        }

        public void Stop()
        {
            if (!m_Playing) return;
            if (VarAudio != null) VarAudio.Stop(); // raises Finished through the source
            if (m_Playing) Finished();
        }

        public void Pause() { if (m_Playing && !m_Paused) { m_Paused = true; VarAudio.Pause(); } }
        public void Unpause() { if (m_Paused) { m_Paused = false; VarAudio.UnPause(); } }

        void LateUpdate()
        {
            if (!m_Playing) return;
            if (m_Follow && m_Source != null) transform.position = m_Source.position;
        }

        void Finished()
        {
            if (!m_Playing) return;
            m_Playing = false;
            m_Paused = false;
            m_Follow = false;
            m_Source = null;
            var handlers = SoundFinished;
            SoundFinished = null;
            handlers?.Invoke();
        }
    }
}
