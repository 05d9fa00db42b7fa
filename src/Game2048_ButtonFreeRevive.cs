/*
 * Drives a rewarded-video revive button for the 2048 game. A finished video sets the shared
 * ReliveData.isRelive flag, saves the total score and reloads the Game2048 scene, marked as a
 * revive. The same flag decides in Awake whether the button can be pressed and whether the
 * ad-loading image shows, so only one free revive is granted until the flag is reset. Update turns
 * a loading spinner and gives up after a time limit.
 */
using UnityEngine;
using UnityEngine.UI;
using BelteLio.Ads;
using GameCore;

public class Game2048_ButtonFreeRevive : MonoBehaviour
{
    public Text textCoin;
    Material buttonVideoMaterial;
    public Image imageLoading;

    public Image imageLoadAd;
    GameMgr2048 mgr2048;

    public GameObject gameManager;

    Button buttonFreeRevive;

    float time;
    void Awake()
    {
        mgr2048 = gameManager.GetComponent<GameMgr2048>();
        buttonFreeRevive = GetComponent<Button>();
        // The button's material is kept in a field and removed from the image, so the button first
        // shows without it.
        buttonVideoMaterial = buttonFreeRevive.image.material;
        buttonFreeRevive.image.material = null;
        buttonFreeRevive.onClick.AddListener(() => { ButtonFreeRevive_OnClick(); });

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
    void OnEnable()
    {
        if (ReliveData.isRelive)
        {
            buttonFreeRevive.image.material = null;
        }
    }

    void ButtonFreeRevive_OnClick()
    {
        AdsManager.Instance.ShowVideo(() =>
        {
            // Stops a second revive if the callback runs after a revive was already granted, so
            // the scene reloads at most once per flag reset.
            if (!ReliveData.isRelive)
            {
                ReliveData.isRelive = true;
                Relive();
            }
        });
    }
    void OnLoadAdFinished()
    {
        LoadAdsFinished.instance.InitAd(() =>
        {
            buttonFreeRevive.interactable = false;
            ReliveData.isRelive = true;
            Relive();
        });
    }

    void Relive()
    {
        if (SceneMgr.Instance != null)
        {
            // Set before the reload so the next Game2048 scene can tell a revive from a fresh
            // start; the total score is saved first so it survives the reload.
            ReliveData.isGame2048Relive = true;
            mgr2048.SaveTotalScore();
            SceneMgr.Instance.LoadSceneAsync("Game2048", true);
        }
        else
        {
            DebugUtil.Error("从_Init场景启动");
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
            if (time < ReliveData.loadAdLimitTime)
            {
                // Turns clockwise at 180 degrees per second for as long as the elapsed time stays
                // below ReliveData.loadAdLimitTime.
                imageLoading.transform.Rotate(0, 0, -Time.deltaTime * 180);
            }
            else
            {
                // On timeout, shows the no-video text, resets the timer for the next wait, hides
                // the spinner and disables the button.
                textCoin.text = LanguageDefine.Get(LanguageKey.NoVideo);
                time = 0;
                imageLoading.gameObject.SetActive(false);
                buttonFreeRevive.interactable = false;
            }
        }
    }
}
