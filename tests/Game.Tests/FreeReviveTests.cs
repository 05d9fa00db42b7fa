/*
 * For each game's revive rig, checks the free revive paid for with a rewarded video: the video
 * request through ChannelActivity, the revive flag in ReliveData and coins left untouched. It also
 * checks how the button behaves once the revive is spent, or when the ad never loads.
 */
using AndroidSdk;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FreeReviveTests : AdsSceneTest
    {
        [Theory]
        [MemberData(nameof(ReviveRig.Games), MemberType = typeof(ReviveRig))]
        public void RewardedVideoRevivesWithoutCoins(string game)
        {
            Boot(coins: 50);
            var rig = ReviveRig.Build(game, free: true);
            Assert.True(rig.AdIcon.activeSelf);

            Assert.True(EngineHost.Click(rig.Button));
            Assert.Contains("ShowVideo", ChannelActivity.Calls);
            Assert.False(ReliveData.isRelive); // the reward comes in AdsManager's next Update
            // One second of frames covers the Update that delivers the reward.
            EngineHost.RunSeconds(1);

            Assert.True(ReliveData.isRelive);
            Assert.True(rig.Resumed());
            // The revive costs no coins: the balance stays at the 50 that Boot set.
            Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
            // reliveTime stays at the 1 that GameTest sets.
            Assert.Equal(1, ReliveData.reliveTime);
        }

        [Theory]
        [MemberData(nameof(ReviveRig.Games), MemberType = typeof(ReviveRig))]
        public void SpentFreeReviveLeavesTheButtonOff(string game)
        {
            // Set before Boot and Build, so the rig starts as if the run's free revive were
            // already used.
            ReliveData.isRelive = true;
            Boot();
            var rig = ReviveRig.Build(game, free: true);

            Assert.False(rig.AdIcon.activeSelf);
            Assert.False(EngineHost.Click(rig.Button));
            Assert.DoesNotContain("ShowVideo", ChannelActivity.Calls);
        }

        /// <summary>
        /// Runs over five named games instead of ReviveRig.Games.
        /// </summary>
        [Theory]
        [InlineData("JumpNew"), InlineData("Snake"), InlineData("Tower"), InlineData("BallTQWZ"), InlineData("BallTYT")]
        public void SecondVideoInTheSameRunDoesNotReviveAgain(string game)
        {
            Boot();
            var rig = ReviveRig.Build(game, free: true);
            Assert.True(EngineHost.Click(rig.Button));
            EngineHost.RunFrames(2);
            Assert.True(rig.Resumed());

            // lost again: the game-over panel shows again (BallTYT's stays up)
            rig.Panel.SetActive(false);
            rig.Panel.SetActive(true);
            Assert.False(rig.AdIcon.activeSelf);
            Assert.False(EngineHost.Click(rig.Button));
            // Exactly one ShowVideo across both losses.
            Assert.Single(ChannelActivity.Calls.FindAll(c => c == "ShowVideo"));
        }

        [Theory]
        [MemberData(nameof(ReviveRig.Games), MemberType = typeof(ReviveRig))]
        public void SpinnerGivesUpAfterTheLimitWithNoVideo(string game)
        {
            // With a 2 s limit, the spinner is still up and the button usable at 1.9 s; by 2.1 s
            // the label reads "No Video", the spinner is hidden and the button refuses taps.
            ReliveData.loadAdLimitTime = 2f;
            Boot();
            var rig = ReviveRig.Build(game, free: true, spinning: true);

            EngineHost.RunSeconds(1.9f);
            Assert.True(rig.Spinner.gameObject.activeSelf);
            Assert.True(rig.Interactable);
            EngineHost.RunSeconds(0.2f);
            Assert.Equal("No Video", rig.Label.text);
            Assert.False(rig.Spinner.gameObject.activeSelf);
            Assert.False(EngineHost.Click(rig.Button));
        }
    }
}
