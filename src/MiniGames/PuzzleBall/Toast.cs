using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.PuzzleBall
{
    /// <summary>
    /// 提示条：显示一段文字，几秒后隐藏。instance 是最后一个唤醒的
    /// </summary>
    public class Toast : MonoBehaviour
    {
        public static Toast instance;

        /// <summary>
        /// Shown while a message is up; a child of this object, not the object itself.
        /// </summary>
        public Text messageText;

        private Coroutine _hide;

        private void Awake()
        {
            instance = this;
            messageText.gameObject.SetActive(false);
        }

        /// <summary>
        /// A new message replaces the one showing and restarts the time.
        /// </summary>
        public void ShowMessage(string message, float seconds)
        {
            messageText.text = message;
            messageText.gameObject.SetActive(true);
            if (_hide != null)
            {
                StopCoroutine(_hide);
            }
            _hide = StartCoroutine(HideAfter(seconds));
        }

        private IEnumerator HideAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            messageText.gameObject.SetActive(false);
            _hide = null;
        }
    }
}
