/*
 * Covers the SDK layer after AdsSceneTest's Boot: login through the login screen or directly, and
 * SDKConroller's handling of response messages. It checks how banners and popups are routed
 * between the channel and PolyAdsHelper by screen shape, and the thirty-second banner timer. It
 * also covers analytics events, going to the hall, ShowFullBanner's random pick between video and
 * interstitial, the start-scene exit guard, and what pause and resume do. Outgoing calls are
 * observed as the strings in ChannelActivity.Calls and PolyAdsHelper.Calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidSdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.AdsSceneParts;

namespace Game.Tests
{
    public class SdkTests : AdsSceneTest
    {
        /// <summary> The "_Init" scene's camera with the login screen. </summary>
        static GameObject BuildLogin()
        {
            var camera = new GameObject("Camera");
            camera.SetActive(false);
            camera.AddComponent<Camera>();
            var canvas = new GameObject("Canvas").transform;
            canvas.SetParent(camera.transform);
            NewButton(canvas, "ButtonLogin");
            NewButton(canvas, "ButtonFaceBookLogin");
            camera.AddComponent<Login>();
            camera.SetActive(true);
            EngineHost.RunFrame();
            return camera;
        }

        [Fact]
        public void LoginButtonLogsInThroughTheSdkAndOpensTheHall()
        {
            // With UseWifiLogin on, the screen waits for the login button, and the Facebook button
            // stays hidden.
            SDKConroller.UseWifiLogin = true;
            Boot();
            var login = BuildLogin();
            Assert.False(GameMgr.IsLoginSuccess);
            Assert.False(login.transform.Find("Canvas/ButtonFaceBookLogin").gameObject.activeSelf);

            Press(login, "Canvas/ButtonLogin");
            EngineHost.RunSeconds(1);
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void WithBothSwitchesOffTheLoginScreenLogsInAtOnce()
        {
            Boot();
            var login = BuildLogin();

            Assert.True(GameMgr.IsLoginSuccess);
            Assert.False(login.transform.Find("Canvas/ButtonLogin").gameObject.activeSelf);
            // With the switches left off, Login logs in at once, hides the button and sets the
            // camera's red channel to 54/255, compared to 4 decimals.
            Assert.Equal(54 / 255f, login.GetComponent<Camera>().backgroundColor.r, 4);
        }

        [Theory]
        [InlineData("2", true, false, 2)]
        [InlineData("3", false, false, 1)]
        [InlineData("4", false, true, 1)]
        public void ResponseClientActsOnLoginSuccessAndFailure(string msg, bool loggedIn, bool stillLogining, int callbacks)
        {
            Boot();
            int called = 0;
            SDKConroller.Instance.Login(() => called++);
            GameMgr.IsLogining = true;
            // The static flags are set after Login so each message starts from a login-in-progress
            // state.
            GameMgr.IsLoginSuccess = false;

            SDKConroller.Instance.OnResponseClient(msg);
            Assert.Equal(loggedIn, GameMgr.IsLoginSuccess);
            Assert.Equal(stillLogining, GameMgr.IsLogining);
            // "2" logs in, clears IsLogining and gives two callbacks in all; "3" fails, clears
            // IsLogining and shows the tip; "4" leaves IsLogining set. Both "3" and "4" give one
            // callback.
            Assert.Equal(callbacks, called);
            bool failTip = msg == "3";
            Assert.Equal(failTip, UITip.Instance.isShowing);
            if (failTip)
            {
                Assert.Equal("登陆失败", UITip.Instance.contentPane.GetChild("LabelTip").asTextField.text);
            }
            // IsLogining is static, so it is reset to keep it from leaking into other tests.
            GameMgr.IsLogining = false;
        }

        [Theory]
        [InlineData(1080, 1920, false, "ShowBanner,CloseBanner,ShowInterstitial", "")]
        [InlineData(768, 1024, false, "ShowInterstitial", "")]
        [InlineData(1080, 1920, true, "", "ShowBanner,HideBanner,ShowInterstitial")]
        public void BannerOnTallScreensAndPopupGoToTheChosenAds(int width, int height, bool poly, string channel, string polyCalls)
        {
            // The screen size must be set before Boot. The 1080x1920 case gets the banner and the
            // 768x1024 case does not.
            EngineHost.ScreenWidth = width;
            EngineHost.ScreenHeight = height;
            Boot();
            GameMgr.Instance.IsUsePolyAds = poly;
            // Clearing drops Boot's own channel calls, so only the three calls below are compared.
            ChannelActivity.Calls.Clear();

            SDKConroller.Instance.ShowBanner();
            SDKConroller.Instance.HideBanner();
            SDKConroller.Instance.ShowPopupAd();
            Assert.Equal(channel, string.Join(",", ChannelActivity.Calls));
            // With poly ads on, all three requests go to PolyAdsHelper as ShowBanner, HideBanner
            // and ShowInterstitial, and the channel receives nothing.
            Assert.Equal(polyCalls, string.Join(",", PolyAdsHelper.Calls));
        }

        [Theory]
        [InlineData(720, 1280, 1, 2)]
        [InlineData(768, 1024, 0, 0)]
        public void TheBannerIsAskedEveryThirtySecondsOnTallScreens(int width, int height, int first, int second)
        {
            EngineHost.ScreenWidth = width;
            EngineHost.ScreenHeight = height;
            Boot();
            EngineHost.RunSeconds(29f);
            Assert.Equal(first, CallCount("ShowBanner"));
            EngineHost.RunSeconds(30f);
            // On 720x1280 there is one ShowBanner by 29 s and two by 59 s; on 768x1024 there are
            // none at all.
            Assert.Equal(second, CallCount("ShowBanner"));
        }

        [Fact]
        public void AnalyticsEventsReachTheChannelSdk()
        {
            // No Boot is needed here. The expected strings are "RecordEventCnt name" and
            // "RecordEventData name key=value,..." with pairs in insertion order.
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.PassLevel_BallSW);
            SDKConroller.Instance.RecordEventValue(DefineSdkEvent.PassLevel_BallSW,
                new Dictionary<string, string> { { "level", "3" }, { "score", "120" } });

            Assert.Equal(new[] { "RecordEventCnt PassLevel_BallSW", "RecordEventData PassLevel_BallSW level=3,score=120" },
                ChannelActivity.Calls.Where(c => c.StartsWith("RecordEvent")));
        }

        [Fact]
        public void GoToHallKeepsTheStartUpTypeAndLoadsTheHall()
        {
            Boot();
            SDKManager.Instance.GoToHall(E_StartUpType.SecondUI);
            EngineHost.RunSeconds(1);

            Assert.Equal(E_StartUpType.SecondUI, SDKManager.Instance.StartUp);
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void FullBannerForcesAVideoThreeTimesInTenButNeverTwiceRunning()
        {
            Boot();
            const int n = 40;
            // Seed 7 lets the test predict the draws: Random.Range(0, 100) gives 0 to 99, so a
            // draw under 30 is the three-in-ten chance.
            Random.InitState(7);
            var draws = Enumerable.Range(0, n).Select(_ => Random.Range(0, 100)).ToArray();
            var expected = new string[n];
            string before = "ShowVideo"; // the asked-for video below comes first
            for (int i = 0; i < n; i++)
            {
                // A video is expected only for a draw under 30 when the entry before is not a
                // video.
                expected[i] = draws[i] < 30 && before != "ShowVideo" ? "ShowVideo" : "ShowInterstitial";
                before = expected[i];
            }
            // The seed must give both a forced video and a draw blocked by the one before it.
            Assert.Contains("ShowVideo", expected);
            Assert.Contains(Enumerable.Range(0, n), i => draws[i] < 30 && expected[i] == "ShowInterstitial");

            var sdk = SDKManager.Instance;
            // The forced video is shown first, which is why before starts as "ShowVideo"; Clear
            // then leaves only the 40 unforced calls.
            sdk.ShowFullBanner(true);
            ChannelActivity.Calls.Clear();
            // Reseeding makes SDKManager draw from the same sequence, so the lists match only if
            // each call draws one number as predicted.
            Random.InitState(7);
            for (int i = 0; i < n; i++)
            {
                sdk.ShowFullBanner(false);
            }
            Assert.Equal(expected, ChannelActivity.Calls.Where(c => c.StartsWith("Show")));
        }

        [Theory]
        [InlineData("_Start", false)]
        [InlineData("Hall", true)]
        public void ExitGameIsIgnoredOnTheStartScene(string scene, bool exits)
        {
            Boot();
            SceneManager.LoadScene(scene);

            SDKManager.Instance.ExitGame();
            // On "_Start" the exit produces no "exitGame" and no quit request; on "Hall" it
            // produces both.
            Assert.Equal(exits, ChannelActivity.Calls.Contains("exitGame"));
            Assert.Equal(exits, EngineHost.QuitRequested);
        }

        [Fact]
        public void PauseSavesPrefsAndResumeAsksAPopupHalfASecondLater()
        {
            // A unique temp file keeps runs apart; the finally block unhooks it and deletes it
            // even when an assert fails.
            string file = Path.Combine(Path.GetTempPath(), "sdk-prefs-" + System.Guid.NewGuid().ToString("N"));
            try
            {
                Boot(coins: 77);
                EngineHost.PrefsFile = file;
                ChannelActivity.Calls.Clear();

                EngineHost.ApplicationPause(true);
                PlayerPrefs.DeleteAll();
                EngineHost.PrefsFile = file;
                // After DeleteAll, the test expects 77 to come back from the file the pause wrote.
                Assert.Equal(77, PlayerPrefs.GetInt("Coin"));

                EngineHost.ApplicationPause(false);
                EngineHost.RunSeconds(0.4f);
                Assert.DoesNotContain("ShowInterstitial", ChannelActivity.Calls);
                EngineHost.RunSeconds(0.2f);
                // No popup is asked for at 0.4 s but one is by 0.6 s, which brackets the
                // half-second delay.
                Assert.Contains("ShowInterstitial", ChannelActivity.Calls);
            }
            finally
            {
                EngineHost.PrefsFile = null;
                File.Delete(file);
            }
        }
    }
}
