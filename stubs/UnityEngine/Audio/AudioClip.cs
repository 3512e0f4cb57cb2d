// Stand-in for UnityEngine.AudioClip (Unity sound data): a named clip of a given length (samples/frequency/channels);
// no sample data is held unless the caller sets some.
using System;

namespace UnityEngine
{
    public enum AudioClipLoadType { DecompressOnLoad = 0, CompressedInMemory = 1, Streaming = 2 }

    public sealed class AudioClip : Object
    {
        [SerializeField] int m_Samples;
        [SerializeField] int m_Channels = 1;
        [SerializeField] int m_Frequency = 44100;
        [SerializeField] bool m_Stream;
        [NonSerialized] float[] m_Data;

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
            // For a streamed clip the reader callback is never called here, and the position
            // callback is never called at all, whereas Unity calls the reader as a streamed clip
            // plays and the position callback when the play position changes.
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
        public AudioClipLoadType loadType { get { return m_Stream ? AudioClipLoadType.Streaming : AudioClipLoadType.DecompressOnLoad; } }

        /// <summary>
        /// A clip with no sample data fills the buffer with zeros here and still returns true;
        /// Unity reads the clip's decoded samples.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            if (m_Data == null) { Array.Clear(data, 0, data.Length); return true; }
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++) data[i] = start + i < m_Data.Length ? m_Data[start + i] : 0f;
            return true;
        }
    }
}
