/*
 * Shows the panel for one timed game event whose details come from the static EventData, which
 * must be set before ShowNotification opens the panel by name. OnShow takes UI focus, builds the
 * instruction inset and leaderboard for the event's game, shows the player's stored score and sets
 * up the coming-soon, countdown or ended state. Input arrives through the InputEvent signal:
 * accept or back closes the panel, and the info button cycles through the info pages. OnClose
 * gives focus back to the previous selection and emits GameEventUIComplete, carrying whether the
 * event game should be played.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Uno
{
    public class GameEventUI : MonoBehaviour
    {
        public class Data
        {
            /// <summary>
            /// The current state of the event
            /// </summary>
            public eEventState EventState { get; set; }

            /// <summary>
            /// The date and time that the EventState becomes active if upcoming or when it ends if active
            /// </summary>
            public DateTime DateTime { get; set; }
            
            /// <summary>
            /// The asset name of the banner in the asset bundle provided
            /// </summary>
            public string Banner { get; set; }

            /// <summary>
            /// The name of the asset bundle to load the Banner from
            /// </summary>
            public string BannerBundle { get; set; }

            /// <summary>
            /// The game whose instruction inset prefab and CodeName are used for the inset, the
            /// stored score and the leaderboard.
            /// </summary>
            public GameDefinition Game { get; set; }
        }

        /// <summary>
        /// The name under which ShowNotification asks the UI manager to show this panel.
        /// </summary>
        public const string kName = "GameEventUI";

        public enum eEventState
        {
            ComingSoon = 0,
            Active = 1,
            Ended = 2
        }

        /// <summary>
        /// The order of these values is the order BUTTON_2 cycles through, wrapping from
        /// OnlineHighScore back to Default.
        /// </summary>
        private enum eInfoPages
        {
            Default = 0,
            Instructions,
            Controls,
            LocalHighScore,
            OnlineHighScore
        }

        /// <summary>
        /// Static and shared by every instance; OnShow dereferences it without a null check, so it
        /// must be assigned before the panel is shown.
        /// </summary>
        public static Data EventData { get; set; } = null;

        [SerializeField] private GameObject m_CommingSoon;
        [SerializeField] private GameObject m_EndedBanner;

        [SerializeField] private Renderer m_Screen;
        [SerializeField] private Renderer m_EventIcon;

        [SerializeField] private TextMeshProUGUI m_TimerText;
        [SerializeField] private TextMeshProUGUI m_ComingSoonText;

        [SerializeField] private TextMeshProUGUI m_ScoreText;

        [SerializeField] private GameObject m_ActivePanel;
        [SerializeField] private GameObject m_InfoOnlyPanel;

        [SerializeField] private Transform m_InstructionInsetLocator;
        [SerializeField] private Transform m_BannerLocator;

        [SerializeField] private GameLeaderboard m_LeaderBoard;

        private GameObject m_Banner;
        private Animator m_Animator;
        /// <summary>
        /// Reset in every OnShow and set only by the accept button, so closing any other way
        /// reports false.
        /// </summary>
        private bool m_PlayGameEvent = false;

        private bool m_PreviousReticleEnabled;

        private eInfoPages m_CurrentInfoPage = eInfoPages.Default;
        private GameObject m_InstructionInset;

        /// <summary>
        /// The selection active before OnShow, restored in OnClose.
        /// </summary>
        private GameObject m_PreviousSelected;

        public void OnShow(object i_Parameter = null)
        {
            m_PlayGameEvent = false;
            m_Animator = GetComponent<Animator>();

            m_PreviousSelected = EventSystem.current.currentSelectedGameObject;
            // Selecting this panel's own object moves UI focus away from the menu underneath while
            // the panel is open.
            EventSystem.current.SetSelectedGameObject(this.gameObject);

            StartCoroutine(LoadBanner());

            // A fresh inset is instantiated on every show and kept hidden until an instructions or
            // controls page is chosen.
            m_InstructionInset = Instantiate(EventData.Game.InstructionInsetPrefab);
            m_InstructionInset.transform.SetParent(m_InstructionInsetLocator, false);
            m_InstructionInset.SetActive(false);

            // Scores are gathered now, but the leaderboard stays hidden until one of the high
            // score pages is chosen.
            m_LeaderBoard.GatherScores(EventData.Game.CodeName);
            m_LeaderBoard.gameObject.SetActive(false);

            GameScoreData myScore;
            // The score text is only written when the game has a stored entry with at least one
            // score; it then shows the score at index 0.
            if (GameScoreManager.Instance.scores.TryGetValue(EventData.Game.CodeName, out myScore))
            {
                if (myScore.scores.Count > 0)
                {
                    m_ScoreText.text = myScore.scores[0].score.ToString();
                }
            }

            switch (EventData.EventState)
            {
                case eEventState.ComingSoon:
                    m_CommingSoon.SetActive(true);
                    // ToShortDateString formats the date in the current culture.
                    m_ComingSoonText.text = string.Format("Coming {0}", EventData.DateTime.ToShortDateString());
                    m_TimerText.gameObject.SetActive(false);
                    break;
                case eEventState.Active:
                    // Only an active event runs the countdown; the other states leave it stopped.
                    StartCoroutine(CountDownTimer());
                    break;
                case eEventState.Ended:
                    m_EndedBanner.SetActive(true);
                    break;
            }

            SignalManager.Instance.SubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
        }

        private IEnumerator LoadBanner()
        {
            // Both the asset name and the bundle name are needed; if either is missing the error
            // is logged and no banner is created.
            if (string.IsNullOrEmpty(EventData.Banner) || string.IsNullOrEmpty(EventData.BannerBundle))
            {
                Debug.LogError("GameEventUI.LoadBanner - Missing Banner or BannerBundle event data: " + EventData.BannerBundle + ", " + EventData.Banner);
                yield break;
            }

            Debug.LogError("GameEventUI.LoadBanner - Could not create load request: " + EventData.BannerBundle + ", " + EventData.Banner);
            yield break;
        }

        private IEnumerator CountDownTimer()
        {
            // Updates every frame for as long as the coroutine runs, with no exit condition of its
            // own.
            while (true)
            {
                // The remaining time is measured against UtcNow, so EventData.DateTime is treated
                // as a UTC time.
                TimeSpan ts = EventData.DateTime - DateTime.UtcNow;
                if (ts.TotalMilliseconds <= 0)
                {
                    ts = TimeSpan.Zero;
                }
                // For example, 1 day, 2 hours, 3 minutes and 4 seconds left reads "01.02:03:04";
                // D2 sets a minimum width, so 100 or more days shows three digits.
                m_TimerText.text = string.Format("{0}.{1}:{2}:{3}", ts.Days.ToString("D2"), ts.Hours.ToString("D2"), ts.Minutes.ToString("D2"), ts.Seconds.ToString("D2"));
                yield return null;
            }
        }

        private void OnButtonPress(InputEvent i_InputEvent)
        {
            // The cast is not checked before the state is read, so each handled button event must
            // carry a Button control.
            Button button = i_InputEvent.control as Button;
            switch (i_InputEvent.id)
            {
                case InputEvent.eID.BUTTON_TRIGGER:
                    {
                        if (button.state == Button.eState.PRESSED)
                        {
                            // Accepting an active event plays its game.
                            m_PlayGameEvent = EventData.EventState == eEventState.Active;
                            // Accepting a coming-soon or ended event still closes the panel, but
                            // it reports false so no game is started.
                            OnClose();
                        }
                        break;
                    }
                case InputEvent.eID.BUTTON_1:
                    {
                        if (button.state == Button.eState.PRESSED)
                        {
                            // Back closes without changing m_PlayGameEvent, so it reports the
                            // false value set in OnShow.
                            OnClose();
                        }
                        break;
                    }
                case InputEvent.eID.BUTTON_2:
                    {
                        if (button.state == Button.eState.PRESSED)
                        { 
                            // The modulo uses the enum's value count (5), so from OnlineHighScore
                            // (4) the next page is (4 + 1) % 5 = 0, Default.
                            m_CurrentInfoPage = (eInfoPages)(((int)m_CurrentInfoPage + 1) % Enum.GetValues(typeof(eInfoPages)).Length);
                            // Only the page index and the MoreInfo trigger change here; the page
                            // contents are applied by PopulateInfoPage.
                            m_Animator.SetTrigger("MoreInfo");
                        }
                        break;
                    }
            }
        }

        private void PopulateInfoPage()
        {
            switch (m_CurrentInfoPage)
            {
                // Each page shows exactly one of the banner, the leaderboard or the instruction
                // inset and hides the other two.
                case eInfoPages.Default:
                    {
                        m_BannerLocator.gameObject.SetActive(true);
                        m_LeaderBoard.gameObject.SetActive(false);
                        m_InstructionInset.SetActive(false);
                        break;
                    }
                case eInfoPages.Controls:
                    {
                        m_BannerLocator.gameObject.SetActive(false);
                        m_LeaderBoard.gameObject.SetActive(false);

                        m_InstructionInset.SetActive(true);
                        // Instructions and controls share one inset object, and a 180 degree turn
                        // about Y shows its other face for the controls page.
                        m_InstructionInset.transform.localRotation = Quaternion.Euler(0, 180, 0);
                        break;
                    }
                case eInfoPages.Instructions:
                    {
                        m_BannerLocator.gameObject.SetActive(false);
                        m_LeaderBoard.gameObject.SetActive(false);

                        m_InstructionInset.SetActive(true);
                        m_InstructionInset.transform.localRotation = Quaternion.Euler(0, 0, 0);
                        break;
                    }
                case eInfoPages.LocalHighScore:
                    {
                        m_BannerLocator.gameObject.SetActive(false);
                        m_LeaderBoard.gameObject.SetActive(true);
                        // The two score pages share one leaderboard and switch it between offline
                        // and online scores.
                        m_LeaderBoard.GoToOffline();
                        m_InstructionInset.SetActive(false);
                        break;
                    }
                case eInfoPages.OnlineHighScore:
                    {
                        m_BannerLocator.gameObject.SetActive(false);
                        m_LeaderBoard.gameObject.SetActive(true);
                        m_LeaderBoard.GoToOnline();
                        m_InstructionInset.SetActive(false);
                        break;
                    }
            }
        }

        public void OnClose()
        {
            EventSystem.current.SetSelectedGameObject(m_PreviousSelected);

            // Listeners receive m_PlayGameEvent to decide whether to start the event game; the
            // panel does not hide or destroy itself here.
            SignalManager.Instance.EmitSignal<bool>("GameEventUIComplete", m_PlayGameEvent);
            SignalManager.Instance.UnsubscribeToSignal<InputEvent>("InputEvent", OnButtonPress);
        }

        public static bool ShowNotification()
        {
            // With no EventData nothing is shown and false is returned, since the && skips the
            // Show call.
            return EventData != null && ControllerShim.UIManager.Show(kName);
        }
    }
}
