/*
 * Panel that unlocks a PuzzleBall level either by watching a video ad or by paying coins. Either
 * path stores Prefs.currentLevel under the PuzzleBallLevel PlayerPrefs key and shows a success
 * dialog in the select screen's tip window; confirming that dialog loads the PuzzleBall main
 * scene. Each time the panel is enabled it refreshes the coin price and balance and shows an
 * interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;
using GameCore;
using MiniGames.PuzzleBall;

public class UnlockLevelUI : MonoBehaviour
{
    public Text textVideoContent;
    public Text textCoinContent;
    public Text textCoins;
    Material buttonVideoMaterial;
    Button buttonClose;
    public Image imageLoading;
    public Image imageLoadAd;
    Button buttonVideoUnlock;
    Button buttonCoinUnlock;
    Text textContent;
    float time = 0f;

    void Awake()
    {
        // These paths are fixed, so a renamed child makes Awake throw.
        buttonClose = transform.Find("Panel/ButtonClose").GetComponent<Button>();
        buttonVideoUnlock = transform.Find("ImageVideoBg/ButtonVideoUnlock").GetComponent<Button>();
        buttonCoinUnlock = transform.Find("ImageCoinBg/ButtonCoinUnlock").GetComponent<Button>();
        textContent = transform.Find("Panel/TextContent").GetComponent<Text>();
        
        buttonVideoMaterial = buttonVideoUnlock.image.material;
        buttonVideoUnlock.image.material = null;

        buttonVideoUnlock.onClick.AddListener(ButtonVideoUnlock_OnClick);
        buttonCoinUnlock.onClick.AddListener(ButtonCoinUnlock_OnClick);
        buttonClose.onClick.AddListener(ButtonClose_OnClick);
    }

    public void SetContent(string content)
    {
        textContent.text = content;
    }

    void ButtonVideoUnlock_OnClick()
    {
        // The video's completion handler goes through LoadAdsFinished.InitAd, which is given the
        // actual unlock steps.
        AdsManager.Instance.ShowVideo(OnLoadAdFinished);
    }

    void ButtonClose_OnClick()
    {
        gameObject.SetActive(false);
    }

    void ButtonCoinUnlock_OnClick()
    {
        // The panel hides itself before the tip window is activated, so the dialog replaces this
        // panel on screen.
        gameObject.SetActive(false);
        SelectLevelControler.instance.tipUI.gameObject.SetActive(true);
        // The price is (currentLevel / 10) * reliveCoin using integer division. Level 25 with
        // reliveCoin 50 costs 2 * 50 = 100, and any level below 10 costs 0.
        if (CoinEntity.Instance.coin >= (Prefs.currentLevel / 10) * ReliveData.reliveCoin)
        {
            CoinSystem.instance.SubCoin((Prefs.currentLevel / 10) * ReliveData.reliveCoin);
            PlayerPrefs.SetInt("PuzzleBallLevel", Prefs.currentLevel);
            // The success dialog's callback loads the scene, so the scene changes only after
            // Confirm is pressed.
            EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), LanguageDefine.Get(LanguageKey.UnlockSuccess), () =>
            {
                SceneMgr.Instance.LoadSceneAsync(E_SceneType.PuzzleBall_Main, true);
            });
        }
        else
        {
            EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), LanguageDefine.Get(LanguageKey.LackCoin), null);
        }
    }

    void OnLoadAdFinished()
    {
        LoadAdsFinished.instance.InitAd(() => 
        {
            gameObject.SetActive(false);
            PlayerPrefs.SetInt("PuzzleBallLevel", Prefs.currentLevel);
            SelectLevelControler.instance.tipUI.gameObject.SetActive(true);
            EventDispatcher.TriggerEvent<string, string, DelPositive>(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips), LanguageDefine.Get(LanguageKey.UnlockSuccess), () =>
            {
                SceneMgr.Instance.LoadSceneAsync(E_SceneType.PuzzleBall_Main, true);
            });
        });
    }

    void OnDestroy()
    {

    }

    void Update()
    {
        if (imageLoading.gameObject.activeInHierarchy)
        {
            time += Time.deltaTime;
            // This uses the same timeout as the Tower revive button: once loadAdLimitTime passes,
            // the video button is disabled and its text says no video is available.
            if (time < ReliveData.loadAdLimitTime)
            {
                imageLoading.transform.Rotate(0, 0, -Time.deltaTime * 180);
            }
            else
            {
                textVideoContent.text = LanguageDefine.Get(LanguageKey.NoVideo);
                time = 0f;
                imageLoading.gameObject.SetActive(false);
                buttonVideoUnlock.interactable = false;
            }
        }
    }

    void CheckCoin()
    {
        textCoinContent.text = string.Format(LanguageDefine.Get(LanguageKey.UnlockGame), (Prefs.currentLevel / 10) * ReliveData.reliveCoin);
        textCoins.text = string.Format("{0}", CoinEntity.Instance.coin);
        // This mirrors the check in ButtonCoinUnlock_OnClick, so when the panel is enabled the
        // coin button is usable only if that click would succeed.
        if (CoinEntity.Instance.coin < (Prefs.currentLevel / 10) * ReliveData.reliveCoin)
        {
            buttonCoinUnlock.interactable = false;
        }
        else
        {
            buttonCoinUnlock.interactable = true;
        }
    }

    void OnEnable()
    {
        CheckCoin();
        AdmobIntAds.instance.ShowInterstitialAd();

        if (ReliveData.isRelive)
        {
            buttonVideoUnlock.image.material = null;
        }
    }
}
