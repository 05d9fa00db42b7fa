/*
 * Tests the minesweeper GUIManager's flag toggle, counters and end screens, the TextBehavior
 * points text, and GameSerializer's save and load through PlayerPrefs. OpenHud builds the canvas
 * while it is inactive, assigns every GUIManager field, then activates it and runs a frame, so the
 * component starts with all of its references already set. The HUD tests then call GUIManager
 * directly or click the wired flag button and read which objects are active.
 */
using UnityEngine;
using UnityEngine.UI;
using ValriTec;
using Xunit;

namespace Game.Tests
{
    /// <summary>The minesweeper HUD (GUIManager), floating points text and GameSerializer saves.</summary>
    public class MinesweeperTests : GameTest
    {
        private GUIManager _gui;
        /// <summary>
        /// Handles kept by OpenHud so the tests can read each object's activeSelf.
        /// </summary>
        private GameObject _flagText, _hud, _gameOver, _win, _flagButton;

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>The MineMap scene's canvas: counters, flag text, HUD, end screens and the flag toggle button.</summary>
        private void OpenHud()
        {
            var canvas = new GameObject("Canvas");
            // Unity defers Awake on an inactive object, so GUIManager does not run before its
            // fields are assigned below.
            canvas.SetActive(false);
            _gui = canvas.AddComponent<GUIManager>();
            _hud = Child(canvas, "InGameHUD");
            _gui.flagsLabel = Child(_hud, "Flags").AddComponent<Text>();
            _gui.bombsLabel = Child(_hud, "Bombs").AddComponent<Text>();
            _flagText = Child(canvas, "FlagText");
            _gameOver = Child(canvas, "GameOver");
            _win = Child(canvas, "Win");
            _gui.flagText = _flagText.AddComponent<UIScreenDisplay>();
            _gui.inGameHUD = _hud.AddComponent<UIScreenDisplay>();
            _gui.gameOverScreen = _gameOver.AddComponent<UIScreenDisplay>();
            _gui.winScreen = _win.AddComponent<UIScreenDisplay>();
            // The flag text and both end screens start hidden, so the tests can see them being
            // turned on.
            _flagText.SetActive(false);
            _gameOver.SetActive(false);
            _win.SetActive(false);
            var button = Child(_hud, "FlagButton").AddComponent<Button>();
            // The button calls SetToggle, so a click goes through the same call a real button
            // would make.
            button.onClick.AddListener(_gui.SetToggle);
            _flagButton = button.gameObject;
            canvas.SetActive(true);
            // One frame lets the newly active components run Start.
            EngineHost.RunFrame();
        }

        [Fact]
        public void FlagToggleCountersAndGameOverScreen()
        {
            OpenHud();

            // The first click sets flag and shows the flag text; the second click hides the text
            // again.
            Assert.True(EngineHost.Click(_flagButton));
            Assert.True(_gui.flag);
            Assert.True(_flagText.activeSelf);
            Assert.True(EngineHost.Click(_flagButton));
            Assert.False(_flagText.activeSelf);

            // The counters are written as plain numbers into their labels.
            _gui.SetFlags(3);
            _gui.SetBombs(10);
            Assert.Equal("3", _gui.flagsLabel.text);
            Assert.Equal("10", _gui.bombsLabel.text);

            // Game over hides the HUD and shows only the game-over screen, leaving the win screen
            // off.
            _gui.ShowGameOver();
            Assert.False(_hud.activeSelf);
            Assert.True(_gameOver.activeSelf);
            Assert.False(_win.activeSelf);
        }

        [Fact]
        public void WinHidesTheHudAndShowsTheWinScreen()
        {
            OpenHud();
            _gui.ShowWin();
            Assert.False(_hud.activeSelf);
            Assert.True(_win.activeSelf);
            Assert.False(_gameOver.activeSelf);
        }

        [Fact]
        public void PointsTextShowsItsPointsPunchesAndRises()
        {
            var go = new GameObject("Points");
            // The object stays inactive until points and upVelocity are set, so TextBehavior
            // starts with those values.
            go.SetActive(false);
            var mesh = go.AddComponent<TextMesh>();
            var text = go.AddComponent<TextBehavior>();
            text.points = 250;
            text.upVelocity = 0.1f;
            go.SetActive(true);

            EngineHost.RunFrames(5);

            Assert.Equal("250", mesh.text);
            // An iTween component on the object shows that a scale tween was started, and the
            // scale has already left one.
            Assert.NotNull(go.GetComponent<iTween>());
            Assert.NotEqual(Vector3.one, go.transform.localScale);
            // The range allows for frame-time variation instead of pinning one exact height after
            // five frames.
            Assert.InRange(go.transform.position.y, 0.39f, 0.51f);
        }

        [Fact]
        public void SerializerSavesAndLoadsAnObjectInPlayerPrefs()
        {
            var scene = new SaveStarScene();
            // Two non-default entries make the array comparison prove that stored values come
            // back, not just defaults.
            scene.ArrStarsType[0] = 3;
            scene.ArrStarsType[99] = 1;

            GameSerializer.Instance.SaveElement(scene, "StarScene");
            var read = GameSerializer.Instance.GetElement<SaveStarScene>("StarScene");

            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("StarScene")));
            // The loaded object is a new instance built from the stored string, not the one that
            // was saved.
            Assert.NotSame(scene, read);
            Assert.Equal(scene.ArrStarsType, read.ArrStarsType);
            // A key that was never saved gives null rather than a default object.
            Assert.Null(GameSerializer.Instance.GetElement<SaveStarScene>("Missing"));
        }
    }
}
