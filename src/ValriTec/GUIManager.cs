/*
 * Updates the in-game UI. SetToggle flips the flag and shows or hides the flag text to match.
 * SetFlags and SetBombs write counts to their labels, and the game-over and win methods each hide
 * the HUD and show their own screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ValriTec
{
    public class GUIManager : MonoBehaviour
    {
        public Text flagsLabel;
        public Text bombsLabel;

        public UIScreenDisplay flagText;
        public UIScreenDisplay inGameHUD;
        public UIScreenDisplay gameOverScreen;
        public UIScreenDisplay winScreen;

        public bool flag;

        public void SetToggle()
        {
            // The flag starts false unless set in the inspector, so the first call shows flagText.
            flag = !flag;

            if (flag)
            {
                flagText.Show();
            }
            else
            {
                flagText.Hide();
            }
        }

        public void SetFlags(int value)
        {
            // Concatenating with an empty string turns the int into text; for example, 7 becomes
            // "7".
            flagsLabel.text = string.Empty + value;
        }

        public void SetBombs(int value)
        {
            bombsLabel.text = string.Empty + value;
        }

        public void ShowGameOver()
        {
            inGameHUD.Hide();
            gameOverScreen.Show();
        }

        public void ShowWin()
        {
            inGameHUD.Hide();
            winScreen.Show();
        }
    }
}
