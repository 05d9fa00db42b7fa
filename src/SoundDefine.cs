using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Sound ids: 1000s are background music, 2000s are one-shot effects.
/// </summary>
public class SoundDefine
{
    #region 音乐配置

    /// <summary>
    /// 星星层背景资源文件
    /// </summary>
    public const int Star_Bg_GuZhang = 1001;
    /// <summary>
    /// 结束层背景资源文件
    /// </summary>
    public const int Star_Bg_GameOver = 1002;

    /// <summary>
    /// 点击按钮
    /// </summary>
    public const int Star_ClickButton = 2001;
    /// <summary>
    /// 星星爆炸，泡泡爆炸,镜子碎片
    /// </summary>
    public const int Star_PopStar = 2002;

    /// <summary>
    /// 拼图游戏选中某一块星星
    /// </summary>
    public const int Star_Select = 2003;


    #region 跳楼

    /// <summary>
    /// 跳楼游戏点击开始
    /// </summary>
    public const int Jump_Start = 2004;
    /// <summary>
    /// 跳楼游戏到大楼中心
    /// </summary>
    public const int Jump_ArriveCenter = 2005;
    /// <summary>
    /// 跳楼游戏到大楼一般楼框上
    /// </summary>
    public const int Jump_ArriveNormal = 2006;
    /// <summary>
    /// 跳楼游戏失败
    /// </summary>
    public const int Jump_Dead = 2007;
    /// <summary>
    /// 静坐游戏摔下
    /// </summary>
    public const int Jump_DunXia = 2008;
    #endregion
   
    #endregion
}
