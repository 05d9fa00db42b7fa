/*
 * Builds and wires the mini-games hall screen: on wake it restores the saved language, hides or
 * shows the first panel, the sign-in and jump panels according to the startup type, and gates the
 * jump button behind privacy consent stored in PlayerPrefs. On start it syncs the language
 * dropdown with the current localization and binds each game button to UnlockGame. UnlockGame
 * either opens an unlocked game through OnItemClick, which maps a game name to a scene load, or
 * runs a coin-based unlock dialog through EventDispatcher events. The TipSetactive listener added
 * in Awake is removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using CfgData;
using GameCore;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGamesHall
{
    public class UIHall : MonoBehaviour
    {
        /// <summary>
        /// Static, so it outlives this component: once MoreBtn hides the first panel, every later
        /// hall instance in the same run starts with it hidden too.
        /// </summary>
        private static bool IsFirstPanel = true;

        /// <summary>
        /// Maps dropdown index to the language name passed to GameMgr.ChangeLanguage; filled in
        /// Awake and read in Start and on dropdown changes.
        /// </summary>
        private Dictionary<int, string> _dicIndexLang;
        private Dropdown _dpList;
        private Transform FirstPanel;
        public GameObject mPrivacyProtocolView;
        public Button mAgreeProtoBtn;
        public Toggle mProtocolToggle;

        /// <summary>
        /// Static and found by name in Awake, so it refers to the TipUI child of whichever hall
        /// instance woke most recently.
        /// </summary>
        public static Transform tipUI;
        public Transform signUI;
        public Transform shopUI;
        public Transform settingUI;
        public Transform coinEffect;

        public Transform imageCoin;

        public Button btn_More;

        /// <summary>
        /// Reassigned in each Awake, so it points at the last hall that woke.
        /// </summary>
        public static UIHall instance;

        private void Awake()
        {
            instance = this;
            // With no saved key the default is the "中文" string, which is then written back so
            // later reads always find a key.
            ReliveData.languageStr = PlayerPrefs.HasKey("Language") ? PlayerPrefs.GetString("Language") : "中文";
            PlayerPrefs.SetString("Language", ReliveData.languageStr);
            // Any stored value other than these two strings leaves lanuageValue and the
            // localization language unchanged.
            if (ReliveData.languageStr.Equals("English"))
            {
                ReliveData.lanuageValue = 1;
                LocalizationManager.CurrentLanguage = "English";
            }
            else if (ReliveData.languageStr.Equals("中文"))
            {
                ReliveData.lanuageValue = 0;
                LocalizationManager.CurrentLanguage = "中文";
            }

            tipUI = transform.Find("TipUI");
            tipUI.gameObject.SetActive(false);

            shopUI.gameObject.SetActive(false);
            settingUI.gameObject.SetActive(false);

            #region 事件统一处理类

            EventDispatcher.AddListener(EMessageType.TipSetactive, SetTipUI);

            #endregion

            var btnQuitGame = transform.Find("QuitBtn").GetComponent<Button>();
            btn_More.onClick.AddListener(JumpLeisureSubject);
            btnQuitGame.onClick.AddListener(QuitGame);

            var btnSettings = transform.Find("ButtonSetting").GetComponent<Button>();
            btnSettings.onClick.AddListener(() => { settingUI.gameObject.SetActive(true); });

            var btnShop = transform.Find("Scroll View/ButtonStore").GetComponent<Button>();
            Debug.Log("添加商店按钮监听");
            btnShop.onClick.AddListener(() =>
            {
                Debug.Log("打开商店UI");
                shopUI.gameObject.SetActive(true);
            });

            var btnClaim = transform.Find("Scroll View/ButtonClaim").GetComponent<Button>();
            btnClaim.onClick.AddListener(() => { signUI.gameObject.SetActive(true); });

            FirstPanel = transform.Find("FirstPanel");
            FirstPanel.transform.Find("JumpBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                OnItemClick("Jump");
            });

            FirstPanel.transform.Find("MoreBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                FirstPanel.gameObject.SetActive(false);
                IsFirstPanel = false;
            });

            // FirstUI startup overrides the static flag below and always hides the panel.
            FirstPanel.gameObject.SetActive(IsFirstPanel);

            if (SDKManager.Instance.StartUp == E_StartUpType.FirstUI)
            {
                FirstPanel.gameObject.SetActive(false);
            }

            GameObject image = transform.Find("Image").gameObject;
            image.SetActive(SDKManager.Instance.StartUp == E_StartUpType.SecondUI);

            Transform btnJumpHall = transform.Find("JumpHall/ButtonJump");
            btnJumpHall.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The jump button only proceeds after consent; otherwise it reopens the privacy
                // view and returns without loading a scene.
                if (!mProtocolToggle.isOn)
                {
                    mPrivacyProtocolView.SetActive(true);
                    return;
                }

                OnItemClick("Jump");
            });

            // In Addit mode the jump group is shown and the sign-in panel hidden; OnEnable also
            // skips the sign-in check in this mode so it stays hidden.
            if (SDKManager.Instance.StartUp == E_StartUpType.Addit)
            {
                btnJumpHall.parent.gameObject.SetActive(true);
                if (signUI != null)
                {
                    signUI.gameObject.SetActive(false);
                }
            }

            _dpList = transform.Find("SettingUI/Content/Dropdown").GetComponent<Dropdown>();
            // Indices 0, 1 and 2 must match the dropdown option order, because Start and
            // OnDropDownListValChanged index this dictionary with the dropdown value.
            _dicIndexLang = new Dictionary<int, string>(3);
            _dicIndexLang.Add(0, "Chinese");
            _dicIndexLang.Add(1, "English");
            _dicIndexLang.Add(2, "Vietnamese");

            CheckPrivacyProto();

            mAgreeProtoBtn.onClick.AddListener(() =>
            {
                AgreePrivacyProto();
                mProtocolToggle.isOn = true;
            });
            // Set before the onValueChanged listener below is added, so restoring the saved state
            // does not call AgreePrivacyProto.
            mProtocolToggle.isOn = PlayerPrefs.GetInt("PrivacyProto") == 1;
            mProtocolToggle.transform.Find("LabelBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                mPrivacyProtocolView.SetActive(true);
            });
            // Only a change to on records consent; switching the toggle off does not clear the
            // saved flag.
            mProtocolToggle.onValueChanged.AddListener((ison) =>
            {
                if (ison)
                {
                    AgreePrivacyProto();
                }
            });
            
            BelteLio.Ads.AdsManager.Instance.ShowInterstitial(null);
        }
        
        /// <summary>
        /// Persists consent as 1 under PrivacyProto and hides the view; CheckPrivacyProto and the
        /// toggle restore read that same key.
        /// </summary>
        public void AgreePrivacyProto()
        {
            PlayerPrefs.SetInt("PrivacyProto",1);
            mPrivacyProtocolView.SetActive(false);
        }

        public void CheckPrivacyProto()
        {
            // GetInt yields 0 when the key was never saved, so the view is shown on a first run.
            int privacy = PlayerPrefs.GetInt("PrivacyProto");

            mPrivacyProtocolView.SetActive(privacy != 1);
        }

        void JumpLeisureSubject()
        {
            BelteLio.Ads.AdsManager.Instance.JumpLeisureSubject();
        }

        void QuitGame()
        {
            BelteLio.Ads.AdsManager.Instance.ExitGame();
        }

        private void OnBtnFacebookShareClick()
        {
        }

        #region 游戏解锁系统

        /// <summary>
        /// 解锁游戏
        /// </summary>
        /// <param name="gameId">需要解锁的游戏ID</param>
        /// <param name="gameName">需要解锁的游戏Name</param>
        private void UnlockGame(EGameId gameId, string gameName)
        {
            // Unlocked games open directly; otherwise the price is read and an unlock confirmation
            // or a failure dialog is raised through EventDispatcher.
            if (CoinSystem.instance.IfUnLocked(gameId))
            {
                OnItemClick(gameName);
            }
            else
            {
                if (ReliveData.lanuageValue == 0)
                {
                    tipUI.gameObject.SetActive(true);
                }

                // The price row is one past the game id's integer value, so a game whose enum
                // value is 3 reads the Price entry in row 4.
                string cost = CfgReader.ReadCfg("Price", (int) gameId + 1, CoinSystem.dicUnLockedGameCfg);
                string tips = LanguageDefine.Get(LanguageKey.Tips);
                string text = string.Format(LanguageDefine.Get(LanguageKey.UnlockGame), cost);
                string textFailure = string.Format(LanguageDefine.Get(LanguageKey.UnlockFailure), cost);
                string textSuccess = LanguageDefine.Get(LanguageKey.UnlockSuccess);
                string textPrev = LanguageDefine.Get(LanguageKey.UnlockPrev);
                // CheckCoin decides between the confirm dialog and the failure dialog; the confirm
                // callback does not re-check coins before calling UnLocked.
                if (CoinSystem.instance.CheckCoin(gameId))
                {
                    EventDispatcher.TriggerEvent(EMessageType.ShowTip, tips, text, (DelPositive) (() =>
                    {
                        // On confirm, the unlock only goes ahead when the entry one before gameId
                        // is unlocked, so games unlock in sequence; otherwise the UnlockPrev text
                        // is shown.
                        if (CoinSystem.dicUnLockedGame[gameId - 1])
                        {
                            CoinSystem.instance.UnLocked(gameId);
                            EventDispatcher.TriggerEvent(EMessageType.UnLockedGame, gameId);
                            EventDispatcher.TriggerEvent(EMessageType.ShowDialog, tips, textSuccess, (DelPositive) (() =>
                            {
                                EventDispatcher.TriggerEvent(EMessageType.CloseTip);
                            }));
                        }
                        else
                        {
                            EventDispatcher.TriggerEvent(EMessageType.ShowDialog, tips, textPrev, (DelPositive) (() =>
                            {
                                EventDispatcher.TriggerEvent(EMessageType.CloseTip);
                            }));
                        }
                    }), (DelNegative) null);
                }
                else
                {
                    tipUI.gameObject.SetActive(true);
                    EventDispatcher.TriggerEvent(EMessageType.ShowDialog, tips, textFailure, (DelPositive) null);
                }
            }
        }

        #endregion

        private void Start()
        {
            Time.timeScale = 1;

            // Awake sets "English" or "中文"; lowercased, "English" matches the second branch and
            // picks index 1, while "中文" matches none of the prefixes and falls to the else branch,
            // index 0, which maps to "Chinese".
            string lower = LocalizationManager.CurrentLanguage.ToLower();
            if (lower.StartsWith("chinese"))
            {
                _dpList.value = 0;
            }
            else if (lower.StartsWith("english"))
            {
                _dpList.value = 1;
            }
            else if (lower.StartsWith("vietnamese"))
            {
                _dpList.value = 2;
            }
            else
            {
                _dpList.value = 0;
            }

            // Applies the language once from the synced dropdown value; the listener is added
            // afterwards, so setting value above does not fire OnDropDownListValChanged.
            GameMgr.Instance.ChangeLanguage(_dicIndexLang[_dpList.value]);
            _dpList.onValueChanged.AddListener(OnDropDownListValChanged);
            var btnGameJump =
                transform.Find("Scroll View/Viewport/Content/ButtonJump").GetComponent<Button>();
            // Each game button passes both its enum id, for the unlock and price checks, and the
            // name that OnItemClick uses to pick the scene.
            btnGameJump.onClick.AddListener(() => { UnlockGame(EGameId.Jump, "Jump"); });

            var btnGameKnife =
                transform.Find("Scroll View/Viewport/Content/ButtonKnife").GetComponent<Button>();
            btnGameKnife.onClick.AddListener(() => { UnlockGame(EGameId.Knife, "Knife"); });

            var btnGameTqwz =
                transform.Find("Scroll View/Viewport/Content/ButtonTQWZ").GetComponent<Button>();
            btnGameTqwz.onClick.AddListener(() => { UnlockGame(EGameId.TQWZ, "TQWZ"); });

            var btnGameTyt =
                transform.Find("Scroll View/Viewport/Content/ButtonTYT").GetComponent<Button>();
            btnGameTyt.onClick.AddListener(() => { UnlockGame(EGameId.TYT, "TYT"); });

            var btnGame2048 =
                transform.Find("Scroll View/Viewport/Content/Button2048").GetComponent<Button>();
            btnGame2048.onClick.AddListener(() => { UnlockGame(EGameId.Game2048, "Game2048"); });

            var btnGameStar =
                transform.Find("Scroll View/Viewport/Content/ButtonStar").GetComponent<Button>();
            btnGameStar.onClick.AddListener(() => { UnlockGame(EGameId.Star, "Star"); });
            
            var btnGameTower =
                transform.Find("Scroll View/Viewport/Content/ButtonTower").GetComponent<Button>();
            btnGameTower.onClick.AddListener(() => { UnlockGame(EGameId.Tower, "Tower"); });
            
            var btnGameSnake =
                transform.Find("Scroll View/Viewport/Content/ButtonSnake").GetComponent<Button>();
            btnGameSnake.onClick.AddListener(() => { UnlockGame(EGameId.Snake, "Snake"); });
            
            var btnGamePuzzleBall =
                transform.Find("Scroll View/Viewport/Content/ButtonPuzzleBall").GetComponent<Button>();
            btnGamePuzzleBall.onClick.AddListener(() => { UnlockGame(EGameId.PuzzleBall, "PuzzleBall"); });

            #region 右上角按钮事件统一处理声明

            var btnSettings = transform.Find("ButtonSetting").GetComponent<Button>();
            btnSettings.onClick.AddListener(() => { settingUI.gameObject.SetActive(true); });

            var btnShop = transform.Find("Scroll View/ButtonStore").GetComponent<Button>();
            btnShop.onClick.AddListener(() => { shopUI.gameObject.SetActive(true); });

            var btnClaim = transform.Find("ButtonClaim").GetComponent<Button>();
            btnClaim.onClick.AddListener(() => { signUI.gameObject.SetActive(true); });

            #endregion
        }

        /// <summary>
        /// The index comes straight from the dropdown, so the dropdown must not offer more than the
        /// three options held in _dicIndexLang.
        /// </summary>
        private void OnDropDownListValChanged(int index)
        {
            GameMgr.Instance.ChangeLanguage(_dicIndexLang[index]);
        }

        public void OnItemClick(string itemName)
        {
            // Names are matched exactly and case-sensitively; "mine" and "perish" are also
            // accepted here, and any other name logs it and shows the Unopen tip instead of
            // loading a scene.
            switch (itemName)
            {
                case "Star":
                    // The Star UI is preloaded before its scene load begins, after the last visit's is disposed.
                    UIMgr.Instance.DisposeUI_Star();
                    UIMgr.Instance.PreLoadUI_Star();
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Star);
                    break;
                case "Jump":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.JumpNew);
                    break;
                case "Game2048":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Game2048);
                    break;
                case "mine":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.MineMenu);
                    break;
                case "TQWZ":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.BallTQWZ);
                    break;
                case "TYT":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.BallTYT);
                    break;
                case "Knife":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.KnifeHome);
                    break;
                case "Tower":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Tower);
                    break;
                case "Snake":
                    // Cleared before the Snake scene loads, so the Snake controller starts from a
                    // state where no game has been started.
                    MiniGames.Snake2.GameController.HasStartOneGame = false;
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Snake);
                    break;
                case "PuzzleBall":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.PuzzleBall_SelectLevel);
                    break;
                case "perish":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Perish);
                    break;
                default:
                    DebugUtil.Info(itemName);
                    UITip.Instance.ShowTip(LanguageDefine.Get(LanguageKey.Unopen));
                    break;
            }
        }

        /// <summary>
        /// Runs after Awake and again on every re-enable, so the sign-in panel is re-evaluated from
        /// DateInfo.CheckDateTime each time the hall becomes active.
        /// </summary>
        private void OnEnable()
        {
            if (SDKManager.Instance.StartUp != E_StartUpType.Addit)
            {
                signUI.gameObject.SetActive(DateInfo.Instance.CheckDateTime());
            }
        }

        /// <summary>
        /// Each TipSetactive event shows the tip and appends its object to GameMgr.WindowLists,
        /// once per event.
        /// </summary>
        private void SetTipUI()
        {
            tipUI.gameObject.SetActive(true);
            GameMgr.Instance.WindowLists.Add(tipUI.gameObject);
        }

        /// <summary>
        /// Pairs with the AddListener in Awake so a destroyed hall no longer receives TipSetactive
        /// events.
        /// </summary>
        private void OnDestroy()
        {
            EventDispatcher.RemoveListener(EMessageType.TipSetactive, SetTipUI);
        }
    }
}
