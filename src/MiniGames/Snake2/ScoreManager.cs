/*
 * Exposes the snake game's score through a static Instance, set to the most recent component to
 * wake.
 */
using UnityEngine;

namespace MiniGames.Snake2
{
    /// <summary>
    /// 贪吃蛇的分数
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }

        public int Score;

        void Awake()
        {
            Instance = this;
        }
    }
}
