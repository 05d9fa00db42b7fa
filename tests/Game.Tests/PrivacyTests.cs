/*
 * Checks the hall's privacy consent, stored as PlayerPrefs "PrivacyProto", where only the value 1
 * counts as agreed. Without that value the protocol view shows at start and the toggle is off. The
 * agree button or ticking the toggle stores 1 and hides the view, and the toggle's label opens the
 * view again. The Jump hall entry loads its scene only after consent is stored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PrivacyTests : HallTest
    {
        const string View = "UIHall/PrivacyProtocolView";

        [Fact]
        public void AgreeButtonStoresConsentAndHidesTheView()
        {
            StartGame();
            Assert.True(Shown(View));

            Click(View + "/ButtonAgree");

            Assert.False(Shown(View));
            Assert.Equal(1, PlayerPrefs.GetInt("PrivacyProto"));
            Assert.True(Find("UIHall/ProtocolToggle").GetComponent<Toggle>().isOn);
        }

        [Fact]
        public void TickingTheToggleAgreesAndUntickingKeepsConsent()
        {
            StartGame();
            Click("UIHall/ProtocolToggle");
            Assert.False(Shown(View));
            Assert.Equal(1, PlayerPrefs.GetInt("PrivacyProto"));

            // Unticking the toggle leaves the stored 1 in place, so consent is never withdrawn
            // this way.
            Click("UIHall/ProtocolToggle");
            Assert.Equal(1, PlayerPrefs.GetInt("PrivacyProto"));
            // The label opens the view again even though consent is already stored.
            Click("UIHall/ProtocolToggle/LabelBtn");
            Assert.True(Shown(View));
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(2, true)]
        [InlineData(1, false)]
        public void TheViewShowsAtStartUntilConsentIsStored(int stored, bool shown)
        {
            // Both 0 and 2 show the view, so any value but 1 is treated as no consent.
            PlayerPrefs.SetInt("PrivacyProto", stored);
            StartGame();
            Assert.Equal(shown, Shown(View));
            Assert.Equal(!shown, Find("UIHall/ProtocolToggle").GetComponent<Toggle>().isOn);
        }

        [Theory]
        [InlineData(false, "Hall")]
        [InlineData(true, "JumpNew")]
        public void JumpHallEntryNeedsConsent(bool agreed, string scene)
        {
            if (agreed)
            {
                PlayerPrefs.SetInt("PrivacyProto", 1);
            }
            StartGame("0");
            // The view is hidden by hand so that the Jump button can be clicked; any view seen
            // afterwards was brought back by the click.
            Find(View).SetActive(false);

            Click("UIHall/JumpHall/ButtonJump");
            EngineHost.RunSeconds(1f);

            Assert.Equal(scene, SceneManager.GetActiveScene().name);
            if (!agreed)
            {
                Assert.True(Shown(View));
            }
        }
    }
}
