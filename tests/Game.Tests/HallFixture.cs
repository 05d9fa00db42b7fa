using System.Linq;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Base of the hall tests: the game started as the example starts it ("_Init", then the hall through
    /// the version server), with the hall's static state put back through the code's own fields.
    /// </summary>
    public abstract class HallTest : GameTest
    {
        /// <summary> The PlayerPrefs key HttpPost keeps a non-zero server reply under. </summary>
        protected static string VersionKey => "name=fengkuangtiaoyitiao&version=" + Application.version + "&platform=vivo";

        protected VersionServer Server;

        protected HallTest()
        {
            DateInfo date = DateInfo.Instance;
            date.dateTime = null;
            date.signedCount = 0;
            date.lookAdDate = null;
            date.shareGameDate = null;
            date.loginGameDate = null;
            CoinSystem.dicUnLockedGame = null;
            CoinEntity.Instance.coin = 0;
            CoinEntity.Instance.times = 0;
            ReliveData.lookAdCount = 0;
            ReliveData.shareCount = 0;
            ReliveData.isLogin = false;
            ReliveData.playerName = null;
            ReliveData.isLoginDaily = 0;
            ReliveData.lanuageValue = 0;
            ReliveData.languageStr = null;
            LocalizationManager.CurrentLanguage = "Chinese";
            Scenes.Register();
        }

        /// <summary>
        /// Starts the version server with reply, loads "_Init" and runs until the hall has started.
        /// serverDown stops the server first (the request fails).
        /// </summary>
        protected void StartGame(string reply = "1", bool serverDown = false)
        {
            Server = VersionServer.Start(reply);
            if (serverDown)
            {
                Server.Stop();
            }
            System.Environment.SetEnvironmentVariable("VERSION_SERVER_URL", Server.Url);
            SceneManager.LoadScene("_Init");
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Hall"), "the hall did not load");
            EngineHost.RunSeconds(0.5f);
        }

        /// <summary> Opens a game from the hall list, then goes back through its home button (HomeBtn). </summary>
        protected static void VisitGame(string button)
        {
            Click("UIHall/Scroll View/Viewport/Content/" + button);
            EngineHost.RunSeconds(1f);
            Assert.NotEqual("Hall", SceneManager.GetActiveScene().name);
            GoHome();
        }

        /// <summary> The game's home button (HomeBtn), then runs until the hall is back. </summary>
        protected static void GoHome()
        {
            Click("Game/HomeBtn");
            EngineHost.RunSeconds(1f);
            Assert.Equal("Hall", SceneManager.GetActiveScene().name);
        }

        /// <summary> The object at "Root/child/..." (inactive ones too), as the example's commands name it. </summary>
        protected static GameObject Find(string path)
        {
            string[] parts = path.Split('/', 2);
            GameObject root = EngineHost.Roots().FirstOrDefault(r => r.name == parts[0]);
            Assert.NotNull(root);
            if (parts.Length == 1)
            {
                return root;
            }
            Transform t = root.transform.Find(parts[1]);
            Assert.False(t is null, path);
            return t.gameObject;
        }

        /// <summary> Taps the control at path (it must take the tap) and runs a frame. </summary>
        protected static void Click(string path)
        {
            Assert.True(EngineHost.Click(Find(path)), "not pressed: " + path);
            EngineHost.RunFrame();
        }

        protected static string Text(string path)
        {
            return Find(path).GetComponent<Text>().text;
        }

        protected static bool Shown(string path)
        {
            return Find(path).activeInHierarchy;
        }

        protected static bool Interactable(string path)
        {
            Selectable control = Find(path).GetComponent<Selectable>();
            return control.interactable && control.enabled;
        }

        protected static string HallCoins => Text("UIHall/CoinGroup/TextCoin");

        /// <summary> The tip window's title and content, as the player reads them. </summary>
        protected static string Tip => Text("UIHall/TipUI/Panel/TextTitle") + "|" + Text("UIHall/TipUI/Panel/TextContent");

        public override void Dispose()
        {
            Server?.Stop();
            // Other tests load these names as empty scenes.
            EngineHost.RegisterScene("_Init", () => { });
            EngineHost.RegisterScene("Hall", () => { });
            ReliveData.lanuageValue = 0;
            LocalizationManager.CurrentLanguage = "Chinese";
            base.Dispose();
        }
    }
}
