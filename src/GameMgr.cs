/*
 * Sets up the app from one object that survives scene loads. Awake fixes frame rate, sleep and
 * background settings, then registers the FairyGUI packages and fonts. It adds the manager
 * components and a clone of the event-manager prefab, and only after that starts DOTween and seeds
 * Random. Start runs once those managers have set their Instance; it preloads the UI and starts
 * ads, and the banner is re-shown every 30 seconds. Update drives the timer manager each frame.
 * ChangeLanguage parses each language file once and caches it by name.
 */
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SeldeNex;

public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance { get; private set; }

    public List<GameObject> WindowLists = new List<GameObject>();
    public static bool IsLogining = false;
    public AudioClip AudioBtnClick;
    public static bool IsLoginSuccess = false;

    public GameObject GoEventMgr;

    public bool IsShowBanner = true;

    public bool isPayForAds = false;
    public bool IsUseUnityAds = false;
    public bool IsUseGoogleAds = false;
    public bool IsUsePolyAds = false;

    public float HallShowPopUpTimer = 0f;


    private Dictionary<string, XML> _dicLanguageRes = new Dictionary<string, XML>(3);

    public bool IsChinese=true;

    void Awake()
    {
        Instance = this;
        
        Application.runInBackground = true;
        Application.targetFrameRate = 60;
        // vSyncCount must be 0 or targetFrameRate is ignored on most platforms.
        QualitySettings.vSyncCount = 0;
        // -1 equals SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = -1;
        DontDestroyOnLoad(this.gameObject);

        // 设置FGUI面板加载
        SetFGUI();
        // StartGame adds AppMgr, SceneMgr, ResMgr, UIMgr and SoundMgr; their Awake sets the static
        // Instance that Start and later calls rely on.
        StartGame();


        DOTween.Init();
        DOTween.SetTweensCapacity(1000, 300);

       

        // The cast keeps only the low 32 bits of Ticks, so the seed differs on each launch.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        // The stored value is an absolute time, 100 seconds after this Awake ran.
        HallShowPopUpTimer = Time.time + 100f;
    }

    private void InitAds()
    {
        IsShowBanner = true;
        // The banner is hidden when height/width is below 1.45. For example, 1920/1080 ≈ 1.78
        // keeps it, while 1024/768 ≈ 1.33 hides it.
        if (Screen.height * 1f / Screen.width < 1.45f)
        {
            IsShowBanner = false;
        }
        SDKConroller.Instance.InitAd();
        StartCoroutine(ShowAdBanner());
    }

    void SetFGUI()
    {
        AddPreLoadPackages();

        UIConfig.defaultFont = "minijz";
        FontManager.RegisterFont(FontManager.GetFont("agencyb"), "Agency FB Bold");
        // Content is scaled from the design size to fit the screen height.
        GRoot.inst.SetContentScaleFactor(DefineGame.DESIGN_WIDTH, DefineGame.DESIGN_HEIGHT, UIContentScaler.ScreenMatchMode.MatchHeight);
        // FairyGUI sound is either full or muted, following SoundMgr.Sound.
        GRoot.inst.soundVolume = SoundMgr.Sound ? 1 : 0;
    }

    void AddPreLoadPackages()
    {
        UIPackage.AddPackage("Star/UI/Res_Common");
        UIPackage.AddPackage("Star/UI/Res_Component");
    }

    void StartGame()
    {
        gameObject.AddComponent<AppMgr>();
        gameObject.AddComponent<SceneMgr>();
        gameObject.AddComponent<ResMgr>();
        gameObject.AddComponent<UIMgr>();
        gameObject.AddComponent<SoundMgr>();

        // GoEventMgr must be assigned in the inspector; the clone, not the prefab, gets the
        // EventMgr component.
        GameObject goMgrEventGO = GameObject.Instantiate(GoEventMgr);
        goMgrEventGO.AddComponent<EventMgr>();
    }

    private void Start()
    {
        UIMgr.Instance.PreLoadUI(); // 放在Awake里面，音效会不播放 and 用户可能点击了主界面的按钮
        InitAds();
    }

    void Update()
    {
        Singleton<TimerManager>.Instance.Update();
    }

    public void ChangeLanguage(string languageName)
    {
        // Names unknown to LocalizationManager are ignored entirely.
        if (LocalizationManager.HasLanguage(languageName))
        {
            XML xml = null;
            if (!_dicLanguageRes.TryGetValue(languageName, out xml))
            {
                TextAsset text = Resources.Load<TextAsset>(string.Format("Languages/{0}", languageName));
                // A missing resource is not cached, so the next call tries to load it again. The
                // language still switches below, but the FairyGUI strings source is left
                // unchanged.
                if (text != null)
                {
                    xml = new XML(text.text);
                    _dicLanguageRes.Add(languageName, xml);
                }
            }
            if (xml != null)
                UIPackage.SetStringsSource(xml);


            LocalizationManager.CurrentLanguage = languageName;
            // Only the exact name "Chinese" selects the minijz font; every other language uses
            // Arial.
            if (languageName == "Chinese")
            {

                UIConfig.defaultFont = "minijz";
                 IsChinese = true  ;
            }
            else
            {
                UIConfig.defaultFont = "Arial";
                 IsChinese = false;

            }
        }
    }

    void OnLoadScene()
    {
        UIConfig.buttonSound = AudioBtnClick;
    }

    void OnDestroy()
    {
        if (Singleton<TimerManager>.Instance != null)
        {
            Singleton<TimerManager>.Instance.OnApplicationQuit();
        }
    }
    
    IEnumerator ShowAdBanner()
    {
        // Runs until the coroutine is stopped or this object is destroyed.
        while (true)
        {
            SDKConroller.Instance.ShowBanner();
            yield return new WaitForSeconds(30);
        }
    }

    public virtual void OnApplicationPause(bool pause)
    {
        // Prefs are saved on both pause and resume; only on resume is a popup ad scheduled, 0.5
        // seconds later.
        PlayerPrefs.Save();

        if (!pause)
        {
            Timer.Schedule(this, 0.5f, () => { SDKConroller.Instance.ShowPopupAd(); });
            
        }

    }

}
