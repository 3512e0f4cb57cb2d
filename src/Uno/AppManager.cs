/*
 * Keeps the app's run state and its loaded settings. Awake marks it active, resets Time.timeScale
 * to 1 and subscribes Pause and Unpause to the PauseGame and UnpauseGame signals. Those two switch
 * between ACTIVE and PAUSED and freeze or restore scaled time. Initialize fills data through
 * LoadData, and Update reads data.debug every frame to turn pressed or held keys into score and
 * counter signals.
 */
using UnityEngine;

namespace Uno
{
    public class AppManager : ManagerBase
    {
		/// <summary>
		/// Resource path shared by LoadData and SaveData, so both read and write the same AppData.
		/// </summary>
		public const string m_filename = "Uno/Data/App";

        public enum eState
        {
            INACTIVE,
            ACTIVE,
            PAUSED
        }

        /// <summary>
        /// Holds INACTIVE, the enum's zero value, until Awake sets ACTIVE; after that Pause and
        /// Unpause only move between ACTIVE and PAUSED.
        /// </summary>
        public eState state { get; set; }

        public AppData data;

        virtual public void Awake()
        {
            state = eState.ACTIVE;

            Time.timeScale = 1.0f;
            SignalManager.Instance.SubscribeToSignal("PauseGame", Pause);
            SignalManager.Instance.SubscribeToSignal("UnpauseGame", Unpause);
        }

        public void Update()
        {
            if (data.debug)
            {
                // GetKey is true on every frame the key is held, so holding plus or minus emits
                // AddToScore with 50 or -50 once per frame. Holding for six frames adds 300
                // points.
                if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Plus) || Input.GetKey(KeyCode.Plus))
                {
                    SignalManager.Instance.EmitSignal("AddToScore", 50);
                }

                if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus) || Input.GetKey(KeyCode.Minus))
                {
                    SignalManager.Instance.EmitSignal("AddToScore", -50);
                }

                // Keypad Multiply fires once per press, but the GetKey check on Alpha0 repeats
                // every frame while it is held. The same split holds for Divide with Alpha9 and
                // Period with Alpha7.
                if(Input.GetKeyDown(KeyCode.KeypadMultiply) || Input.GetKeyDown(KeyCode.Alpha0) || Input.GetKey(KeyCode.Alpha0))
                {
                    SignalManager.Instance.EmitSignal("AddCounter", 1.0f);
                }

                if(Input.GetKeyDown(KeyCode.KeypadDivide) || Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKey(KeyCode.Alpha9))
                {
                    SignalManager.Instance.EmitSignal("AddCounter", -1.0f);
                }

                if(Input.GetKeyDown(KeyCode.KeypadPeriod) || Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKey(KeyCode.Alpha7))
                {
                    SignalManager.Instance.EmitSignal("StopCounter");
                }

                if (Input.GetKeyDown(KeyCode.O) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    SignalManager.Instance.EmitSignal("EndCounter");
                }
            }
            
        }

        /// <summary>
        /// Loads the app data, so the debug keys follow it.
        /// </summary>
        public override System.Collections.IEnumerator Initialize()
        {
            LoadData();
            yield break;
        }

        #region Load / Save
        public void LoadData()
        {
            Data.LoadResource<AppData>(m_filename, ref data);
        }

        public void SaveData()
        {
            Data.SaveStreamingAssets<AppData>(m_filename, ref data);
        }
        #endregion
        
        [System.Serializable]
        public struct AppData
        {
            public string name;
            public string revision;
            public bool debug;
            public string demoMinigame;
        }

        public void Pause()
        {
            // Ignored unless ACTIVE, so a repeated PauseGame or a pause while INACTIVE changes
            // nothing. A timeScale of 0 makes Time.deltaTime zero for scaled updates.
            if(state == eState.ACTIVE)
            { 
                state = eState.PAUSED;
                Time.timeScale = 0;
            }
        }

        public void Unpause()
        {
            // Mirrors Pause: only a PAUSED app resumes, and scaled time goes back to 1.
            if(state == eState.PAUSED)
            {
                state = eState.ACTIVE;
                Time.timeScale = 1;
            }
        }
    }
}
