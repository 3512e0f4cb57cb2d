/*
 * Tracks the timing of a rumble on coroutines, either as one duration or as a pattern of durations
 * in milliseconds. m_rumblePlaying guards both entry points, so a call made while a rumble runs is
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    public class RumblePlayer : MonoBehaviour
    {
        List<int> m_patternList = new List<int>();
        bool m_rumblePlaying;

        void Start()
        {
            m_rumblePlaying = false;
        }

        public void RumbleForDuration(float duration, float intensity)
        {
            if (m_rumblePlaying == false)
            {
                m_rumblePlaying = true;
                StartCoroutine(PlaySimpleRumble(duration));
            }
        }

        public void PlayRumblePattern(int[] patternArray)
        {
            if (m_rumblePlaying == false)
            {
                m_patternList.Clear();
                m_patternList.AddRange(patternArray);
                StartCoroutine(PlayRumble());
            }
        }

        IEnumerator PlaySimpleRumble(float duration)
        {
            while (duration > 0.0f)
            {
                yield return null;

                duration -= Time.deltaTime;
            }

            m_rumblePlaying = false;
        }

        IEnumerator PlayRumble()
        {
            int rumbleIdx = 0;

            // Set here for patterns; it is already true when PlayRumblePattern returns, because
            // the coroutine runs up to its first yield at once.
            m_rumblePlaying = true;

            while (m_rumblePlaying)
            {
                //make sure it is a rumble and not a delay
                float duration = m_patternList[rumbleIdx] * 0.001f;       //milliseconds to seconds
                // Each entry is in milliseconds, and zero or less skips the wait; a 50 ms gap
                // follows every entry but the last. Example: [200, 0, 100] waits 200, 50, 0, 50,
                // then 100 ms.
                if (duration > 0.0f)
                {
                    while (duration > 0.0f)
                    {
                        yield return null;

                        duration -= Time.deltaTime;
                    }
                }

                //delay
                if (++rumbleIdx < m_patternList.Count)
                {
                    duration = 0.05f; //50ms delay
                    while (duration > 0.0f)
                    {
                        yield return null;

                        duration -= Time.deltaTime;
                    }
                }
                else
                {
                    // After the last entry the flag clears, which ends the loop and lets new calls
                    // start.
                    m_rumblePlaying = false;
                }
            }
        }
    }
}
