/*
 * Free-revive button for the TYT mode: a completed rewarded video from AdsManager spends the
 * single revive held in ReliveData.isRelive, disables the button, hides the ad icon and calls
 * GameMgrBall.Relive. Awake wires the click and sets the initial state from that flag. OnEnable
 * only clears the button material when the revive is spent. Update runs the same spinner timeout
 * as the TQWZ free-revive button.
 */
using MiniGamesBall;
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;

public class BallTYT_ButtonFreeRevive : MonoBehaviour
{
    public Text textContent;
    Material buttonVideoMaterial;      //按钮视频素材（灰色）
    public Image imageLoading;
    public Image imageLoadAd;
    public GameObject spwanManagerObj;

    //广告视频
    Button buttonFreeRevive;
    float time;

    void Awake()
    {
        buttonFreeRevive = GetComponent<Button>();
        buttonVideoMaterial = buttonFreeRevive.image.material;
        buttonFreeRevive.image.material = null;
        buttonFreeRevive.onClick.AddListener(ButtonFreeRevive_OnClick);
        // Read once at wake: if the revive was already used, the button starts disabled and
        // without the ad icon.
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

    private void OnEnable()
    {
        if (ReliveData.isRelive)

        {
            buttonFreeRevive.image.material = null;
        }
    }


    private void ButtonFreeRevive_OnClick()
    {
        AdsManager.Instance.ShowVideo(() =>
        {
            // Checking the flag inside the callback keeps a second completed video from reviving
            // again.
            if (!ReliveData.isRelive)
            {
                ReliveData.isRelive = true;
                this.buttonFreeRevive.interactable = false;
                imageLoadAd.gameObject.SetActive(false);
                GameMgrBall.Instance.Relive();

            }



        });
    }

    void OnLoadAdFinished()
    {


        // Like the video path, this one disables the button.
        LoadAdsFinished.instance.InitAd(()=> {
            this.buttonFreeRevive.interactable = false;
            ReliveData.isRelive = true;
            GameMgrBall.Instance.Relive();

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
            // The spinner turns at 180 degrees per second until loadAdLimitTime seconds have
            // accumulated. Then the label shows the no-video text, the timer resets and the button
            // is disabled.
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
