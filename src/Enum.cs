using UnityEngine;

/// <summary>
/// None is -1 so that 0 stays a real game; default(EGameId) is therefore Jump, not None.
/// </summary>
public enum EGameId
    {
        None = -1,
        Jump = 0,

    /// <summary>
    /// 塔圆
    /// </summary>
    Tower,
        /// <summary>
        /// Members after Jump are numbered implicitly, so Tower is 1 and TQWZ is 8; inserting a
        /// member shifts every later value.
        /// </summary>
        TYT,
        Game2048,
        Knife,
        Star,
        PuzzleBall,
        Snake,
     TQWZ
}
/// <summary>
/// Values here do not match EGameId by name: Tower is 11 here but 1 there, so casting one enum to
/// the other picks a different member.
/// </summary>
public enum E_SceneType
    {
        Hall = 0,                       //登录项目主场景

    Star,                           //明星隧道 ThreeColor
    JumpNew,

    Game2048,


    MineMenu,
        MineMap,                          //排雷

        KnifeHome,
        KnifeGame,                        //飞刀

        BallTQWZ,
        BallTQSW,                        //踢球王子
        BallTYT,                              //保卫踢球

        Tower,
        Snake,
     Perish,                                  //枯木逢春
     GroupStarMain,
     PuzzleBall_Main,
     PuzzleBall_SelectLevel,
    }

/// <summary>
/// Counted from Tips = 0 with no gaps, so Knife is 33 and BallKing 35, unlike the same-named
/// EGameId members; adding a key mid-list renumbers all after it.
/// </summary>
public enum LanguageKey
{
    /// <summary>
    /// 提示
    /// </summary>
    Tips = 0,
    /// <summary>
    /// 解锁游戏
    /// </summary>
    UnlockGame,
    /// <summary>
    /// 解锁成功
    /// </summary>
    UnlockSuccess,
    /// <summary>
    /// 解锁失败
    /// </summary>
    UnlockFailure,

    /// <summary>
    /// 解锁等级
    /// </summary>
    UnlockPrev,

    /// <summary>
    /// 复活
    /// </summary>
    Revive,

    /// <summary>
    /// 金币不足
    /// </summary>
    LackCoin,


    /// <summary>
    /// 确定
    /// </summary>
    Confirm,
    /// <summary>
    /// 取消
    /// </summary>
    Cancel,

    /// <summary>
    /// 广告加载失败
    /// </summary>
    LoadAdsFailure,

    /// <summary>
    /// 签到解锁PS2
    /// </summary>
    SignToUnlockGame,

    /// <summary>
    /// 获取用户信息失败
    /// </summary>
    GetUserInfoFail,
    /// <summary>
    /// 登录失败
    /// </summary>
    LoginFail,

    /// <summary>
    /// 分享失败
    /// </summary>
    ShareFail,

    /// <summary>
    /// 今天已经领取“{0}”次
    /// </summary>
    TodayGetCount,
    /// <summary>
    /// 离开游戏所有进度将会回到最初状态！是否确认离开游戏？
    /// </summary>
    QuitLanding,
    /// <summary>
    /// 登录游戏
    /// </summary>
    Landing,
    /// <summary>
    /// 登录领福利
    /// </summary>
    LandingToGet,
    /// <summary>
    /// 登录成功
    /// </summary>
    LoginSuccess,
    /// <summary>
    /// 你的苹果或者金币数量不足。
    /// </summary>
    LackAppleOrCoin,
    /// <summary>
    /// 登录领三万金币
    /// </summary>
    LoginToGetCoin,
    /// <summary>
    /// 视频广告加载失败
    /// </summary>
    NoVideo,
    /// <summary>
    /// 功能暂未开启，敬请期待！
    /// </summary>
    Unopen,
    /// <summary>
    /// 解锁{0}关
    /// </summary>
    UnLockLevel,
    /// <summary>
    /// 点击登录账号
    /// </summary>
    HasLogined,
    /// <summary>
    /// 用户名：{0}
    /// </summary>
    UserName,
    /// <summary>
    /// 观看广告领取
    /// </summary>
    LookAdsGet,
    /// <summary>
    /// 签到
    /// </summary>
    CommonSign,
    /// <summary>
    /// 视频签到
    /// </summary>
    VideoSign,
    /// <summary>
    /// 已经签到
    /// </summary>
    HasSigned,
    /// <summary>
    /// 已经解锁
    /// </summary>
    HasUnlocked,
    /// <summary>
    /// 分享+{0}
    /// </summary>
    GetHint,
    /// <summary>
    /// 星际隧道
    /// </summary>
    StarsTunnel,
    /// <summary>
    /// 飞刀很忙
    /// </summary>
    Knife,
    /// <summary>
    /// 贪吃蛇无敌版
    /// </summary>
    Snake,
    /// <summary>
    /// 超级玩球
    /// </summary>
    BallKing,
}
