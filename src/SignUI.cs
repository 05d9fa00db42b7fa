/*
 * Drives the daily check-in panel. On Awake it finds its toggles, buttons and labels under fixed
 * child paths and wires the buttons. On each enable it asks DateInfo whether today's check-in is
 * still open, then sets the labels, button states and loading markers to match. The plain button
 * calls SignSystem.Signed directly, while the video button calls SignSystem.VideoSigned from
 * AdsManager.ShowVideo's completion callback. Either path ends with SignSystem raising InitSignUI,
 * which InitSignedUI handles to redraw the panel with the new count. Day toggles show progress
 * through the current seven-day cycle, and the panel adds itself to GameMgr's window list when
 * shown.
 */
using MiniGamesHall;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;
using GameCore;

public class SignUI : MonoBehaviour
{
    /// <summary>
    /// 加载横幅广告等待标识
    /// </summary>
    public Image imageLoading;
    /// <summary>
    /// 加载横幅广告完成标识
    /// </summary>
    public Image imageLoadAd;
    /// <summary>
    /// Day markers under Panel/ToggleGroup in child order; the code indexes the first seven, so the
    /// group needs at least seven toggles.
    /// </summary>
    Toggle[] toggles;
    Text textSignBtn;
    Text textVideoSignBtn;
    Button buttonClose;
    Button buttonSign;
    Button buttonVideoSign;
    float time;
    /// <summary>
    /// 视频按钮材质
    /// </summary>
    Material buttonVideoMaterial;
    /// <summary>
    /// Target of Log, which replaces the whole text rather than appending to it.
    /// </summary>
    public Text logText;


    void Awake()
    {
        InitUIOnAwake();
        InitListenerOnAwake();
    }
    private void FixedUpdate()
    {
    }
    /// <summary>
    /// 初始化ui
    /// </summary>
    private void InitUIOnAwake()
    {
        // Every lookup here uses a fixed child path, so renaming or moving a child in the prefab
        // makes Find return null and the following GetComponent call throw.
        toggles = transform.Find("Panel/ToggleGroup").GetComponentsInChildren<Toggle>();
        textSignBtn = transform.Find("Panel/ButtonSign/TextSignBtn").GetComponent<Text>();
        buttonSign = transform.Find("Panel/ButtonSign").GetComponent<Button>();
        buttonVideoSign = transform.Find("Panel/ButtonVideoSign").GetComponent<Button>();
        buttonClose = transform.Find("Panel/ButtonClose").GetComponent<Button>();
        textVideoSignBtn = buttonVideoSign.transform.Find("TextVideoSignBtn").GetComponent<Text>();
        // Keeps the material assigned in the prefab before OnEnable sets the button's
        // image.material to null.
        buttonVideoMaterial = buttonVideoSign.image.material;
    }

