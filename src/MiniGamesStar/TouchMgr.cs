using SeldeNex;
using UnityEngine;

namespace MiniGamesStar
{
    /// <summary>
    /// 星星的点击
    /// </summary>
    public class TouchMgr : Singleton<TouchMgr>
    {
        /// <summary>
        /// 点两次模式下第一次点中的星星，第二次点击才消除
        /// </summary>
        public Transform FirstSelected;

        public void ClearSelectTwoMode()
        {
            FirstSelected = null;
        }
    }
}
