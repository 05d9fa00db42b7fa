namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 关卡数据里的一格
    /// </summary>
    [System.Serializable]
    public class TileP
    {
    }
}
