/*
 * Runs the shop panel, where the player earns coins by watching a rewarded video or by sharing,
 * each limited to five a day. Awake finds the controls and restores or resets the daily ad and
 * share counters from PlayerPrefs, using DateInfo's date checks. It also subscribes three int
 * events that redraw the coin total and the two counters. OnEnable and OnDisable fire those events
 * with the current ReliveData values. A video click goes through the ads manager. The reward then
 * runs on a later Update via LoadAdsFinished: it adds 20 coins, counts the view and plays the coin
 * effect.
 */
using GameCore;
using MiniGamesHall;
using UnityEngine;
using UnityEngine.UI;
using static GameCore.EMessageType;
public class ShopUI : MonoBehaviour
{
    Button buttonAddCoin;
    Button buttonReturn;
    Button buttonShare;
    Text textCoin;
    Image addCoin_imageCoin;
    Text textLookAdCount;
    Text textShareCount;
    Material buttonVideoMaterial;
    public Image imageLoading;
    public Image imageLoadAd;
    /// <summary>
    /// 获取
    /// </summary>
    int isShare;
    float time;
    bool isInit
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// 初始化ui,控件事件绑定
    /// </summary>
    void Awake()
    {
        InitUIOnAwake();
        InitDataOnAwake();
        InitListenerOnAwake();
    }
    private void InitUIOnAwake()
    {
        buttonReturn = transform.Find("Head/ButtonReturn").GetComponent<Button>();
        buttonAddCoin = transform.Find("Content/ButtonAddCoin").GetComponent<Button>();
        textCoin = transform.Find("Head/ImageCoin/TextCoin").GetComponent<Text>();
        buttonShare = transform.Find("Content/ButtonShare").GetComponent<Button>();
        textLookAdCount = buttonAddCoin.transform.Find("TextLookAdCount").GetComponent<Text>();
        textShareCount = buttonShare.transform.Find("TextShareCount").GetComponent<Text>();
        addCoin_imageCoin = buttonAddCoin.transform.Find("ImageCoin").GetComponent<Image>();
        // The button's original material is captured here. Later steps set the image material to
        // null, so the default UI material is drawn.
        buttonVideoMaterial = buttonAddCoin.image.material;
    }
    private void InitDataOnAwake()
    {
        // This restore runs only while DateInfo has no stored look-ad date. If CheckLookAdDateTime
        // returns true, the count is reset to 0; otherwise the saved count is read back, giving 0
        // if the key is absent. Either way, the current time is saved as LookAdDate.
        if (DateInfo.Instance.lookAdDate == null)
        {
            if (DateInfo.Instance.CheckLookAdDateTime())
            {
                ReliveData.lookAdCount = 0;
                PlayerPrefs.SetInt("LookAdCount", ReliveData.lookAdCount);
                PlayerPrefs.SetString("LookAdDate", System.DateTime.Now.ToString());
            }
            else
            {
                ReliveData.lookAdCount = PlayerPrefs.GetInt("LookAdCount");
                PlayerPrefs.SetString("LookAdDate", System.DateTime.Now.ToString());
            }
        }
        // The share counter follows the same pattern, using the keys ShareCount and ShareGameDate.
        if (DateInfo.Instance.shareGameDate == null)
        {
            if (DateInfo.Instance.CheckShareGameDateTime())
            {
                ReliveData.shareCount = 0;
                PlayerPrefs.SetInt("ShareCount", ReliveData.shareCount);
                PlayerPrefs.SetString("ShareGameDate", System.DateTime.Now.ToString());
            }
            else
            {
                ReliveData.shareCount = PlayerPrefs.GetInt("ShareCount");
                PlayerPrefs.SetString("ShareGameDate", System.DateTime.Now.ToString());
            }
        }
    }
    private void InitListenerOnAwake()
    {
        buttonReturn.onClick.AddListener(ButtonReturn_OnClick);
        buttonAddCoin.onClick.AddListener(ButtonAddCoin_OnClick);
        // Each handler takes an int: the new coin total or a daily count. All three are removed in
        // OnDestroy.
        EventDispatcher.AddListener<int>(EMessageType.InitShopCoin, InitShopCoin);
        EventDispatcher.AddListener<int>(EMessageType.InitLookAdCount, InitLookAdCount);
        EventDispatcher.AddListener<int>(EMessageType.InitShareCount, InitShareCount);
    }

