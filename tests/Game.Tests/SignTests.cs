/*
 * Tests the daily sign-in panel: a plain sign, a video sign that pays double, the seven-day mark
 * cycle, game unlocks on some days and the once-a-day guard. Signed seeds the count and last-sign
 * date before StartGame, and Marks counts how many of the seven day toggles are on. Rewards are
 * checked in CoinEntity right away and in the hall coin text only after advancing time, because
 * the hall label updates later.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SignTests : HallTest
    {
        const string Panel = "UIHall/SignUI/Panel/";

        /// <summary> A player who signed count times, the last one yesterday or today. </summary>
        static void Signed(int count, bool today)
        {
            PlayerPrefs.SetInt("SignedCount", count);
            // A date of yesterday makes the panel open on start with the sign button active.
            PlayerPrefs.SetString("DateTime", (today ? DateTime.Now : DateTime.Now.AddDays(-1)).ToString());
        }

        /// <summary>
        /// Counts the toggles Day1 through Day7 that are on, so it ranges from 0 to 7.
        /// </summary>
        static int Marks => Enumerable.Range(1, 7).Count(d => Find(Panel + "ToggleGroup/Day" + d).GetComponent<Toggle>().isOn);

        [Fact]
        public void SignOnANewDayGivesTheDaysCoinsAndMarksIt()
        {
            StartGame();
            Assert.True(Shown("UIHall/SignUI"));

            Click(Panel + "ButtonSign");
            // Right after the click the hall text still reads 0; it shows 20 only after four
            // seconds have run.
            Assert.Equal("0", HallCoins);
            EngineHost.RunSeconds(4f);

            Assert.Equal("20", HallCoins);
            Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(1, PlayerPrefs.GetInt("SignedCount"));
            Assert.Equal(1, Marks);
            Assert.Equal("已签到", Text(Panel + "ButtonSign/TextSignBtn"));
            Assert.False(Interactable(Panel + "ButtonSign"));
            Click(Panel + "ButtonClose");
            Assert.False(Shown("UIHall/SignUI"));
        }

        /// <summary>
        /// Each row gives the count stored before signing and what that sign pays. Rows 9, 11 and
        /// 13 are the 10th, 12th and 14th signs, the same cycle days as rows 2, 4 and 6. There they
        /// pay 100, 160 and 300 coins instead of unlocking a game.
        /// </summary>
        [Theory]
        [InlineData(1, 50, EGameId.None, "")]
        [InlineData(2, 0, EGameId.PuzzleBall, "拼图")]
        [InlineData(3, 120, EGameId.None, "")]
        [InlineData(4, 0, EGameId.Snake, "贪吃蛇")]
        [InlineData(5, 200, EGameId.None, "")]
        [InlineData(6, 0, EGameId.TQWZ, "消除方块")]
        [InlineData(9, 100, EGameId.None, "")]
        [InlineData(11, 160, EGameId.None, "")]
        [InlineData(13, 300, EGameId.None, "")]
        public void SignFollowsTheSevenDayCycle(int before, int coins, EGameId game, string name)
        {
            Signed(before, false);
            StartGame();

            Click(Panel + "ButtonSign");

            Assert.Equal(before + 1, PlayerPrefs.GetInt("SignedCount"));
            Assert.Equal(coins, CoinEntity.Instance.coin);
            // GameId reads 5 when the sign unlocks nothing, otherwise it becomes the unlocked
            // game's enum value.
            Assert.Equal(game == EGameId.None ? 5 : (int)game, PlayerPrefs.GetInt("GameId"));
            Assert.Equal(game != EGameId.None, Shown("UIHall/TipUI"));
            // Unlocking rows also open the tip, which must be confirmed before the hall coin check
            // below.
            if (game != EGameId.None)
            {
                Assert.True(CoinSystem.dicUnLockedGame[game]);
                Assert.Equal("提示|签到成功，成功解锁游戏-" + name, Tip);
                Click("UIHall/TipUI/Panel/ButtonConfirm");
                Assert.False(Shown("UIHall/TipUI"));
            }
            EngineHost.RunSeconds(4f);
            Assert.Equal(coins.ToString(), HallCoins);
        }

        [Fact]
        public void ADayThreeSignInInTheHallEnteredAgainUnlocksItsGame()
        {
            // Signs after leaving the panel, visiting a game and returning to the hall. The test
            // checks that the day-three unlock still works and that no exception was logged.
            Signed(2, false);
            StartGame();
            Click(Panel + "ButtonClose");
            VisitGame("ButtonTower");

            Click(Panel + "ButtonSign");

            Assert.Equal((int)EGameId.PuzzleBall, PlayerPrefs.GetInt("GameId"));
            Assert.Equal("提示|签到成功，成功解锁游戏-拼图", Tip);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }

        [Theory]
        [InlineData(0, 40)]
        [InlineData(9, 200)]
        public void VideoSignGivesDoubleAfterTheVideo(int before, int coins)
        {
            Signed(before, false);
            StartGame();

            Click(Panel + "ButtonVideoSign");
            Assert.Contains("ShowVideo", AndroidSdk.ChannelActivity.Calls);
            // Two frames are enough for the video reward. 0 → 40 is double the first day's 20, and
            // 9 → 200 is double the 100 that row 9 of the cycle theory pays.
            EngineHost.RunFrames(2);

            Assert.Equal(coins, CoinEntity.Instance.coin);
            Assert.Equal(before + 1, PlayerPrefs.GetInt("SignedCount"));
        }

        [Fact]
        public void ASecondSignTheSameDayDoesNothing()
        {
            StartGame();
            Click(Panel + "ButtonSign");

            EngineHost.RunFrames(2);
            Assert.False(Interactable(Panel + "ButtonVideoSign"));
            // Calls the sign handler directly with null arguments, bypassing the disabled buttons,
            // to show the handler itself refuses a second sign on the same day.
            SignSystem.instance.Signed(null, null);

            Assert.Equal(20, CoinEntity.Instance.coin);
            Assert.Equal(1, PlayerPrefs.GetInt("SignedCount"));
        }

        [Theory]
        [InlineData(3, true, 3)]
        [InlineData(7, true, 7)]
        [InlineData(10, false, 3)]
        [InlineData(7, false, 0)]
        public void TheDayMarksShowTheCycle(int count, bool today, int marks)
        {
            Signed(count, today);
            StartGame();
            Assert.Equal(!today, Shown("UIHall/SignUI"));

            // When the panel was not opened on start, ButtonClaim brings it up so the marks and
            // button can be read.
            Click("UIHall/ButtonClaim");

            Assert.Equal(marks, Marks);
            Assert.Equal(today ? "已签到" : "普通签到", Text(Panel + "ButtonSign/TextSignBtn"));
            Assert.Equal(!today, Interactable(Panel + "ButtonSign"));
        }
    }
}
