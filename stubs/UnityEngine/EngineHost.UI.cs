// Stand-in for Unity's engine: host part for UI input (the EventSystem's press) and the PlayerPrefs file.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>File PlayerPrefs.Save writes; setting it loads the file when it exists.</summary>
        public static string PrefsFile
        {
            set => PlayerPrefs.FilePath = value;
        }

        /// <summary>Every PlayerPrefs value (int or string) by key.</summary>
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.All;

        /// <summary>
        /// Presses the Button (onClick) or flips the Toggle on go, as a tap does. Returns false and
        /// does nothing when go is missing or inactive, or its control is disabled or not interactable.
        /// </summary>
        public static bool Click(GameObject go)
        {
            Selectable control = Pressable(go);
            if (control is Button button)
            {
                button.onClick.Invoke();
                return true;
            }
            if (control is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
                return true;
            }
            return false;
        }

        /// <summary>Chooses option index of the Dropdown on go, under the same conditions as Click.</summary>
        public static bool Select(GameObject go, int index)
        {
            if (!(Pressable(go) is Dropdown dropdown) || index < 0 || index >= dropdown.options.Count)
            {
                return false;
            }
            dropdown.value = index;
            return true;
        }

        private static Selectable Pressable(GameObject go)
        {
            if (go == null)
            {
                return null;
            }
            Selectable control = go.GetComponent<Selectable>();
            return control != null && control.CanPress ? control : null;
        }
    }
}
