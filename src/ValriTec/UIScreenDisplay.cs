/*
 * Shows or hides a screen by turning on or off the GameObject this component is attached to.
 */
using UnityEngine;

namespace ValriTec
{
    /// <summary>
    /// 界面显隐
    /// </summary>
    public class UIScreenDisplay : MonoBehaviour
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            // Show can still be called later, because direct method calls work on inactive
            // objects.
            gameObject.SetActive(false);
        }
    }
}
