using UnityEngine;

namespace CustomLorvavioScript
{
    /// <summary>
    /// The high-score submission panel: the score meter whose score is submitted, and whether the
    /// panel takes input.
    /// </summary>
    public class ScoreSubmission : MonoBehaviour
    {
        public bool enableInput;
        public Uno.ScoreMeter sm;
    }
}
