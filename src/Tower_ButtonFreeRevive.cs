/*
 * Ad-paid, one-time revive for the Tower game. Watching a video revives the player once, after
 * which the shared ReliveData.isRelive flag keeps the button disabled. While the loading spinner
 * is shown it rotates until ReliveData.loadAdLimitTime passes; then the button gives up and shows
 * the no-video text.
 */
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;

public class Tower_ButtonFreeRevive : MonoBehaviour
{
    public Transform uiPlayAgainPanel;
    public Text counterText;
    Material buttonVideoMaterial;
    public Image imageLoading;
    public Image imageLoadAd;
    Button buttonFreeRevive;
    public Text textContent;
    float time = 0f;

    void Awake()
    {
        buttonFreeRevive = GetComponent<Button>();
        // The button's material is saved and then removed from the image.
        buttonVideoMaterial = buttonFreeRevive.image.material;
        buttonFreeRevive.image.material = null;
        // The button is set in Awake and again in OnEnable; if isRelive is already true the button
        // stays disabled and the ad hint is hidden.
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
        buttonFreeRevive.onClick.AddListener(ButtonFreeRevive_OnClick);
    }

    void ButtonFreeRevive_OnClick()
    {
        AdsManager.Instance.ShowVideo(() =>
        {
            // The flag is also checked inside the callback, so a second completed video cannot
            // revive the player twice.
            if (!ReliveData.isRelive)
            {
                ReliveData.isRelive = true;
                Revive();
            }
        });
    }

    void OnLoadAdFinished()
    {
        LoadAdsFinished.instance.InitAd(() =>
        {
            ReliveData.isRelive = true;
            buttonFreeRevive.interactable = false;
            buttonFreeRevive.image.material = null;
            Revive();
        });
    }

    void Revive()
    {
        MiniGames.Tower.GameManager.Instance.OnReliveButton();
        counterText.gameObject.SetActive(true);
        uiPlayAgainPanel.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Only the already-used case is handled here; Awake sets the enabled state for the other
        // case.
        if (ReliveData.isRelive)
        {
            buttonFreeRevive.image.material = null;
            buttonFreeRevive.interactable = false;
            imageLoadAd.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {

    }

    void Update()
    {
        if (imageLoading.gameObject.activeInHierarchy)
        {
            time += Time.deltaTime;
            // At 180 degrees per second the spinner turns clockwise, half a turn each second,
            // until the limit is reached. On timeout, time resets to 0, so a spinner shown again
            // counts from zero.
            if (time < ReliveData.loadAdLimitTime)
            {
                imageLoading.transform.Rotate(0, 0, -Time.deltaTime * 180);
            }
            else
            {
                textContent.text = LanguageDefine.Get(LanguageKey.NoVideo);
                time = 0f;
                imageLoading.gameObject.SetActive(false);
                buttonFreeRevive.interactable = false;
            }
        }
    }
}