    /// <summary>
    /// 获取用户数据请求失败
    /// </summary>
    /// <param name="resultStr"></param>
    private void OnGetFBMyInfoError(string resultStr)
    {
        UIHall.tipUI.gameObject.SetActive(true);
        EventDispatcher.TriggerEvent(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips),
            LanguageDefine.Get(LanguageKey.GetUserInfoFail), (DelPositive)(() =>
            {
                UIHall.tipUI.gameObject.SetActive(false);

            }));
    }
    /// <summary>
    /// 取消授权或者授权失败
    /// </summary>
    /// <param name="isCancel"></param>
    /// <param name="errorInfo"></param>
    private void OnLoginFBFailed(bool isCancel, string errorInfo)
    {
        UIHall.tipUI.gameObject.SetActive(true);
        EventDispatcher.TriggerEvent(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips),
            LanguageDefine.Get(LanguageKey.LoginFail), (DelPositive)(() =>
            {
                UIHall.tipUI.gameObject.SetActive(false);

            }));
    }

    /// <summary>
    /// Share reward: adds 10 coins, then increments and saves the share count. The share label
    /// updates at once, while the shop and global coin displays refresh only when the coin effect's
    /// completion callback runs.
    /// </summary>
    private void OnFBShareLinkSuccess(string postId)
    {
        CoinSystem.instance.AddCoin(10);
        ReliveData.shareCount++;
        PlayerPrefs.SetInt("ShareCount", ReliveData.shareCount);

        UIHall.instance.coinEffect.gameObject.SetActive(true);
        CoinsEffect.instance.Play(buttonShare.transform, UIHall.instance.imageCoin, new System.Action(() =>
        {
            EventDispatcher.TriggerEvent(EMessageType.InitShopCoin, CoinEntity.Instance.coin);
            EventDispatcher.TriggerEvent(EMessageType.InitCoin);
        }));
        EventDispatcher.TriggerEvent(EMessageType.InitShareCount, ReliveData.shareCount);
    }

    /// <summary>
    /// Shows the ShareFail dialog over the tip panel, and hides the panel when the dialog is
    /// confirmed.
    /// </summary>
    private void OnFBShareLinkFailed(bool isCancel, string errorInfo)
    {
        UIHall.tipUI.gameObject.SetActive(true);
        EventDispatcher.TriggerEvent(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips),
                    LanguageDefine.Get(LanguageKey.ShareFail), (DelPositive)(() =>
                    {
                        UIHall.tipUI.gameObject.SetActive(false);

                    }));
    }
    private void InitShopCoin(int coin)
    {
        // Appending string.Empty turns the int into its decimal text; for example, 135 becomes
        // "135".
        textCoin.text = coin + string.Empty;
    }
    private void InitLookAdCount(int count)
    {
        textLookAdCount.text = string.Format(LanguageDefine.Get(LanguageKey.TodayGetCount), count);
        // The daily cap is 5. At a count of 5 or more, the button becomes non-interactable, the
        // spinner is hidden and the material is cleared; below 5, the button is interactable
        // again. For example, a count of 4 keeps the button usable, and the fifth reward raises
        // the count to 5 and locks it.
        if (count >= 5)
        {
            buttonAddCoin.interactable = false;
            imageLoading.gameObject.SetActive(false);
            buttonAddCoin.image.material = null;
        }
        else
        {
            buttonAddCoin.interactable = true;
        }
    }
    private void InitShareCount(int count)
    {
        textShareCount.text = string.Format(LanguageDefine.Get(LanguageKey.TodayGetCount), count);
        // Shares use the same cap of 5, but only toggle interactability.
        if (count >= 5)
        {
            buttonShare.interactable = false;
        }
        else
        {
            buttonShare.interactable = true;
        }
    }
    private void ButtonReturn_OnClick()
    {
        gameObject.SetActive(false);
    }
    private void ButtonAddCoin_OnClick()
    {
        // No reward is given here; it waits until ShowVideo calls OnLoadAdFinished.
        BelteLio.Ads.AdsManager.Instance.ShowVideo(OnLoadAdFinished);
    }

    private void OnLoadAdFinished()
    {
        // InitAd only stores this lambda. LoadAdsFinished runs it on its next Update, so every
        // change below happens inside the frame loop.
        LoadAdsFinished.instance.InitAd(() =>
        {
            CoinSystem.instance.AddCoin(20);
            // The count is raised and saved before InitLookAdCount fires, so the label and the cap
            // at 5 see the new value.
            ReliveData.lookAdCount++;
            PlayerPrefs.SetInt("LookAdCount", ReliveData.lookAdCount);
            UIHall.instance.coinEffect.gameObject.SetActive(true);
            CoinsEffect.instance.Play(buttonAddCoin.transform, UIHall.instance.imageCoin, new System.Action(() =>
            {
                EventDispatcher.TriggerEvent(EMessageType.InitShopCoin, CoinEntity.Instance.coin);
                EventDispatcher.TriggerEvent(EMessageType.InitCoin);
            }));
            EventDispatcher.TriggerEvent(EMessageType.InitLookAdCount, ReliveData.lookAdCount);
            buttonAddCoin.GetComponentInChildren<Text>().text = string.Format(LanguageDefine.Get(LanguageKey.LookAdsGet), 20);
            time = 0;
            buttonAddCoin.image.material = null;
            imageLoading.transform.localEulerAngles = new Vector3(0, 0, 0);
            // After the fifth view the spinner stays hidden. Otherwise the spinner, already reset
            // to zero rotation, is shown again for the next request.
            if (ReliveData.lookAdCount >= 5)
            {
                imageLoading.gameObject.SetActive(false);
            }
            else
            {
                imageLoadAd.gameObject.SetActive(true);
                imageLoading.gameObject.SetActive(true);
            }
        });
    }

    private void OnEnable()
    {
        // Re-fires the shared events with current values, so the labels and button states match
        // data that may have changed while the panel was hidden.
        EventDispatcher.TriggerEvent(EMessageType.InitShopCoin, CoinEntity.Instance.coin);
        EventDispatcher.TriggerEvent(EMessageType.InitCoin);
        EventDispatcher.TriggerEvent(EMessageType.InitLookAdCount, ReliveData.lookAdCount);
        EventDispatcher.TriggerEvent(EMessageType.InitShareCount, ReliveData.shareCount);

        addCoin_imageCoin.gameObject.SetActive(true);
        buttonAddCoin.GetComponentInChildren<Text>().text = string.Format(LanguageDefine.Get(LanguageKey.LookAdsGet), 20);
        buttonAddCoin.image.material = null;
        imageLoadAd.gameObject.SetActive(true);
        time = 0;
        // Unlike InitLookAdCount, this toggles the Button component's enabled flag rather than
        // interactable. At 5 or more, both settings block clicks.
        if (ReliveData.lookAdCount >= 5)
        {
            imageLoading.gameObject.SetActive(false);
            buttonAddCoin.enabled = false;
        }
        else
        {
            imageLoading.gameObject.SetActive(true);
            buttonAddCoin.enabled = true;
        }
    }
    private void OnDisable()
    {
        // The handlers stay subscribed while the panel is disabled, so firing here leaves the
        // counter labels on the latest counts.
        EventDispatcher.TriggerEvent(EMessageType.InitLookAdCount, ReliveData.lookAdCount);
        EventDispatcher.TriggerEvent(EMessageType.InitShareCount, ReliveData.shareCount);
    }

    private void Update()
    {
    }
    private void OnDestroy()
    {
        // Removes the three subscriptions made in InitListenerOnAwake, so the dispatcher stops
        // calling into this destroyed component.
        EventDispatcher.RemoveListener<int>(EMessageType.InitShopCoin, InitShopCoin);
        EventDispatcher.RemoveListener<int>(EMessageType.InitLookAdCount, InitLookAdCount);
        EventDispatcher.RemoveListener<int>(EMessageType.InitShareCount, InitShareCount);
    }
}
