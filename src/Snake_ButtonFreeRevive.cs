/*
 * Offers a one-time revive in the snake game in return for watching a video. Clicking plays a
 * video through AdsManager, and its completion callback sets the shared ReliveData.isRelive flag
 * and resumes play. Awake and OnEnable disable the button once that flag is set. Update spins the
 * loading marker until ReliveData.loadAdLimitTime passes, then reports that no video is available
 * and disables the button.
 */
using LitJson;
using MiniGames.Snake2;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BelteLio.Ads;
public class Snake_ButtonFreeRevive : MonoBehaviour
{
    public Text textContent;
    Material buttonVideoMaterial;
    /// <summary>
    /// 加载横幅广告等待标识
    /// </summary>
    public Image imageLoading;
    /// <summary>
    /// 加载横幅广告完成标识
    /// </summary>
    public Image imageLoadAd;
    public GameObject uiPlayAgainPanel;
    Button buttonFreeRevive;
    float time;
    void Awake()
    {
        buttonFreeRevive = GetComponent<Button>();
        buttonVideoMaterial = buttonFreeRevive.image.material;
        buttonFreeRevive.image.material = null;
        buttonFreeRevive.onClick.AddListener(ButtonRevive_OnClick);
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

    void ButtonRevive_OnClick()
    {
        AdsManager.Instance.ShowVideo(()=>
        {
            // The flag is checked again inside the callback, so a second completion, or one
            // arriving after another revive, cannot revive twice.
            if (!ReliveData.isRelive)
            {
                ReliveData.isRelive = true;
                Relive();
            }
        }
        );
    }
    private void OnLoadAdFinished()
    {
        LoadAdsFinished.instance.InitAd(delegate ()
        {
            buttonFreeRevive.GetComponent<Button>().interactable = false;
            ReliveData.isRelive = true;
            Relive();
        });
    }
    /// <summary>
    /// Marks a snake revive and saves the current score in ReliveData before
    /// GameController.ContinueGame resumes play, then hides the game-over panel.
    /// </summary>
    void Relive()
    {
        ReliveData.isGameSnakeRelive = true;
        ReliveData.gameSnakeScore = ScoreManager.Instance.Score;
        GameController.Instance.ContinueGame();
        uiPlayAgainPanel.SetActive(false);
    }

    private void OnEnable()
    {
        // Runs on every reactivation, so a panel reused after the revive keeps the button off.
        if (ReliveData.isRelive)
        {
            buttonFreeRevive.image.material = null;
            buttonFreeRevive.interactable = false;
            imageLoadAd.gameObject.SetActive(false);
        }
    }
    private void OnDestroy()
    {
    }
    void Update()
    {
        if (imageLoading.gameObject.activeInHierarchy)
        {
            // Time accumulates only while the spinner is active. When it reaches the limit the
            // spinner is hidden and time is reset to zero, so a later activation starts counting
            // again.
            time += Time.deltaTime;
            if (time < ReliveData.loadAdLimitTime)
            {
                imageLoading.transform.Rotate(0, 0, -Time.deltaTime * 180);
            }
            else
            {
                textContent.text = LanguageDefine.Get(LanguageKey.NoVideo);
                time = 0;
                imageLoading.gameObject.SetActive(false);
                buttonFreeRevive.interactable = false;
            }
        }
    }
}
