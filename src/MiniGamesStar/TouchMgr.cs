using SeldeNex;

namespace MiniGamesStar
{
    /// <summary>
    /// 星星的点击
    /// </summary>
    public class TouchMgr : Singleton<TouchMgr>
    {
        /// <summary>
        /// 清掉点两次模式下第一次点中的星星（星星的对局不在此处，没有选中可清）
        /// </summary>
        public void ClearSelectTwoMode()
        {
        }
    }
}
