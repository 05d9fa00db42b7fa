using UnityEngine;

namespace TalroDor.CCBAN
{
    /// <summary>
    /// The ball game's coins and best score, kept in PlayerPrefs.
    /// </summary>
    public static class Utils
    {
        private const string CoinsKey = "BallTQWZ_Coins";
        private const string BestScoreKey = "BallTQWZ_BestScore";

        public static int GetCoins()
        {
            return PlayerPrefs.GetInt(CoinsKey, 0);
        }

        public static void AddCoins(int amount)
        {
            PlayerPrefs.SetInt(CoinsKey, GetCoins() + amount);
        }

        public static int GetBestScore()
        {
            return PlayerPrefs.GetInt(BestScoreKey, 0);
        }

        /// <summary>
        /// Keeps the higher of score and the stored best.
        /// </summary>
        public static void SetBestScore(int score)
        {
            if (score > GetBestScore())
            {
                PlayerPrefs.SetInt(BestScoreKey, score);
            }
        }
    }
}
