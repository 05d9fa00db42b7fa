/*
 * Keeps the daily check-in state and hands out its rewards. DateInfo is a lazily created singleton
 * holding the last check-in, ad, share and login dates as strings. Each of these is loaded from
 * PlayerPrefs the first time its check runs, and each check returns true when the current date is
 * past the stored one. SignSystem, a scene singleton, performs a check-in: it rechecks DateInfo,
 * raises and saves the count and date, pays a reward chosen by the count's place in a seven-day
 * cycle, and raises InitSignUI so the panel redraws. The video check-in follows the same steps
 * with doubled coin amounts.
 */
using System;
using System.Text;
using UnityEngine;
using MiniGamesHall;
using DG.Tweening;
using UnityEngine.UI;
using GameCore;
using MiniGames.Snake2;
using UnityEngine.Networking;
using LitJson;
using UnityEngine.SceneManagement;
using BelteLio.Ads;

/// <summary>
/// Plain C# object rather than a component; its fields cache PlayerPrefs values, and SignSystem
/// writes dateTime and signedCount back to PlayerPrefs.
/// </summary>
public class DateInfo
{
    private static DateInfo instance;
    /// <summary>
    /// Last check-in time as text produced by DateTime.ToString; it is null until CheckDateTime
    /// first loads it and non-null afterwards.
    /// </summary>
    public string dateTime;
    /// <summary>
    /// 已签到的次数
    /// </summary>
    public int signedCount;
    /// <summary>
    /// Date strings for the ad, share and login checks, each loaded the same way as dateTime by its
    /// own Check method.
    /// </summary>
    public string lookAdDate;
    public string shareGameDate;
    public string loginGameDate;
    /// <summary>
    /// Created on first access and kept for the rest of the run.
    /// </summary>
    public static DateInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DateInfo();
            }
            return instance;
        }
    }
    /// <summary>
    /// 检查是否签到
    /// </summary>
    /// <returns></returns>
    public bool CheckDateTime()
    {
        // First call only: reads the stored date and count. When nothing is stored it falls back
        // to year 1, month 1, day 1 and a count of zero, which makes the comparison below return
        // true on a fresh install.
        if (dateTime == null)
        {
            dateTime = PlayerPrefs.HasKey("DateTime")? PlayerPrefs.GetString("DateTime"): new DateTime(1,1,1).ToString();
            signedCount = PlayerPrefs.HasKey("SignedCount") ? PlayerPrefs.GetInt("SignedCount"): 0;
        }
        DateTime now = System.DateTime.Now;
        DateTime targetDate = DateTime.Parse(dateTime);
        // The result is true when the year, month or day of now is greater than the stored one.
        // Example: stored month 1 day 15, now month 2 day 10 in the same year gives false for the
        // year, true for month 2 > 1, and the day 10 < 15 leaves it true. An identical date gives
        // false on all three, so true means a check-in is still open.
        bool isSigned = now.Year - targetDate.Year > 0 ? true : false;
        isSigned = now.Month - targetDate.Month > 0 ? true : isSigned;
        isSigned = now.Day - targetDate.Day > 0 ? true : isSigned;
        return isSigned;
    }
    /// <summary>
    /// 检查是否看过广告
    /// </summary>
    /// <returns></returns>
    public bool CheckLookAdDateTime()
    {
        // Same pattern as CheckDateTime using the LookAdDate key; on its first call it also loads
        // ReliveData.lookAdCount from LookAdCount.
        if (lookAdDate == null)
        {
            lookAdDate = PlayerPrefs.HasKey("LookAdDate") ? PlayerPrefs.GetString("LookAdDate") : new DateTime(1, 1, 1).ToString();
            ReliveData.lookAdCount = PlayerPrefs.HasKey("LookAdCount") ? PlayerPrefs.GetInt("LookAdCount") : 0;
        }
        DateTime now = System.DateTime.Now;
        DateTime targetDate = DateTime.Parse(lookAdDate);
        // Same year, month and day comparison as CheckDateTime, applied to the stored ad date.
        bool isLookAd = now.Year - targetDate.Year > 0 ? true : false;
        isLookAd = now.Month - targetDate.Month > 0 ? true : isLookAd;
        isLookAd = now.Day - targetDate.Day > 0 ? true : isLookAd;
        return isLookAd;
    }
    /// <summary>
    /// 检查是否分享游戏
    /// </summary>
    /// <returns></returns>
    public bool CheckShareGameDateTime()
    {
        if (shareGameDate == null)
        {
            // On its first call this also loads ReliveData.shareCount from the ShareCount key.
            shareGameDate = PlayerPrefs.HasKey("ShareGameDate") ? PlayerPrefs.GetString("ShareGameDate") : new DateTime(1, 1, 1).ToString();
            ReliveData.shareCount = PlayerPrefs.HasKey("ShareCount") ? PlayerPrefs.GetInt("ShareCount") : 0;
        }
        DateTime now = System.DateTime.Now;
        DateTime targetDate = DateTime.Parse(shareGameDate);
        bool isShareGame = now.Year - targetDate.Year > 0 ? true : false;
        isShareGame = now.Month - targetDate.Month > 0 ? true : isShareGame;
        isShareGame = now.Day - targetDate.Day > 0 ? true : isShareGame;
        return isShareGame;
    }
    /// <summary>
    /// 检查是否登录过游戏
    /// </summary>
    /// <returns></returns>
    public bool CheckLoginGameDateTime()
    {
        if (loginGameDate == null)
        {
            // On its first call this also loads the stored Login value into
            // ReliveData.isLoginDaily, defaulting to 0.
            loginGameDate = PlayerPrefs.HasKey("LoginGameDate") ? PlayerPrefs.GetString("LoginGameDate") : new DateTime(1, 1, 1).ToString();
            ReliveData.isLoginDaily = PlayerPrefs.HasKey("Login") ? PlayerPrefs.GetInt("Login") : 0;
        }
        DateTime now = System.DateTime.Now;
        DateTime targetDate = DateTime.Parse(loginGameDate);
        bool isLoginGame = now.Year - targetDate.Year > 0 ? true : false;
        isLoginGame = now.Month - targetDate.Month > 0 ? true : isLoginGame;
        isLoginGame = now.Day - targetDate.Day > 0 ? true : isLoginGame;
        return isLoginGame;
    }
}

