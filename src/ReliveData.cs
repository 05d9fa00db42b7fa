/*
 * Static state shared across screens while the process runs. It holds the revive allowance and
 * cost, the ad timeout read by the hint button, per-game revive flags and scores, login state and
 * the daily counters.
 */
using MiniGamesHall;
using UnityEngine;

public class ReliveData : MonoBehaviour
{
    /// <summary>
    /// 若复活剩余的复活次数
    /// </summary>
    public static int reliveTime = 1;
    /// <summary>
    /// 复活花费金币数
    /// </summary>
    public static int reliveCoin = 20;
    /// <summary>
    /// 请求广告超时时间
    /// </summary>
    public static float loadAdLimitTime = 10f;

    public static bool isGame2048Relive;
    public static float game2048Score = 0f;

    public static bool isGameSnakeRelive;
    public static int gameSnakeScore;

    public static bool isBallTQWZRelive;
    public static bool isShare;
    public static bool isRelive;
    public static int lanuageValue;
    public static string playerName;
    public static string languageStr;
    public static int isLoginDaily = 0;
    public static bool isLogin = false;
    /// <summary>
    /// ShopUI saves these two counts to PlayerPrefs itself.
    /// </summary>
    public static int lookAdCount = 0;
    public static int shareCount = 0;
    void Awake()
    {

    }
}
