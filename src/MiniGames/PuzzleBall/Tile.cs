using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 棋盘上的格子
    /// </summary>
    public class Tile : MonoBehaviour
    {
    }
}
