namespace SeldeNex
{
    /// <summary>
    /// EventNode 的事件编号
    /// </summary>
    public enum EventDefine
    {
        /// <summary>
        /// 飞刀：苹果数量变化，param1 是 ObscuredInt
        /// </summary>
        Knife_SetAppleCnt,
    }
}