/// <summary>
/// Scene component reached through its static instance; SignUI calls Signed and VideoSigned on it.
/// </summary>
public class SignSystem : MonoBehaviour {
    public static SignSystem instance;

    void Awake()
    {
        // Only the first SignSystem to wake becomes the instance; later copies leave it unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }
    /// <summary>
    /// 普通签到
    /// </summary>
    /// <param name="originTrans"></param>
    /// <param name="targetTrans"></param>
    public void Signed(Transform originTrans, Transform targetTrans)
    {
        // The date is checked again here, so a second click or a call from another path on the
        // same day changes nothing.
        if (DateInfo.Instance.CheckDateTime())
        {
            // The count goes up before the reward is chosen, so the first check-in is count 1 and
            // lands on case 1 below. The new count and date are saved to PlayerPrefs before the
            // reward runs.
            DateInfo.Instance.signedCount += 1;
            DateInfo.Instance.dateTime = System.DateTime.Now.ToString();
            PlayerPrefs.SetInt("SignedCount", DateInfo.Instance.signedCount);
            PlayerPrefs.SetString("DateTime", System.DateTime.Now.ToString());
            // The reward runs before InitSignUI is raised, so the panel redraws after the coins or
            // unlock have been applied.
            SignUnLockedGame(originTrans , targetTrans);
            EventDispatcher.TriggerEvent<int>(EMessageType.InitSignUI, DateInfo.Instance.signedCount);
        }
    }
    /// <summary>
    /// 视频翻倍签到
    /// </summary>
    /// <param name="originTrans"></param>
    /// <param name="targetTrans"></param>
    public void VideoSigned(Transform originTrans , Transform targetTrans)
    {
        // Same steps as Signed; only the reward method differs.
        if (DateInfo.Instance.CheckDateTime())
        {
            DateInfo.Instance.signedCount += 1;
            DateInfo.Instance.dateTime = System.DateTime.Now.ToString();
            PlayerPrefs.SetInt("SignedCount", DateInfo.Instance.signedCount);
            PlayerPrefs.SetString("DateTime", System.DateTime.Now.ToString());
            VideoSignUnLockedGame(originTrans, targetTrans);
            EventDispatcher.TriggerEvent<int>(EMessageType.InitSignUI, DateInfo.Instance.signedCount);
        }
    }
    /// <summary>
    /// 普通每日签到
    /// </summary>
    public void SignUnLockedGame(Transform originTrans, Transform targetTrans)
    {

        // The remainder of the already increased count picks the day in the seven-day cycle. Days
        // 3, 5 and 7 of the first cycle unlock a game instead of paying coins. Example: count 10
        // gives 3, and since 10 > 7 it pays 100 coins.
        switch (DateInfo.Instance.signedCount % 7)
        {
            case 0:
                if (DateInfo.Instance.signedCount > 7)
                {
                    // Coins are added at once; CoinsEffect animates from originTrans to
                    // targetTrans and raises InitCoin when it finishes, so the coin display
                    // refreshes after the animation.
                    CoinSystem.instance.AddCoin(300, null);
                    CoinsEffect.instance.Play(originTrans, targetTrans, 
                        delegate ()
                    {
                        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                    }
                    );
                }
                else if (DateInfo.Instance.signedCount == 7)
                {
                    // Unlock path: show tipUI, mark the game in CoinSystem.dicUnLockedGame,
                    // announce it with UnLockedGame, store its id under GameId, then open a dialog
                    // whose confirm callback hides tipUI again. Count 7 pays no coins.
                    MiniGamesHall.UIHall.tipUI.gameObject.SetActive(true);
                    CoinSystem.dicUnLockedGame[EGameId.TQWZ] = true;
                    EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, EGameId.TQWZ);
                    PlayerPrefs.SetInt("GameId", (int)EGameId.TQWZ);
                    EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.SignToUnlockGame), LanguageDefine.Get(LanguageKey.BallKing)), () =>
                    {
                        MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                    });
                }
                break;
            case 1:
                CoinSystem.instance.AddCoin(20, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            case 2:
                CoinSystem.instance.AddCoin(50, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            case 3:
                // Count 3 in the first cycle unlocks PuzzleBall; counts 10, 17 and later with a
                // remainder of 3 pay 100 coins.
                if (DateInfo.Instance.signedCount <= 7)
                {
                    MiniGamesHall.UIHall.tipUI.gameObject.SetActive(true);
                    CoinSystem.dicUnLockedGame[EGameId.PuzzleBall] = true;
                    EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, EGameId.PuzzleBall);
                    PlayerPrefs.SetInt("GameId", (int)EGameId.PuzzleBall);
                    EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.SignToUnlockGame), LanguageDefine.Get(LanguageKey.StarsTunnel)), () =>
                    {
                        MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                    });
                }
                else
                {
                    CoinSystem.instance.AddCoin(100, null);
                    CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                    {
                        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                    });
                }


                break;
            case 4:
                CoinSystem.instance.AddCoin(120, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            case 5:
                // Count 5 unlocks Snake; counts 12, 19 and so on pay 160 coins.
                if (DateInfo.Instance.signedCount <= 7)
                {
                    MiniGamesHall.UIHall.tipUI.gameObject.SetActive(true);
                    CoinSystem.dicUnLockedGame[EGameId.Snake] = true;
                    EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, EGameId.Snake);
                    PlayerPrefs.SetInt("GameId", (int)EGameId.Snake);
                    EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.SignToUnlockGame), LanguageDefine.Get(LanguageKey.Snake)), () =>
                    {
                        MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                    });
                }
                else
                {
                    CoinSystem.instance.AddCoin(160, null);
                    CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                    {
                        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                    });
                    break;
                }
                break;
            case 6:
                CoinSystem.instance.AddCoin(200, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            // For a non-negative count the remainder is 0 to 6, so this branch is reached only for
            // a negative count, since the C# % operator keeps the sign of the dividend.
            default:
                MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                break;
        }

    }
    /// <summary>
    /// 视频每日签到
    /// </summary>
    public void VideoSignUnLockedGame(Transform originTrans, Transform targetTrans)
    {

        // Same schedule as SignUnLockedGame with every coin amount doubled: 40, 100, 200, 240,
        // 320, 400 and 600 for days 1 to 7 after the first cycle. The three unlocks are identical.
        switch (DateInfo.Instance.signedCount % 7)
        {
            case 0:

                // Count 7 unlocks TQWZ; counts 14, 21 and later pay 600 coins.
                if (DateInfo.Instance.signedCount > 7)
                {
                    CoinSystem.instance.AddCoin(600, null);
                    CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                    {
                        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                    });
                }
                else if (DateInfo.Instance.signedCount == 7)
                {
                    MiniGamesHall.UIHall.tipUI.gameObject.SetActive(true);
                    CoinSystem.dicUnLockedGame[EGameId.TQWZ] = true;
                    EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, EGameId.TQWZ);
                    PlayerPrefs.SetInt("GameId", (int)EGameId.TQWZ);
                    EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.SignToUnlockGame), LanguageDefine.Get(LanguageKey.BallKing)), () =>
                    {
                        MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                    });
                }
                break;
            case 1:
                CoinSystem.instance.AddCoin(40, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            case 2:
                CoinSystem.instance.AddCoin(100, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            case 3:
                // First-cycle count 3 unlocks PuzzleBall with no coins, so a video check-in that
                // day gives the same result as the plain one.
                if (DateInfo.Instance.signedCount <= 7)
                {
                    MiniGamesHall.UIHall.tipUI.gameObject.SetActive(true);
                    CoinSystem.dicUnLockedGame[EGameId.PuzzleBall] = true;
                    EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, EGameId.PuzzleBall);
                    PlayerPrefs.SetInt("GameId", (int)EGameId.PuzzleBall);
                    EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.SignToUnlockGame), LanguageDefine.Get(LanguageKey.StarsTunnel)), () =>
                    {
                        MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                    });
                }
                else
                {
                    CoinSystem.instance.AddCoin(200, null);
                    CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                    {
                        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                    });
                }
                break;
            case 4:
                CoinSystem.instance.AddCoin(240, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            case 5:
                if (DateInfo.Instance.signedCount <= 7)
                {
                    MiniGamesHall.UIHall.tipUI.gameObject.SetActive(true);
                    CoinSystem.dicUnLockedGame[EGameId.Snake] = true;
                    EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, EGameId.Snake);
                    PlayerPrefs.SetInt("GameId", (int)EGameId.Snake);
                    EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), string.Format(LanguageDefine.Get(LanguageKey.SignToUnlockGame), LanguageDefine.Get(LanguageKey.Snake)), () =>
                    {
                        MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                    });
                }
                else
                {
                    CoinSystem.instance.AddCoin(320, null);
                    CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                    {
                        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                    });
                    break;
                }
                break;
            case 6:
                CoinSystem.instance.AddCoin(400, null);
                CoinsEffect.instance.Play(originTrans, targetTrans, delegate ()
                {
                    EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                });
                break;
            // Reached only for a negative count, as in SignUnLockedGame.
            default:
                MiniGamesHall.UIHall.tipUI.gameObject.SetActive(false);
                break;
        }
    }
}
