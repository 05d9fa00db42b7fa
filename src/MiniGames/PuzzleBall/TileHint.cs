using UnityEngine;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 提示路线上的一格
    /// </summary>
    public class TileHint : MonoBehaviour
    {
    }
}
