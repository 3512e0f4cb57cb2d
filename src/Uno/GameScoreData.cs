/*
 * Serializable records pairing a game id with a list of entries, each holding a player string,
 * score and position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Uno
{
    [Serializable]
    public class ScoreData
    {
        public string player;
        public int score;
        public int position;
    }
    [Serializable]
    public class GameScoreData
    {
        public string id;
        public List<ScoreData> scores;
    }
}
