using SeldeNex;

namespace MiniGamesStar
{
    /// <summary>
    /// 星星对局
    /// </summary>
    public class MatchMgr : Singleton<MatchMgr>
    {
        /// <summary>
        /// 对局暂停（设置界面打开时）
        /// </summary>
        public static bool IsPauseMatch;

        /// <summary>
        /// 星星是否显示
        /// </summary>
        public bool IsShowStar { get; private set; }

        public void ShowOrHideStar(bool isShow)
        {
            IsShowStar = isShow;
        }
    }
}
