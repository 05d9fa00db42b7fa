/*
 * Tests the store panel's payments and ad-click rewards through the channel activity stub. Each
 * pay request is recorded as a call starting with "doPay ". The stub answers unpaid unless
 * PayAnswersPaid is set, which these tests set after opening the store and before clicking. Four
 * seconds of engine time let the answer and the reward arrive.
 */
using System;
using AndroidSdk;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StoreTests : HallTest
    {
        const string Store = "UIHall/StoreUI/";

        [Fact]
        public void PayButtonGoesToBillingWhichAnswersUnpaid()
        {
            PlayerPrefs.SetInt("Coin", 40);
            StartGame();
            Click("UIHall/ButtonStoreUI");
            Assert.Equal("40", Text(Store + "Head/TextCoin"));

            Click(Store + "Content/CoinScrollView/ButtonPay6");
            Click(Store + "Content/ButtonMoveAds");
            EngineHost.RunSeconds(4f);

            // One call for the coin pack and one for removing ads; both answered unpaid, so coins
            // stay at 40 and isPayForAds stays false.
            Assert.Equal(2, ChannelActivity.Calls.FindAll(c => c.StartsWith("doPay ")).Count);
            Assert.Equal(40, PlayerPrefs.GetInt("Coin"));
            Assert.Equal("40", HallCoins);
            Assert.False(GameMgr.Instance.isPayForAds);
            Assert.False(Shown(Store + "Content/HasMoveAds"));
            Assert.False(Shown("UIHall/TipUI"));
            Click(Store + "Head/BtnHome");
            Assert.False(Shown("UIHall/StoreUI"));
        }

        [Fact]
        public void APaidRemoveAdsShowsTheAdsRemovedMark()
        {
            StartGame();
            Click("UIHall/ButtonStoreUI");
            ChannelActivity.PayAnswersPaid = true;

            Click(Store + "Content/ButtonMoveAds");
            EngineHost.RunSeconds(4f);

            Assert.True(GameMgr.Instance.isPayForAds);
            Assert.True(Shown(Store + "Content/HasMoveAds"));
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
        }

        [Theory]
        [InlineData("ButtonPay2", 2)]
        [InlineData("ButtonPay50", 50)]
        public void APaidPurchaseGivesItsCoins(string button, int coins)
        {
            StartGame();
            Click("UIHall/ButtonStoreUI");
            ChannelActivity.PayAnswersPaid = true;

            Click(Store + "Content/CoinScrollView/" + button);
            EngineHost.RunSeconds(4f);

            Assert.Equal(coins, PlayerPrefs.GetInt("Coin"));
            Assert.Equal("任务完成|获得" + coins + "金币", Tip);
            Assert.Equal(coins.ToString(), HallCoins);
        }

        [Fact]
        public void TheFifthClickOnAdsGivesFiveCoinsThenTheLimitTip()
        {
            StartGame();
            Click("UIHall/ButtonStoreUI");
            // The first four clicks give nothing and show no tip. The fifth grants 5 coins, raises
            // AdsClickTimes to 5 and shows a reward tip. A sixth shows the limit tip without
            // paying.
            for (int i = 0; i < 4; i++)
            {
                Click(Store + "Content/ButtonClickAds");
            }
            Assert.Equal(0, CoinEntity.Instance.coin);
            Assert.False(Shown("UIHall/TipUI"));

            Click(Store + "Content/ButtonClickAds");
            EngineHost.RunSeconds(4f);
            Assert.Equal(5, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(5, PlayerPrefs.GetInt("AdsClickTimes"));
            Assert.Equal("任务完成|获得5金币", Tip);
            Click("UIHall/TipUI/Panel/ButtonPositive");
            Assert.False(Shown("UIHall/TipUI"));

            Click(Store + "Content/ButtonClickAds");
            Assert.Equal("Tips|今日次数超限", Tip);
            Assert.Equal(5, CoinEntity.Instance.coin);
        }

        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void ClosingTheStoreReopensSignInIfNotSignedToday(bool signedToday, bool signShown)
        {
            // A date of today counts as signed, so the panel stays shut on start. Otherwise it is
            // closed first so the check shows BtnHome reopening it.
            if (signedToday)
            {
                PlayerPrefs.SetString("DateTime", DateTime.Now.ToString());
            }
            StartGame();
            if (!signedToday)
            {
                Click("UIHall/SignUI/Panel/ButtonClose");
            }
            Click("UIHall/ButtonStoreUI");

            Click(Store + "Head/BtnHome");

            Assert.Equal(signShown, Shown("UIHall/SignUI"));
        }
    }
}
