/*
 * Tests the Star mini-game's FairyGUI popups through UIMgr: the settings popup, its main-menu
 * button, the tip and the disposing and preloading of Star UIs. The constructor builds the
 * GameManager object so its start-up creates the managers. Win reaches window instances through
 * UIMgr's private dictionary, and Btn looks up named buttons inside them. OpenStar preloads, loads
 * the Star scene, waits a second and shows the game UI, which most tests need first.
 */
using System.Collections.Generic;
using FairyGUI;
using MiniGamesStar;
using SeldeNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The Star game's FairyGUI popups through UIMgr (UISetting, UITip, UIBase animations).</summary>
    public class StarPopupTests : GameTest
    {
        public StarPopupTests()
        {
            // The GameManager prefab of the first scene: GameMgr adds UIMgr, SceneMgr, ... on wake.
            var root = new GameObject("GameManager");
            // The object stays inactive while components are added and GoEventMgr is set, so the
            // wake logic runs only after SetActive(true) with the field already filled.
            root.SetActive(false);
            EngineHost.SetField(root.AddComponent<GameMgr>(), "GoEventMgr", EngineHost.NewPrefab("EventMgr"));
            root.AddComponent<ScreenFader>();
            root.AddComponent<BelteLio.Ads.AdsManager>();
            root.SetActive(true);
            // One frame lets start-up finish; registering "Star" with an empty builder gives
            // SceneMgr a scene it can load.
            EngineHost.RunFrame();
            EngineHost.RegisterScene("Star", () => { });
        }

        public override void Dispose()
        {
            // Disposing every UI before base cleanup keeps windows and packages from leaking into
            // the next test.
            UIMgr.Instance.DisposeAllUI();
            base.Dispose();
        }

        private static UIBase Win(E_UIType type)
        {
            var dic = (Dictionary<E_UIType, UIBase>)typeof(UIMgr)
                .GetField("_dicUI", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(UIMgr.Instance);
            // Returns null for a type that was never created or has been removed.
            return dic.TryGetValue(type, out UIBase w) ? w : null;
        }

        /// <summary>
        /// A missing window or child makes this throw rather than return null.
        /// </summary>
        private static GButton Btn(E_UIType type, string name) => Win(type).contentPane.GetChild(name).asButton;

        /// <summary>As the hall does for the Star game: preload its UIs, go to its scene, show the game UI.</summary>
        private static void OpenStar()
        {
            UIMgr.Instance.PreLoadUI_Star();
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Star);
            // One second of frames lets the async scene load finish before the game UI is shown.
            EngineHost.RunSeconds(1f);
            UIMgr.Instance.ShowUI(E_UIType.Star_Game);
        }

        [Fact]
        public void SettingsPopupPausesTheMatchTogglesAndCloses()
        {
            OpenStar();
            Assert.Equal("Star", SceneManager.GetActiveScene().name);
            UIMgr.Instance.ShowUI(E_UIType.Star_Setting);
            UIBase setting = Win(E_UIType.Star_Setting);
            GObject mask = Win(E_UIType.Star_Game).contentPane.GetChild("BgMask");

            Assert.True(setting.isShowing);
            Assert.True(MatchMgr.IsPauseMatch);
            Assert.True(mask.visible);
            // The popup opens at zero scale and reaches full scale within half a second of
            // animation.
            Assert.Equal(0f, setting.contentPane.scaleX);
            EngineHost.RunSeconds(0.5f);
            Assert.Equal(Vector2.one, setting.contentPane.scale);
            Assert.Equal("open", Btn(E_UIType.Star_Setting, "BtnSound").GetController("c1").selectedPage);
            Assert.True(Btn(E_UIType.Star_Setting, "BtnClickModeOne").selected);

            // onClick.Call runs the button's handlers directly, without a simulated pointer.
            Btn(E_UIType.Star_Setting, "BtnSound").onClick.Call();
            Btn(E_UIType.Star_Setting, "BtnClickModeTwo").onClick.Call();
            Assert.False(SoundMgr.Sound);
            Assert.Equal("close", Btn(E_UIType.Star_Setting, "BtnSound").GetController("c1").selectedPage);
            Assert.True(ModuleStar.Instance.IsTouchTwiceMode);
            Assert.True(Btn(E_UIType.Star_Setting, "BtnClickModeTwo").selected);
            Assert.False(Btn(E_UIType.Star_Setting, "BtnClickModeOne").selected);

            Btn(E_UIType.Star_Setting, "BtnClose").onClick.Call();
            // Closing starts an animation, so the window still shows; after 0.4 seconds it is
            // hidden and the pause and mask are released.
            Assert.True(setting.isShowing);
            EngineHost.RunSeconds(0.4f);

            Assert.False(setting.isShowing);
            Assert.False(MatchMgr.IsPauseMatch);
            Assert.False(mask.visible);
        }

        [Fact]
        public void MainMenuButtonLeavesTheGameForStarMain()
        {
            OpenStar();
            UIMgr.Instance.ShowUI(E_UIType.Star_Setting);
            // HasGame is cleared first so the assertion below shows the main-menu button sets it.
            ModuleStar.Instance.HasGame = false;

            Btn(E_UIType.Star_Setting, "BtnMainMenu").onClick.Call();
            EngineHost.RunSeconds(0.4f);

            Assert.False(Win(E_UIType.Star_Setting).isShowing);
            Assert.False(Win(E_UIType.Star_Game).isShowing);
            Assert.True(Win(E_UIType.Star_Main).isShowing);
            Assert.True(ModuleStar.Instance.HasGame);
            Assert.False(MatchMgr.Instance.IsShowStar);
        }

        [Fact]
        public void TipShowsItsTextAndHidesAfterItsAnimation()
        {
            UITip.Instance.ShowTip("first");
            EngineHost.RunSeconds(0.3f);
            // The second call replaces the text. The tip still shows 0.3 seconds later and is gone
            // 0.7 seconds after that call.
            UITip.Instance.ShowTip("second");
            UIBase tip = Win(E_UIType.Tip);

            Assert.True(tip.isShowing);
            Assert.Equal("second", tip.contentPane.GetChild("LabelTip").text);
            EngineHost.RunSeconds(0.3f);
            Assert.True(tip.isShowing);
            EngineHost.RunSeconds(0.4f);
            Assert.False(tip.isShowing);
        }

        [Fact]
        public void DisposedStarUIsDropTheirPackagesAndCanBePreloadedAgain()
        {
            OpenStar();
            UIBase game = Win(E_UIType.Star_Game);

            UIMgr.Instance.DisposeUI_Star();

            Assert.False(game.isShowing);
            Assert.True(game.isDisposed);
            // Disposing Star UIs disposes their windows and drops the UI_Setting package, while
            // the Tip window survives.
            Assert.Null(UIPackage.GetByName("UI_Setting"));
            Assert.NotNull(Win(E_UIType.Tip));
            UIMgr.Instance.ShowUI(E_UIType.Star_Setting);
            // Showing a disposed Star type logs an error naming it.
            Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("Star_Setting"));

            UIMgr.Instance.PreLoadUI_Star();
            Assert.NotNull(UIPackage.GetByName("UI_Setting"));
            // PreLoadUI does not recreate Star windows, so Star_Main stays absent until
            // PreLoadUI_Star runs again.
            UIMgr.Instance.PreLoadUI();
            Assert.Null(Win(E_UIType.Star_Main));
            Assert.NotNull(Win(E_UIType.Tip));
        }
    }
}
