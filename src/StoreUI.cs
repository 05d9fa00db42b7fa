/*
 * Drives a store panel. On Awake it finds its child widgets by name, shows the coin count and
 * wires each button. Each pay button calls an AdsManager pay level, and its callback adds a fixed
 * number of coins, plays a coin animation from the pressed button to the coin text, then raises
 * tip and coin-refresh events. The ad-click button raises a saved click tally and pays coins on
 * the fifth click. Enabling adds the panel to GameMgr's window list; the home button removes it
 * and hides the panel; disabling sets the sign panel's visibility from a date check.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniGamesHall;
using UnityEngine.UI;
using GameCore;
using BelteLio.Ads;
using DG.Tweening;

public class StoreUI : MonoBehaviour
{
    private Button buttonHome;
    private Button buttonMoveAds;
    private Button buttonClickAds;

    private Button buttonPay2;
    private Button buttonPay6;
    private Button buttonPay10;
    private Button buttonPay18;
    private Button buttonPay30;
    private Button buttonPay50;
    private Button payForSkin01;

    private GameObject ads;
    private GameObject mask;

    private Text textCoins;

    /// <summary>
    /// Start point of the coin animation; each button handler stores its own transform here before
    /// its purchase starts, so a callback uses whichever button was pressed last.
    /// </summary>
    private Transform originTrans;
    private Transform targetTrans;

    private void Awake()
    {
        // Order matters: the listener setup reads the button fields that InitUIOnAwake fills.
        InitUIOnAwake();
        InitListenerOnAwake();
    }

    /// <summary>
    /// 初始化界面布局
    /// </summary>
    void InitUIOnAwake()
    {
       // Each name must exist under this object; FindChild returns null otherwise and the
       // following GetComponent call fails.
       this.buttonHome = this.FindChild("BtnHome").GetComponent<Button>();
       this.buttonMoveAds = this.FindChild("ButtonMoveAds").GetComponent<Button>();
       this.buttonClickAds = this.FindChild("ButtonClickAds").GetComponent<Button>();
       this.buttonPay2 = this.FindChild("ButtonPay2").GetComponent<Button>();
       this.buttonPay6 = this.FindChild("ButtonPay6").GetComponent<Button>();
       this.buttonPay10 = this.FindChild("ButtonPay10").GetComponent<Button>();
       this.buttonPay18 = this.FindChild("ButtonPay18").GetComponent<Button>();
       this.buttonPay30 = this.FindChild("ButtonPay30").GetComponent<Button>();
       this.buttonPay50 = this.FindChild("ButtonPay50").GetComponent<Button>();

       this.ads = this.FindChild("CoinScrollView");

       this.mask = this.FindChild("HasMoveAds");

        textCoins = this.FindChild("TextCoin").GetComponent<Text>();
        targetTrans = textCoins.transform;

        // The mask stays in its scene state when ads were already paid for; otherwise it is hidden
        // until the remove-ads callback shows it.
        if (!GameMgr.Instance.isPayForAds)
        {
            mask.SetActive(false);
        }

        textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
    }

    /// <summary>
    /// 初始化按钮监听
    /// </summary>
    void InitListenerOnAwake()
    {
        //关闭商城
        buttonHome.onClick.AddListener(() =>
        {
            GameMgr.Instance.WindowLists.Remove(this.gameObject);
            this.gameObject.SetActive(false);
        });

        //去除广告
        buttonMoveAds.onClick.AddListener(() =>
        {
            // The flag and the mask change inside the callback given to PayLevel_1, so they change
            // only when that call invokes it.
            AdsManager.Instance.PayLevel_1(() =>
            {
                GameMgr.Instance.isPayForAds = true;
                mask.SetActive(true);
            });
        });

        //点击广告
        buttonClickAds.onClick.AddListener(() =>
        {
            originTrans = buttonClickAds.transform;
            LoadAds();
        });

        // Pay levels map to coin amounts: level 1 gives 2, 2 gives 6, 3 gives 10, 4 gives 18, 5
        // gives 30, 6 gives 50.
        buttonPay2.onClick.AddListener(() =>
        {
            originTrans = buttonPay2.transform;
            AdsManager.Instance.PayLevel_1(()=> {
                AdsTimeAdd(2);
            });
        });

        buttonPay6.onClick.AddListener(() =>
        {
            originTrans = buttonPay6.transform;
            AdsManager.Instance.PayLevel_2(() => {
                AdsTimeAdd(6);
            });
        });

        buttonPay10.onClick.AddListener(() =>
        {
            originTrans = buttonPay10.transform;
            AdsManager.Instance.PayLevel_3(() => {
                AdsTimeAdd(10);
            });
        });

        buttonPay18.onClick.AddListener(() =>
        {
            originTrans = buttonPay18.transform;
            AdsManager.Instance.PayLevel_4(() => {
                AdsTimeAdd(18);
            });
        });

        buttonPay30.onClick.AddListener(() =>
        {
            originTrans = buttonPay30.transform;
            AdsManager.Instance.PayLevel_5(() => {
                AdsTimeAdd(30);
            });
        });

        buttonPay50.onClick.AddListener(() =>
        {
            originTrans = buttonPay50.transform;
            AdsManager.Instance.PayLevel_6(() => {
                AdsTimeAdd(50);
            });
        });
    }

    /// <summary>
    /// 调用按钮加载
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    GameObject FindChild(string name)
    {
        // GetComponentsInChildren also returns this object's own transform and, by default, only
        // active children; the first name match in hierarchy order wins.
        foreach (Transform child in transform.GetComponentsInChildren<Transform>())
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    void GetSkin()
    {
        
    }

    void LoadAds()
    {
        // Example: with times at 4 the click goes through, times becomes 5 and coins are paid;
        // with times at 5 the click only shows the limit tip.
        if(CoinEntity.Instance.times >= 5)
        {
            EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
            EventDispatcher.TriggerEvent(EMessageType.ShowTip, "Tips", "今日次数超限", (DelPositive)null, (DelNegative)null);
            return;
        }
        AdsClickTimeAdd(5);
    }

    /// <summary>
    /// Coins are added at once, while the tip and InitCoin events are raised in the callback that
    /// CoinsEffect.Play invokes.
    /// </summary>
    public void AdsTimeAdd(int count, DelAddCoin callback = null)
    {
        CoinSystem.instance.AddCoin(count, callback);

        CoinsEffect.instance.Play(originTrans,targetTrans, () => {
            EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
            EventDispatcher.TriggerEvent(EMessageType.ShowTip, "任务完成", "获得" + count + "金币", (DelPositive)null, (DelNegative)null);
            EventDispatcher.TriggerEvent(EMessageType.InitCoin);
        });
    }

    /// <summary>
    /// 每天次数增加
    /// </summary>
    /// <param name="count"></param>
    /// <param name="callback"></param>
    public void AdsClickTimeAdd(int count, DelAddCoin callback = null)
    {
        // The tally rises and is saved under "AdsClickTimes" on every call, but coins are granted
        // only when it equals exactly 5.
        CoinEntity.Instance.times++;

        PlayerPrefs.SetInt("AdsClickTimes", CoinEntity.Instance.times);

        if (CoinEntity.Instance.times == 5)
        {
            CoinSystem.instance.AddCoin(count, callback);

            CoinsEffect.instance.Play(originTrans, targetTrans, () => {
                EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
                EventDispatcher.TriggerEvent(EMessageType.ShowTip, "任务完成", "获得5金币", (DelPositive)null, (DelNegative)null);
                EventDispatcher.TriggerEvent(EMessageType.InitCoin);
            });
        }
    }

    /// <summary>
    /// Subtracts coins and raises the tip and coin-refresh events at once, with no animation.
    /// </summary>
    public void AdsTimeSub(int count, DelSubCoin callback = null)
    {
        CoinSystem.instance.SubCoin(count, callback);
        EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
        EventDispatcher.TriggerEvent(EMessageType.ShowTip, "任务完成", "获得5金币", (DelPositive)null, (DelNegative)null);
        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
    }

    private void OnEnable()
    {
        // Paired with the home button's Remove, so the list holds the panel only while it is
        // shown.
        GameMgr.Instance.WindowLists.Add(this.gameObject);
    }

    void OnDisable()
    {
        UIHall.instance.signUI.gameObject.SetActive(DateInfo.Instance.CheckDateTime());
    }
}
