namespace ValriTec
{
    /// <summary>
    /// 状态机每帧的回调
    /// </summary>
    public delegate void SMDelegate();
}
