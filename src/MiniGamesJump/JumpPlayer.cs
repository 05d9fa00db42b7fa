using UnityEngine;

namespace MiniGamesJump
{
    /// <summary>
    /// 跳一跳的玩家
    /// </summary>
    public class JumpPlayer : MonoBehaviour
    {
        /// <summary>
        /// 起跳前的位置，复活时回到这里
        /// </summary>
        public static Vector3 beforePos;
    }
}
