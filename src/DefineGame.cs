using UnityEngine;
using MiniGames.Tower;

/// <summary>
/// 游戏定义
/// </summary>
public class DefineGame
{
    /// <summary>
    /// 设计宽度
    /// </summary>
    public const int DESIGN_WIDTH = 720;
    /// <summary>
    /// 设计高度
    /// </summary>
    public const int DESIGN_HEIGHT = 1280;

    #region SortOrder
    /// <summary>
    /// 白色边边背景层
    /// </summary>
    public const int SortOrder_WhiteBorder = 0;
    /// <summary>
    /// 白色边边背景跳到大楼上层
    /// </summary>
    public const int SortOrder_WhiteBorderJump = 2;
    /// <summary>
    /// 星星层
    /// </summary>
    public const int SortOrder_StarItem = 1;
    /// <summary>
    /// 跳动层
    /// </summary>
    public const int SortOrder_JumpItem = 4;
    /// <summary>
    /// 分数
    /// </summary>
    public const int SortOrder_BlockScore = 12;


    #endregion

    #region 在跳楼游戏中，与拼图游戏相比所选择格子的位置

    /// <summary>
    /// 拼图游戏中选中的格子向上移动22个高度
    /// </summary>
    public const int Select_Jump_Height = 22;

    /// <summary>
    /// 防止多点快速切换颜色
    /// </summary>
    public const int ClickCloseChangeColor = 10;

    #endregion
    
    
    #region AssetBundle资源包路径

    /// <summary>
    /// AssetBundle资源包路径
    /// </summary>
    public const string PackageResPath_Star = "Star/UI";
    /// <summary>
    /// Paths are relative inside the AssetBundle resources.
    /// </summary>
    public const string PackageResPath_Hall = "Hall/UI";

    #endregion
}
