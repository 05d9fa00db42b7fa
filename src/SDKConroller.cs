/*
 * Routes login, analytics events and banner, interstitial and rewarded-video ads between the game
 * and the platform. SdkBase supplies no-op defaults and a Login that reports success at once.
 * SdkForAndroid forwards events to the current Android activity over JNI and sends ads to
 * AdsManager. SDKConroller is a persistent singleton that chooses PolyAdsHelper or its
 * SdkForAndroid from GameMgr flags, and turns numeric response strings into login state and an
 * optional callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SdkBase
{
    public SdkBase()
    {

    }

    public virtual void Init(int flag = 0)
    {
    }
    public virtual void Login()
    {
        // Reports LoginSuccess synchronously by passing its integer value as a string, which
        // OnResponseClient parses back.
        SDKConroller.Instance.OnResponseClient(((int)SDKConroller.EnumCallMsg.LoginSuccess).ToString());
    }

    public virtual void RecordEventCnt(string eventName)
    {
    }
    public virtual void RecordEventData(string eventName, AndroidJavaObject mapData)
    {
    }
    public virtual void ShowBanner()
    {
    }
    public virtual void HideBanner()
    {
    }
    public virtual void ShowPopupAd()
    {
    }
    public virtual void ClosePopupAd()
    {
    }
    public virtual void InitAd(int adType)
    {

    }
    public  virtual void InitWifiAdParam(string appId, string secretId, string channelId, string bannerId, string interstotalId)
    {

    }
}

public class SdkForAndroid: SdkBase
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _activity;

    public SdkForAndroid()
    {
        // The current activity is fetched once here, and every later JNI call targets that same
        // object.
        _jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _activity = _jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public override void RecordEventCnt(string eventName)
    {
        _activity.Call("RecordEventCnt", eventName);
    }
    public override void RecordEventData(string eventName, AndroidJavaObject mapData)
    {
        _activity.Call("RecordEventData", eventName, mapData);
    }

    public override void ShowBanner()
    {
        BelteLio.Ads.AdsManager.Instance.ShowBanner();
    }
    public override void HideBanner()
    {
        BelteLio.Ads.AdsManager.Instance.CloseBanner();
    }
    public override void ShowPopupAd()
    {
        BelteLio.Ads.AdsManager.Instance.ShowInterstitial(null);
    }
}

public class SDKConroller : MonoBehaviour
{
    public static bool UseFBLogin = false;
    public static bool UseWifiLogin = false;

    //java调用unity中哪个挂在静态类gameobject
    const string JavaInvokeUnityGoName = "SDKConntroller";
    SdkBase _sdkApi;

    private static SDKConroller _instance;
    public static SDKConroller Instance
    {
        get
        {
            if (_instance == null)
            {
                   
                // The GameObject gets the name that native code uses to address this controller,
                // and it survives scene loads.
                GameObject go = new GameObject(JavaInvokeUnityGoName);
                _instance = go.AddComponent<SDKConroller>();
                DontDestroyOnLoad(go);

            }
            return  _instance;
        }
    }

    private AndroidJavaObject _mapData;
    private bool _lastIsVideo;
 
    void Awake()
    {
        // The Android implementation is created on any platform where Awake runs.
        _sdkApi = new SdkForAndroid();
    }
    public void Init()
    {
        DebugUtil.Info("开始初始化", true);
        _sdkApi.Init();
    }

    public void RecordEventCnt(DefineSdkEvent eventName)
    {
        _sdkApi.RecordEventCnt(eventName.ToString());
    }
    public void RecordEventValue( DefineSdkEvent eventName, Dictionary<string,string> dicVal)
    {

        _sdkApi.RecordEventData(eventName.ToString(), DicToMap(dicVal));
    }

    AndroidJavaObject DicToMap(Dictionary<string,string> dictionary)
    {
        if (dictionary == null) return null;
        // One HashMap is reused: each call clears and refills it, so a map returned earlier holds
        // the newest contents after the next call. A null dictionary yields null.
        if (_mapData == null)
            _mapData = new AndroidJavaObject("java.util.HashMap");
        _mapData.Call("clear");
        foreach (KeyValuePair<string, string> keyValuePair in dictionary)
        {
            _mapData.Call<string>("put", keyValuePair.Key, keyValuePair.Value);
        }
        return _mapData;

    }
    public void ShowBanner()
    {
        // Banners are skipped when IsShowBanner is false. With IsUseGoogleAds set nothing is
        // shown; otherwise Poly ads take precedence, and failing that the SDK shows the banner.
        if (!GameMgr.Instance.IsShowBanner)
        {
            return;
        }
        if (GameMgr.Instance.IsUseGoogleAds)
        {
        }
        else if (GameMgr.Instance.IsUsePolyAds)
        {
            PolyAdsHelper.ShowBanner();
        }
        else
        {
            _sdkApi.ShowBanner();
        }
    }

    //隐藏横幅广告
    public void HideBanner()
    {
        if (!GameMgr.Instance.IsShowBanner)
        {
            return;
        }
        if (GameMgr.Instance.IsUseGoogleAds)
        {
        }
        else if (GameMgr.Instance.IsUsePolyAds)
        {
            PolyAdsHelper.HideBanner();
        }
        else
        {
            _sdkApi.HideBanner();
            
        }

    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void ShowPopupAd()
    {
        if (GameMgr.Instance.IsUseGoogleAds)
        {
        }
        else if (GameMgr.Instance.IsUsePolyAds)
        {
            PolyAdsHelper.ShowInterstitial();

        }
        else
        {
            _sdkApi.ShowPopupAd();
        }
    }



    public void ShowPopupAdOrVideo(bool isRewardVideo = true, Action finishHandle = null, Action notFinishHandle = null)
    {
        // Both branches pass finishHandle to AdsManager, so the same callback serves a rewarded
        // video or an interstitial.
        if (isRewardVideo)
        {
            BelteLio.Ads.AdsManager.Instance.ShowVideo(finishHandle);
        }
        else
        {
            BelteLio.Ads.AdsManager.Instance.ShowInterstitial(finishHandle);
        }
    }
    
    //广告初始化
    public void InitAd()
    {
     
    }


    /// <summary>
    /// Values run from 0 in declaration order, so inserting or reordering a member changes which
    /// numbers the response strings map to.
    /// </summary>
    public enum EnumCallMsg
    {
        InitSuccess = 0,     //初始化成功
        InitFail,             //初始化失败
        LoginSuccess,          //登录成功
        LoginFail,            //登录失败
        LoginCancel,          //登录取消
        LogoutSuccess,         //注销帐号成功
        LogoutFail,            //注销帐号失败
        PaySuccess,          //支付成功
        PayFailed,            //支付失败
        PayCancel,           //支付取消
        PayOrderSubmitted,    //订单已提交
        PayArgsError,        //支付参数错误
        LoginSwitch,         //切换账户
        GameContinue,        //游戏登出后继续
        GameExit,             //退出游戏

    }

    public void OnResponseClient(string msg)
    {

        // The string must hold an integer, since Convert.ToInt32 throws on other text. For example
        // "2" is LoginSuccess and "3" is LoginFail; every other value is ignored.
        EnumCallMsg emsg = (EnumCallMsg)Convert.ToInt32(msg);
        switch (emsg)
        {
            case EnumCallMsg.LoginSuccess:
                    GameMgr.IsLoginSuccess = true;
                    GameMgr.IsLogining = false;
                if (AfterLoginSuccess != null)
                {
                    AfterLoginSuccess();
                }
                break;
            case EnumCallMsg.LoginFail:
                GameMgr.IsLoginSuccess = false;
                GameMgr.IsLogining = false;
                UITip.Instance.ShowTip("登陆失败");
                break;
            default:
                break;
        }

        
    }
    private Action AfterLoginSuccess;
    /// <summary>
    /// The callback is kept for the LoginSuccess message that the SDK login sends.
    /// Passing null clears any callback stored earlier.
    /// </summary>
    public void Login(Action afterLoginSuccess)
    {
        // The callback is stored before calling Login because the base SDK answers synchronously
        // inside _sdkApi.Login, and OnResponseClient reads the field at that moment.
        AfterLoginSuccess = afterLoginSuccess;
        _sdkApi.Login();
    }


    #region 广告    
    public void InitializeAd()
    {
      
    }

    private void RequestInterstitialAd()
    {
       
    }

    private void ShowInterstitialAd()
    {
       
    }


    #endregion

}
