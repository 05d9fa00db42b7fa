/*
 * Runs the settings panel's login button and its reward display. Awake finds child controls by
 * path and subscribes to UpdateSettingUI. It also resets or restores the daily login flag in
 * PlayerPrefs, depending on DateInfo's login date check. OnEnable reloads login state into
 * ReliveData from the PlayerPrefs keys IsLogin and PlayerName. When the date check passes, it
 * grants the daily 20-coin reward, then sets the labels and coin icons. UpdateSettingUI repeats
 * that labelling whenever the event fires. Clicking the button while logged in asks for
 * confirmation through a ShowTip event before logging out.
 */
using GameCore;
using MiniGamesHall;
using UnityEngine;
using UnityEngine.UI;
using static GameCore.EMessageType;

public class SettingUI : MonoBehaviour
{
    Button buttonReturn;
    Button buttonLogin;
    Transform textCoin;
    Transform imageCoin;
    Text textContent;

    bool isInit
    {
        get
        {
            return true;
        }
    }
    void Awake()
    {
        InitUIOnAwake();
        InitDataOnAwake();
        InitListenerOnAwake();
    }
    private void InitUIOnAwake()
    {
        // Paths are relative to this panel. textCoin and imageCoin are looked up under the login
        // button, so buttonLogin must be found first.
        textContent = transform.Find("Content/ButtonLogin/TextContent").GetComponent<Text>();
        buttonReturn = transform.Find("Head/ButtonReturn").GetComponent<Button>();
        buttonLogin = transform.Find("Content/ButtonLogin").GetComponent<Button>();
        textCoin = buttonLogin.transform.Find("Content/TextCoin");
        imageCoin = buttonLogin.transform.Find("Content/ImageCoin");
    }
    private void InitDataOnAwake()
    {
        // When CheckLoginGameDateTime returns true, the daily flag is reset to 0 and saved
        // together with the current time. Otherwise the saved flag is read back, which gives 0 if
        // the key is missing.
        if (DateInfo.Instance.CheckLoginGameDateTime())
        {
            ReliveData.isLoginDaily = 0;
            PlayerPrefs.SetInt("Login", ReliveData.isLoginDaily);
            PlayerPrefs.SetString("LoginGameDate", System.DateTime.Now.ToString());
        }
        else
        {
            ReliveData.isLoginDaily = PlayerPrefs.GetInt("Login");
        }

        // Awake runs before OnEnable, so this check sees whatever ReliveData.isLogin held before
        // the panel's own restore from PlayerPrefs.
        if (ReliveData.isLogin)
        {
            buttonLogin.GetComponentInChildren<Text>().text = ReliveData.playerName;
            textCoin.gameObject.SetActive(false);
            imageCoin.gameObject.SetActive(false);
        }
    }

