/*
 * Starts the hall and clicks its game buttons, then runs one simulated second and checks which
 * scene is active. The theory covers buttons in the scroll list and in MainUI and also tracks the
 * Snake HasStartOneGame flag. Star is checked to create a new UIGame instance while the hall is
 * still active, then load its scene and survive a second visit. An unknown game name shows the tip
 * and stays in the hall, and the More button hides MainUI after an interstitial was requested at
 * startup.
 */
using BelteLio.Ads;
using MiniGamesHall;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class OpenGameTests : HallTest
    {
        [Fact]
        public void HallGameButtonLoadsThatGame()
        {
            StartGame();
            Click("UIHall/Scroll View/Viewport/Content/ButtonTower");
            // Scene loading is not finished within the click's frame, so one simulated second is
            // run before the check.
            EngineHost.RunSeconds(1f);
            Assert.Equal("Tower", SceneManager.GetActiveScene().name);
        }

        [Theory]
        [InlineData("Scroll View/Viewport/Content/ButtonJump", "JumpNew")]
        [InlineData("Scroll View/Viewport/Content/ButtonTYT", "BallTYT")]
        [InlineData("Scroll View/Viewport/Content/Button2048", "Game2048")]
        [InlineData("Scroll View/Viewport/Content/ButtonGame2048", "Game2048")]
        [InlineData("Scroll View/Viewport/Content/ButtonKnife", "KnifeHome")]
        [InlineData("Scroll View/Viewport/Content/ButtonPuzzleBall", "PuzzleBall_SelectLevel")]
        [InlineData("Scroll View/Viewport/Content/ButtonTQWZ", "BallTQWZ")]
        [InlineData("MainUI/ButtonJump", "JumpNew")]
        [InlineData("MainUI/ButtonSnake", "Snake")]
        [InlineData("MainUI/ButtonGame2048", "Game2048")]
        [InlineData("MainUI/ButtonTower", "Tower")]
        public void EachGameButtonLoadsItsScene(string button, string scene)
        {
            // The flag is preset to true; only the Snake row expects false afterwards, so loading
            // Snake is what clears it.
            MiniGames.Snake2.GameController.HasStartOneGame = true;
            StartGame();
            Click("UIHall/" + button);
            EngineHost.RunSeconds(1f);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            Assert.Equal(scene != "Snake", MiniGames.Snake2.GameController.HasStartOneGame);
        }

        [Fact]
        public void StarPreloadsItsWindowsBeforeLoadingOnEveryVisit()
        {
            StartGame();
            var before = MiniGamesStar.UIGame.Instance;
            EngineHost.Click(Find("UIHall/Scroll View/Viewport/Content/ButtonStar"));
            Assert.NotNull(MiniGamesStar.UIGame.Instance);
            // The click creates a fresh UIGame instance instead of reusing the earlier one.
            Assert.NotSame(before, MiniGamesStar.UIGame.Instance);
            // Right after the click the hall is still active: the windows are prepared first and
            // the scene load follows later.
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
            EngineHost.RunSeconds(1f);
            Assert.Equal("Star", SceneManager.GetActiveScene().name);

            GoHome();
            VisitGame("ButtonStar");
            // The return visit must not log any exception, such as one from reusing windows
            // prepared on the first visit.
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void UnknownGameShowsTheUnopenTip()
        {
            StartGame();
            // An item name with no game behind it shows the tip instead of loading anything.
            UIHall.instance.OnItemClick("jump");
            Assert.True(UITip.Instance.isShowing);
            Assert.Equal("未开放", UITip.Instance.contentPane.GetChild("LabelTip").asTextField.text);
            EngineHost.RunSeconds(1f);
            // Even after a second no scene has loaded.
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void MoreHidesMainUIAndTheHallShowsAnInterstitialOnWake()
        {
            StartGame();
            // The interstitial is requested while the hall starts, before any button is clicked.
            Assert.Contains("ShowInterstitial", AndroidSdk.ChannelActivity.Calls);
            Click("UIHall/MainUI/ButtonMore");
            Assert.False(Shown("UIHall/MainUI"));
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }
    }
}
