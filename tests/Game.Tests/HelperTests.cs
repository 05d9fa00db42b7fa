/*
 * Tests small helpers in isolation, each on objects built in code. StartManagers stands up the
 * kept GameManager root with GameMgr, ScreenFader, AdsManager and LoadAdsFinished, which the home
 * button, ad callback and window list tests need; the other tests build only the panel under test.
 * Extension methods are checked through worked inputs: ordinal suffixes, word wrapping, world
 * rects and texture blending.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>A singleton component as a manager would write one.</summary>
    public class SingletonProbe : SeldeNex.SingletonMono<SingletonProbe>
    {
        /// <summary>
        /// Empty body: the probe adds nothing to SingletonMono, so the tests see only the base
        /// class's behaviour.
        /// </summary>
        protected override void OnClear()
        {
        }
    }

    /// <summary>Helpers (MSExtentionMethos, LoadAdsFinished, LoadShowAdmob, HomeBtn, VideoHintUI, LoadingAdUI).</summary>
    public class HelperTests : GameTest
    {
        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>The kept GameManager of the first scene, as StartGame makes it.</summary>
        private static void StartManagers()
        {
            var root = new GameObject("GameManager");
            // Inactive while components are added, so GameMgr's GoEventMgr field is injected
            // before any startup code runs on activation.
            root.SetActive(false);
            EngineHost.SetField(root.AddComponent<GameMgr>(), "GoEventMgr", EngineHost.NewPrefab("EventMgr"));
            root.AddComponent<ScreenFader>();
            root.AddComponent<BelteLio.Ads.AdsManager>();
            root.AddComponent<LoadAdsFinished>();
            root.SetActive(true);
            // One frame runs the startup methods so the managers' instances are set.
            EngineHost.RunFrame();
        }

        private static GameObject HomeButton()
        {
            var button = new GameObject("BtnHome").AddComponent<Button>();
            var home = button.gameObject.AddComponent<HomeBtn>();
            // Wired by hand, since a Button made in code has no listeners.
            button.onClick.AddListener(home.OnBtnHomeClick);
            return button.gameObject;
        }

        [Fact]
        public void HomeButtonInAGameGoesBackToTheHall()
        {
            StartManagers();
            SceneManager.LoadScene("Snake");
            EngineHost.RunFrame();
            GameObject home = HomeButton();

            Assert.True(EngineHost.Click(home));
            EngineHost.RunSeconds(1f);

            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Without StartManagers there is no kept manager root: the tap is still taken, but the
        /// scene stays on Snake.
        /// </summary>
        [Fact]
        public void HomeButtonWithoutSceneMgrDoesNothing()
        {
            SceneManager.LoadScene("Snake");
            EngineHost.RunFrame();

            Assert.True(EngineHost.Click(HomeButton()));
            EngineHost.RunSeconds(1f);

            Assert.Equal("Snake", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LoadAdsFinishedCallsBackOnceInTheNextFrame()
        {
            StartManagers();
            int called = 0;
            // The second InitAd, with null, must not add a call. Nothing runs synchronously, and
            // after three frames the first callback has run exactly once.
            LoadAdsFinished.instance.InitAd(() => called++);
            LoadAdsFinished.instance.InitAd(null);
            Assert.Equal(0, called);

            EngineHost.RunFrames(3);

            Assert.Equal(1, called);
        }

        [Fact]
        public void LoadShowAdmobKeepsItsWindowListedWhileActive()
        {
            StartManagers();
            var window = new GameObject("ShopPanel");
            window.AddComponent<LoadShowAdmob>();
            // Adding the component registers the window at once; disabling removes it, and
            // enabling puts it back only once, with no duplicate.
            Assert.Contains(window, GameMgr.Instance.WindowLists);

            window.SetActive(false);
            Assert.DoesNotContain(window, GameMgr.Instance.WindowLists);
            window.SetActive(true);
            Assert.Single(GameMgr.Instance.WindowLists, window);
        }

        [Fact]
        public void VideoHintReturnButtonHidesThePanel()
        {
            var panel = new GameObject("VideoHintUI");
            panel.SetActive(false);
            var hint = panel.AddComponent<VideoHintUI>();
            // btnReturn is assigned while the panel is inactive, so the component's startup sees
            // it on activation.
            hint.btnReturn = Child(panel, "BtnReturn").AddComponent<Button>();
            panel.SetActive(true);

            Assert.True(EngineHost.Click(hint.btnReturn.gameObject));

            Assert.False(panel.activeSelf);
        }

        [Fact]
        public void LoadingAdPanelResetsItsProgressWhenClosed()
        {
            var panel = new GameObject("LoadingAdUI");
            panel.SetActive(false);
            var progress = Child(panel, "ImageProgress").AddComponent<Image>();
            Child(panel, "TextTime").AddComponent<Text>();
            panel.AddComponent<LoadingAdUI>();
            panel.SetActive(true);
            // The bar is set part way after activation; disabling the panel must set it back to 0.
            progress.fillAmount = 0.6f;

            panel.SetActive(false);

            Assert.Equal(0f, progress.fillAmount);
        }

        /// <summary>
        /// The suffix follows the last digit, except that 11 to 13 take "th". 112 checks that the
        /// rule looks at the last two digits, and 101 that a final 1 in a larger number still gives
        /// "st".
        /// </summary>
        [Theory]
        [InlineData(1, "st")]
        [InlineData(2, "nd")]
        [InlineData(3, "rd")]
        [InlineData(4, "th")]
        [InlineData(11, "th")]
        [InlineData(12, "th")]
        [InlineData(13, "th")]
        [InlineData(22, "nd")]
        [InlineData(101, "st")]
        [InlineData(112, "th")]
        public void OrdinalSuffix(long value, string suffix)
        {
            Assert.Equal(suffix, value.ToOrdinal());
        }

        /// <summary>
        /// Each word is followed by a space, and a line break goes before any word that would
        /// overrun the width: "aa bbb " already holds 7 characters, so "cccc" starts a new line. A
        /// word longer than the width sits alone on its own line.
        /// </summary>
        [Theory]
        [InlineData("aa bbb cccc", 10, "aa bbb |cccc ")]
        [InlineData("a verylongword b", 5, "a |verylongword |b ")]
        [InlineData("one", 10, "one ")]
        public void WrapTextBreaksBetweenWordsOnly(string sentence, int width, string expected)
        {
            Assert.Equal(expected.Replace("|", Environment.NewLine), sentence.WrapText(width));
        }

        [Fact]
        public void WrapTextOfALongFirstWordStartsWithNoEmptyLine()
        {
            // A first word wider than the limit must not leave an empty line before it.
            Assert.Equal("verylongword |b ".Replace("|", Environment.NewLine), "verylongword b".WrapText(5));
        }

        [Fact]
        public void DestroyedDuplicateSingletonKeepsTheInstance()
        {
            var first = new GameObject("Mgr").AddComponent<SingletonProbe>();
            var copy = new GameObject("Mgr").AddComponent<SingletonProbe>();
            // The duplicate is reported as an error naming the type, and destroying it afterwards
            // leaves the first as Instance.
            Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("SingletonProbe"));

            UnityEngine.Object.Destroy(copy.gameObject);
            EngineHost.RunFrame();

            Assert.Same(first, SingletonProbe.Instance);
        }

        [Fact]
        public void WorldRectHasItsOriginAtTheScreensTopLeft()
        {
            // Traced: with the default centred pivot, x is 200 - 100/2 = 150, and y is counted
            // down from the top, 800 - 300 - 50/2 = 475.
            EngineHost.ScreenHeight = 800;
            var rt = new GameObject("Panel").AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(100, 50);
            rt.position = new Vector3(200, 300, 0);

            Rect r = rt.getWorldRect();

            Assert.Equal(new Rect(150, 475, 100, 50), r);
        }

        [Fact]
        public void AlphaBlendDrawsLaterTexturesOverTheFirst()
        {
            var bottom = new Texture2D(3, 1);
            bottom.SetPixels(new[] { new Color(1, 0, 0, 1), new Color(1, 0, 0, 1), new Color(1, 0, 0, 0) });
            var top = new Texture2D(3, 1);
            top.SetPixels(new[] { new Color(0, 0, 1, 0.5f), new Color(0, 1, 0, 0), new Color(0, 1, 0, 0) });

            // Blends in place into the first texture. For pixel 0, half-transparent blue over
            // opaque red gives (0.5, 0, 0.5, 1). For pixels 1 and 2, a fully transparent top
            // leaves the bottom unchanged, alpha included.
            Texture2D result = new[] { bottom, top }.AlphaBlend();

            Assert.Same(bottom, result);
            Color[] p = result.GetPixels();
            Assert.Equal(new Color(0.5f, 0, 0.5f, 1), p[0]);
            Assert.Equal(new Color(1, 0, 0, 1), p[1]);
            Assert.Equal(new Color(1, 0, 0, 0), p[2]);
        }
    }
}
