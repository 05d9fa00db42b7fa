/*
 * Drives the hall's settings dropdown and checks that index 1 switches everything to English and
 * index 0 switches back to Chinese. The checks cover the PlayerPrefs "Language" value, the visible
 * labels, the localization manager's current language, FairyGUI's default font and its strings
 * source. The theory starts the hall with a stored value, or none, and checks the language picked
 * at startup in ReliveData, the dropdown, GameMgr and the sign button's text.
 */
using FairyGUI;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LanguageTests : HallTest
    {
        const string Dropdown = "UIHall/SettingUI/Content/Dropdown";
        const string Login = "UIHall/SettingUI/Content/ButtonLogin/";

        [Fact]
        public void TheSettingsDropdownSwitchesTheLanguage()
        {
            StartGame();
            Click("UIHall/ButtonSetting");
            Assert.Equal("登陆FB获得", Text(Login + "TextContent"));

            Assert.True(EngineHost.Select(Find(Dropdown), 1));

            Assert.Equal("English", PlayerPrefs.GetString("Language"));
            Assert.Equal("English", Text(Dropdown + "/TextLanguage"));
            Assert.Equal("Login to get", Text(Login + "TextContent"));
            Assert.Equal("login", Text(Login + "Text"));
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            Assert.Equal("Arial", UIConfig.defaultFont);
            // The English strings source is kept so the switch back can be shown to install a
            // different source object.
            var english = UIPackage.stringsSource;

            Assert.True(EngineHost.Select(Find(Dropdown), 0));

            Assert.Equal("中文", PlayerPrefs.GetString("Language"));
            Assert.Equal("登陆FB获得", Text(Login + "TextContent"));
            Assert.Equal("Chinese", LocalizationManager.CurrentLanguage);
            Assert.Equal("minijz", UIConfig.defaultFont);
            Assert.NotNull(UIPackage.stringsSource);
            // NotSame proves that choosing Chinese installs its own source rather than leaving the
            // English one in place.
            Assert.NotSame(english, UIPackage.stringsSource);
        }

        [Theory]
        [InlineData("English", 1, "English", "CommonSign")]
        [InlineData("中文", 0, "Chinese", "普通签到")]
        [InlineData(null, 0, "Chinese", "普通签到")]
        public void TheHallStartsInTheStoredLanguage(string stored, int index, string language, string signText)
        {
            // The null case stores nothing, so startup meets an empty preference.
            if (stored != null)
            {
                PlayerPrefs.SetString("Language", stored);
            }
            StartGame();

            // With no stored value, startup writes the Chinese name itself, which is why the null
            // row expects the same results as the Chinese row.
            Assert.Equal(stored ?? "中文", PlayerPrefs.GetString("Language"));
            Assert.Equal(index, ReliveData.lanuageValue);
            Assert.Equal(index, Find(Dropdown).GetComponent<Dropdown>().value);
            Assert.Equal(language, LocalizationManager.CurrentLanguage);
            // IsChinese is true exactly when the dropdown index is 0, the same index that
            // ReliveData and the dropdown hold.
            Assert.Equal(index == 0, GameMgr.Instance.IsChinese);
            Assert.Equal(signText, Text("UIHall/SignUI/Panel/ButtonSign/TextSignBtn"));
        }
    }
}
