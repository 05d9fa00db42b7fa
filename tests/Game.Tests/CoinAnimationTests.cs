/*
 * Exercises two coin animations by building minimal hall objects in code and advancing the engine
 * clock. OpenCoins assembles a canvas with a coin label group, start and end markers and a
 * CoinsEffect holding three coins, keeping them in fields the CoinsEffect tests read. OpenEffect
 * builds a CoinEffect with three animator children, each carrying a text label. The tests step
 * time with EngineHost.RunSeconds and check positions, scale, activity and how often callbacks ran
 * at set moments.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The hall's coin animations, CoinsEffect (flying coins) and CoinEffect (three animated effects).</summary>
    public class CoinAnimationTests : GameTest
    {
        /// <summary>
        /// The position the tests treat as a coin's idle place: coins not in flight are expected to
        /// sit here, both before a flight starts and after it lands.
        /// </summary>
        private static readonly Vector3 Parked = new Vector3(9999, 9999, 9999);

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>
        /// Set by OpenCoins and read by the CoinsEffect tests; each of those tests calls OpenCoins
        /// first, so the fields refer to that test's own objects.
        /// </summary>
        private Transform _start, _end, _coinGroup;
        private GameObject _flying;

        /// <summary>The hall canvas: coin label group, the flying-coins object with 3 coins, start and end points.</summary>
        private CoinsEffect OpenCoins()
        {
            var canvas = new GameObject("UIHall");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            _coinGroup = Child(canvas, "CoinGroup").transform;
            _start = Child(canvas, "Start").transform;
            _end = Child(canvas, "End").transform;
            _end.position = new Vector3(300, 400, 0);
            _flying = Child(canvas, "CoinsEffect");
            // Kept inactive while the coins are added and the component's canvas and coinGroup are
            // assigned, so the component's startup code runs on activation with those fields
            // already filled.
            _flying.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                Child(_flying, "Coin" + i);
            }
            var effect = _flying.AddComponent<CoinsEffect>();
            effect.canvas = canvas.GetComponent<Canvas>();
            effect.coinGroup = _coinGroup;
            _flying.SetActive(true);
            // One frame lets the component's startup run, which the tests rely on for
            // CoinsEffect.instance being set.
            EngineHost.RunFrame();
            return effect;
        }

        /// <summary>
        /// Timeline checked below, in seconds after Play: coins still parked at 0, scattered near
        /// the start at 1, no callback by 2.3, callback and coin 0 parked by 2.8, label group
        /// enlarged at 3.1, scale back to 1 at 4.3.
        /// </summary>
        [Fact]
        public void CoinsScatterFlyToTheTargetPulseAndCallBack()
        {
            OpenCoins();
            int called = 0;
            CoinsEffect.instance.Play(_start, _end, () => called++);
            // Play moves nothing at once: coin 2 is still parked right after the call.
            Assert.Equal(Parked, _flying.transform.GetChild(2).position);

            EngineHost.RunSeconds(1f);
            for (int i = 0; i < 3; i++)
            {
                // 10.8 units is the allowed scatter distance, with 1e-3 of float slack.
                Assert.True((_flying.transform.GetChild(i).position - _start.position).magnitude <= 10.8f + 1e-3f);
            }
            EngineHost.RunSeconds(1.3f);
            Assert.Equal(0, called);

            EngineHost.RunSeconds(0.5f);
            Assert.Equal(1, called);
            Assert.Equal(Parked, _flying.transform.GetChild(0).position);
            EngineHost.RunSeconds(0.3f);
            Assert.True(_coinGroup.localScale.x > 1.1f);

            EngineHost.RunSeconds(1.2f);
            // Still 1: the callback runs once per Play and not again when the pulse ends.
            Assert.Equal(1, called);
            Assert.Equal(1f, _coinGroup.localScale.x, 3);
            Assert.Equal(new Vector3(771, 0, 0), _flying.transform.localPosition);
        }

        /// <summary>
        /// With no callback passed, the coins still land and park by 2.9 s, but the label group is
        /// never scaled, and by 4.4 s the flying object is back at local zero.
        /// </summary>
        [Fact]
        public void WithoutCallbackCoinsArriveWithoutThePulse()
        {
            OpenCoins();
            CoinsEffect.instance.Play(_start, _end);

            EngineHost.RunSeconds(2.9f);
            Assert.Equal(Parked, _flying.transform.GetChild(1).position);
            Assert.Equal(1f, _coinGroup.localScale.x);

            EngineHost.RunSeconds(1.5f);
            Assert.Equal(Vector3.zero, _flying.transform.localPosition);
        }

        /// <summary>The hall's CoinEffect: three children each with an Animator and a TextCoin label.</summary>
        private static CoinEffect OpenEffect()
        {
            var go = new GameObject("CoinEffect");
            go.SetActive(false);
            // Children are named CoinEffect01 to CoinEffect03 and start inactive, so a test can
            // see which one PlayCoinEffect switches on; Label finds the text by that same name.
            for (int i = 1; i <= 3; i++)
            {
                var child = Child(go, "CoinEffect0" + i);
                child.AddComponent<Animator>();
                Child(child, "TextCoin").AddComponent<Text>();
                child.SetActive(false);
            }
            var effect = go.AddComponent<CoinEffect>();
            go.SetActive(true);
            return effect;
        }

        private static Text Label(CoinEffect e, int n) => e.transform.Find("CoinEffect0" + n + "/TextCoin").GetComponent<Text>();

        /// <summary>
        /// For each type, the matching child is shown and its label gets the text; label 1 is also
        /// checked to read "+20" for every type. The callback has not run by 0.8 s and runs once by
        /// 1.2 s, when the whole effect object is hidden.
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void EffectPlaysWithItsTextThenCallsBackAndHides(int type)
        {
            CoinEffect effect = OpenEffect();
            int called = 0;

            effect.PlayCoinEffect(type, "+20", () => called++);

            Assert.True(effect.transform.Find("CoinEffect0" + type).gameObject.activeSelf);
            Assert.Equal("+20", Label(effect, type).text);
            Assert.Equal("+20", Label(effect, 1).text);
            EngineHost.RunSeconds(0.8f);
            Assert.Equal(0, called);
            Assert.True(effect.gameObject.activeSelf);

            EngineHost.RunSeconds(0.4f);
            Assert.Equal(1, called);
            Assert.False(effect.gameObject.activeSelf);
        }

        /// <summary>
        /// A type outside 1 to 3 shows no child, sets no text and never calls back, and it leaves
        /// the effect object active even after 2 s.
        /// </summary>
        [Fact]
        public void UnknownEffectTypeShowsNothing()
        {
            CoinEffect effect = OpenEffect();
            int called = 0;

            effect.PlayCoinEffect(4, "+5", () => called++);
            EngineHost.RunSeconds(2f);

            Assert.Equal(0, called);
            Assert.True(effect.gameObject.activeSelf);
            Assert.False(effect.transform.Find("CoinEffect02").gameObject.activeSelf);
            Assert.Equal("", Label(effect, 2).text);
        }
    }
}
