/// <summary>
/// 统计事件名，以枚举名上报
/// </summary>
public enum DefineSdkEvent
{
    /// <summary>
    /// 踢球王子开始一局
    /// </summary>
    PassLevel_BallSW,
}
