/*
 * Orders players by session score from highest to lowest. A lower score sorts after a higher one,
 * and ties compare as equal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Uno {
    public class PlayerScoreComparer : IComparer<GamePlayer> {
        public int Compare(GamePlayer x, GamePlayer y) {
            if (x.sessionScore < y.sessionScore) {
                return 1;
            } else if (x.sessionScore > y.sessionScore) {
                return -1;
            }
            return 0;
        }
    }
}
