/*
 * Drives the rewarded-video revive in the Jump game, which revives in place instead of reloading a
 * scene: the player parent goes back above its last position and the game manager resumes. The
 * shared ReliveData.isRelive flag allows one free revive. OnEnable applies the flag again each
 * time the panel shows, so the button stays locked once the flag is set. A public click counter
 * revives on its fifth call, and Update gives up on a slow ad after ReliveData.loadAdLimitTime
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using GameCore;
using BelteLio.Ads;

public class JumpNew_ButtonFreeRevive : MonoBehaviour
{
    Material buttonVideoMaterial;
    public Image imageLoading;

    public Image imageLoadAd;
    public Transform uiPlayerAgainPanel;
    public Transform playerParent;

    Button buttonFreeRevive;

    public Text textContent;
    float time;
    /// <summary>
    /// Never reset here, so only the fifth call to ClickAdsToRevive in this object's lifetime
    /// revives; the sixth and later calls do nothing.
    /// </summary>
    int clickAdsTimes = 0;
    void Awake()
    {
        buttonFreeRevive = GetComponent<Button>();
        buttonVideoMaterial = buttonFreeRevive.image.material;
        // The material is held in a field and cleared from the image; OnEnable clears it again
        // once the revive flag is set.
        buttonFreeRevive.image.material = null;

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
        buttonFreeRevive.onClick.AddListener(() => { ButtonFreeRevive_OnClick(); });
    }
    void OnLoadADFinished()
    {
        LoadAdsFinished.instance.InitAd(() =>
        {
            ReliveData.isRelive = true;
            buttonFreeRevive.interactable = false;
            Relive();
        });
    }
    void OnEnable()
    {
        if (ReliveData.isRelive)
        {
            buttonFreeRevive.image.material = null;
            buttonFreeRevive.interactable = false;
            imageLoadAd.gameObject.SetActive(false);
        }
        else
        {
            buttonFreeRevive.interactable = true;
            imageLoadAd.gameObject.SetActive(true);
        }
    }

    void ButtonFreeRevive_OnClick()
    {
        AdsManager.Instance.ShowVideo(() =>
        {
            // Blocks a second revive when the video callback runs after the flag was already set
            // by another path.
            if (!ReliveData.isRelive)
            {
                ReliveData.isRelive = true;
                Relive();
            }
        });
    }
    public void ClickAdsToRevive()
    {
        clickAdsTimes++;
        if (clickAdsTimes == 5)
        {
            // Sets the shared flag just as the video path does, so the free button is locked the
            // next time it is enabled.
            ReliveData.isRelive = true;
            Relive();
        }
    }
    void Relive()
    {
        float x = MiniGamesJump.JumpPlayer.beforePos.x;
        // Only x and z come from beforePos; the height is fixed at 5.
        float y = 5;
        float z = MiniGamesJump.JumpPlayer.beforePos.z;
        playerParent.localPosition = new Vector3(x, y, z);
        // Sets the first child's local rotation back to zero before the game manager resumes.
        playerParent.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
        MiniGamesJump.GameMgr.Instance.ReLive();
        uiPlayerAgainPanel.gameObject.SetActive(false);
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
                imageLoading.transform.Rotate(0, 0, -Time.deltaTime * 180);
            }
            else
            {
                // On timeout, replaces the content text with the no-video message, resets the
                // timer, hides the spinner and disables the button.
                textContent.text = LanguageDefine.Get(LanguageKey.NoVideo);
                time = 0;
                imageLoading.gameObject.SetActive(false);
                buttonFreeRevive.interactable = false;
            }
        }
    }
}
