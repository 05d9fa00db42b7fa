using CodeStage.AntiCheat.ObscuredTypes;

namespace SeldeNex
{
    /// <summary>
    /// 飞刀游戏的数据
    /// </summary>
    public class GameManager
    {
        /// <summary>
        /// 苹果数量
        /// </summary>
        public static ObscuredInt Apple;
    }
}
