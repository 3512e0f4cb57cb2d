/*
 * Measures frame rate from unscaled frame time and shows the current value, a rolling average, the
 * highest and the lowest on up to four optional Digits displays. Each Update smooths the delta
 * time, writes the resulting fps into a ring buffer and averages the whole buffer. After
 * m_startFrame frames it also tracks extremes and writes text.
 */
using UnityEngine;

namespace Framework
{
    //I.E. : https://answers.unity.com/questions/31044/fps-counter-11.html
    public class FPS : MonoBehaviour
    {
        //---------------------------------
        [Tooltip("Number of frames in average calculation.")]
        [SerializeField] private int m_numFramesAverage = 60;

        /// <summary>
        /// High and low only start updating after this many frames, which keeps the inflated early
        /// readings out of them.
        /// </summary>
        [Tooltip("Number of frames before displaying fps.")]
        [SerializeField] private int m_startFrame = 120;

        [Tooltip("Low threshold for frame rate. Display fps in red.")]
        [SerializeField] private float m_lowThreshold = 50f;

        //---------------------------------
        [SerializeField]
        private Digits m_FPSDigits;

        [SerializeField]
        private Digits m_FPSAverageDigits;

        [SerializeField]
        private Digits m_FPSHighDigits;

        [SerializeField]
        private Digits m_FPSLowDigits;

        int m_frameNum;
        float[] m_fpsBuffer;
        int m_fpsBufferIndex;
        float m_deltaTime;

        //---------------------------------
        private float fps { get; set; }
        private float fpsAverage { get; set; }
        private float fpsHigh { get; set; }
        private float fpsLow { get; set; }

        //---------------------------------
        void Start()
        {
            fpsHigh = 0;
            // Any reading below 99.9 becomes the low; a rate that stays above it never replaces
            // this start value.
            fpsLow = 99.9f;
        }

        //---------------------------------
        void Update()
        {
            // Rebuilds the buffer on the first frame or whenever the size is changed, clamping to
            // at least 1 so the array is never empty and the average never divides by zero.
            if (m_fpsBuffer == null || m_fpsBuffer.Length != m_numFramesAverage)
            {
                m_numFramesAverage = Mathf.Max(m_numFramesAverage, 1);
                m_fpsBuffer = new float[m_numFramesAverage];
                m_fpsBufferIndex = 0;
            }

            // Calculate
            m_deltaTime += (Time.unscaledDeltaTime - m_deltaTime) * 0.1f;
            // The line above moves m_deltaTime 10% of the way toward each new frame time: from
            // 0.02 with a 0.03 frame it becomes 0.021, giving about 47.6 fps. Because it starts at
            // 0, the first frame reads very high (a 0.016 frame gives 0.0016, or 625 fps).
            fps = (1.0f / m_deltaTime);
            m_fpsBuffer[m_fpsBufferIndex++] = fps;
            if (m_fpsBufferIndex >= m_numFramesAverage)
                m_fpsBufferIndex = 0;

            float fpsAvgValues = 0;
            // Divides by the full buffer length, so slots not yet filled count as zero and the
            // average climbs over the first m_numFramesAverage frames after a rebuild.
            for (int i = 0; i < m_numFramesAverage; ++i)
                fpsAvgValues += m_fpsBuffer[i];
            fpsAverage = fpsAvgValues / m_numFramesAverage;

            // The post-increment compares the old count, so with m_startFrame 120 the display
            // starts on the 122nd Update.
            if (m_frameNum++ > m_startFrame)
            {
                fpsHigh = Mathf.Max(fps, fpsHigh);
                fpsLow = Mathf.Min(fps, fpsLow);

                // Display
                if (m_FPSDigits != null)
                {
                    // Only the current value turns red, at or below the threshold.
                    m_FPSDigits.color = fps > m_lowThreshold ? Color.white : Color.red;
                    // Pads to three integer digits and one decimal: 59.94 becomes "059.9".
                    m_FPSDigits.text = string.Format("{0:000.0}", fps);
                }

                if (m_FPSAverageDigits != null)
                {
                    m_FPSAverageDigits.text = string.Format("{0:000.0}", fpsAverage);
                }

                if (m_FPSHighDigits != null)
                {
                    m_FPSHighDigits.text = string.Format("{0:000.0}", fpsHigh);
                }

                if (m_FPSLowDigits != null)
                {
                    m_FPSLowDigits.text = string.Format("{0:000.0}", fpsLow);
                }
            }
        }
    }
}
