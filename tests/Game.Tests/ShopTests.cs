/*
 * Tests the hall shop's ad-watching and sharing rewards. Each test seeds PlayerPrefs before
 * StartGame, so the game reads those values on start. The tests then click UI paths and advance
 * the engine host's clock to let delayed rewards land. Watched lets a test begin as a player who
 * has already watched or shared today or yesterday.
 */
using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : HallTest
    {
        const string Shop = "UIHall/ShopUI/";
        const string AddCoin = Shop + "Content/ButtonAddCoin";

        /// <summary>
        /// Writes both the ad and share counters with the same date string. Passing false backdates
        /// that date by one day, which the reset theory uses to show stale counts being cleared.
        /// The date is written with DateTime.ToString, so it uses the current culture's format.
        /// </summary>
        static void Watched(int ads, int shares, bool today)
        {
            string date = (today ? DateTime.Now : DateTime.Now.AddDays(-1)).ToString();
            PlayerPrefs.SetInt("LookAdCount", ads);
            PlayerPrefs.SetString("LookAdDate", date);
            PlayerPrefs.SetInt("ShareCount", shares);
            PlayerPrefs.SetString("ShareGameDate", date);
        }

        [Fact]
        public void WatchingAnAdGivesTwentyCoinsAndCountsIt()
        {
            PlayerPrefs.SetInt("Coin", 7);
            StartGame();
            Click("UIHall/Scroll View/ButtonStore");
            Assert.Equal("7", Text(Shop + "Head/ImageCoin/TextCoin"));
            Assert.Equal("今日已获得0/5次", Text(AddCoin + "/TextLookAdCount"));

            Click(AddCoin);
            Assert.Contains("ShowVideo", AndroidSdk.ChannelActivity.Calls);
            // Four seconds lets the post-video reward arrive; the checks below expect 7 + 20 = 27
            // in PlayerPrefs, the shop label and the hall label.
            EngineHost.RunSeconds(4f);

            Assert.Equal(27, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(1, PlayerPrefs.GetInt("LookAdCount"));
            Assert.Equal("今日已获得1/5次", Text(AddCoin + "/TextLookAdCount"));
            Assert.Equal("27", Text(Shop + "Head/ImageCoin/TextCoin"));
            Assert.Equal("27", HallCoins);
            Click(Shop + "Head/ButtonReturn");
            Assert.False(Shown("UIHall/ShopUI"));
        }

        [Fact]
        public void TheFifthAdOfTheDayTurnsTheButtonOff()
        {
            // Seeding four ads today means a single click reaches the daily cap of five.
            Watched(4, 0, true);
            StartGame();
            Click("UIHall/Scroll View/ButtonStore");
            Click(AddCoin);
            EngineHost.RunSeconds(1f);

            Assert.Equal(5, PlayerPrefs.GetInt("LookAdCount"));
            Assert.False(Interactable(AddCoin));
            Click(Shop + "Head/ButtonReturn");
            Click("UIHall/Scroll View/ButtonStore");
            // Click returns false for a button that cannot be pressed. Checking after leaving and
            // re-entering the store shows the disabled state is rebuilt from the stored count.
            Assert.False(EngineHost.Click(Find(AddCoin)));
            // No coins were seeded, so 20 means exactly one reward was granted.
            Assert.Equal(20, CoinEntity.Instance.coin);
        }

        [Theory]
        [InlineData(true, 5, false)]
        [InlineData(false, 0, true)]
        public void CountsResetOnANewDay(bool today, int count, bool on)
        {
            // Same day keeps 5/5 and disables both buttons; yesterday's date resets both labels to
            // 0/5, re-enables them and rewrites LookAdCount to 0.
            Watched(5, 5, today);
            StartGame();
            Click("UIHall/Scroll View/ButtonStore");

            Assert.Equal("今日已获得" + count + "/5次", Text(AddCoin + "/TextLookAdCount"));
            Assert.Equal("今日已获得" + count + "/5次", Text(Shop + "Content/ButtonShare/TextShareCount"));
            Assert.Equal(on, Interactable(AddCoin));
            Assert.Equal(on, Interactable(Shop + "Content/ButtonShare"));
            Assert.Equal(count, PlayerPrefs.GetInt("LookAdCount"));
        }
    }
}
