/*
 * Wires the hall's main menu. Awake looks up five buttons by child name and binds four of them to
 * UIHall.instance.OnItemClick, each with a fixed game key. The fifth button hides this menu
 * object. The look-ups must run before the bindings, because the listeners are attached to the
 * fields the look-ups fill.
 */
using MiniGames.PuzzleBall;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGamesHall
{
    public class MainUI : MonoBehaviour
    {
        private Button buttonJump;
        private Button buttonSnake;
        private Button buttonGame2048;
        private Button buttonTower;
        private Button buttonMore;
        void Awake()
        {
            InitUIOnAwake();
            InitDataOnAwake();
            InitListenerOnAwake();

        }
        private void InitUIOnAwake()
        {
            // Each Find expects a direct child with exactly this name and a Button component. A
            // missing child makes Awake throw before any listener is bound.
            buttonJump = transform.Find("ButtonJump").GetComponent<Button>();
            buttonSnake = transform.Find("ButtonSnake").GetComponent<Button>();
            buttonGame2048 = transform.Find("ButtonGame2048").GetComponent<Button>();
            buttonTower = transform.Find("ButtonTower").GetComponent<Button>();
            buttonMore = transform.Find("ButtonMore").GetComponent<Button>();
        }

        private void InitDataOnAwake()
        {

        }

        /// <summary>
        /// This runs after InitUIOnAwake in Awake, because it needs the button fields already
        /// filled.
        /// </summary>
        private void InitListenerOnAwake()
        {
            buttonJump.onClick.AddListener(ButtonJump_OnClick);
            buttonSnake.onClick.AddListener(ButtonSnake_OnClick);
            buttonGame2048.onClick.AddListener(ButtonGame2048_OnClick);
            buttonTower.onClick.AddListener(ButtonTower_OnClick);
            buttonMore.onClick.AddListener(ButtonMore_OnClick);
        }
        private void ButtonJump_OnClick()
        {
            // The keys "Jump", "Snake", "Game2048" and "Tower" are matched by UIHall; renaming one
            // here breaks that game's launch.
            UIHall.instance.OnItemClick("Jump");
        }
        private void ButtonSnake_OnClick()
        {
            UIHall.instance.OnItemClick("Snake");
        }
        private void ButtonGame2048_OnClick()
        {
            UIHall.instance.OnItemClick("Game2048");
        }
        private void ButtonTower_OnClick()
        {
            UIHall.instance.OnItemClick("Tower");
        }
        private void ButtonMore_OnClick()
        {
            // This only deactivates this menu's own GameObject; no other panel is switched on
            // here.
            gameObject.SetActive(false);
        }
    }
}
