/*
 * Tests game unlock state in CoinSystem. Listeners record every UnLockedGame and LockedGame event
 * raised during start. The stored GameId decides which ids start unlocked, UnLocked charges a
 * price and advances GameId, and CheckCoin compares coins with a game's price.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class UnlockTests : HallTest
    {
        readonly List<EGameId> _unlocked = new List<EGameId>();
        readonly List<EGameId> _locked = new List<EGameId>();

        public UnlockTests()
        {
            // Added in the constructor, before StartGame, so the events raised on start are
            // captured in order.
            EventDispatcher.AddListener<EGameId>(EMessageType.UnLockedGame, _unlocked.Add);
            EventDispatcher.AddListener<EGameId>(EMessageType.LockedGame, _locked.Add);
        }

        /// <summary>
        /// No stored GameId behaves like 5. Ids 0 through last are unlocked and last+1 through 8
        /// locked; for example, a stored 0 unlocks only id 0 and locks ids 1 to 8.
        /// </summary>
        [Theory]
        [InlineData(-1, 5)]
        [InlineData(7, 7)]
        [InlineData(0, 0)]
        public void OnWakeIdsUpToTheStoredGameIdAreUnlocked(int stored, int last)
        {
            if (stored >= 0)
            {
                PlayerPrefs.SetInt("GameId", stored);
            }
            StartGame();

            Assert.Equal(Enumerable.Range(0, last + 1).Select(i => (EGameId)i), _unlocked);
            Assert.Equal(Enumerable.Range(last + 1, 8 - last).Select(i => (EGameId)i), _locked);
            Assert.Equal(last, PlayerPrefs.GetInt("GameId"));
            Assert.True(CoinSystem.dicUnLockedGame[(EGameId)last]);
            Assert.Equal(last < 8, !CoinSystem.dicUnLockedGame[EGameId.TQWZ]);
        }

        /// <summary>
        /// With GameId 3, Knife at 200 coins costs 200 and sets GameId to 4, while 199 buys
        /// nothing. TQWZ at 1200 leaves 200, so it cost 1000, and sets GameId to 8. Jump leaves 500
        /// coins and GameId 3 unchanged.
        /// </summary>
        [Theory]
        [InlineData(EGameId.Knife, 200, 0, 4)]
        [InlineData(EGameId.Knife, 199, 199, 3)]
        [InlineData(EGameId.TQWZ, 1200, 200, 8)]
        [InlineData(EGameId.Jump, 500, 500, 3)]
        public void UnlockTakesThePriceFromTheNextRow(EGameId game, int coins, int left, int gameId)
        {
            PlayerPrefs.SetInt("GameId", 3);
            PlayerPrefs.SetInt("Coin", coins);
            StartGame();
            _unlocked.Clear();
            GameObject lockImage = Find("UIHall/Scroll View/Viewport/Content/Button" + game + "/ImageLock");
            // The lock image is forced on so a purchase can be seen hiding it.
            lockImage.SetActive(true);

            CoinSystem.instance.UnLocked(game);

            // A purchase is inferred from the coin balance changing.
            bool bought = left != coins;
            Assert.Equal(left, CoinEntity.Instance.coin);
            Assert.Equal(left, PlayerPrefs.GetInt("Coin"));
            Assert.Equal(gameId, PlayerPrefs.GetInt("GameId"));
            Assert.Equal(bought ? new[] { game } : new EGameId[0], _unlocked);
            Assert.Equal(!bought, lockImage.activeSelf);
            Assert.True(CoinSystem.dicUnLockedGame[game] || !bought);
        }

        /// <summary>
        /// Game2048 needs 100 coins (99 fails, 100 passes); Jump passes with 0.
        /// </summary>
        [Theory]
        [InlineData(EGameId.Game2048, 99, false)]
        [InlineData(EGameId.Game2048, 100, true)]
        [InlineData(EGameId.TQWZ, 999, false)]
        [InlineData(EGameId.Jump, 0, true)]
        public void CheckCoinAnswersByPrice(EGameId game, int coins, bool enough)
        {
            PlayerPrefs.SetInt("Coin", coins);
            StartGame();
            Assert.Equal(enough, CoinSystem.instance.CheckCoin(game));
        }

        [Fact]
        public void HallGameButtonOpensAGameLockedInTheTable()
        {
            PlayerPrefs.SetInt("GameId", 3);
            StartGame();
            Assert.False(CoinSystem.dicUnLockedGame[EGameId.Knife]);
            Assert.False(Shown("UIHall/Scroll View/Viewport/Content/ButtonKnife/ImageLock"));

            Click("UIHall/Scroll View/Viewport/Content/ButtonKnife");
            EngineHost.RunSeconds(1f);

            Assert.Equal("KnifeHome", SceneManager.GetActiveScene().name);
            Assert.Equal(0, CoinEntity.Instance.coin);
        }
    }
}
