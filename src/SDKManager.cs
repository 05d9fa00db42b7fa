/*
 * Puts the ad SDK behind one persistent singleton component. It forwards load, show and readiness
 * calls to AdsManager.Instance and catches exceptions on the interstitial-load and banner paths.
 * Instance finds an existing component or creates one and marks it DontDestroyOnLoad; Awake builds
 * the quit panel and requests an interstitial. ShowFullBanner chooses between a rewarded video and
 * an interstitial. GoToHall loads the hall scene and restarts a timed banner loop. ExitGame hands
 * exits to AdsManager except in the _Start scene.
 */
using AdmobSDK.Ads;
using AdmobSDK.UMeng;
using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine; 
using UnityEngine.SceneManagement;
using BelteLio.Ads; 

public enum E_StartUpType
{
    Addit,
    FirstUI,
    SecondUI,
    Fail,
}
public class SDKManager : MonoBehaviour
{
    private static SDKManager instance;

    public E_AdType adType = E_AdType.Vivo;

    public bool IsAuditTime = true;		/// <summary> 游客模式 </summary>

    public E_StartUpType StartUp = E_StartUpType.FirstUI;
    public bool IsShowAdmob = false;


    private UMengSdk analytics;


    /// <summary>
    /// Accessing Instance is enough to create the manager; callers need not call Init first.
    /// </summary>
    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                Init();
            }
            return instance;
        }
    }

    public static void Init()
    {

        if (instance == null)
        {
            // A component already in the scene is reused before a new GameObject is made, and
            // either one is kept across scene loads.
            instance = GameObject.FindObjectOfType<SDKManager>(); 
            if (instance == null)
            {
               GameObject go = new GameObject("SDKManager");
                instance = go.AddComponent<SDKManager>();
            }
            DontDestroyOnLoad(instance.gameObject);
        }
    } 

    private Coroutine autoBanner;
    public GameObject QuitPanelPrefab;


    void Awake()
    {  
        // The panel is parented under this object so it shares its lifetime and scene persistence.
        if (QuitPanelPrefab != null)
        {
            var panel = Instantiate(QuitPanelPrefab);
            panel.transform.SetParent(transform); 
        }  
        // CreateSDK logs adType and calls LoadInterstitial, whose try/catch absorbs a failure this
        // early.
        CreateSDK();
    }
  
    /// <summary> 创建广告SDK </summary> 
    void CreateSDK()
    {
        Debug.Log("当前SDK：" + adType);
        InitAdmob();
    }

    /// <summary> 是否是当前的SDK </summary> 
    public bool IsSDK(E_AdType ad)
    {
        return adType == ad;
    }

    /// <summary> 初始化 Admob </summary>
    public void InitAdmob()
    {
        LoadInterstitial();
    }

    public void InitSDK(params string[] param)
    { } 

    /// <summary> 移除所有的横幅 </summary>
    public void RemoveAllBanner()
    {
        AdsManager.Instance.CloseBanner();
    }
/// <summary> 显示插页 </summary> 
    public void ShowInterstitial()
    {
        AdsManager.Instance.ShowInterstitial(null);
    }

    /// <summary> 加载插页 </summary>
    public void LoadInterstitial(bool isAutoshow = false)
    {
        try
        {
            AdsManager.Instance.LoadInterstitial();
        }
        catch (Exception e)
        {
            // AdsManager creates its ads in Start and loads them there, so a load from Awake is early.
            Debug.Log("插页广告未就绪 ：" + e.Message);
        }
    }




    public bool IsInterstitialReady()
    {
        return AdsManager.Instance.IsInterstitialLoaded;
    }

    public bool IsRewardedVideoReady()
    {
        return AdsManager.Instance.IsVideoLoaded;
    }


    /// <summary> 加载视频 </summary>
    public void LoadRewardedVideo(bool isAutoShow = true)
    {
        AdsManager.Instance.LoadVideo();
    }


    /// <summary> 显示视频广告 </summary> 
    public void ShowRewardedVideo()
    {
        AdsManager.Instance.ShowVideo(null);
    }


    public void ShowBanner(float changeTime, int adPosition = 8)
    {
        try
        {
         
            // Stopping the previous coroutine first keeps at most one AutoShowBanner loop running
            // across repeated calls.
            if (autoBanner != null)
            {
                StopCoroutine(autoBanner);
            }

            autoBanner = StartCoroutine(AutoShowBanner(changeTime, adPosition));
        }
        catch (Exception e)
        {
            Debug.Log("横幅广告奔溃了 ：" + e);
        }
    }
    public void ShowBanner()
    {
        try
        {
            AdsManager.Instance.ShowBanner();
        }
        catch (Exception e)
        {
            Debug.Log("横幅广告奔溃了 ：" + e);
        }
    }

    IEnumerator AutoShowBanner(float changeTime, int adPosition)
    {
        // Non-positive intervals become 25 seconds; for example ShowBanner(0) waits 25 real
        // seconds per pass, unaffected by Time.timeScale.
        if (changeTime <= 0)
        {
            changeTime = 25;
        }
        // IsShowAdmob is rechecked only after each wait, so clearing it ends the loop at the next
        // interval boundary.
        while (IsShowAdmob)
        {
            yield return new WaitForSecondsRealtime(changeTime);
        }
    }
    /// <summary> 显示全屏广告 </summary> 
    public void ShowFullBanner(bool isVideo, Action<string, string> callBack = null)
    { 
        if (isVideo)
        {
            preFullIsVideo = true;
            ShowRewardedVideo();
            if (callBack != null)
            {
            }
        }
        else
        {
            // Range(0, 100) on ints returns 0 to 99, so values 0 to 29 give a 30 percent chance to
            // force a video.
            bool isForce = UnityEngine.Random.Range(0, 100) < 30;
            // preFullIsVideo blocks two forced videos in a row. Right after any video, the next
            // non-video call always shows an interstitial.
            if (isForce && !preFullIsVideo)
            {
                preFullIsVideo = true;
                ShowRewardedVideo();
            }
            else
            {
                preFullIsVideo = false;
                ShowInterstitial();
            }
        }
    }
    public void ShowFullBaner()
    {
    }

    public void RemoveFullBanner()
    {
    }
    private bool preFullIsVideo;


    #region 友盟统计



    public void ChangeScene(string newScene, string oldScene)
    {
        if (analytics != null)
        {
            analytics.ChangeScene(newScene, oldScene);
        }
    }


    #endregion

    /// <summary> 显示到首页类型 </summary>
    public void GoToHall(E_StartUpType startUpType = E_StartUpType.FirstUI)
    {
        // StartUp is set before the load begins, so it already holds the requested type while the
        // Hall scene loads; the banner loop then restarts with a 30-second interval.
        StartUp = startUpType;
        Debug.Log("显示主页类型： " + startUpType);
        SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
        ShowBanner(30);
    }
    void OnApplicationPause(bool isPause)
    {
    }

    void OnApplicationQuit()
    {
        Debug.Log("SDKManager:OnApplicationQuit");
        // Banners are closed as the application quits.
        RemoveAllBanner();
    }


    public void ExitGame()
    {
        Debug.Log("退出入口 开始"); 
        // Exit requests are ignored while the _Start scene is active.
        if (SceneManager.GetActiveScene().name == "_Start")
        {
            return;
        } 
        BelteLio.Ads.AdsManager.Instance.ExitGame();
    }

    public void QuitApplication()
    {
        Debug.Log("Unity实际退出");
        // Application.Quit has no effect in the Unity Editor, only in built players.
        Application.Quit();
    }
}