    private void Log(string content)
    {
        logText.text = content;
    }
    private void OnLoadAdFailed()
    {

    }
    void OnLoadAdFinish()
    {
        // Hands LoadAdsFinished a callback that performs the video check-in;
        // SignSystem.VideoSigned rechecks the date itself, so a repeated callback on the same day
        // changes nothing.
        LoadAdsFinished.instance.InitAd(delegate ()
        {
            SignSystem.instance.VideoSigned(buttonVideoSign.transform, UIHall.instance.imageCoin);
        });
    }
    /// <summary>
    /// 普通按钮提示
    /// </summary>
    void OnNormalSign()
    {
        UIHall.tipUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// 初始化按键监听
    /// </summary>
    private void InitListenerOnAwake()
    {
        // Starts with every day unchecked; OnEnable then switches on the days already earned.
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }
        buttonSign.onClick.AddListener(() =>
        {
            // This check only avoids calling SignSystem when today is already taken; Signed
            // repeats the same check before changing any state.
            if (DateInfo.Instance.CheckDateTime())
            {
                SignSystem.instance.Signed(buttonSign.transform, UIHall.instance.imageCoin);
            }
        }
        );
        buttonVideoSign.onClick.AddListener(() =>
        {
            // VideoSigned runs inside the callback handed to ShowVideo, not at click time, so the
            // reward follows the video rather than the click.
            AdsManager.Instance.ShowVideo(()=>
            {
                SignSystem.instance.VideoSigned(buttonVideoSign.transform, UIHall.instance.imageCoin);
            });
        }
        );
        buttonClose.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
            // Removing the panel from WindowLists pairs with the Add in OnEnable; the panel is
            // hidden first.
            GameMgr.Instance.WindowLists.Remove(gameObject);
        }
        );
        // Subscribed in Awake and removed in OnDestroy, so the handler also runs while the panel
        // is inactive, and the toggles are already current the next time it opens.
        EventDispatcher.AddListener<int>(EMessageType.InitSignUI, InitSignedUI);
    }

    private void OnEnable()
    {
        // CheckDateTime also loads dateTime and signedCount from PlayerPrefs the first time it
        // runs, so the reads below see the stored values.
        if (DateInfo.Instance.CheckDateTime())
        {
            time = 0;
            imageLoadAd.gameObject.SetActive(true);
            imageLoading.gameObject.SetActive(true);
            buttonVideoSign.interactable = true;
        }
        buttonVideoSign.image.material = null;
        // Open day: both buttons show their sign labels and are enabled. Example: a dateTime
        // holding yesterday's date makes CheckDateTime return true.
        if (DateInfo.Instance.dateTime != null&&DateInfo.Instance.CheckDateTime())
        {
            textSignBtn.text = LanguageDefine.Get(LanguageKey.CommonSign);
            textVideoSignBtn.text = LanguageDefine.Get(LanguageKey.VideoSign);
            buttonVideoSign.interactable = true;
            buttonSign.interactable = true;
            imageLoading.gameObject.SetActive(true);
            imageLoadAd.gameObject.SetActive(true);
        }
        else if (DateInfo.Instance.dateTime != null && !DateInfo.Instance.CheckDateTime())
        {
            // Already checked in today: both labels read HasSigned, and both buttons and both ad
            // markers are turned off.
            textSignBtn.text = LanguageDefine.Get(LanguageKey.HasSigned);
            textVideoSignBtn.text = LanguageDefine.Get(LanguageKey.HasSigned);
            buttonVideoSign.interactable = false;
            imageLoading.gameObject.SetActive(false);
            imageLoadAd.gameObject.SetActive(false);
            buttonSign.interactable = false;
            buttonVideoSign.image.material = null;
        }
        else if (DateInfo.Instance.dateTime == null)
        {
            if (DateInfo.Instance.CheckDateTime())
            {
                textSignBtn.text = LanguageDefine.Get(LanguageKey.CommonSign);
                buttonVideoSign.GetComponentInChildren<Text>().text = LanguageDefine.Get(LanguageKey.VideoSign);
                buttonVideoSign.interactable = true;
                buttonSign.interactable = true;
                imageLoading.gameObject.SetActive(true);
                imageLoadAd.gameObject.SetActive(true);
            }
            else
            {
                textSignBtn.text = LanguageDefine.Get(LanguageKey.HasSigned);
                buttonVideoSign.GetComponentInChildren<Text>().text = LanguageDefine.Get(LanguageKey.HasSigned);
                buttonVideoSign.interactable = false;
                buttonSign.interactable = false;
                imageLoading.gameObject.SetActive(false);
                imageLoadAd.gameObject.SetActive(false);
                buttonVideoSign.image.material = null;
            }
            GameMgr.Instance.WindowLists.Add(gameObject);
        }
        // Progress within the current seven-day cycle. Example: signedCount 10 gives 10 % 7 = 3,
        // so toggles 0 to 2 are switched on. That branch only switches toggles on; days past the
        // remainder keep whatever state they already had.
        int signedCount = DateInfo.Instance.signedCount;
        if (signedCount % 7 > 0 && signedCount != 0)
        {
            for (int i = 0; i < signedCount % 7; i++)
            {
                toggles[i].isOn = true;
            }
        }
        else if (signedCount % 7 == 0 && signedCount != 0)
        {
            // A count that is a multiple of seven, such as 14, means a cycle was finished. If
            // today is still open, the next cycle starts and all seven toggles are cleared; if the
            // 14th check-in was made today, all seven stay on.
            if (DateInfo.Instance.CheckDateTime())
            {
                for (int i = 0; i < 7; i++)
                {
                    toggles[i].isOn = false;
                }
            }
            else
            {
                for (int i = 0; i < 7; i++)
                {
                    toggles[i].isOn = true;
                }
            }
        }
        GameMgr.Instance.WindowLists.Add(gameObject);
    }
    /// <summary>
    /// Handler for InitSignUI, which SignSystem raises after a check-in with the new count. It
    /// redoes the label and button states as OnEnable does. In the multiple-of-seven case it always
    /// fills all seven days, because the event follows a check-in made today.
    /// </summary>
    void InitSignedUI(int signedCount)
    {
        if (DateInfo.Instance.CheckDateTime())
        {
            textSignBtn.text = LanguageDefine.Get(LanguageKey.CommonSign);
            buttonVideoSign.GetComponentInChildren<Text>().text = LanguageDefine.Get(LanguageKey.VideoSign);
            buttonVideoSign.interactable = true;
            buttonSign.interactable = true;
            imageLoading.gameObject.SetActive(true);
            imageLoadAd.gameObject.SetActive(true);
        }
        else
        {
            textSignBtn.text = LanguageDefine.Get(LanguageKey.HasSigned);
            buttonVideoSign.GetComponentInChildren<Text>().text = LanguageDefine.Get(LanguageKey.HasSigned);
            buttonVideoSign.interactable = false;
            buttonSign.interactable = false;
            imageLoading.gameObject.SetActive(false);
            imageLoadAd.gameObject.SetActive(false);
            buttonVideoSign.image.material = null;
        }
        if (signedCount % 7 > 0 && signedCount != 0)
        {
            for (int i = 0; i < signedCount % 7; i++)
            {
                toggles[i].isOn = true;
            }
        }
        else if (signedCount % 7 == 0 && signedCount != 0)
        {
            for (int i = 0; i < 7; i++)
            {
                toggles[i].isOn = true;
            }
        }
    }

    void Update()
    {
        // Hides the loaded marker and re-enables the video button on every frame while today's
        // check-in is still open; once it is taken the button stays off.
        if (imageLoadAd != null && imageLoadAd.gameObject.activeSelf)
            imageLoadAd.gameObject.SetActive(false);
        if (buttonVideoSign != null && !buttonVideoSign.interactable && DateInfo.Instance.CheckDateTime())
        {
            buttonVideoSign.interactable = true;
        }
    }
    /// <summary>
    /// Removes the InitSignUI listener added in InitListenerOnAwake, so the dispatcher keeps no
    /// handler pointing at a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        EventDispatcher.RemoveListener<int>(EMessageType.InitSignUI, InitSignedUI);
    }
}
