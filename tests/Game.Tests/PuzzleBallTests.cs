/*
 * Builds the PuzzleBall level-select scene by hand and tests unlocking a level with coins or a
 * video, the hint video, the gift cooldown and going back to the hall. BuildSelectLevel wires the
 * tip, toast, scroll list, gift, back button and unlock dialog into a SelectLevelControler while
 * the root is inactive, then activates it, so Start sees every reference. The tests set the Prefs
 * levels and the starting coins through Boot before building the scene, then press buttons and
 * check PlayerPrefs, the coin balance, the channel calls recorded for ads and the active scene.
 */
using System;
using AndroidSdk;
using MiniGames.PuzzleBall;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.AdsSceneParts;

namespace Game.Tests
{
    /// <summary> The PuzzleBall level-select scene: level list, gift, back, tip window and the unlock dialog. </summary>
    public abstract class PuzzleBallSceneTest : AdsSceneTest
    {
        protected GameObject Root;
        protected GameObject Tip;
        protected GameObject Unlock;
        protected Button Gift;
        protected Text GiftTime;
        protected Text ToastText;
        protected RectTransform Content;

        /// <summary> Builds and starts the scene (Start and its scroll run in the first frames). </summary>
        protected void BuildSelectLevel()
        {
            Root = new GameObject("Canvas");
            // Inactive until all fields are assigned, so the components' Awake and Start see a
            // complete scene.
            Root.SetActive(false);
            var t = Root.transform;
            Tip = NewTip(t);
            Add<Music>(t, "Music");
            Add<Sound>(t, "Sound");
            var toast = Add<Toast>(t, "Toast");
            // The toast's message text is also kept in ToastText so the gift test can read it.
            ToastText = toast.messageText = Add<Text>(toast.transform, "Message");

            var view = NewRect(t, "ScrollView", 1000);
            Content = NewRect(view, "Content", 6000);
            for (int i = 0; i < 60; i++)
            {
                // Sixty 100-high rows are stacked downward from the content's top: Level0 is
                // centred at -50 and Level12 at -1250, which the start-position check relies on.
                NewRect(Content, "Level" + i, 100).localPosition = new Vector3(0, -100 * i - 50, 0);
            }
            Gift = NewButton(t, "ButtonGift");
            GiftTime = Add<Text>(Gift.transform, "TextTime");
            var back = NewButton(t, "ButtonBack");

            Unlock = new GameObject("UnlockLevelUI");
            Unlock.transform.SetParent(t);
            var panel = new GameObject("Panel").transform;
            panel.SetParent(Unlock.transform);
            NewButton(panel, "ButtonClose");
            Add<Text>(panel, "TextContent");
            var videoBg = new GameObject("ImageVideoBg").transform;
            videoBg.SetParent(Unlock.transform);
            var videoButton = NewButton(videoBg, "ButtonVideoUnlock");
            var coinBg = new GameObject("ImageCoinBg").transform;
            coinBg.SetParent(Unlock.transform);
            NewButton(coinBg, "ButtonCoinUnlock");
            var ui = Unlock.AddComponent<UnlockLevelUI>();
            ui.textVideoContent = Add<Text>(videoBg, "TextVideo");
            ui.textCoinContent = Add<Text>(coinBg, "TextCoin");
            ui.textCoins = Add<Text>(Unlock.transform, "TextCoins");
            ui.imageLoading = Add<Image>(videoButton.transform, "ImageLoading");
            // The loading spinner starts hidden, so the video button is not shown as busy at
            // first.
            ui.imageLoading.gameObject.SetActive(false);
            ui.imageLoadAd = Add<Image>(videoButton.transform, "ImageLoadAd");

            // The controller needs the tip, the dialog, the scroll view and its content to open
            // windows and scroll to a level, and the gift button and time text to show the
            // cooldown.
            var ctl = Add<SelectLevelControler>(t, "SelectLevel");
            (ctl.tipUI, ctl.unlockLevelUI, ctl.scrollRect, ctl.scrollContent) = (Tip.transform, Unlock.transform, view, Content);
            (ctl.giftButton, ctl.giftTimeText) = (Gift, GiftTime);
            Gift.onClick.AddListener(ctl.OnGiftClick);
            back.onClick.AddListener(ctl.OnBackBtnClick);
            Root.SetActive(true);
            EngineHost.RunFrames(2);
        }

