namespace SeldeNex
{
    /// <summary>
    /// 全局事件节点，GameMgr 启动时添加
    /// </summary>
    public class EventMgr : EventNode
    {
        public static EventMgr Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }
    }
}
