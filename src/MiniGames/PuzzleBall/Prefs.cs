/*
 * Each PuzzleBall progress value is a static int property that reads and writes its own
 * PlayerPrefs key on every access, so nothing is cached and a key never written reads as 0. Mode,
 * world and level are each kept as a current value and a continue value under separate keys, so
 * setting one does not change the other.
 */
using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 拼图小球的进度，保存在 PlayerPrefs
    /// </summary>
    public static class Prefs
    {
        /// <summary>
        /// The getter and setter go straight to PlayerPrefs, and no Save call is made here.
        /// </summary>
        public static int currentMode
        {
            get { return PlayerPrefs.GetInt("PuzzleBall_CurrentMode"); }
            set { PlayerPrefs.SetInt("PuzzleBall_CurrentMode", value); }
        }

        public static int continuePlayMode
        {
            get { return PlayerPrefs.GetInt("PuzzleBall_ContinueMode"); }
            set { PlayerPrefs.SetInt("PuzzleBall_ContinueMode", value); }
        }

        public static int currentWorld
        {
            get { return PlayerPrefs.GetInt("PuzzleBall_CurrentWorld"); }
            set { PlayerPrefs.SetInt("PuzzleBall_CurrentWorld", value); }
        }

        public static int continuePlayWorld
        {
            get { return PlayerPrefs.GetInt("PuzzleBall_ContinueWorld"); }
            set { PlayerPrefs.SetInt("PuzzleBall_ContinueWorld", value); }
        }

        public static int currentLevel
        {
            get { return PlayerPrefs.GetInt("PuzzleBall_CurrentLevel"); }
            set { PlayerPrefs.SetInt("PuzzleBall_CurrentLevel", value); }
        }

        public static int continuePlayLevel
        {
            get { return PlayerPrefs.GetInt("PuzzleBall_ContinueLevel"); }
            set { PlayerPrefs.SetInt("PuzzleBall_ContinueLevel", value); }
        }

        /// <summary>
        /// The highest level unlocked, the one UnlockLevelUI stores under "PuzzleBallLevel".
        /// </summary>
        public static int unlockedLevel
        {
            // Unlike the other keys, this one has no "PuzzleBall_" prefix.
            get { return PlayerPrefs.GetInt("PuzzleBallLevel"); }
            set { PlayerPrefs.SetInt("PuzzleBallLevel", value); }
        }
    }
}
