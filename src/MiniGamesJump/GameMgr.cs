using UnityEngine;

namespace MiniGamesJump
{
    /// <summary>
    /// 跳一跳的游戏管理（游戏本身不在此处，只有复活按钮用到的部分）
    /// </summary>
    public class GameMgr : MonoBehaviour
    {
        public static GameMgr Instance { get; private set; }

        public Transform tipUI;

        /// <summary>
        /// Set by the game when the player falls; play resumes once it is cleared.
        /// </summary>
        public bool IsGameOver;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// 复活：回到游戏中
        /// </summary>
        public void ReLive()
        {
            IsGameOver = false;
            Time.timeScale = 1;
        }
    }
}
