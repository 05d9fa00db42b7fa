/*
 * Lets the player pick a language from a dropdown where index 0 is Chinese and 1 is English. The
 * choice is kept in ReliveData, its name is saved to PlayerPrefs under "Language", and
 * UpdateSettingUI is raised so other screens refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanuageController : MonoBehaviour
{

    Dropdown dropdown;
    Text textLanguage;

    void Awake()
    {
        dropdown = GetComponent<Dropdown>();
        textLanguage = transform.Find("TextLanguage").GetComponent<Text>();
        dropdown.onValueChanged.AddListener(Dropdown_OnValueChanged);
    }

    void Start()
    {
        // The listener is already attached in Awake, so if this value differs from the current
        // one, Unity's setter fires Dropdown_OnValueChanged, which saves the choice and raises the
        // event.
        dropdown.value = ReliveData.lanuageValue;
        if (dropdown.value == 0)
        {
            textLanguage.text = "中文";
        }
        else if (dropdown.value == 1)
        {
            textLanguage.text = "English";
        }
    }

    void Dropdown_OnValueChanged(int value)
    {
        ReliveData.lanuageValue = value;
        // Any other index leaves the label and languageStr as they were but still saves and raises
        // the event.
        if (value == 0)
        {
            textLanguage.text = "中文";
            ReliveData.languageStr = "中文";
        }
        else if (value == 1)
        {
            textLanguage.text = "English";
            ReliveData.languageStr = "English";

        }
        PlayerPrefs.SetString("Language", ReliveData.languageStr);
        EventDispatcher.TriggerEvent(GameCore.EMessageType.UpdateSettingUI);

    }
}
