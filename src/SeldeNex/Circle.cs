using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// 飞刀游戏的靶子
    /// </summary>
    public class Circle : MonoBehaviour
    {
    }
}
