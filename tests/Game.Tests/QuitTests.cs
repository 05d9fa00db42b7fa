/*
 * Checks the ways a hall session can end. The hall's quit button and the Escape key each produce
 * an "exitGame" call on ChannelActivity and a quit request on EngineHost. The quit panel toggles
 * open and shut on each OpenPanel call, and only its Quit button exits. An SDK exit request does
 * nothing while the "_Start" scene is active. Every test runs HallTest's StartGame before acting.
 */
using System.Linq;
using AndroidSdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class QuitTests : HallTest
    {
        /// <summary>
        /// Passing true to GetComponentsInChildren includes inactive children, which matters
        /// because the panel starts hidden; Single throws if there is no QuitGamePanel or more than
        /// one.
        /// </summary>
        static GameObject QuitPanel => Find("GameManager").GetComponentsInChildren<QuitGamePanel>(true).Single().gameObject;

        [Fact]
        public void HallQuitButtonExitsThroughTheSdk()
        {
            StartGame();
            Click("UIHall/QuitBtn");

            Assert.Contains("exitGame", ChannelActivity.Calls);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void EscapeExits()
        {
            StartGame();
            EngineHost.SetKey(KeyCode.Escape, true);
            EngineHost.RunFrame();

            // Holding Escape through one frame must give exactly one "exitGame", so Count is
            // checked rather than Contains.
            Assert.Equal(1, ChannelActivity.Calls.Count(c => c == "exitGame"));
            Assert.True(EngineHost.QuitRequested);
        }

        [Theory]
        [InlineData("Back", false)]
        [InlineData("Quit", true)]
        public void QuitPanelOpensAsAToggleAndItsQuitExits(string button, bool quits)
        {
            StartGame();
            GameObject panel = QuitPanel;
            Assert.False(panel.activeSelf);
            // Three OpenPanel calls in a row go open, shut, open, so the button below is clicked
            // on a visible panel.
            QuitGamePanel.OpenPanel();
            Assert.True(panel.activeSelf);
            QuitGamePanel.OpenPanel();
            Assert.False(panel.activeSelf);
            QuitGamePanel.OpenPanel();

            Assert.True(EngineHost.Click(panel.transform.Find("BG/" + button).gameObject));

            // The two cases end differently: "Back" leaves no quit request and hides the panel,
            // while "Quit" requests the quit and the panel stays active.
            Assert.Equal(quits, EngineHost.QuitRequested);
            Assert.Equal(quits, panel.activeSelf);
        }

        [Theory]
        [InlineData("_Start", false)]
        [InlineData("Hall", true)]
        public void SdkExitIsIgnoredOnTheStartScene(string scene, bool quits)
        {
            StartGame();
            SceneManager.LoadScene(scene);
            // The frame lets the scene load take effect before ExitGame checks which scene is
            // active.
            EngineHost.RunFrame();

            SDKManager.Instance.ExitGame();

            Assert.Equal(quits, ChannelActivity.Calls.Contains("exitGame"));
            Assert.Equal(quits, EngineHost.QuitRequested);
        }
    }
}
