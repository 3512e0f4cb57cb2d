/*
 * Records a histogram of per-frame rates for each game session. StartGame opens a fresh block,
 * Update counts every frame into a 1 Hz bucket, and StopGame or GameOver closes the block. Closing
 * logs the block's average and share of frames per rate, then keeps it in m_gameDataBlockList.
 * Outside a session m_curBlock is null and nothing is counted.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class FrameRateTracker : MonoBehaviour
    {
        [SerializeField]
        public class FrameRateDataBlock
        {
          public int NumFrames;
          /// <summary>
          /// Buckets cover 0 to 60 Hz, one per whole rate; Update clamps into this range.
          /// </summary>
          public int[] FrameData = new int[61];
          public float AverageUpdateRate;
        }

        [SerializeField]
        FrameRateDataBlock m_curBlock;

        [SerializeField]
        private List<FrameRateDataBlock> m_gameDataBlockList = new List<FrameRateDataBlock>();

        public void Start()
        {
            Debug.Log("FrameRateTracker: On Start");
         
            SignalManager.Instance.SubscribeToSignal("StopGame", OnGameOver);
            SignalManager.Instance.SubscribeToSignal("StartGame", OnGameStart);
            SignalManager.Instance.SubscribeToSignal("GameOver", OnGameOver);
        }

        public void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StopGame", OnGameOver);
            SignalManager.Instance.UnsubscribeToSignal("StartGame", OnGameStart);
            SignalManager.Instance.UnsubscribeToSignal("GameOver", OnGameOver);
        }

        public void OnGameStart()
        {
            Debug.Log("FrameRateTracker: On Game Start signal");
            m_curBlock = new FrameRateDataBlock();
        }

        /// <summary>
        /// StopGame and GameOver both land here; whichever arrives second finds m_curBlock null and
        /// returns.
        /// </summary>
        public void OnGameOver()
        {
            Debug.Log("FrameRateTracker: On Game Over signal");

            if(m_curBlock == null)
            {
                return;
            }

            m_curBlock.AverageUpdateRate = 0.0f;
            for (int i = 0; i < 61; i++)
            {
              // Builds a weighted sum of rates. For 30 frames at 60 and 10 at 30, the sum is
              // 1800+300, and dividing by 40 frames gives 52.5.
              m_curBlock.AverageUpdateRate += m_curBlock.FrameData[i] * i;
            }

            m_curBlock.AverageUpdateRate /= m_curBlock.NumFrames;
            Debug.Log("FrameRateTracker: Average Update Rate: " + m_curBlock.AverageUpdateRate);
            Debug.Log("FrameRateTracker: Total Frames: " + m_curBlock.NumFrames);
            
            // Bucket 0 is left out of the log, and percentages are truncated to whole numbers.
            for (int i = 1; i < 61; i++)
            {
              float percentage = ((float)m_curBlock.FrameData[i]) / m_curBlock.NumFrames;
              if(percentage > 0.0f)
              {
                Debug.Log("FrameRateTracker: " + i + " hz " + m_curBlock.FrameData[i] + " frames " + ((int)(percentage * 100)) + " %");
              }
            }
            m_gameDataBlockList.Add(m_curBlock);
            m_curBlock = null;
        }


        public void Update()
        {
            if(m_curBlock == null)
            {
                return;
            }
          
            // Takes the instant rate from this frame's time, clamps it, then truncates it. A 0.02
            // s frame lands in 50, 0.07 s (14.3) in 14, and 0.01 s (100) in 60.
            int indxRate = (int)Mathf.Clamp(1.0f / Time.deltaTime, 0, 60);
            m_curBlock.FrameData[indxRate]++;
            m_curBlock.NumFrames++;
        }

        public void GetFrameRateAvgAndLow(out float average, out int low, out int high)
        {
          average = 0.0f;
          low = 0;
          high = 0;

          if(m_curBlock == null)
          {
            return;
          }
         
          for(int i = 0; i < 61; i++)
          {
            average += m_curBlock.FrameData[i] * i;
            // 0 also means "not found yet", so a sample in bucket 0 is replaced by the next
            // non-empty bucket; high ends at the last non-empty one.
            if(m_curBlock.FrameData[i] > 0 && low == 0)
            {
                low = i;
            }
            if(m_curBlock.FrameData[i] > 0)
            {
                high = i;
            }
          }
          average = average/m_curBlock.NumFrames;
        }
    }
}
