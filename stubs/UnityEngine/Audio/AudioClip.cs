// Stand-in for UnityEngine.AudioClip (Unity sound data): a named clip of a given length (samples/frequency/channels);
// no sample data is held unless the caller sets some.
using System;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }
    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

    public sealed class AudioClip : Object
    {
        [SerializeField] int m_Samples;
        [SerializeField] int m_Channels = 1;
        [SerializeField] int m_Frequency = 44100;
        [SerializeField] bool m_Stream;
        [NonSerialized] float[] m_Data;
        [NonSerialized] AudioDataLoadState m_LoadState = AudioDataLoadState.Loaded;

        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        public AudioClip() { }

        /// <summary>Host helper: a clip of the given length in seconds (44.1 kHz mono).</summary>
        public AudioClip(string name, float lengthSeconds, int frequency = 44100, int channels = 1)
        {
            this.name = name;
            m_Frequency = Math.Max(1, frequency);
            m_Channels = Math.Max(1, channels);
            m_Samples = (int)Math.Round(Math.Max(0f, lengthSeconds) * m_Frequency);
        }

        /// <summary>Host helper, same as the constructor: a clip lasting lengthSeconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds) { return new AudioClip(name, lengthSeconds); }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return Create(name, lengthSamples, channels, frequency, stream, null, null);
        }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback)
        {
            return Create(name, lengthSamples, channels, frequency, stream, pcmreadercallback, null);
        }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
        {
            if (name == null) throw new NullReferenceException();
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            var c = new AudioClip { m_Samples = lengthSamples, m_Channels = channels, m_Frequency = frequency, m_Stream = stream };
            c.name = name;
            if (pcmreadercallback != null && !stream)
            {
                c.m_Data = new float[lengthSamples * channels];
                pcmreadercallback(c.m_Data);
            }
            return c;
        }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int channels { get { return m_Channels; } }
        public int frequency { get { return m_Frequency; } }
        public bool isReadyToPlay { get { return m_LoadState == AudioDataLoadState.Loaded; } }
        public AudioClipLoadType loadType { get { return m_Stream ? AudioClipLoadType.Streaming : AudioClipLoadType.DecompressOnLoad; } }
        public bool preloadAudioData { get; set; } = true;
        public bool loadInBackground { get; set; }
        public bool ambisonic { get; set; }
        public AudioDataLoadState loadState { get { return m_LoadState; } }

        public bool LoadAudioData() { m_LoadState = AudioDataLoadState.Loaded; return true; }
        public bool UnloadAudioData() { m_LoadState = AudioDataLoadState.Unloaded; return true; }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            if (m_Data == null) { Array.Clear(data, 0, data.Length); return true; }
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++) data[i] = start + i < m_Data.Length ? m_Data[start + i] : 0f;
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            if (m_Data == null) m_Data = new float[m_Samples * m_Channels];
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length && start + i < m_Data.Length; i++) m_Data[start + i] = data[i];
            return true;
        }
    }
}
