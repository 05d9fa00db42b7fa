/*
 * A global EventNode reached through Instance, whose object is kept across scene loads by
 * DontDestroyOnLoad.
 */
namespace SeldeNex
{
    /// <summary>
    /// 全局事件节点，GameMgr 启动时添加，跨场景保留
    /// </summary>
    public class EventMgr : EventNode
    {
        public static EventMgr Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
