/*
 * Free-revive button for the TQWZ mode: a click plays a rewarded video through AdsManager, and the
 * video's completion callback sets the shared ReliveData.isRelive flag and restarts the round
 * through the canvas's UIManager. Awake wires the click handler and sets the button's state from
 * that flag. OnEnable greys the button out again whenever the panel reappears after the revive is
 * spent. Update drives a loading spinner with a timeout.
 */
using TalroDor.CCBAN;
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;

public class BallTQWZ_ButtonFreeRevive : MonoBehaviour
{
    public Text textContent;
    Material buttonVideoMaterial;      //按钮视频素材（灰色）
    public Image imageLoading;
    public Image imageLoadAd;

    public GameObject uiPlayAgainPanel;
    //广告视频
    public GameObject canvas;
    private UIManager uiMgr;
    Button buttonFreeRevive;
    float time;

    void Awake()
    {
        buttonFreeRevive = GetComponent<Button>();
        uiMgr = canvas.GetComponent<UIManager>();
        // The button's material is kept in a field and then cleared, so the button draws with the
        // default UI material.
        buttonVideoMaterial = buttonFreeRevive.image.material;
        buttonFreeRevive.image.material = null;
        buttonFreeRevive.onClick.AddListener(ButtonFreeRevive_OnClick);

        // Checked on wake and again on each enable: if the revive is already used, the button is
        // disabled and the ad icon is hidden.
        if (ReliveData.isRelive)
        {
            buttonFreeRevive.interactable = false;
            imageLoadAd.gameObject.SetActive(false);
        }
        else
        {
            buttonFreeRevive.interactable = true;
            imageLoadAd.gameObject.SetActive(true);
        }
    }
    private void ButtonFreeRevive_OnClick()
    {
        AdsManager.Instance.ShowVideo(() =>
        {
            // The flag is checked inside the callback, so another completed video after the revive
            // is spent does nothing.
            if (!ReliveData.isRelive)
            {
                ReliveData.isRelive = true;
                Relive();
            }

        });
    }
    void OnLoadAdFailed()
    {
        GameManager.instance.tipUI.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }

    void OnLoadAdFinished()
    {
        LoadAdsFinished.instance.InitAd(()=> {
            gameObject.SetActive(false);
            ReliveData.isRelive = true;
            Relive();

        });

    }


    private void OnEnable()
    {
        if (ReliveData.isRelive)

        {
            buttonFreeRevive.image.material = null;
            buttonFreeRevive.interactable = false;
            imageLoadAd.gameObject.SetActive(false);
        }
    }
    void Relive()
    {
        ReliveData.isBallTQWZRelive = true;
        uiMgr.OnReplayButton();
    }
    void Update()
    {
        // While the spinner is visible it turns clockwise at 180 degrees per second. Once the
        // accumulated time reaches ReliveData.loadAdLimitTime (for example 5 seconds, about 300
        // frames at 60 fps), the no-video text replaces the label, the timer resets and the button
        // is disabled.
        if (imageLoading.gameObject.activeInHierarchy)
        {
            time += Time.deltaTime;
            if (time < ReliveData.loadAdLimitTime)
            {
                imageLoading.transform.Rotate(0f, 0f, -Time.deltaTime * 180f);
            }
            else
            {
                this.textContent.text = LanguageDefine.Get(LanguageKey.NoVideo);
                time = 0f;
                this.imageLoading.gameObject.SetActive(false);
                this.buttonFreeRevive.interactable = false;
            }
        }
    }
}
