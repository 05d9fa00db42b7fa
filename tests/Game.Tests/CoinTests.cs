/*
 * Checks coin bookkeeping through the started hall: adding and subtracting coins against the
 * "Coin" PlayerPrefs value and CoinEntity, and the daily reset of the ad click count kept under
 * "AdsClickTimes", with its date under "data".
 */
using System;
using GameCore;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoinTests : HallTest
    {
        /// <summary>
        /// The date in the unpadded year-month-day form expected under "data"; month 3 gives "-3-",
        /// not "-03-".
        /// </summary>
        static string Today => DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;

        [Fact]
        public void AddedCoinsAreKeptAndTheHallLabelFollows()
        {
            PlayerPrefs.SetInt("Coin", 50);
            StartGame();
            Assert.Equal("50", HallCoins);

            bool called = false;
            CoinSystem.instance.AddCoin(30, () => called = true);
            // The label is checked after InitCoin is raised, which makes the hall show the stored
            // balance.
            EventDispatcher.TriggerEvent(EMessageType.InitCoin);

            Assert.True(called);
            Assert.Equal(80, PlayerPrefs.GetInt("Coin"));
            Assert.Equal("80", HallCoins);
        }

        /// <summary>
        /// Subtraction only happens when the balance covers it: 50 minus 60 leaves 50 and skips the
        /// callback, while 50 minus 50 reaches 0 and pays.
        /// </summary>
        [Theory]
        [InlineData(50, 60, 50, false)]
        [InlineData(50, 50, 0, true)]
        [InlineData(50, 1, 49, true)]
        public void SubCoinWithTooFewDoesNothing(int have, int take, int left, bool paid)
        {
            PlayerPrefs.SetInt("Coin", have);
            StartGame();
            bool called = false;

            CoinSystem.instance.SubCoin(take, () => called = true);

            Assert.Equal(paid, called);
            Assert.Equal(left, CoinEntity.Instance.coin);
            Assert.Equal(left, PlayerPrefs.GetInt("Coin"));
        }

        /// <summary>
        /// A stored date other than today, or no stored date, resets the count of 4 to 0; today's
        /// date keeps it. In every case "data" ends up holding today.
        /// </summary>
        [Theory]
        [InlineData("2000101", 0)]
        [InlineData(null, 0)]
        [InlineData("today", 4)]
        public void AdClickCountResetsOnANewDate(string stored, int times)
        {
            if (stored != null)
            {
                PlayerPrefs.SetString("data", stored == "today" ? Today : stored);
            }
            PlayerPrefs.SetInt("AdsClickTimes", 4);
            StartGame();

            Assert.Equal(times, CoinEntity.Instance.times);
            Assert.Equal(times, PlayerPrefs.GetInt("AdsClickTimes"));
            Assert.Equal(Today, PlayerPrefs.GetString("data"));
        }
    }
}
