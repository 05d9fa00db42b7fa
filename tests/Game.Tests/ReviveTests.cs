/*
 * Builds, for each of six mini games, a hidden root holding a play-again panel with a paid or free
 * revive button, wired to that game's manager and its tip window. The root is activated only at
 * the end. ReviveTests uses these rigs to check the paid revive. The price is 20 coins at the
 * first revive and 40 when reliveTime is 2. A confirmed revive takes the coins, saves them to
 * PlayerPrefs and raises reliveTime. The button is interactable only when the coins cover the
 * price. Resumed is each game's own check that play restarted.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.AdsSceneParts;

namespace Game.Tests
{
    /// <summary>
    /// One game's play-again panel with its revive button (paid or free), the tip window its
    /// manager holds, and how to tell the game is back in play.
    /// </summary>
    public sealed class ReviveRig
    {
        /// <summary> The six games with revive buttons. </summary>
        public static readonly TheoryData<string> Games = new TheoryData<string>
        {
            "Game2048", "JumpNew", "Snake", "Tower", "BallTQWZ", "BallTYT",
        };

        public GameObject Button;
        public GameObject Panel;
        /// <summary>
        /// Tip is the window assigned to the manager's tipUI; tests read its text and press its
        /// buttons.
        /// </summary>
        public GameObject Tip;
        public GameObject AdIcon;
        public Image Spinner;
        /// <summary> The label the button writes to: the price (paid) or "No Video" (free). </summary>
        public Text Label;
        /// <summary>
        /// A game-specific condition, read after a revive, that tells whether the game is back in
        /// play.
        /// </summary>
        public Func<bool> Resumed;

        /// <summary>
        /// Reads the live Button state, so it reflects whatever the revive component last set.
        /// </summary>
        public bool Interactable => Button.GetComponent<Button>().interactable;

        /// <summary>
        /// The free flag picks both the button's object name and which revive component is added;
        /// spinning only sets whether ImageLoading starts active.
        /// </summary>
        public static ReviveRig Build(string game, bool free, bool spinning = false)
        {
            var root = new GameObject(game);
            // The root stays inactive while components are added, so Unity does not wake them
            // until every field below has been assigned.
            root.SetActive(false);
            var r = new ReviveRig { Tip = NewTip(root.transform) };
            var panel = new GameObject("UIPlayAgain").transform;
            panel.SetParent(root.transform);
            r.Panel = panel.gameObject;
            var button = NewButton(panel, free ? "ButtonFreeRevive" : "ButtonRelive");
            r.Button = button.gameObject;
            r.Label = Add<Text>(panel, "TextContent");
            // The coins label is used only by the paid button components; the free ones never
            // receive it.
            var coins = Add<Text>(panel, "TextCoins");
            r.Spinner = Add<Image>(button.transform, "ImageLoading");
            r.Spinner.gameObject.SetActive(spinning);
            var icon = Add<Image>(button.transform, "ImageLoadAd");
            r.AdIcon = icon.gameObject;
            var go = button.gameObject;
            // Only the six names in Games have a case; any other name leaves Resumed unset.
            switch (game)
            {
                case "Game2048":
                {
                    var mgr = Add<GameMgr2048>(root.transform, "GameManager");
                    mgr.tipUI = r.Tip.transform;
                    // This score of 77 is what Resumed later expects to find in
                    // ReliveData.game2048Score.
                    mgr.totalScore = 77;
                    if (free)
                    {
                        var b = go.AddComponent<Game2048_ButtonFreeRevive>();
                        (b.textCoin, b.imageLoading, b.imageLoadAd, b.gameManager) = (r.Label, r.Spinner, icon, mgr.gameObject);
                    }
                    else
                    {
                        var b = go.AddComponent<Game2048_ButtonRelive>();
                        (b.textContent, b.textCoins, b.gameManager) = (r.Label, coins, mgr.gameObject);
                    }
                    // 2048 revives by reloading its scene with the score kept.
                    r.Resumed = () => SceneManager.GetActiveScene().name == "Game2048"
                        && ReliveData.isGame2048Relive && ReliveData.game2048Score == 77;
                    break;
                }
                case "JumpNew":
                {
                    var mgr = Add<MiniGamesJump.GameMgr>(root.transform, "GameMgr");
                    (mgr.tipUI, mgr.IsGameOver) = (r.Tip.transform, true);
                    var player = new GameObject("PlayerParent").transform;
                    player.SetParent(root.transform);
                    var body = new GameObject("Player").transform;
                    body.SetParent(player);
                    body.localEulerAngles = new Vector3(0, 0, 90);
                    // Resumed expects the player at (3, 5, 4), four units higher than this
                    // beforePos, with the body's 90-degree z rotation reset to zero.
                    MiniGamesJump.JumpPlayer.beforePos = new Vector3(3, 1, 4);
                    if (free)
                    {
                        var b = go.AddComponent<JumpNew_ButtonFreeRevive>();
                        (b.textContent, b.imageLoading, b.imageLoadAd, b.uiPlayerAgainPanel, b.playerParent) = (r.Label, r.Spinner, icon, panel, player);
                    }
                    else
                    {
                        var b = go.AddComponent<JumpNew_ButtonRelive>();
                        (b.textContent, b.textCoins, b.uiPlayerAgainPanel, b.playerParent) = (r.Label, coins, panel, player);
                    }
                    r.Resumed = () => !mgr.IsGameOver && player.localPosition == new Vector3(3, 5, 4)
                        && body.localEulerAngles == Vector3.zero && !panel.gameObject.activeSelf;
                    break;
                }
                case "Snake":
                {
                    var mgr = Add<MiniGames.Snake2.GameController>(root.transform, "GameController");
                    (mgr.tipUI, mgr.IsGameOver) = (r.Tip.transform, true);
                    // This score of 42 is what Resumed expects in ReliveData.gameSnakeScore.
                    Add<MiniGames.Snake2.ScoreManager>(root.transform, "ScoreManager").Score = 42;
                    if (free)
                    {
                        var b = go.AddComponent<Snake_ButtonFreeRevive>();
                        (b.textContent, b.imageLoading, b.imageLoadAd, b.uiPlayAgainPanel) = (r.Label, r.Spinner, icon, panel.gameObject);
                    }
                    else
                    {
                        var b = go.AddComponent<Snake_ButtonRelive>();
                        (b.textContent, b.textCoins, b.uiPlayAgainPanel) = (r.Label, coins, panel.gameObject);
                    }
                    r.Resumed = () => !mgr.IsGameOver && ReliveData.isGameSnakeRelive
                        && ReliveData.gameSnakeScore == 42 && !panel.gameObject.activeSelf;
                    break;
                }
                case "Tower":
                {
                    var mgr = Add<MiniGames.Tower.GameManager>(root.transform, "GameManager");
                    (mgr.tipUI, mgr.IsGameOver) = (r.Tip.transform, true);
                    var counter = Add<Text>(root.transform, "Counter");
                    // The counter starts hidden; Resumed requires it to be shown again.
                    counter.gameObject.SetActive(false);
                    if (free)
                    {
                        var b = go.AddComponent<Tower_ButtonFreeRevive>();
                        (b.textContent, b.imageLoading, b.imageLoadAd, b.uiPlayAgainPanel, b.counterText) = (r.Label, r.Spinner, icon, panel, counter);
                    }
                    else
                    {
                        var b = go.AddComponent<Tower_ButtonRelive>();
                        (b.textContent, b.textCoins, b.uiPlayAgainPanel, b.counterText) = (r.Label, coins, panel, counter);
                    }
                    r.Resumed = () => !mgr.IsGameOver && counter.gameObject.activeSelf && !panel.gameObject.activeSelf;
                    break;
                }
                case "BallTQWZ":
                {
                    var ui = Add<TalroDor.CCBAN.UIManager>(root.transform, "Canvas");
                    bool replayed = false;
                    // The flag flips only when UIManager raises ReplayButtonClicked, which is half
                    // of this game's Resumed check.
                    ui.ReplayButtonClicked += () => replayed = true;
                    // The ball game's manager (its round is in BallGameTests) sets instance in its Start;
                    // here it stays asleep and only lends its tip window.
                    var sleeping = new GameObject("GameManager");
                    // Deactivating the object keeps the manager's Start from running, so instance
                    // is assigned by hand below.
                    sleeping.SetActive(false);
                    var mgr = sleeping.AddComponent<TalroDor.CCBAN.GameManager>();
                    mgr.tipUI = r.Tip.transform;
                    TalroDor.CCBAN.GameManager.instance = mgr;
                    if (free)
                    {
                        var b = go.AddComponent<BallTQWZ_ButtonFreeRevive>();
                        (b.textContent, b.imageLoading, b.imageLoadAd, b.uiPlayAgainPanel, b.canvas) = (r.Label, r.Spinner, icon, panel.gameObject, ui.gameObject);
                    }
                    else
                    {
                        var b = go.AddComponent<BallTQWZ_ButtonRelive>();
                        (b.textContent, b.textCoins, b.uiPlayAgainPanel, b.canvas) = (r.Label, coins, panel.gameObject, ui.gameObject);
                    }
                    r.Resumed = () => replayed && ReliveData.isBallTQWZRelive;
                    break;
                }
                case "BallTYT":
                {
                    var mgr = Add<MiniGamesBall.GameMgrBall>(root.transform, "GameMgrBall");
                    (mgr.tipUI, mgr.IsGameOver) = (r.Tip.transform, true);
                    if (free)
                    {
                        var b = go.AddComponent<BallTYT_ButtonFreeRevive>();
                        (b.textContent, b.imageLoading, b.imageLoadAd, b.spwanManagerObj) = (r.Label, r.Spinner, icon, mgr.gameObject);
                    }
                    else
                    {
                        var b = go.AddComponent<BallTYT_ButtonRelive>();
                        (b.textContent, b.textCoins, b.spwanManagerObj) = (r.Label, coins, mgr.gameObject);
                    }
                    // For this game Resumed only checks that the game-over flag was cleared.
                    r.Resumed = () => !mgr.IsGameOver;
                    break;
                }
            }
            // Activating the root now wakes all the added components with their references already
            // set.
            root.SetActive(true);
            return r;
        }
    }

    public class ReviveTests : AdsSceneTest
    {
        [Theory]
        [MemberData(nameof(ReviveRig.Games), MemberType = typeof(ReviveRig))]
        public void ConfirmedReviveTakesCoinsDoublesThePriceAndResumes(string game)
        {
            // With 50 coins and the first-revive price of 20, the expected balance afterwards is
            // 30.
            Boot(coins: 50);
            var rig = ReviveRig.Build(game, free: false);
            Assert.Equal("Do you want to spend 20 coin to revive", rig.Label.text);

            Assert.True(EngineHost.Click(rig.Button));
            Assert.True(rig.Tip.activeSelf);
            // The question shows the price followed by the current coins in brackets: "20(50)".
            Assert.Equal("Do you want to spend 20(50) coin to revive", TipText(rig.Tip));
            Press(rig.Tip, "Panel/ButtonPositive");
            Assert.False(rig.Tip.activeSelf);
            // A second of engine time lets the revive finish, including 2048's scene reload.
            EngineHost.RunSeconds(1);

            Assert.Equal(30, CoinEntity.Instance.coin);
            Assert.Equal(30, PlayerPrefs.GetInt("Coin"));
            // One paid revive moves reliveTime from 1 to 2, which doubles the next price to 40.
            Assert.Equal(2, ReliveData.reliveTime);
            Assert.True(rig.Resumed());
        }

        [Theory]
        [MemberData(nameof(ReviveRig.Games), MemberType = typeof(ReviveRig))]
        public void ButtonIsOnOnlyWithCoinsForThePriceEachTimeItShows(string game)
        {
            // Setting reliveTime before Boot makes the price 40, so 39 coins is one coin short and
            // the click must fail without opening the tip.
            ReliveData.reliveTime = 2;
            Boot(coins: 39);
            var rig = ReviveRig.Build(game, free: false);
            Assert.Equal("Do you want to spend 40 coin to revive", rig.Label.text);
            Assert.False(EngineHost.Click(rig.Button));
            Assert.False(rig.Tip.activeSelf);

            CoinSystem.instance.AddCoin(1);
            rig.Panel.SetActive(false);
            // Hiding and reshowing the panel makes the button recheck the coins; 39 + 1 = 40 now
            // covers the price.
            rig.Panel.SetActive(true);
            Assert.True(rig.Interactable);
        }

        [Theory]
        [MemberData(nameof(ReviveRig.Games), MemberType = typeof(ReviveRig))]
        public void ConfirmWithTooFewCoinsShowsTheLackDialogAndKeepsTheGameOver(string game)
        {
            Boot(coins: 30);
            var rig = ReviveRig.Build(game, free: false);
            Assert.True(EngineHost.Click(rig.Button));
            // 30 − 15 leaves 15 coins, under the 20 price that was affordable when the button was
            // clicked.
            CoinSystem.instance.SubCoin(15); // spent elsewhere while the question is open

            Press(rig.Tip, "Panel/ButtonPositive");
            Assert.Equal("Lack of gold coins", TipText(rig.Tip));
            Assert.True(rig.Tip.transform.Find("Panel/ButtonConfirm").gameObject.activeSelf);
            EngineHost.RunSeconds(1);
            // The failed confirm takes no coins and leaves reliveTime at 1.
            Assert.Equal(15, CoinEntity.Instance.coin);
            Assert.Equal(1, ReliveData.reliveTime);
            Assert.False(rig.Resumed());
        }

        [Fact]
        public void PlayAgainPanelsHomeButtonGoesToTheHall()
        {
            Boot();
            var panel = new GameObject("UIPlayAgain");
            // The panel is built inactive and its children are added by the names UIPlayAgainBase
            // looks for, before it is shown and Init is called.
            panel.SetActive(false);
            foreach (var name in new[] { "ButtonPlayAgain", "ButtonHome" })
            {
                NewButton(panel.transform, name);
            }
            foreach (var name in new[] { "GoScoreCurrent", "GoHighScore", "TextScore", "TextHighScore", "TextOverHead", "TextTips" })
            {
                Add<Text>(panel.transform, name);
            }
            var ui = panel.AddComponent<UIPlayAgainBase>();
            panel.SetActive(true);
            ui.Init();

            Press(panel, "ButtonHome");
            EngineHost.RunSeconds(1);
            // The home button leads to the "Hall" scene once a second of engine time has passed.
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }
    }
}
