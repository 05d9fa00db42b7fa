/*
 * Tests the ads manager that sits on the GameManager object, driving it through the SDK calls
 * recorded in ChannelActivity.Calls. Each test first runs the AdsSceneTest constructor, which
 * clears the static flags and recorded Poly ads calls. It then calls Boot, which builds the object
 * inactive, activates it and runs one frame. After that it presses buttons, sends SDK listener
 * events or advances time, and counts the recorded calls. AdsSceneParts builds the UI pieces the
 * scene tests share.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AndroidSdk;
using BelteLio.Ads;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.AdsSceneParts;

namespace Game.Tests
{
    /// <summary>
    /// Base of the revive, PuzzleBall, ads and SDK tests: the GameManager that StartGame makes in
    /// "_Init" (GameMgr, AdsManager, ScreenFader, LoadAdsFinished, AdmobIntAds, SDKManager), no
    /// Poly ads calls, and the English texts. Also resets the revive flags and login state the
    /// games keep in statics.
    /// </summary>
    public abstract class AdsSceneTest : GameTest
    {
        protected AdsSceneTest()
        {
            PolyAdsHelper.Calls.Clear();
            // Dispose sets this back to 0, so the value 1 holds only while a test of this base is
            // running.
            ReliveData.lanuageValue = 1;
            ReliveData.isGame2048Relive = false;
            ReliveData.game2048Score = 0;
            ReliveData.isGameSnakeRelive = false;
            ReliveData.gameSnakeScore = 0;
            ReliveData.isBallTQWZRelive = false;
            GameMgr.IsLoginSuccess = false;
            SDKConroller.UseWifiLogin = false;
        }

        /// <summary>
        /// Only the language value and wifi login are restored here; the revive flags are left for
        /// the next test's constructor to reset.
        /// </summary>
        public override void Dispose()
        {
            ReliveData.lanuageValue = 0;
            SDKConroller.UseWifiLogin = false;
            base.Dispose();
        }

        /// <summary> The started GameManager with coins as the stored balance, and the hall's CoinSystem. </summary>
        protected static GameObject Boot(int coins = 0)
        {
            // The balance is stored before the object is activated, so it is already in
            // PlayerPrefs when the components start.
            PlayerPrefs.SetInt("Coin", coins);
            var gm = new GameObject("GameManager");
            // The object stays inactive while its components are added, so none of them wakes
            // until all are present and GoEventMgr is assigned.
            gm.SetActive(false);
            gm.AddComponent<AdsManager>();
            gm.AddComponent<GameMgr>().GoEventMgr = EngineHost.NewPrefab("GoEventMgr");
            gm.AddComponent<ScreenFader>();
            gm.AddComponent<LoadAdsFinished>();
            gm.AddComponent<AdmobIntAds>();
            gm.AddComponent<SDKManager>();
            gm.SetActive(true);
            new GameObject("CoinSystem").AddComponent<CoinSystem>();
            // After this frame AdsTests expects the Create and Load calls for every ad kind to be
            // recorded.
            EngineHost.RunFrame();
            return gm;
        }

        protected static int CallCount(string call)
        {
            // Matches whole strings only, so CallCount("LoadVideo") does not count a
            // "LoadFullVideo" call.
            return ChannelActivity.Calls.Count(c => c == call);
        }
    }

    /// <summary> Scene parts the tests on AdsSceneTest build. </summary>
    public static class AdsSceneParts
    {
        /// <summary> A new child of parent carrying T (added after parenting, so an inactive root defers its Awake). </summary>
        public static T Add<T>(Transform parent, string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go.AddComponent<T>();
        }

        public static Button NewButton(Transform parent, string name)
        {
            // The Image and the Button share one object, and a "Text" child sits under it, giving
            // the shape the scene's buttons have.
            var button = Add<Image>(parent, name).gameObject.AddComponent<Button>();
            Add<Text>(button.transform, "Text");
            return button;
        }

        /// <summary> The TipUI window as the scenes hold it: inactive until first shown. </summary>
        public static GameObject NewTip(Transform parent)
        {
            var tip = new GameObject("TipUI");
            tip.transform.SetParent(parent);
            // The window is deactivated before its children and TipUI are added, so the component
            // does not wake until the window is first shown.
            tip.SetActive(false);
            var panel = new GameObject("Panel").transform;
            panel.SetParent(tip.transform);
            Add<Text>(panel, "TextTitle");
            Add<Text>(panel, "TextContent");
            NewButton(panel, "ButtonPositive");
            NewButton(panel, "ButtonNegative");
            NewButton(panel, "ButtonConfirm");
            tip.AddComponent<TipUI>();
            return tip;
        }

        public static string TipText(GameObject tip)
        {
            // Find returns null for a missing path, so this throws rather than returning empty
            // text.
            return tip.transform.Find("Panel/TextContent").GetComponent<Text>().text;
        }

        public static void Press(GameObject root, string path)
        {
            // A missing path throws before the assert runs; a false result means the press was not
            // delivered, and the message names the path.
            Assert.True(EngineHost.Click(root.transform.Find(path).gameObject), path + " could not be pressed");
        }
    }

    public class AdsTests : AdsSceneTest
    {
        [Theory]
        [InlineData("TestShowInter", "获取插屏", "ShowInterstitial", "LoadInterstitial")]
        [InlineData("TestVideo", "获取激励", "ShowVideo", "LoadVideo")]
        [InlineData("TestFullVideo", "获取全屏视频", "ShowFullVideo", "LoadFullVideo")]
        public void TestButtonShowsTheAdAnswersNextUpdateAndReloads(string method, string answer, string show, string load)
        {
            var gm = Boot();
            var ads = gm.GetComponent<AdsManager>();
            // Boot creates the pay object, the banner, interstitial, video and full video, each
            // with its id where one is passed, and then loads each ad once, in this order.
            Assert.Equal(new[] { "CreatePay", "CreateBanner YOUR_BANNER_ID", "CreateInterstitial YOUR_INTERSTITIAL_ID",
                "CreateVideo YOUR_VIDEO_ID", "CreateFullVideo", "LoadBanner", "LoadInterstitial", "LoadVideo", "LoadFullVideo" },
                ChannelActivity.Calls.Where(c => c.StartsWith("Create") || c.StartsWith("Load")));
            // The test panel: a label and a button wired to the Test* method, as the scene wires them.
            var canvas = new GameObject("Canvas").transform;
            ads.text = Add<Text>(canvas, "Text");
            ads.text.text = "";
            var button = NewButton(canvas, method);
            // The Test* method is found by name, so each InlineData name must match a public
            // AdsManager method.
            button.onClick.AddListener(() => typeof(AdsManager).GetMethod(method).Invoke(ads, null));

            Assert.True(EngineHost.Click(button.gameObject));
            Assert.Contains(show, ChannelActivity.Calls);
            // The answer is not written during the click; it appears only after the next frame.
            Assert.Equal("", ads.text.text);
            EngineHost.RunFrame();
            Assert.Equal(answer, ads.text.text);

            EngineHost.RunSeconds(0.2f);
            // Two calls in all: one from Boot and one reload after the ad was shown.
            Assert.Equal(2, CallCount(load));
            Assert.Equal(answer, ads.text.text);
        }

        [Theory]
        [InlineData("BannerListener", "Error", "LoadBanner", 1f)]
        [InlineData("BannerListener", "Close", "LoadBanner", 40f)]
        [InlineData("InterstitialListener", "Error", "LoadInterstitial", 0.1f)]
        [InlineData("VideoListener", "Error", "LoadVideo", 0.1f)]
        [InlineData("FullVideoListener", "Error", "LoadFullVideo", 0.1f)]
        public void SdkErrorOrCloseReloadsAfterItsDelay(string listener, string eventName, string load, float delay)
        {
            var gm = Boot();
            var ads = (BaseAds)typeof(AdsManager).GetField("ads", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(gm.GetComponent<AdsManager>());
            // The listener is read from BaseAds by property name, so the InlineData names must
            // match its properties.
            var proxy = (BaseListener)typeof(BaseAds).GetProperty(listener).GetValue(ads);

            proxy.onEvent("AD", eventName, "");
            // For a banner error, at 0.95 seconds only Boot's load has been made; after a further
            // 0.1 seconds, at 1.05 seconds, the reload has run.
            EngineHost.RunSeconds(delay - 0.05f);
            Assert.Equal(1, CallCount(load));
            EngineHost.RunSeconds(0.1f);
            Assert.Equal(2, CallCount(load));
        }

        [Theory]
        [InlineData("Close", 0)]
        [InlineData("Reward,Close", 1)]
        public void AVideoRewardsOnlyAfterItsRewardEventThoughClosedBeforeTheNextUpdate(string events, int rewards)
        {
            var gm = Boot();
            var ads = (BaseAds)typeof(AdsManager).GetField("ads", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(gm.GetComponent<AdsManager>());
            ChannelActivity.Instance.CreateVideo(null, ""); // the stand-in stays silent: the test sends the events
            int rewarded = 0;

            gm.GetComponent<AdsManager>().ShowVideo(() => rewarded++);
            foreach (string e in events.Split(','))
            {
                // The events are sent within one frame, before any update. With "Close" alone no
                // reward is given; with "Reward,Close" the reward is given once.
                ads.VideoListener.onEvent("VIDEO", e, "true");
            }
            EngineHost.RunFrame();
            Assert.Equal(rewards, rewarded);
        }

        [Theory]
        [InlineData(1, "doPay 0.01")]
        [InlineData(2, "doPay 1")]
        [InlineData(3, "doPay 1")]
        [InlineData(4, "doPay 1")]
        [InlineData(5, "doPay 1")]
        [InlineData(6, "doPay 1")]
        [InlineData(7, "doPay 1")]
        [InlineData(8, "doPay 1")]
        [InlineData(9, "doPay 1")]
        [InlineData(10, "doPay 1")]
        [InlineData(11, "doPay 1")]
        [InlineData(12, "doPay 1")]
        public void PayLevelAnswersUnpaidOnTheMainThread(int level, string call)
        {
            var ads = Boot().GetComponent<AdsManager>();
            var answers = new List<string>();
            System.Action paid = () => answers.Add("paid");
            System.Action failed = () => answers.Add("failed");

            // PayLevel_1 asks for 0.01 and levels 2 to 12 ask for 1, as the rows show.
            typeof(AdsManager).GetMethod("PayLevel_" + level).Invoke(ads, new object[] { paid, failed });
            Assert.Equal(call, ChannelActivity.Calls.Last());
            // The answer is not given during the call; it comes back on the frames that follow.
            Assert.Empty(answers);
            EngineHost.RunFrames(3);
            // Unless PayAnswersPaid is set, the SDK answers unpaid, so only the failed callback
            // runs.
            Assert.Equal(new[] { "failed" }, answers);
        }

        [Fact]
        public void PayAnswersPaidOnlyWhenTheSdkSaysPaid()
        {
            var ads = Boot().GetComponent<AdsManager>();
            ChannelActivity.PayAnswersPaid = true;
            var answers = new List<string>();

            ads.PayLevel_3(() => answers.Add("paid"), () => answers.Add("failed"));
            EngineHost.RunFrames(3);
            Assert.Equal(new[] { "paid" }, answers);
        }

        [Theory]
        [InlineData("1", "1", "")]
        [InlineData("0", "0", "")]
        [InlineData("2", "2", "")]
        [InlineData("1,6,7", "1", "PuzzleBall,Snake")]
        public void HttpRetReadsTheStartUpModeAndHiddenGames(string reply, string mode, string hidden)
        {
            var ads = Boot().GetComponent<AdsManager>();

            // The first part of the reply is the start-up mode; any parts after it name games to
            // hide. "1,6,7" gives mode "1" and hides PuzzleBall and Snake, while a single number
            // hides nothing.
            Assert.Equal(mode, ads.HttpRet(reply));
            Assert.Equal(hidden, string.Join(",", ads.HideGameNames));
        }
    }
}
