/*
 * Holds the HUD and game-over panels along with their text fields, all assigned in the Inspector.
 * Each button handler only raises its matching event, and the display and score setters write
 * directly to the referenced objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TalroDor.CCBAN
{
    /// <summary>
    /// The ball game's HUD and game-over panels. The scene's buttons call the On…Button methods,
    /// which raise the events GameManager listens to.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public event Action PlayButtonClicked;
        public event Action WatchAdButtonClicked;
        public event Action RateButtonClicked;
        public event Action MainMenuButtonClicked;
        public event Action ReplayButtonClicked;

        /// <summary>
        /// Every serialized field starts as null and must be set in the Inspector, or the setter
        /// that uses it throws a NullReferenceException when called.
        /// </summary>
        [SerializeField]
        private GameObject hudPanel = null;

        [SerializeField]
        private Text hudCoinsText = null;

        [SerializeField]
        private Text hudBestScoreText = null;

        [SerializeField]
        private Text hudCurrentScoreText = null;

        [SerializeField]
        private GameObject gameOverPanel = null;

        [SerializeField]
        private Text gameOverBestScoreText = null;

        [SerializeField]
        private Text gameOverCurrentScoreText = null;

        public void OnPlayButton()
        {
            // Because of the null-conditional call, a click with no subscriber does nothing.
            PlayButtonClicked?.Invoke();
        }

        public void OnWatchAdButton()
        {
            WatchAdButtonClicked?.Invoke();
        }

        public void OnRateButton()
        {
            RateButtonClicked?.Invoke();
        }

        public void OnMainMenuButton()
        {
            MainMenuButtonClicked?.Invoke();
        }

        public void OnReplayButton()
        {
            ReplayButtonClicked?.Invoke();
        }

        /// <summary>
        /// Activates or deactivates the whole panel object, which also shows or hides all of its
        /// children.
        /// </summary>
        public void DisplayHUD(bool isShown)
        {
            hudPanel.SetActive(isShown);
        }

        public void DisplayGameOver(bool isShown)
        {
            gameOverPanel.SetActive(isShown);
        }

        /// <summary>
        /// Numbers are written with int.ToString, so they get no grouping or padding, and 1500
        /// shows as "1500".
        /// </summary>
        public void SetHUDCoins(int coins)
        {
            hudCoinsText.text = coins.ToString();
        }

        public void SetHUDBestScore(int score)
        {
            hudBestScoreText.text = score.ToString();
        }

        public void SetHUDCurrentScore(int score)
        {
            hudCurrentScoreText.text = score.ToString();
        }

        /// <summary>
        /// The game-over texts are separate from the HUD texts, so each pair must be set on its
        /// own, and a score shown in the HUD does not appear here until this setter is called.
        /// </summary>
        public void SetGameOverBestScore(int score)
        {
            gameOverBestScoreText.text = score.ToString();
        }

        public void SetGameOverCurrentScore(int score)
        {
            gameOverCurrentScoreText.text = score.ToString();
        }
    }
}
