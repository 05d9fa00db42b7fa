using UnityEngine;

namespace MiniGames.Snake2
{
    /// <summary>
    /// 贪吃蛇的游戏控制（游戏本身不在此处，只有大厅和复活按钮用到的部分）
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController Instance { get; private set; }

        /// <summary>
        /// 本次进入场景后是否已经开过一局；大厅进入前清掉
        /// </summary>
        public static bool HasStartOneGame;

        public Transform tipUI;

        /// <summary>
        /// Set by the game when the snake dies; play resumes once it is cleared.
        /// </summary>
        public bool IsGameOver;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// 复活：接着玩
        /// </summary>
        public void ContinueGame()
        {
            IsGameOver = false;
            Time.timeScale = 1;
        }
    }
}