    private void InitListenerOnAwake()
    {
        buttonReturn.onClick.AddListener(ButtonReturn_OnClick);
        buttonLogin.onClick.AddListener(ButtonLogin_OnClick);
        // The listener is removed in OnDestroy rather than OnDisable, so the labels keep updating
        // while the panel is hidden.
        EventDispatcher.AddListener(EMessageType.UpdateSettingUI, UpdateSettingUI);
    }
    private void ButtonLogin_OnClick()
    {
        if (ReliveData.isLogin == true)
        {
            UIHall.tipUI.gameObject.SetActive(true);
            // The event carries a title, a message, a confirm callback and a null cancel callback.
            // Only the confirm path changes login state here.
            EventDispatcher.TriggerEvent(EMessageType.ShowTip, LanguageDefine.Get(LanguageKey.Tips), LanguageDefine.Get(LanguageKey.QuitLanding), new DelPositive(() =>
            {
                // "IsLogin" is cleared in PlayerPrefs too, so the next OnEnable keeps the player logged out.
                ReliveData.isLogin = false;
                PlayerPrefs.SetInt("IsLogin", 0);
                buttonLogin.GetComponentInChildren<Text>().text = LanguageDefine.Get(LanguageKey.LandingToGet);
                // The child named Text gets the Landing label. The GetComponentInChildren call
                // above writes to whichever Text comes first under the button, which may be a
                // different one.
                buttonLogin.transform.Find("Text").GetComponent<Text>().text = LanguageDefine.Get(LanguageKey.Landing);

                textCoin.gameObject.SetActive(true);
                imageCoin.gameObject.SetActive(true);
                UIHall.tipUI.gameObject.SetActive(false);
            }), (DelNegative)null);
        }
        else
        {
        }
    }
    /// <summary>
    /// Shows a one-button failure dialog over the tip panel, and hides the panel again when the
    /// dialog is confirmed.
    /// </summary>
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
    /// Uses the same dialog flow as OnGetFBMyInfoError, with the LoginFail message.
    /// </summary>
    private void OnLoginFBFailed(bool isCancel, string errorInfo)
    {
        UIHall.tipUI.gameObject.SetActive(true);
        EventDispatcher.TriggerEvent(EMessageType.ShowDialog, LanguageDefine.Get(LanguageKey.Tips),
            LanguageDefine.Get(LanguageKey.LoginFail), (DelPositive)(() =>
             {
                 UIHall.tipUI.gameObject.SetActive(false);

             }));
    }
    private void ButtonReturn_OnClick()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Missing keys count as logged out: IsLogin defaults to 0 and PlayerName to null. Both
        // must be present for the login to be restored. If they are not, ReliveData.isLogin keeps
        // its previous value.
        int isLogin = PlayerPrefs.HasKey("IsLogin") ? PlayerPrefs.GetInt("IsLogin") : 0;
        string playerName = PlayerPrefs.HasKey("PlayerName") ? PlayerPrefs.GetString("PlayerName") : null;
        if (isLogin == 1 && playerName != null)
        {
            ReliveData.isLogin = true;
            ReliveData.playerName = playerName;
            // Grants 20 coins when the date check says it is a new day. The check runs again on
            // every enable, so the date is moved on once the bonus is granted.
            if (DateInfo.Instance.CheckLoginGameDateTime())
            {
                DateInfo.Instance.loginGameDate = System.DateTime.Now.ToString();
                UIHall.tipUI.gameObject.SetActive(true);
                CoinSystem.instance.AddCoin(20);
                // InitCoin is sent right after AddCoin, so coin displays listening for it refresh
                // with the new total.
                EventDispatcher.TriggerEvent(EMessageType.InitCoin);
                textCoin.gameObject.SetActive(false);
                imageCoin.gameObject.SetActive(false);
                ReliveData.isLoginDaily = 1;

                // Saving Login as 1 marks today's reward as taken. InitDataOnAwake reads it back
                // on later runs when the date check returns false.
                PlayerPrefs.SetInt("Login", ReliveData.isLoginDaily);
                // LoginToGetCoin is formatted with 20 as its {0} argument; for example, a format
                // of "+{0}" would show "+20".
                EventDispatcher.TriggerEvent(EMessageType.ShowDialog,
                    LanguageDefine.Get(LanguageKey.Tips), string.Format
                    (LanguageDefine.Get(LanguageKey.LoginToGetCoin), 20), (DelPositive)(() =>
                    {
                        UIHall.tipUI.gameObject.SetActive(false);
                    }));
            }
            // Only enables that restore a saved login register the panel in
            // GameMgr.Instance.WindowLists.
            GameMgr.Instance.WindowLists.Add(gameObject);
        }
        // When logged in, this hides the coin reward icons and shows the player name. When logged
        // out, it shows the icons with the login prompt. UpdateSettingUI uses the same branches.
        if (ReliveData.isLogin)
        {
            textCoin.gameObject.SetActive(false);
            imageCoin.gameObject.SetActive(false);
            buttonLogin.GetComponentInChildren<Text>().text = ReliveData.playerName;
            buttonLogin.transform.Find("Text").GetComponent<Text>().text = LanguageDefine.Get(LanguageKey.HasLogined);
            textContent.text = string.Format(LanguageDefine.Get(LanguageKey.UserName), ReliveData.playerName);
        }
        else
        {
            textCoin.gameObject.SetActive(true);
            imageCoin.gameObject.SetActive(true);
            buttonLogin.transform.Find("Text").GetComponent<Text>().text = LanguageDefine.Get(LanguageKey.Landing);
            textContent.text = LanguageDefine.Get(LanguageKey.LandingToGet);
        }
    }
    /// <summary>
    /// Event handler that redraws the OnEnable labels from the current ReliveData state. Other code
    /// can use it to refresh the panel after changing login state, without re-enabling the panel.
    /// </summary>
    private void UpdateSettingUI()
    {
        if (ReliveData.isLogin)
        {
            textCoin.gameObject.SetActive(false);
            imageCoin.gameObject.SetActive(false);
            buttonLogin.GetComponentInChildren<Text>().text = ReliveData.playerName;
            buttonLogin.transform.Find("Text").GetComponent<Text>().text = LanguageDefine.Get(LanguageKey.HasLogined);
            textContent.text = string.Format(LanguageDefine.Get(LanguageKey.UserName), ReliveData.playerName);
        }
        else
        {
            textCoin.gameObject.SetActive(true);
            imageCoin.gameObject.SetActive(true);
            buttonLogin.transform.Find("Text").GetComponent<Text>().text = LanguageDefine.Get(LanguageKey.Landing);
            textContent.text = LanguageDefine.Get(LanguageKey.LandingToGet);
        }
    }
    private void OnDestroy()
    {
        // Pairs with the AddListener in InitListenerOnAwake, so the dispatcher stops calling into
        // this destroyed component.
        EventDispatcher.RemoveListener(EMessageType.UpdateSettingUI, UpdateSettingUI);
    }
}
