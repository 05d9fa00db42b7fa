namespace BelteLio.Ads
{
    /// <summary>
    /// 接收 SDK 回调事件（经 ListenerProxy 转过来）
    /// </summary>
    public interface IListener
    {
        void onEvent(string adtype, string eventName, string paramString);
    }
}