        /// <summary>
        /// Every row shares a width of 600; only the height varies.
        /// </summary>
        static RectTransform NewRect(Transform parent, string name, float height)
        {
            var go = new GameObject(name);
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent);
            rect.sizeDelta = new Vector2(600, height);
            return rect;
        }
    }

    public class UnlockLevelTests : PuzzleBallSceneTest
    {
        [Fact]
        public void CoinUnlockStoresTheLevelAndOpensIt()
        {
            Boot(coins: 50);
            Prefs.continuePlayLevel = 25;
            BuildSelectLevel();
            Unlock.SetActive(true); // a locked level's button opens the dialog
            // Opening the unlock dialog requests an interstitial.
            Assert.Contains("ShowInterstitial", ChannelActivity.Calls);
            // The coin price is 40, so a balance of 50 can pay it and 39 cannot.
            Assert.Equal("Do you want to spend 40 coin to unlock the game?", Unlock.transform.Find("ImageCoinBg/TextCoin").GetComponent<Text>().text);

            Press(Unlock, "ImageCoinBg/ButtonCoinUnlock");
            Assert.False(Unlock.activeSelf);
            // Trace: 50 coins minus the price of 40 leaves 10.
            Assert.Equal(10, CoinEntity.Instance.coin);
            // The unlocked level stored is the continuePlayLevel set before the build, 25.
            Assert.Equal(25, PlayerPrefs.GetInt("PuzzleBallLevel"));
            Assert.Equal("New game successfully unclocked!", TipText(Tip));
            Press(Tip, "Panel/ButtonConfirm");
            EngineHost.RunSeconds(1);
            Assert.Equal("PuzzleBall_Main", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void CoinUnlockKeepsTheNewBalanceStored()
        {
            Boot(coins: 50);
            Prefs.continuePlayLevel = 25;
            BuildSelectLevel();
            Unlock.SetActive(true);
            Press(Unlock, "ImageCoinBg/ButtonCoinUnlock");

            // Back in the hall, CoinSystem reads the balance from PlayerPrefs "Coin".
            Assert.Equal(10, PlayerPrefs.GetInt("Coin"));
        }

        [Fact]
        public void VideoUnlockStoresTheLevelWithoutCoins()
        {
            Boot(coins: 50);
            Prefs.continuePlayLevel = 25;
            BuildSelectLevel();
            Unlock.SetActive(true);

            Press(Unlock, "ImageVideoBg/ButtonVideoUnlock");
            Assert.Contains("ShowVideo", ChannelActivity.Calls);
            // The video result arrives after the click, so a few frames are run before the dialog
            // is checked.
            EngineHost.RunFrames(3);
            Assert.False(Unlock.activeSelf);
            Assert.Equal(25, PlayerPrefs.GetInt("PuzzleBallLevel"));
            // A video unlock leaves the balance of 50 untouched.
            Assert.Equal(50, CoinEntity.Instance.coin);
            Press(Tip, "Panel/ButtonConfirm");
            EngineHost.RunSeconds(1);
            Assert.Equal("PuzzleBall_Main", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TooFewCoinsLeavesTheCoinButtonOffAndCloseShuts()
        {
            Boot(coins: 39);
            Prefs.continuePlayLevel = 25;
            BuildSelectLevel();
            Unlock.SetActive(true);

            // With 39 coins the coin button does not accept the click.
            Assert.False(EngineHost.Click(Unlock.transform.Find("ImageCoinBg/ButtonCoinUnlock").gameObject));
            Press(Unlock, "Panel/ButtonClose");
            Assert.False(Unlock.activeSelf);
            // GetInt returns 0 here because no level was stored.
            Assert.Equal(0, PlayerPrefs.GetInt("PuzzleBallLevel"));
        }
    }

    public class HintTests : AdsSceneTest
    {
        PuzzleBall_ButtonGetHint BuildBoard(bool spinning)
        {
            var root = new GameObject("Game");
            root.SetActive(false);
            var utils = Add<MonoUtils>(root.transform, "MonoUtils");
            utils.tileHintPrefab = EngineHost.NewPrefab("TileHint").AddComponent<TileHint>();
            // The path is chosen by level: currentLevel 1 selects the second entry, whose three
            // points give the three tiles the test expects.
            utils.hintPaths = new[]
            {
                new Vector3Array { points = new[] { Vector3.zero } },
                new Vector3Array { points = new[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 1, 0) } },
            };
            Add<Board>(root.transform, "Board");
            var button = NewButton(root.transform, "ButtonGetHint");
            var hint = button.gameObject.AddComponent<PuzzleBall_ButtonGetHint>();
            hint.imageLoading = Add<Image>(button.transform, "ImageLoading");
            // The flag decides whether the button starts out already waiting for an ad.
            hint.imageLoading.gameObject.SetActive(spinning);
            hint.imageLoadAd = Add<Image>(button.transform, "ImageLoadAd");
            hint.textContent = Add<Text>(button.transform, "TextContent");
            Prefs.currentLevel = 1;
            root.SetActive(true);
            return hint;
        }

        [Fact]
        public void HintVideoShowsTheLevelsPathOnTheBoard()
        {
            Boot();
            var hint = BuildBoard(spinning: false);

            Assert.True(EngineHost.Click(hint.gameObject));
            Assert.Contains("ShowVideo", ChannelActivity.Calls);
            EngineHost.RunSeconds(1);
            var tiles = Board.instance.GetComponentsInChildren<TileHint>();
            Assert.Equal(3, tiles.Length);
            Assert.Equal(new Vector3(2, 1, 0), tiles[2].transform.localPosition);
        }

        [Fact]
        public void SpinnerGivesUpAfterTheLimit()
        {
            // The limit is 2 seconds: at 1.9 the spinner is still on, and at 2.1 it is off and the
            // prompt text is shown.
            ReliveData.loadAdLimitTime = 2f;
            Boot();
            var hint = BuildBoard(spinning: true);

            EngineHost.RunSeconds(1.9f);
            Assert.True(hint.imageLoading.gameObject.activeSelf);
            EngineHost.RunSeconds(0.2f);
            Assert.False(hint.imageLoading.gameObject.activeSelf);
            Assert.Equal("Do you watch ads for hint?", hint.textContent.text);
            Assert.False(EngineHost.Click(hint.gameObject));
        }
    }

    public class SelectLevelTests : PuzzleBallSceneTest
    {
        [Fact]
        public void StartsAtTheStoredLevelGivesTheGiftAndGoesBack()
        {
            Boot();
            Prefs.continuePlayLevel = 7;
            Prefs.unlockedLevel = 12;
            BuildSelectLevel();
            // currentLevel comes from continuePlayLevel 7, while the list scrolls to the unlocked
            // level, 12.
            Assert.Equal(7, Prefs.currentLevel);
            Assert.False(Tip.activeSelf);
            Assert.False(Unlock.activeSelf);
            // Trace: Level12's centre is 1250 below the content top; moving the content up by 750
            // puts it at 500, the middle of the view.
            Assert.Equal(1250 - 500, Content.localPosition.y); // level 12 in the middle of a 1000-high view
            Assert.True(Gift.interactable);
            Assert.False(GiftTime.gameObject.activeSelf);

            Assert.True(EngineHost.Click(Gift.gameObject));
            int gems = PlayerPrefs.GetInt("PuzzleBall_Gems");
            // The gift adds a gem count between 5 and 10, and the toast shows that count.
            Assert.InRange(gems, 5, 10);
            Assert.True(ToastText.gameObject.activeSelf);
            Assert.Contains(gems.ToString(), ToastText.text);
            EngineHost.RunSeconds(1.1f);
            Assert.False(Gift.interactable);
            // Just over a second after the gift the timer reads 07:59:5x, so the cooldown counts
            // down from eight hours.
            Assert.Matches(@"^07:59:5\d$", GiftTime.text);

            Press(Root, "ButtonBack");
            EngineHost.RunSeconds(1);
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData(-1, true, "")]
        [InlineData(90, false, @"^01:29:5\d$")]
        public void GiftStatusFollowsTheStoredTime(int minutesAhead, bool on, string timeLeft)
        {
            Boot();
            // One minute in the past leaves the gift available with no timer shown; 90 minutes
            // ahead disables it and shows 01:29:5x.
            SelectLevelControler.NextGiftTime = DateTime.Now.AddMinutes(minutesAhead);
            BuildSelectLevel();

            Assert.Equal(on, Gift.interactable);
            Assert.Equal(!on, GiftTime.gameObject.activeSelf);
            if (!on)
            {
                Assert.Matches(timeLeft, GiftTime.text);
            }
        }
    }
}
