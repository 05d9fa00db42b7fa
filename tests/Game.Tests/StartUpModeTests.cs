/*
 * Maps the server's start-up reply to E_StartUpType and the hall layout. StartGame passes the
 * reply text. A kept reply under VersionKey is used on later starts without asking the server.
 * Being offline or a failed request falls back to Addit.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartUpModeTests : HallTest
    {
        const string List = "UIHall/Scroll View/Viewport/Content/";

        /// <summary>
        /// "0" and a non-number both give Addit, with the jump hall shown and sign-in shut; "1"
        /// gives FirstUI; "2" gives SecondUI with the image. "1,6,7" also gives FirstUI and hides
        /// the PuzzleBall and Snake buttons.
        /// </summary>
        [Theory]
        [InlineData("0", E_StartUpType.Addit, true, false, true)]
        [InlineData("1", E_StartUpType.FirstUI, false, false, false)]
        [InlineData("2", E_StartUpType.SecondUI, false, true, false)]
        [InlineData("1,6,7", E_StartUpType.FirstUI, false, false, false)]
        [InlineData("not a number", E_StartUpType.Addit, true, false, true)]
        public void ServerReplyPicksTheStartUpMode(string reply, E_StartUpType mode, bool jumpHall, bool image, bool signShut)
        {
            StartGame(reply);

            Assert.Equal(mode, SDKManager.Instance.StartUp);
            Assert.Equal(jumpHall, Shown("UIHall/JumpHall"));
            Assert.Equal(image, Shown("UIHall/Image"));
            Assert.Equal(mode != E_StartUpType.FirstUI, Shown("UIHall/FirstPanel"));
            // A new day: the sign-in panel opens unless the mode keeps it shut.
            Assert.Equal(!signShut, Shown("UIHall/SignUI"));
            bool hidden = reply == "1,6,7";
            Assert.Equal(!hidden, Shown(List + "ButtonPuzzleBall"));
            Assert.Equal(!hidden, Shown(List + "ButtonSnake"));
            Assert.True(Shown(List + "ButtonStar"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OfflineOrAFailedRequestStartsInAddit(bool offline)
        {
            if (offline)
            {
                // Reachability is changed before StartGame; in both cases no request is recorded
                // and the mode is Addit.
                EngineHost.InternetReachability = NetworkReachability.NotReachable;
            }
            StartGame("2", serverDown: !offline);

            Assert.Empty(Server.Requests);
            Assert.Equal(E_StartUpType.Addit, SDKManager.Instance.StartUp);
            Assert.True(Shown("UIHall/JumpHall"));
        }

        /// <summary>
        /// Of these replies only "2" is stored; "0" and "1,6,7" leave no key.
        /// </summary>
        [Theory]
        [InlineData("2", "2")]
        [InlineData("1,6,7", null)]
        [InlineData("0", null)]
        public void OnlyANumericNonZeroReplyIsKept(string reply, string kept)
        {
            StartGame(reply);
            Assert.Equal(kept, PlayerPrefs.HasKey(VersionKey) ? PlayerPrefs.GetString(VersionKey) : null);
        }

        [Fact]
        public void AKeptReplyIsUsedWithoutAskingTheServer()
        {
            PlayerPrefs.SetString(VersionKey, "2");
            StartGame("1");

            Assert.Empty(Server.Requests);
            Assert.Equal(E_StartUpType.SecondUI, SDKManager.Instance.StartUp);
            Assert.True(Shown("UIHall/Image"));
        }
    }
}
