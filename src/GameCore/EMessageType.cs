using UnityEngine;

namespace GameCore
{
    /// <summary>
    /// Every member has an explicit value, so reordering lines keeps the numbers, but a new member
    /// needs an unused value (Log is 16).
    /// </summary>
    public enum EMessageType
    {
        /// <summary>
        /// None is 0, the enum's default, so an unassigned message field reads as None.
        /// </summary>
        None = 0,
        /// <summary>
        /// 显示普通通关提示
        /// </summary>
        ShowPassTip = 1,
        /// <summary>
        /// 显示普通错误提示
        /// </summary>
        ShowErrorTip = 2,
        /// <summary>
        /// 初始化显示爱心
        /// </summary>
        InitCoin = 3,
        /// <summary>
        /// 解锁游戏成功
        /// </summary>
        UnLockedGame = 4,
        /// <summary>
        /// 解锁游戏失败或者玩家取消
        /// </summary>
        LockedGame = 5,
        /// <summary>
        /// 显示提示界面
        /// </summary>
        ShowTip = 6,
        /// <summary>
        /// 关闭提示界面
        /// </summary>
        CloseTip = 7,
        /// <summary>
        /// 初始化签到界面
        /// </summary>
        InitSignUI = 8,
        /// <summary>
        /// 初始化商店界面金币数量
        /// </summary>
        InitShopCoin = 9,
        /// <summary>
        /// 初始化今日观看次数
        /// </summary>
        InitLookAdCount = 10,
        /// <summary>
        /// 初始化今日分享次数
        /// </summary>
        InitShareCount = 11,
        /// <summary>
        /// 初始化提示栏按钮文字
        /// </summary>
        InitTipButtonText = 12,
        /// <summary>
        /// 显示购买提升界面
        /// </summary>
        ShowDialog = 13,
        /// <summary>
        /// 刷新设置界面
        /// </summary>
        UpdateSettingUI = 14,
        /// <summary>
        /// 提示栏显隐
        /// </summary>
        TipSetactive = 15,
        /// <summary>
        /// 日志信息
        /// </summary>
        Log = 16,
    }
}
