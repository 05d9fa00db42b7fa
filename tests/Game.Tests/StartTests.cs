/*
 * Checks a cold start with server reply "1": one version request is sent, the hall shows the
 * stored coins, and GameManager carries its managers. Five game buttons are visible without lock
 * images.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : HallTest
    {
        [Fact]
        public void StartAsksTheServerAndShowsTheHallWithCoinsAndGames()
        {
            PlayerPrefs.SetInt("Coin", 35);
            StartGame("1");

            Assert.Single(Server.Requests);
            // Only the prefix is compared because the version value after it can change.
            Assert.StartsWith("/Game/game?name=fengkuangtiaoyitiao&version=", Server.Requests[0]);
            Assert.Equal("35", HallCoins);
            GameObject manager = GameObject.Find("GameManager");
            Assert.NotNull(manager.GetComponent<SceneMgr>());
            Assert.NotNull(manager.GetComponent<SeldeNex.ResMgr>());
            Assert.NotNull(manager.GetComponent<UIMgr>());
            foreach (string game in new[] { "ButtonJump", "ButtonTower", "ButtonStar", "ButtonSnake", "ButtonTQWZ" })
            {
                Assert.True(Shown("UIHall/Scroll View/Viewport/Content/" + game));
                Assert.False(Shown("UIHall/Scroll View/Viewport/Content/" + game + "/ImageLock"));
            }
        }
    }
}
