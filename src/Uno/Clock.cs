/*
 * Counts elapsed play time while active, shows it as text every frame, and turns the final time
 * into a score bonus. The "StartTimer" and "StopTimer" signals drive it; it subscribes in Awake
 * and unsubscribes in OnDestroy. Stopping emits the bonus, a scoreboard signal and the displayed
 * time string, then hides the object. Only Update changes seconds, so the count carries over from
 * a stop to a later start.
 */
using UnityEngine;
using System;
using TMPro;

namespace Uno
{
    public class Clock : MonoBehaviour
    {
        public float bestTime, midTime;
        public int bestScore, midScore, worstScore;
        float seconds;
        protected bool isActive;

        System.TimeSpan timer;

        public TMP_Text timerText;

        void Awake()
        {
            SignalManager.Instance.SubscribeToSignal("StartTimer", StartTimer);
            SignalManager.Instance.SubscribeToSignal("StopTimer", StopTimer);
        }

        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal("StartTimer", StartTimer);
            SignalManager.Instance.UnsubscribeToSignal("StopTimer", StopTimer);
        }

        void Update()
        {
            if (isActive)
            {
                // Time.deltaTime is scaled, so the count also stops whenever Time.timeScale is 0.
                seconds += Time.deltaTime;
                timer = TimeSpan.FromSeconds(seconds);
            }

            // Display runs even while inactive, so the text keeps showing the last measured time.
            Display();
        }

        public void StartTimer()
        {

            isActive = true;
            gameObject.SetActive(true);
        }

        public void StopTimer()
        {
            int scoreToAdd = 0;

            // Thresholds are checked best first, so bestTime should not exceed midTime. With
            // bestTime 60 and midTime 120, a time of 90 s earns midScore.
            if (seconds <= bestTime)
            {
                scoreToAdd = bestScore;
            }
            else if (seconds <= midTime)
            {
                scoreToAdd = midScore;
            }
            else
            {
                scoreToAdd = worstScore;
            }

            SignalManager.Instance.EmitSignal<int>("AddToScore", scoreToAdd);
            SignalManager.Instance.EmitSignal("ScoreboardEnter");
            SignalManager.Instance.EmitSignal<string>("FinalTime", timerText.text);
            isActive = false;
            gameObject.SetActive(false);

        }

        public void Display()
        {
            timerText.text = FormatTime(timer);

        }

        public static string FormatTime(TimeSpan time, bool checkForMilliseconds = false)
        {
            string format = string.Empty;

            if (checkForMilliseconds)
            {
                // ff adds hundredths of a second after another colon, for example "02:07:45".
                format = @"mm\:ss\:ff";
            }
            else
            {
                format = @"mm\:ss";
            }

            // The mm format gives only the minutes component, so whole hours are added in front.
            // For example, 1 h 5 min 3 s becomes "01:05:03".
            if (time.Hours > 0)
            {
                return string.Format("{0:00}:", Math.Floor(time.TotalHours)) + time.ToString(format);
            }
            else
            {
                return time.ToString(format);
            }
        }
    } // end of class   
}
