using UnityEngine;

namespace Uno
{
    /// <summary>
    /// Holds a score value only; it has no behavior of its own.
    /// </summary>
    public class ScoreMeterPlayer : MonoBehaviour
    {
        public int score { get; set; }

        // Start is called before the first frame update
        void Start()
        {

        }
    }
}
