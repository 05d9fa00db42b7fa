/*
 * Drives the hall's settings screen from stored PlayerPrefs. A stored login flag with a name shows
 * the logged-in texts and grants a 20-coin bonus at most once per day, tracked by "LoginGameDate".
 * Either a zero flag or a missing name gives the logged-out view with no coins. Logging out asks
 * through the tip window before switching to the logged-out view.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests : HallTest
    {
        /// <summary>
        /// The trailing slash lets child paths be appended; the logout test trims it to click the
        /// button itself.
        /// </summary>
        const string Login = "UIHall/SettingUI/Content/ButtonLogin/";

        static void LoggedIn(string name)
        {
            PlayerPrefs.SetInt("IsLogin", 1);
            PlayerPrefs.SetString("PlayerName", name);
        }

        [Fact]
        public void LoggedInOnANewDayGetsTwentyCoinsOnceADay()
        {
            LoggedIn("Tom");
            StartGame();
            Click("UIHall/ButtonSetting");

            Assert.Equal("用户名：Tom", Text(Login + "TextContent"));
            Assert.Equal("已登陆", Text(Login + "Text"));
            Assert.False(Shown(Login + "Content/TextCoin"));
            // No "LoginGameDate" is stored, so the first opening grants the bonus and shows the
            // tip.
            Assert.Equal("提示|登陆成功,获得20金币", Tip);
            Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
            Assert.Equal("20", HallCoins);
            Assert.Equal(1, PlayerPrefs.GetInt("Login"));
            Click("UIHall/TipUI/Panel/ButtonConfirm");
            Assert.False(Shown("UIHall/TipUI"));

            Click("UIHall/SettingUI/Head/ButtonReturn");
            Assert.False(Shown("UIHall/SettingUI"));
            Click("UIHall/ButtonSetting");
            Assert.Equal(20, PlayerPrefs.GetInt("Coin"));
            // Reopening the screen on the same day leaves the coins at 20 and shows no tip.
            Assert.False(Shown("UIHall/TipUI"));
        }

        [Theory]
        [InlineData(-1, 20)]
        [InlineData(0, 0)]
        public void TheBonusWaitsForTheNextDay(int lastLoginDay, int coins)
        {
            LoggedIn("Ann");
            // A date one day back counts as a new day and pays 20; today's date pays nothing and
            // shows no tip.
            PlayerPrefs.SetString("LoginGameDate", DateTime.Now.AddDays(lastLoginDay).ToString());
            StartGame();
            Click("UIHall/ButtonSetting");

            Assert.Equal(coins, CoinEntity.Instance.coin);
            Assert.Equal(coins > 0, Shown("UIHall/TipUI"));
        }

        [Theory]
        [InlineData(0, "Tom")]
        [InlineData(1, null)]
        public void WithoutStoredLoginTheSettingsShowLoggedOut(int isLogin, string name)
        {
            // A zero flag with a name, or a set flag without a name, both leave the settings
            // logged out.
            PlayerPrefs.SetInt("IsLogin", isLogin);
            if (name != null)
            {
                PlayerPrefs.SetString("PlayerName", name);
            }
            StartGame();
            Click("UIHall/ButtonSetting");

            Assert.Equal("登陆FB获得", Text(Login + "TextContent"));
            Assert.Equal("登陆", Text(Login + "Text"));
            Assert.True(Shown(Login + "Content/TextCoin"));
            Assert.Equal(0, CoinEntity.Instance.coin);
        }

        [Fact]
        public void LogoutAsksThenShowsLoggedOut()
        {
            LoggedIn("Tom");
            // Storing today's date prevents the bonus tip, so the first tip shown is the logout
            // question.
            PlayerPrefs.SetString("LoginGameDate", DateTime.Now.ToString());
            StartGame();
            Click("UIHall/ButtonSetting");

            Click(Login.TrimEnd('/'));
            Assert.Equal("提示|是否退出登陆?", Tip);
            Assert.True(ReliveData.isLogin);
            Click("UIHall/TipUI/Panel/ButtonPositive");

            Assert.False(ReliveData.isLogin);
            Assert.Equal("登陆", Text(Login + "Text"));
            Assert.True(Shown(Login + "Content/TextCoin"));
            Assert.False(Shown("UIHall/TipUI"));
            Click("UIHall/SettingUI/Head/ButtonReturn");
            Click("UIHall/ButtonSetting");
            // The logged-out state holds when the settings are closed and opened again.
            Assert.Equal("登陆", Text(Login + "Text"));
        }
    }
}
