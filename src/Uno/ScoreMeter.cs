/*
 * Keeps the in-game score display: a main score and four per-player scores, each a shown value
 * that eases toward a target every frame. Targets change only through signals. "AddToScore" and
 * "SetScore" drive the main score, while "T5AddToScore" and "T5SetScore" drive the score for a
 * Tilt Five player index. The add handlers re-broadcast the resulting total as the matching set
 * signal. Update advances each pair in UpdateScore and writes four-digit text; for the main score
 * it also drives the ScoreMeterGoals star meters.
 */
using UnityEngine;
using TMPro;

namespace Uno
{
    public class ScoreMeter : MonoBehaviour
    {
        [System.Serializable]
        public struct Data
        {
            public int scoreStep;
            public int scoreRate;
        }

        [SerializeField] ScoreMeterGoals m_scoreMeterGoals = null;

        Animator m_animator = null;

        /// <summary>
        /// Assigned in Start, so it is null until a ScoreMeter has started, and any later one
        /// replaces it.
        /// </summary>
        public static ScoreMeter Instance;
        public float score { get; set; }
        /// <summary>
        /// The shown score moves toward this target; both main-score handlers keep it at zero or
        /// above.
        /// </summary>
        public float scoreTarget { get; set; }

        public float playerOneScore { get; set; }
        public float playerTwoScore { get; set; }
        public float playerThreeScore { get; set; }
        public float playerFourScore { get; set; }

        public float playerOneScoreTarget { get; set; }
        public float playerTwoScoreTarget { get; set; }
        public float playerThreeScoreTarget { get; set; }
        public float playerFourScoreTarget { get; set; }

        ScoreMeter.Data data { get; set; }
        public TextMeshPro m_digits;
        public TextMeshPro m_playerOneDigits;
        public TextMeshPro m_playerTwoDigits;
        public TextMeshPro m_playerThreeDigits;
        public TextMeshPro m_playerFourDigits;
        //=======================================================================
        void Awake()
        {
            SignalManager.Instance.SubscribeToSignal<int>("AddToScore", AddScore);
            SignalManager.Instance.SubscribeToSignal<int>("SetScore", SetScore);
            SignalManager.Instance.SubscribeToSignal<T5_ScoreEvent>("T5AddToScore", T5AddScore);
            SignalManager.Instance.SubscribeToSignal<T5_ScoreEvent>("T5SetScore", T5SetScore);
        }

        //=======================================================================
        void Start()
        {
            Instance = this; // In case we want to bypass the SignalManager
            score = 0.0f;
            scoreTarget = 0.0f;
            m_animator = GetComponent<Animator>();
        }

        //=======================================================================
        void OnDestroy()
        {
            SignalManager.Instance.UnsubscribeToSignal<int>("AddToScore", AddScore);
            SignalManager.Instance.UnsubscribeToSignal<int>("SetScore", SetScore);
            SignalManager.Instance.UnsubscribeToSignal<T5_ScoreEvent>("T5AddToScore", T5AddScore);
            SignalManager.Instance.UnsubscribeToSignal<T5_ScoreEvent>("T5SetScore", T5SetScore);
        }

        //=======================================================================
        void Update()
        {
            // Set main player score
            {
                // Properties cannot be passed by ref, so each score and target go through locals
                // and are written back.
                var a = score;
                var b = scoreTarget;
                // Only the main score feeds the goal meters.
                UpdateScore(ref a, ref b, m_digits, true);
                score = a;
                scoreTarget = b;
            }

            {
                var a = playerOneScore;
                var b = playerOneScoreTarget;
                UpdateScore(ref a, ref b, m_playerOneDigits);
                playerOneScore = a;
                playerOneScoreTarget = b;
            }

            {
                var a = playerTwoScore;
                var b = playerTwoScoreTarget;
                UpdateScore(ref a, ref b, m_playerTwoDigits);
                playerTwoScore = a;
                playerTwoScoreTarget = b;
            }

            {
                var a = playerThreeScore;
                var b = playerThreeScoreTarget;
                UpdateScore(ref a, ref b, m_playerThreeDigits);
                playerThreeScore = a;
                playerThreeScoreTarget = b;
            }

            {
                var a = playerFourScore;
                var b = playerFourScoreTarget;
                UpdateScore(ref a, ref b, m_playerFourDigits);
                playerFourScore = a;
                playerFourScoreTarget = b;
            }
        }

