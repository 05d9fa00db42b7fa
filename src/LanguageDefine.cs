/*
 * Holds every user-facing string in two static tables keyed by LanguageKey, one Chinese and one
 * English, both filled once by the static constructor. Get chooses the table from
 * ReliveData.lanuageValue at call time, so changing that value affects later lookups without
 * rebuilding anything. Several entries are composite format strings with {0} or {1} placeholders,
 * and callers fill them through string.Format.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageDefine
{
    /// <summary>
    /// Both tables are public and mutable. Writing to a key that already exists overwrites its
    /// entry rather than adding a second one. A key missing from one table is still looked up only
    /// in the table the current language selects.
    /// </summary>
    public static Dictionary<LanguageKey, string> chineseDic = new Dictionary<LanguageKey, string>();
    public static Dictionary<LanguageKey, string> englishDic = new Dictionary<LanguageKey, string>();

    /// <summary>
    /// The static constructor runs before the first access to any static member, so Get never sees
    /// empty tables. Each key is set in both languages side by side.
    /// </summary>
    static LanguageDefine()
    {
        //提示
        chineseDic[LanguageKey.Tips] = "提示";
        englishDic[LanguageKey.Tips] = "Tip";

        //拼图游戏名字
        chineseDic[LanguageKey.StarsTunnel] = "拼图";
        englishDic[LanguageKey.StarsTunnel] = "Stars Tunnel";

        //拼图游戏提示广告获取线索
        chineseDic[LanguageKey.GetHint] = "是否观看广告获得线索？";
        englishDic[LanguageKey.GetHint] = "Do you watch ads for hint?";

        //贪吃蛇游戏名字
        chineseDic[LanguageKey.Snake] = "贪吃蛇";
        englishDic[LanguageKey.Snake] = "Snake";

        //飞刀
        chineseDic[LanguageKey.Knife] = "飞刀";
        englishDic[LanguageKey.Knife] = "Knife";

        //球王计算解方程游戏名字
        chineseDic[LanguageKey.BallKing] = "消除方块";
        englishDic[LanguageKey.BallKing] = "Ball King";

        //游戏未开放
        chineseDic[LanguageKey.Unopen] = "未开放";
        englishDic[LanguageKey.Unopen] = "Unopen";

        //游戏已解锁
        chineseDic[LanguageKey.HasUnlocked] = "该{0}已解锁";
        englishDic[LanguageKey.HasUnlocked] = "This {0} has unlocked.";

        //已签到
        chineseDic[LanguageKey.HasSigned] = "已签到";
        englishDic[LanguageKey.HasSigned] = "HasSigned";

        //普通签到
        chineseDic[LanguageKey.CommonSign] = "普通签到";
        englishDic[LanguageKey.CommonSign] = "CommonSign";

        //视频签到x2
        chineseDic[LanguageKey.VideoSign] = "视频签到 x2";
        englishDic[LanguageKey.VideoSign] = "VideoSign x2";

        //观看视频可以获得{0}
        chineseDic[LanguageKey.LookAdsGet] = "看广告获得{0}";
        englishDic[LanguageKey.LookAdsGet] = "Can get {0} by looking Ads";

        //用户名
        chineseDic[LanguageKey.UserName] = "用户名：{0}";
        englishDic[LanguageKey.UserName] = "Name : {0}";

        //开启第n关可以花费多少金币或者观看视频广告来解锁
        chineseDic[LanguageKey.UnLockLevel] = "开启第{0}关可以花费{1}金币或者观看视频广告来解锁";
        // UnLockLevel takes two arguments, the level and then the coin cost. Formatting it with
        // only one argument throws a FormatException.
        englishDic[LanguageKey.UnLockLevel] = "To unlock {0} level by {1} coins or look Ads";

        //没有视频
        chineseDic[LanguageKey.NoVideo] = "无可用视频";
        englishDic[LanguageKey.NoVideo] = "No Video";

        //确认
        chineseDic[LanguageKey.Confirm] = "确认";
        englishDic[LanguageKey.Confirm] = "Confirm";

        //取消
        chineseDic[LanguageKey.Cancel] = "取消";
        englishDic[LanguageKey.Cancel] = "Cancel";

        //获取用户信息失败
        chineseDic[LanguageKey.GetUserInfoFail] = "获取用户信息失败";
        englishDic[LanguageKey.GetUserInfoFail] = "Failed to get user information";

        //登陆失败
        chineseDic[LanguageKey.LoginFail] = "登录失败";
        englishDic[LanguageKey.LoginFail] = "Failed to login";

        //登陆成功
        chineseDic[LanguageKey.LoginSuccess] = "登录成功";
        englishDic[LanguageKey.LoginSuccess] = "Succeed to login";

        //登陆
        chineseDic[LanguageKey.Landing] = "登陆";
        englishDic[LanguageKey.Landing] = "login";

        //已登陆
        chineseDic[LanguageKey.HasLogined] = "已登陆";
        englishDic[LanguageKey.HasLogined] = "HasLoginedin";

        //登陆获得
        chineseDic[LanguageKey.LandingToGet] = "登陆FB获得";
        englishDic[LanguageKey.LandingToGet] = "Login to get";

        //登陆获得金币
        chineseDic[LanguageKey.LoginToGetCoin] = "登陆成功,获得{0}金币";
        englishDic[LanguageKey.LoginToGetCoin] = "Login in successfully and get {0} coin.";

        //是否退出登陆
        chineseDic[LanguageKey.QuitLanding] = "是否退出登陆?";
        englishDic[LanguageKey.QuitLanding] = "Do you want to log out?";

        //分享失败
        chineseDic[LanguageKey.ShareFail] = "分享失败";
        englishDic[LanguageKey.ShareFail] = "Failed to share";

        //分享次数信息
        chineseDic[LanguageKey.TodayGetCount] = "今日已获得{0}/5次";
        // The daily limit of 5 is written into both texts, and only the count fills {0}.
        englishDic[LanguageKey.TodayGetCount] = "Get {0}/5 times today";

        //签到解锁游戏
        chineseDic[LanguageKey.SignToUnlockGame] = "签到成功，成功解锁游戏-{0}";
        englishDic[LanguageKey.SignToUnlockGame] = "New game {0} successfully unclocked by sign!";

        //加载广告失败
        chineseDic[LanguageKey.LoadAdsFailure] = "加载广告失败";
        englishDic[LanguageKey.LoadAdsFailure] = "Load video ad failure";

        //苹果或者金币不足提示
        chineseDic[LanguageKey.LackAppleOrCoin] = "你的苹果以及金币不够哦！";
        englishDic[LanguageKey.LackAppleOrCoin] = "No enough apple and coin.";

        //花费{0}金币复活
        chineseDic[LanguageKey.Revive] = "是否花费{0}金币进行复活";
        // Revive expects the cost in {0}. The relive buttons pass either the bare number or the
        // cost followed by the current coins in parentheses, for example "100(250)".
        englishDic[LanguageKey.Revive] = "Do you want to spend {0} coin to revive";

        //金币不足
        chineseDic[LanguageKey.LackCoin] = "金币不足";
        englishDic[LanguageKey.LackCoin] = "Lack of gold coins";

        //花费{0}金币解锁该游戏
        chineseDic[LanguageKey.UnlockGame] = "是否花费{0}金币解锁该游戏";
        englishDic[LanguageKey.UnlockGame] = "Do you want to spend {0} coin to unlock the game?";

        //解锁成功
        chineseDic[LanguageKey.UnlockSuccess] = "新解锁成功";
        englishDic[LanguageKey.UnlockSuccess] = "New game successfully unclocked!";

        //金币不足解锁失败
        chineseDic[LanguageKey.UnlockFailure] = "金币不足,需要{0}金币才能解锁";
        englishDic[LanguageKey.UnlockFailure] = "Gold coins are insufficient, you need {0} gold coins to unlock the game.";

        //请先解锁上一个游戏
        chineseDic[LanguageKey.UnlockPrev] = "请解锁上一个游戏";
        englishDic[LanguageKey.UnlockPrev] = "Please unclock the previous game first.";
    }

    /// <summary>
    /// Returns the text for key in the current language. The cases below show what comes back when
    /// the key or the language is unknown.
    /// </summary>
    public static string Get(LanguageKey key)
    {
        // The language is read on each call: 0 selects Chinese and 1 selects English.
        switch (ReliveData.lanuageValue)
        {
            case 0:
                // A missing key does not throw. It returns a marker plus the enum name, so gaps
                // show up on screen instead of as exceptions.
                return chineseDic.ContainsKey(key) ? chineseDic[key] : ("没有找到 " + key);
            case 1:
                return englishDic.ContainsKey(key) ? englishDic[key] : ("not find " + key);
            default:
                // Any other language value returns an error text containing that value instead of
                // falling back to a table; for example, 2 gives "not find language data 2".
                return "not find language data " + ReliveData.lanuageValue;
        }
    }
}
