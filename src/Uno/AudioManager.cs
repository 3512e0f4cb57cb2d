/*
 * Wraps MasterAudio playback and a Unity AudioMixer for the rest of the game. Start publishes the
 * instance and builds one ChannelInfo per eChannel through Initialize. It then points the shared
 * AudioParameter mixer at m_audioMixer, registers five volume parameters, loads saved volumes from
 * PlayerPrefs and emits ManagerInitialized. PlaySoundChannel lets one sound at a time own a
 * channel, chosen by priority, probability and cooldown, and the sound's SoundFinished event hands
 * the channel back. The other Play methods log a missing group and then pass to MasterAudio.
 * PauseGame and UnpauseGame switch mixer snapshots and pause or resume the mixer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.Events;
using UnityEngine.Audio;

namespace Uno
{
    public class AudioManager : ManagerBase
    {
        /// <summary>
        /// NUM_CHANNELS is not a channel but the count used to size m_channelInfo, so any new
        /// channel must be added above it.
        /// </summary>
        public enum eChannel
        {
            VO,
            AUDIENCE,
            PUSHPOP,
            NUM_CHANNELS
        }

        public enum eID
        {
            MASTER,
            SFX,
            MUSIC,
            VOICEOVER,
            AUDIENCE
        }

        /// <summary>
        /// Values index m_audioSnapShots, so the inspector array must list its snapshots in this
        /// order and hold at least three.
        /// </summary>
        public enum eSnapshot
        {
            INACTIVE,
            ACTIVE,
            PAUSE
        }

        /// <summary>
        /// Order matters: PlaySoundChannel compares these with &gt;, so a later value outranks an
        /// earlier one, and FORCE passes every check.
        /// </summary>
        public enum ePriority
        {
            NONE,
            LOW,
            MEDIUM,
            HIGH,
            FORCE
        }

        [SerializeField]
        string m_filename = "Uno/Data/Audio";

        [SerializeField]
        AudioMixer m_audioMixer;

        [SerializeField]
        AudioMixerSnapshot[] m_audioSnapShots;

        /// <summary>
        /// Filled in Start with one entry per eID; LoadData and SaveData only touch keys already
        /// present here.
        /// </summary>
        public Dictionary<eID, AudioParameter<eID>> parameters { get; set; }

        /// <summary>
        /// Maps a linear 0..1 volume onto a mixer parameter in decibels, addressed by m_name, which
        /// must be a parameter exposed on the mixer for GetFloat and SetFloat to reach it.
        /// </summary>
        public class AudioParameter<T>  
        {
            public T m_id;
            public string m_name;
            public float m_value;
            /// <summary>
            /// Static, so every AudioParameter&lt;eID&gt; shares one mixer; Start assigns it before
            /// any value is read or written.
            /// </summary>
            public static AudioMixer m_audioMixer;

            public float value
            {
                get
                {
                    float f;
                    m_audioMixer.GetFloat(m_name, out f);
                    // Converts the mixer's dB to linear gain as 10^(dB/20), so -6 dB gives about
                    // 0.50 and 0 dB gives 1. Anything above 0 dB clamps back to 1, and the result
                    // is also cached in m_value.
                    m_value = Mathf.Pow(10.0f, f / 20.0f);
                    m_value = Mathf.Clamp01(m_value);
                    return m_value;
                }

                set
                {
                    m_value = value;
                    // Converts linear gain back to dB as 20*log10, so 0.5 gives about -6.02 dB. A
                    // value of 0 gives negative infinity, which the clamp turns into -80 dB, and
                    // values up to 10 reach at most +20 dB.
                    float f = 20.0f * Mathf.Log10(m_value);
                    f = Mathf.Clamp(f, -80.0f, 20.0f);
                    m_audioMixer.SetFloat(m_name, f);
                }
            }

            /// <summary>
            /// Only stores the fields; the mixer is not touched until value is set.
            /// </summary>
            public AudioParameter(T id, string name, float value)
            {
                m_id = id;
                m_name = name;
                m_value = value;
            }
            
        }

        /// <summary>
        /// Probability arguments are percentages of this value, so 100 means the roll never blocks.
        /// </summary>
        const float PROBABILITY_MAX = 100.0f;
        public class ChannelInfo
        {
            public ePriority priority;
            /// <summary>
            /// Non-null while a channel sound is running; SoundFinished clears it, and this is all
            /// IsPlaying checks.
            /// </summary>
            public PlaySoundResult playSoundResult;
            /// <summary>
            /// Time the last sound on the channel finished; it is used for the minWaitTime cooldown.
            /// </summary>
            public float time;

            public bool IsPlaying()
            {
                return playSoundResult != null;
            }
        }


        /// <summary>
        /// Set in Start, so it is null for anything that runs before this manager's Start.
        /// </summary>
        static AudioManager                 instance;
        public static AudioManager          Instance { get { return instance; } }

        ChannelInfo[]                       m_channelInfo;

        public override IEnumerator Initialize()
        {
            // One slot per channel, indexed by (int)eChannel. StartCoroutine runs this body up to
            // yield break at once, so the array exists when Start continues.
            m_channelInfo = new ChannelInfo[(int)eChannel.NUM_CHANNELS];

            for (int i = 0; i < m_channelInfo.Length; ++i)
            {
                m_channelInfo[i] = new ChannelInfo();
            }

            yield break;
        }

        [System.Serializable]
        public struct AudioParameterData
        {
            public string id;
            public string name;
            public float value;

            public AudioParameterData(string id, string name, float value)
            {
                this.id = id;
                this.name = name;
                this.value = value;
            }
        }

		/// <summary>
		/// Wrapper that LoadData and SaveData pass to the PlayerPrefs helpers, holding one entry
		/// per parameter.
		/// </summary>
		[SerializeField]
		public struct AudioParameterDataList {
			public List<AudioParameterData> parameters;
		}

        /// <summary>
        /// The instance, the channels, the mixer parameters and the saved volumes are set before the
        /// signal, so listeners see a usable manager.
        /// </summary>
        public virtual void Start()
        {
            instance = this;
            StartCoroutine(Initialize());

            SignalManager.Instance.SubscribeToSignal("PauseGame", Pause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", Unpause);

            // Mixer updates use unscaled time, so snapshot transitions still run while
            // Time.timeScale is 0.
            m_audioMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;

            // Must come before LoadData, whose value setter writes through this mixer.
            AudioParameter<eID>.m_audioMixer = m_audioMixer;

            parameters = new Dictionary<eID, AudioParameter<eID>>();

            // Each name must match an exposed mixer parameter. The 1.0 only seeds the cached
            // m_value and is not written to the mixer.
            parameters[eID.MASTER] = new AudioParameter<eID>(eID.MASTER, "MasterVolume", 1.0f);
            parameters[eID.SFX] = new AudioParameter<eID>(eID.SFX, "SFXVolume", 1.0f);
            parameters[eID.MUSIC] = new AudioParameter<eID>(eID.MUSIC, "MusicVolume", 1.0f);
            parameters[eID.VOICEOVER] = new AudioParameter<eID>(eID.VOICEOVER, "VOVolume", 1.0f);
            parameters[eID.AUDIENCE] = new AudioParameter<eID>(eID.AUDIENCE, "AudienceVolume", 1.0f);

            // Saved volumes replace the defaults once the parameters exist.
            LoadData();

            // ServiceLocator caches managers from this signal, so it goes out last, after saved
            // volumes are applied.
            SignalManager.Instance.EmitSignal("ManagerInitialized", this);
        }

        /// <summary>
        /// Removes the same handlers Start added, so the signals stop reaching a destroyed manager.
        /// </summary>
        public void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("PauseGame", Pause);
            SignalManager.Instance.UnsubscribeToSignal("UnpauseGame", Unpause);
        }


        #region Load/Save
        /// <summary>
        /// Applies saved entries over the defaults. Ids that don't parse to eID or aren't
        /// registered are skipped, and a failed load logs an error and leaves the mixer as it was.
        /// </summary>
        public bool LoadData()
        {
            bool success = false;

            Uno.AudioManager.AudioParameterDataList data = new AudioParameterDataList();

            success = Data.LoadPlayerPrefs<AudioParameterDataList>(m_filename, ref data);
            if (success)
            {
                for (int i = 0; i < data.parameters.Count; ++i)
                {
                    AudioParameterData parameterData = data.parameters[i];

                    eID id;
                    if (Data.ParseStringToEnum(parameterData.id, out id))
                    {
                        if (parameters.ContainsKey(id))
                        {
                            parameters[id].m_id = id;
                            // The name is set before value because the value setter writes to the
                            // mixer parameter named by m_name.
                            parameters[id].m_name = parameterData.name;
                            parameters[id].value = parameterData.value;
                        }
                    }
                }
            }
            else
            {
                Debug.LogErrorFormat("AudioManager.LoadData - Failed to load '{0}'", m_filename);
            }

            return success;
        }

        /// <summary>
        /// Writes every registered parameter as id string, mixer name and m_value. That is the last
        /// value set or read, not a fresh read from the mixer.
        /// </summary>
        public bool SaveData()
        {
            bool success = false;

            AudioParameterDataList data = new AudioParameterDataList();
            data.parameters = new List<AudioParameterData>();

            foreach(KeyValuePair<eID, AudioParameter<eID>> p in parameters)
            {
                // ToString gives the enum name, such as "SFX", which LoadData parses back with
                // ParseStringToEnum.
                data.parameters.Add(new AudioParameterData(p.Value.m_id.ToString(), p.Value.m_name, p.Value.m_value));
            }

            success = Data.SavePlayerPrefs<AudioParameterDataList>(m_filename, ref data);
            if(success == false)
            {
                Debug.LogErrorFormat("AudioManager.SaveData - Failed to save '{0}'", m_filename);

            }


            return success;
        }
        #endregion

        /// <summary>
        /// Returns true only when a variation actually started; a missing group, a rejected request
        /// or a failed play all give false.
        /// </summary>
        public bool PlaySoundChannel(string name, eChannel channel, ePriority priority = ePriority.LOW, float probability = PROBABILITY_MAX, float minWaitTime = 0.0f, Action action = null)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySoundChannel - Sound Group '{0}' does not exist.", name);
                return false;
            }

            bool result = false;

            // All three checks must pass. First, the channel is free or the new priority beats the
            // stored one. Second, Random.value times 100 is at or under probability. Third,
            // minWaitTime has passed since the last finish, or the priority beats the stored one.
            // FORCE passes all three. With MEDIUM playing, a LOW request fails the first check,
            // while HIGH with probability 30 plays only when the roll is 30 or less.
            if ((
                    IsChannelPlaying(channel) == false || // If channel is not playing a sound
					priority > m_channelInfo[(int)channel].priority || priority == ePriority.FORCE
                )
                && (UnityEngine.Random.value * PROBABILITY_MAX <= probability || priority == ePriority.FORCE)
                &&  // Check cooldown
                (
                    Time.time - m_channelInfo[(int)channel].time >= minWaitTime ||  // Check min time
					priority > m_channelInfo[(int)channel].priority || // Check priority
                    priority == ePriority.FORCE
                )
            )
            {
				// The current channel sound is stopped before the new one starts, even if the new
				// play then fails; the channel's fields are only rewritten after a successful
				// play.
				StopChannel(channel);

                PlaySoundResult playSoundResult = MasterAudio.PlaySound(name);

                if (MasterAudio.PSRAsSuccessBool(playSoundResult) && playSoundResult.ActingVariation != null)
                {
                    // Frees the channel when this variation ends; the delegate captures channel so
                    // the right slot is cleared.
                    playSoundResult.ActingVariation.SoundFinished += delegate
					{
              			SoundFinished(channel);
					};
                    
                    if (action != null)
                    {
                        playSoundResult.ActingVariation.SoundFinished += delegate
                        {
                            action();
                        };
                    }

                    m_channelInfo[(int)channel].priority = priority;
                    m_channelInfo[(int)channel].playSoundResult = playSoundResult;

                    VODialogObject voDialogObject = playSoundResult.ActingVariation.GetComponent<VODialogObject>();
                    AudioSource audioSource = playSoundResult.ActingVariation.GetComponent<AudioSource>();
                    // spatialBlend 0 makes the source fully 2D, so channel sounds play without
                    // positional falloff.
                    audioSource.spatialBlend = 0.0f;
                    if (voDialogObject != null && audioSource != null)
                    {
                        // The dialog object is given the clip length in seconds.
                        voDialogObject.Play(audioSource.clip.length);
                    }

					result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Stops the variation that owns the channel, stopping its dialog object first if it has
        /// one; does nothing when the channel is free.
        /// </summary>
        public void StopChannel(eChannel channel)
        {
            if (IsChannelPlaying(channel))
            {
                SoundGroupVariation variation = m_channelInfo[(int)channel].playSoundResult.ActingVariation;

                VODialogObject vo = variation.GetComponent<VODialogObject>();

                if (vo != null)
                {
                    vo.Stop();
                }

                variation.Stop();
            }
        }

        public bool IsChannelPlaying(eChannel channel)
        {
            return m_channelInfo[(int)channel].IsPlaying();
        }

        /// <summary>
        /// Clears the channel, drops its priority to NONE, the lowest value, and stamps the finish
        /// time that the minWaitTime check measures from.
        /// </summary>
        void SoundFinished(eChannel type)
        {
            m_channelInfo[(int)type].playSoundResult = null;
            m_channelInfo[(int)type].priority = ePriority.NONE;
            m_channelInfo[(int)type].time = Time.time;
        }

        /// <summary>
        /// From here down, each Play helper logs a missing group but still makes its MasterAudio
        /// call.
        /// </summary>
        public PlaySoundResult PlaySound(string name, float volume = 1.0f, float? pitch = null, float delay = 0.0f)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound - Sound Group '{0}' does not exist.", name);
            }
            return MasterAudio.PlaySound(name, volume, pitch, delay);
        }

        public bool PlaySoundOneShot(string name, float volume = 1.0f, float? pitch = null, float delay = 0.0f)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySoundOneShot - Sound Group '{0}' does not exist.", name);
            }
            return MasterAudio.PlaySoundAndForget(name, volume, pitch, delay);
        }

        public IEnumerator PlaySoundWaitCoroutine(string name, Action action = null, float volume = 1.0f, float? pitch = null, float delay = 0.0f)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySoundWaitCoroutine - Sound Group '{0}' does not exist.", name);
            }
            yield return MasterAudio.PlaySoundAndWaitUntilFinished(name, volume, pitch, delay, null, action);
        }

        /// <summary>
        /// Starts the wait coroutine and returns true at once, whatever happens to the sound. The
        /// action is handed to MasterAudio's wait call.
        /// </summary>
        public bool PlaySoundWait(string name, Action action)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySoundWait - Sound Group '{0}' does not exist.", name);
            }
            IEnumerator coroutine = PlaySoundWaitCoroutine(name, action);
            StartCoroutine(coroutine);
            return true;
        }

        public PlaySoundResult PlaySound3D(string name, Transform transform = null, float volume = 1.0f)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3D - Sound Group '{0}' does not exist.", name);
            }
            return MasterAudio.PlaySound3DAtTransform(name, transform, volume);
        }

        public bool PlaySound3DOneShot(string name, Transform transform = null, float volume = 1.0f, float? pitch = null)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DOneShot - Sound Group '{0}' does not exist.", name);
            }
            return MasterAudio.PlaySound3DAtTransformAndForget(name, transform, volume, pitch);
        }

        public IEnumerator PlaySound3DWaitCoroutine(string name, Transform transform, Action action = null, float volume = 1.0f, float? pitch = null, float delay = 0.0f)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DWaitCoroutine - Sound Group '{0}' does not exist.", name);
            }
            yield return MasterAudio.PlaySound3DAtTransformAndWaitUntilFinished(name, transform, volume, pitch, delay, null, action);
        }

        public bool PlaySound3DWait(string name, Transform transform, Action action)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DWait - Sound Group '{0}' does not exist.", name);
            }
            IEnumerator coroutine = PlaySound3DWaitCoroutine(name, transform, action);
            StartCoroutine(coroutine);
            return true;
        }

        public PlaySoundResult PlaySound3DFollow(string name, Transform transform = null, float volume = 1.0f, float? pitch = null)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DFollow - Sound Group '{0}' does not exist.", name);
            }
            return MasterAudio.PlaySound3DFollowTransform(name, transform, volume, pitch);
        }

        public bool PlaySound3DOneShotFollow(string name, Transform transform = null, float volume = 1.0f, float? pitch = null)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DOneShotFollow - Sound Group '{0}' does not exist.", name);
            }
            return MasterAudio.PlaySound3DFollowTransformAndForget(name, transform, volume, pitch);
        }

        public IEnumerator PlaySound3DFollowWaitCoroutine(string name, Transform transform, Action action = null, float volume = 1.0f, float? pitch = null, float delay = 0.0f)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DFollowWaitCoroutine - Sound Group '{0}' does not exist.", name);
            }
            yield return MasterAudio.PlaySound3DFollowTransformAndWaitUntilFinished(name, transform, volume, pitch, delay, null, action);
        }

        public bool PlaySound3DFollowWait(string name, Transform transform, Action action)
        {
            if (MasterAudio.SoundGroupExists(name) == false)
            {
                Debug.LogErrorFormat("AudioManager.PlaySound3DFollowWait - Sound Group '{0}' does not exist.", name);
            }
            IEnumerator coroutine = PlaySound3DFollowWaitCoroutine(name, transform, action);
            StartCoroutine(coroutine);
            return true;
        }

        public bool SoundExists(string name)
        {
            return MasterAudio.SoundGroupExists(name);
        }

        public void SetVolume(string name, float volume)
        {
            MasterAudio.SetGroupVolume(name, volume);
        }

        public void PauseAllSounds()
        {
            MasterAudio.PauseMixer();
        }

        public void PauseAll()
        {
            MasterAudio.PauseEverything();
        }

        public void UnpauseAllSounds()
        {
            MasterAudio.UnpauseMixer();
        }

        public void UnpauseAll()
        {
            MasterAudio.UnpauseEverything();
        }

        public void StopSound(string name)
        {
            MasterAudio.StopAllOfSound(name);
        }

        public void StopAllSounds()
        {
            MasterAudio.StopEverything();
        }

        /// <summary>
        /// Needs the PAUSE entry in m_audioSnapShots; the 0.1-second blend runs on unscaled mixer
        /// time, so it completes even with timeScale at 0.
        /// </summary>
        public void Pause()
        {
            m_audioSnapShots[(int)eSnapshot.PAUSE].TransitionTo(0.1f);
            PauseAllSounds();
        }

        /// <summary>
        /// Returns to the ACTIVE snapshot and resumes the mixer.
        /// </summary>
        public void Unpause()
        {
            m_audioSnapShots[(int)eSnapshot.ACTIVE].TransitionTo(0.1f);
            UnpauseAllSounds();
        }
    }
}