        void UpdateScore(ref float currentScore, ref float currentScoreTarget, TextMeshPro currentText = null, bool updateScoreMeterGoals = false)
        {
            if (currentScore == currentScoreTarget)
            {
                return;
            }

            // When rising, scoreDelta is min(target * deltaTime, gap), so each frame adds a fixed
            // share of the target: a target of 500 at 60 fps adds about 8.3 per frame and takes
            // about one second from zero. When falling, the sign makes the gap negative, the step
            // becomes -gap, and the value lands on the target in one frame.
            float sign = Mathf.Sign(currentScoreTarget - currentScore);
            float score0 = currentScoreTarget * Time.deltaTime;
            float score1 = Mathf.Abs(currentScoreTarget - currentScore);
            float scoreDelta = Mathf.Min(score0, score1 * sign);

            // Scores are compared by whole part, so a value within the same integer as the target
            // is left as it is, and the floored text already matches.
            if ((int)currentScore < (int) currentScoreTarget)
            {
                currentScore = Mathf.Min(currentScoreTarget, currentScore + scoreDelta);
            }
            else if ((int)currentScore > (int) currentScoreTarget)
            {
                currentScore = Mathf.Max(currentScoreTarget, currentScore + scoreDelta);
            }

            if (updateScoreMeterGoals)
            {
                m_scoreMeterGoals.UpdateMeter(currentScore);
            }

            if (currentText != null)
            {
                int score = Mathf.FloorToInt(currentScore);
                // D4 pads to at least four digits; for example, 42 shows as "0042".
                currentText.text = score.ToString("D4");
            }
        }

        // Add the score meter.
        void AddScore(int points)
        {
            // points may be negative; the target is then clamped so it never drops below zero.
            scoreTarget += points;
            scoreTarget = Mathf.Max(0.0f, scoreTarget);

            m_animator.Play("Pulse");

            // Re-broadcasts the clamped total as "SetScore", which this component also handles, so
            // every SetScore listener sees the same absolute value.
            SignalManager.Instance.EmitSignal("SetScore", (int)scoreTarget);
        }

        void SetScore(int points)
        {
            scoreTarget = points;
            scoreTarget = Mathf.Max(0.0f, scoreTarget);
            m_animator.Play("Pulse");
        }

        void T5AddScore(T5_ScoreEvent t5_ScoreEvent)
        {
            TiltFive.PlayerIndex playerIndex = t5_ScoreEvent.playerIndex;
            int points = t5_ScoreEvent.points;
            SetScoreTarget(playerIndex, GetScoreTarget(playerIndex) + points);
            // Clamps the new target at zero: a target of 30 with -50 points becomes 0 rather than
            // -20.
            SetScoreTarget(playerIndex, Mathf.Max(0, GetScoreTarget(playerIndex)));

            m_animator.Play("Pulse");

            // Sends the clamped total as "T5SetScore", keeping the original controller index.
            SignalManager.Instance.EmitSignal("T5SetScore", new T5_ScoreEvent(playerIndex, t5_ScoreEvent.controllerIndex, (int)GetScoreTarget(playerIndex)));

            UnityEngine.Debug.Log($"Player {playerIndex} scored {points} points!");
        }

        void T5SetScore(T5_ScoreEvent t5_ScoreEvent)
        {
            TiltFive.PlayerIndex playerIndex = t5_ScoreEvent.playerIndex;
            int points = t5_ScoreEvent.points;

            SetScoreTarget(playerIndex, points);
            SetScoreTarget(playerIndex, Mathf.Max(0, GetScoreTarget(playerIndex)));

            m_animator.Play("Pulse");
        }

        /// <summary>
        /// Player indexes other than One to Four are ignored here, and GetScoreTarget reads them as
        /// 0.
        /// </summary>
        private void SetScoreTarget(TiltFive.PlayerIndex playerIndex, float points)
        {
            switch (playerIndex)
            {
                case TiltFive.PlayerIndex.One:
                    playerOneScoreTarget = points;
                    return;
                case TiltFive.PlayerIndex.Two:
                    playerTwoScoreTarget = points;
                    return;
                case TiltFive.PlayerIndex.Three:
                    playerThreeScoreTarget = points;
                    return;
                case TiltFive.PlayerIndex.Four:
                    playerFourScoreTarget = points;
                    return;
                default:
                    return;
            }
        }

        private float GetScoreTarget(TiltFive.PlayerIndex playerIndex)
        {
            switch (playerIndex)
            {
                case TiltFive.PlayerIndex.One:
                    return playerOneScoreTarget;
                case TiltFive.PlayerIndex.Two:
                    return playerTwoScoreTarget;
                case TiltFive.PlayerIndex.Three:
                    return playerThreeScoreTarget;
                case TiltFive.PlayerIndex.Four:
                    return playerFourScoreTarget;
                default:
                    return 0;
            }
        }
    }
}
