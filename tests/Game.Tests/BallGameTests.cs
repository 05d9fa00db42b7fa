/*
 * Tests the brick and ball game by building its BallTQWZ scene in code. Open registers a scene
 * builder that makes the managers, camera, canvas with HUD and game-over panels, the player, the
 * walls and the cell prefabs, and sets their private fields by name. It then loads the scene and
 * runs one frame. The tests advance time, fire contacts from balls or the player onto grid cells,
 * and check the HUD texts, the BallTQWZ_ values in PlayerPrefs and the recorded SDK calls.
 */
using System;
using System.Linq;
using AndroidSdk;
using TalroDor.CCBAN;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The brick and ball game (TalroDor.CCBAN) in its scene.</summary>
    public class BallGameTests : GameTest
    {
        private static readonly Color Red = new Color(1f, 0f, 0f, 1f);
        private static readonly Color Green = new Color(0f, 1f, 0f, 1f);
        private GameManager _game;
        private UIManager _ui;
        private Player _player;
        private Text _hudCoins, _hudBest, _hudScore, _overBest, _overScore;
        private GameObject _hud, _over, _replay, _mainMenu;

        public BallGameTests()
        {
            // Reset before each test, because one test asserts on ChannelActivity.Calls containing
            // ShowInterstitial.
            ChannelActivity.Reset();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        private static Text Label(GameObject parent, string name) => Child(parent, name).AddComponent<Text>();

        /// <summary>
        /// Builds a cell prefab with a "Count" TextMesh child, an optional tag, a collider and the
        /// cell component. countText and sprite are set by field name, so renaming those Cell
        /// fields breaks this.
        /// </summary>
        private static T CellPrefab<T>(string name, string tag = null) where T : Cell
        {
            GameObject go = EngineHost.NewPrefab(name);
            var count = Child(go, "Count").AddComponent<TextMesh>();
            if (tag != null)
            {
                go.tag = tag;
            }
            go.AddComponent<BoxCollider2D>();
            var cell = go.AddComponent<T>();
            EngineHost.SetField(cell, "countText", count);
            EngineHost.SetField(cell, "sprite", go.AddComponent<SpriteRenderer>());
            return cell;
        }

        private Button Button(GameObject parent, string name, Action onClick)
        {
            var b = Child(parent, name).AddComponent<Button>();
            b.onClick.AddListener(() => onClick());
            return b;
        }

        /// <summary>The BallTQWZ scene: camera, kept managers, canvas with HUD and game-over panels, player, walls, game manager.</summary>
        private void Open(float[] weights = null, Action<GameManager> set = null)
        {
            // The builder runs when the scene loads, so _hud, _ui, _player and the other fields
            // are only valid after Open.
            EngineHost.RegisterScene("BallTQWZ", () =>
            {
                var managers = new GameObject("GameManager");
                managers.AddComponent<BelteLio.Ads.AdsManager>();
                managers.AddComponent<SceneMgr>();
                managers.AddComponent<ScreenFader>();

                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cam.AddComponent<Camera>();

                var canvas = new GameObject("Canvas");
                _hud = Child(canvas, "HUD");
                _hudCoins = Label(_hud, "Coins");
                _hudBest = Label(_hud, "Best");
                _hudScore = Label(_hud, "Score");
                _over = Child(canvas, "GameOver");
                _overBest = Label(_over, "Best");
                _overScore = Label(_over, "Score");
                _ui = canvas.AddComponent<UIManager>();
                _replay = Button(_over, "Replay", _ui.OnReplayButton).gameObject;
                _mainMenu = Button(_over, "MainMenu", _ui.OnMainMenuButton).gameObject;
                EngineHost.SetField(_ui, "hudPanel", _hud);
                EngineHost.SetField(_ui, "hudCoinsText", _hudCoins);
                EngineHost.SetField(_ui, "hudBestScoreText", _hudBest);
                EngineHost.SetField(_ui, "hudCurrentScoreText", _hudScore);
                EngineHost.SetField(_ui, "gameOverPanel", _over);
                EngineHost.SetField(_ui, "gameOverBestScoreText", _overBest);
                EngineHost.SetField(_ui, "gameOverCurrentScoreText", _overScore);
                // The game-over panel starts hidden; game over shows it and hides the HUD.
                _over.SetActive(false);

                var ballPrefab = EngineHost.NewPrefab("Ball");
                ballPrefab.AddComponent<Ball>();
                var playerGo = new GameObject("Player");
                var gfx = Child(playerGo, "Gfx");
                var level = Child(playerGo, "Level").AddComponent<TextMesh>();
                _player = playerGo.AddComponent<Player>();
                EngineHost.SetField(_player, "level", level);
                EngineHost.SetField(_player, "ballPrefab", ballPrefab.GetComponent<Ball>());
                EngineHost.SetField(_player, "gfx", gfx.transform);
                EngineHost.SetField(_player, "dotPrefab", EngineHost.NewPrefab("Dot"));

                var gameGo = new GameObject("GameController");
                _game = gameGo.AddComponent<GameManager>();
                foreach (string wall in new[] { "leftWall", "rightWall", "bottomWall", "topWall" })
                {
                    EngineHost.SetField(_game, wall, new GameObject(wall).AddComponent<BoxCollider2D>());
                }
                EngineHost.SetField(_game, "brickPrefabs", new[] { CellPrefab<Cell>("BrickA"), CellPrefab<Cell>("BrickB") });
                // With no weights given, the two bricks are equally likely.
                EngineHost.SetField(_game, "brickProbabilities", weights ?? new[] { 0.5f, 0.5f });
                EngineHost.SetField(_game, "cellColors", new[] { Red, Green });
                EngineHost.SetField(_game, "levelUpPrefab", CellPrefab<LevelUpCell>("LevelUp", "Pickable"));
                var coin = EngineHost.NewPrefab("AddCoin");
                coin.tag = "Pickable";
                coin.AddComponent<BoxCollider2D>();
                EngineHost.SetField(_game, "addCoinPrefab", coin.AddComponent<AddCoin>());
                EngineHost.SetField(_game, "uiManager", _ui);
                EngineHost.SetField(_game, "player", _player);
                EngineHost.SetField(_game, "source", gameGo.AddComponent<AudioSource>());
                // Runs after every field is set and before the first frame, so a test can shorten
                // spawn times before play starts.
                set?.Invoke(_game);
            });
            SceneManager.LoadScene("BallTQWZ");
            EngineHost.RunFrame();
        }

        private static T[] InGrid<T>() where T : Component
        {
            GameObject grid = GameObject.Find("Grid");
            // The exact type check keeps subclasses out, so InGrid<Cell> leaves out LevelUpCell.
            // The null check drops cells already destroyed.
            return grid.GetComponentsInChildren<T>().Where(c => c.GetType() == typeof(T) && c != null).ToArray();
        }

        private Ball ActiveBall()
        {
            // Takes the first active ball among the root objects and throws if none has been fired
            // yet.
            return EngineHost.Roots().Select(g => g.GetComponent<Ball>()).First(b => b != null && b.gameObject.activeInHierarchy);
        }

        /// <summary>Hits the target with a flying ball until it goes.</summary>
        private void HitAway(Cell cell)
        {
            // Each ball contact lowers the count by one, as HitLowersTheCountAndColorFollowsIt
            // shows going from 11 to 10. The frame afterwards lets the destroyed cell go, so it
            // compares equal to null.
            while (cell._count > 0)
            {
                EngineHost.Contact(ActiveBall().gameObject, cell.gameObject);
            }
            EngineHost.RunFrame();
        }

        [Fact]
        public void RoundScoresBrickHitsAndEndsOnBrickContactWithReplay()
        {
            PlayerPrefs.SetInt("BallTQWZ_Coins", 7);
            PlayerPrefs.SetInt("BallTQWZ_BestScore", 5);
            Open();

            Assert.Equal("7", _hudCoins.text);
            Assert.Equal("5", _hudBest.text);
            Assert.Equal("0", _hudScore.text);
            Assert.True(_hud.activeSelf);
            // The round opens with exactly one brick with a count of 1.
            Cell brick = Assert.Single(InGrid<Cell>());
            Assert.Equal(1, brick._count);

            // Waiting 0.3 seconds lets the player fire a ball, which HitAway needs.
            EngineHost.RunSeconds(0.3f);
            HitAway(brick);
            Assert.True(brick == null);
            Assert.Equal("1", _hudScore.text);

            Assert.True(RunUntil(() => InGrid<Cell>().Length > 0, 5f));
            // A brick touching the player ends the round.
            EngineHost.Contact(_player.gameObject, InGrid<Cell>()[0].gameObject);
            EngineHost.RunFrame();

            Assert.True(_over.activeSelf);
            Assert.False(_hud.activeSelf);
            Assert.False(_player.gameObject.activeSelf);
            Assert.Equal("5", _overBest.text);
            Assert.Equal("1", _overScore.text);
            Assert.Contains("ShowInterstitial", ChannelActivity.Calls);
            // Game over clears every cell from the grid.
            Assert.Empty(InGrid<Cell>());

            Assert.True(EngineHost.Click(_replay));
            Assert.False(_over.activeSelf);
            Assert.True(_hud.activeSelf);
            Assert.True(_player.gameObject.activeSelf);
            Assert.Equal("0", _hudScore.text);
        }

        [Theory]
        [InlineData(new[] { 1f, 0f }, "BrickA")]
        [InlineData(new[] { 0f, 1f }, "BrickB")]
        [InlineData(new[] { 0f, 0f }, "BrickB")]
        public void BrickIsPickedByWeight(float[] weights, string expected)
        {
            Open(weights);
            EngineHost.RunSeconds(8f);
            Cell[] bricks = InGrid<Cell>();
            // Eight seconds of play leaves more than two bricks, so the check covers several
            // picks.
            Assert.True(bricks.Length > 2);
            Assert.All(bricks, b => Assert.StartsWith(expected, b.name));
        }

        [Fact]
        public void HitLowersTheCountAndColorFollowsIt()
        {
            Open();
            EngineHost.RunSeconds(0.3f);
            Cell brick = InGrid<Cell>()[0];
            brick.SetCount(11);
            // At a count of 11 the sprite is green; two hits bring the count to 9, and it turns
            // red.
            brick.SetColors(new[] { Red, Green }, 10);
            Assert.Equal(Green, brick.GetComponent<SpriteRenderer>().color);

            EngineHost.Contact(ActiveBall().gameObject, brick.gameObject);

            Assert.Equal("10", brick.GetComponentInChildren<TextMesh>().text);
            EngineHost.Contact(ActiveBall().gameObject, brick.gameObject);
            Assert.Equal(Red, brick.GetComponent<SpriteRenderer>().color);
            Assert.True(brick != null);
            // Hits that leave the brick standing add no score.
            Assert.Equal("0", _hudScore.text);
        }

        [Fact]
        public void LevelUpsShortenTheShotIntervalDownToItsFloor()
        {
            Open(null, g =>
            {
                EngineHost.SetField(g, "minTimeToSpawnLevelUp", 0.1f);
                EngineHost.SetField(g, "maxTimeToSpawnLevelUp", 0.1f);
                // Short spawn times make each level-up cell appear within RunUntil's five seconds.
                EngineHost.SetField(g, "upgradeSpawnFrequency", 0.1f);
            });
            EngineHost.RunSeconds(0.3f);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(RunUntil(() => InGrid<LevelUpCell>().Length > 0, 5f));
                HitAway(InGrid<LevelUpCell>()[0]);
            }

            Assert.Equal(0.1f, _player.SpawnFrequency, 3);
            // Three pickups take the level from "Lv. 1" to "Lv. 4", and the shot interval stops at
            // 0.1 seconds.
            Assert.Equal("Lv. 4", _player.GetComponentInChildren<TextMesh>().text);
        }

        [Fact]
        public void PlayerAimsAtThePointerAndBallsReturnToThePoolOffScreen()
        {
            Open();
            EngineHost.SetMousePosition(new Vector3(540, 1920, 0));
            EngineHost.RunSeconds(0.3f);
            Ball ball = ActiveBall();
            // With the pointer here, the fired ball heads almost straight up, with a y direction
            // above 0.99.
            Assert.True(ball.Direction.y > 0.99f);

            EngineHost.RunSeconds(2f);
            Assert.True(ball.transform.position.y > 4f);
            // Once above 4 units the ball leaves play and is deactivated rather than destroyed.
            Assert.False(ball.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, "1")]
        [InlineData(5, "5")]
        public void GameOverKeepsTheBestScore(int stored, string shown)
        {
            // With 0 stored, a score of 1 becomes the new best and is saved. With 5 stored, the
            // score of 1 leaves the best at 5.
            PlayerPrefs.SetInt("BallTQWZ_BestScore", stored);
            Open();
            EngineHost.RunSeconds(0.3f);
            HitAway(InGrid<Cell>()[0]);
            Assert.True(RunUntil(() => InGrid<Cell>().Length > 0, 5f));
            EngineHost.Contact(_player.gameObject, InGrid<Cell>()[0].gameObject);

            Assert.Equal(shown, _overBest.text);
            Assert.Equal(int.Parse(shown), PlayerPrefs.GetInt("BallTQWZ_BestScore"));
        }

        [Fact]
        public void CoinPickupIsNoCollisionAndABallCollectsIt()
        {
            PlayerPrefs.SetInt("BallTQWZ_Coins", 3);
            Open(null, g =>
            {
                EngineHost.SetField(g, "minTimeToSpawnCoin", 0.2f);
                EngineHost.SetField(g, "maxTimeToSpawnCoin", 0.2f);
            });
            Assert.True(RunUntil(() => InGrid<AddCoin>().Length > 0, 3f));
            AddCoin coin = InGrid<AddCoin>()[0];

            EngineHost.Contact(_player.gameObject, coin.gameObject);
            // A coin touching the player does not end the round.
            Assert.False(_over.activeSelf);

            EngineHost.RunSeconds(0.3f);
            EngineHost.Contact(ActiveBall().gameObject, coin.gameObject);
            EngineHost.RunFrame();
            Assert.True(coin == null);
            // Collecting the coin takes the stored 3 to 4, both on the HUD and in PlayerPrefs.
            Assert.Equal("4", _hudCoins.text);
            Assert.Equal(4, PlayerPrefs.GetInt("BallTQWZ_Coins"));
        }

        [Fact]
        public void SwipeEventsFollowThePointer()
        {
            Open();
            // Starting at Vector3.one means a zero vector can only come from a handler.
            Vector3 started = Vector3.one, swipe = Vector3.one, ended = Vector3.one;
            Action<Vector3> onStart = p => started = p, onSwipe = s => swipe = s, onEnd = s => ended = s;
            InputManager.OnSwipeStarted += onStart;
            InputManager.OnSwipe += onSwipe;
            InputManager.OnSwipeEnded += onEnd;
            // The handlers are static events, so finally removes them and later tests cannot fire
            // them.
            try
            {
                new GameObject("Input").AddComponent<InputManager>();
                EngineHost.SetMousePosition(new Vector3(540, 960, 0));
                EngineHost.SetMouseButton(0, true);
                EngineHost.RunFrame();
                Assert.Equal(Vector3.zero, started);

                EngineHost.SetMousePosition(new Vector3(540, 1920, 0));
                EngineHost.RunFrame();
                // Moving the pointer from y 960 to y 1920 gives a swipe of -5 on y.
                Assert.Equal(-5f, swipe.y, 3);

                EngineHost.SetMouseButton(0, false);
                EngineHost.RunFrame();
                Assert.Equal(-5f, ended.y, 3);
            }
            finally
            {
                InputManager.OnSwipeStarted -= onStart;
                InputManager.OnSwipe -= onSwipe;
                InputManager.OnSwipeEnded -= onEnd;
            }
        }

        [Fact]
        public void MainMenuGoesToTheHall()
        {
            Open();
            Assert.True(RunUntil(() => InGrid<Cell>().Length > 0, 5f));
            EngineHost.Contact(_player.gameObject, InGrid<Cell>()[0].gameObject);

            Assert.True(EngineHost.Click(_mainMenu));
            // One second lets the fade and the scene change to the hall finish.
            EngineHost.RunSeconds(1f);

            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }
    }
}
