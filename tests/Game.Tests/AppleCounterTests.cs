/*
 * Tests the knife game's apple label, which the GeneralFunction component keeps in step with
 * Knife_SetAppleCnt events sent through EventMgr. The constructor makes the event manager from its
 * prefab and then builds a canvas whose counter shows 7 apples. The tests send events and check
 * the label. They also check listener priority and stopping, and that a destroyed counter, or one
 * left behind in the knife scene, ignores later events.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using SeldeNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The knife game's apple counter (GeneralFunction) following Knife_SetAppleCnt through EventMgr.</summary>
    public class AppleCounterTests : GameTest
    {
        private readonly Text _label;
        private readonly GeneralFunction _counter;

        /// <summary>A listener that may stop the event before the ones after it.</summary>
        private sealed class Listener : IEventListener
        {
            /// <summary>
            /// A higher value hears the event earlier.
            /// </summary>
            public int Priority;
            /// <summary>
            /// Returning false from HandlerEvent keeps listeners of lower priority from hearing the
            /// event.
            /// </summary>
            public bool Pass = true;
            public int Heard;

            public bool HandlerEvent(EventDefine id, object param1 = null, object param2 = null)
            {
                Heard++;
                return Pass;
            }

            public int EventPriority => Priority;
        }

        public AppleCounterTests()
        {
            // GameMgr makes the event manager from its GoEventMgr prefab.
            Object.Instantiate(EngineHost.NewPrefab("EventMgr")).AddComponent<EventMgr>();
            // The counter is built after the event manager exists, so the manager is in place when
            // the canvas is activated.
            _counter = BuildCounter(out _label);
        }

        /// <summary>The knife scene's canvas with its apple counter, showing 7 apples.</summary>
        internal static GeneralFunction BuildCounter(out Text label)
        {
            // Set before the canvas is activated, so the label already reads "7" when the counter
            // starts.
            GameManager.Apple = 7;
            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            var corner = new GameObject("TopRightCorner");
            corner.transform.SetParent(canvas.transform);
            var text = new GameObject("Text");
            text.transform.SetParent(corner.transform);
            label = text.AddComponent<Text>();
            var tip = new GameObject("TipUI");
            tip.transform.SetParent(canvas.transform);
            var counter = canvas.AddComponent<GeneralFunction>();
            counter.tipUI = tip.transform;
            // The canvas is activated only once tipUI is assigned, so the counter starts with its
            // tip window set.
            canvas.SetActive(true);
            return counter;
        }

        [Fact]
        public void CounterShowsTheApplesAndFollowsTheEvent()
        {
            Assert.Equal("7", _label.text);
            Assert.False(_counter.tipUI.gameObject.activeSelf);

            GameManager.Apple = 12;
            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, GameManager.Apple);

            Assert.Equal("12", _label.text);
        }

        [Fact]
        public void DestroyedCounterNoLongerListens()
        {
            Object.Destroy(_counter.gameObject);
            EngineHost.RunFrame();

            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, (ObscuredInt)3);

            // The label stays at its starting value, showing that the destroyed counter no longer
            // handled the event.
            Assert.Equal("7", _label.text);
        }

        [Fact]
        public void HigherPriorityHearsFirstAndCanStopTheEvent()
        {
            var high = new Listener { Priority = 200, Pass = false };
            var low = new Listener { Priority = 1 };
            EventMgr.Instance.AddEventListener(EventDefine.Knife_SetAppleCnt, low);
            EventMgr.Instance.AddEventListener(EventDefine.Knife_SetAppleCnt, high);
            // High is added twice but hears each send only once, and it still hears before low,
            // which was added first, because of its priority.
            EventMgr.Instance.AddEventListener(EventDefine.Knife_SetAppleCnt, high);

            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, (ObscuredInt)5);
            Assert.Equal(1, high.Heard);
            Assert.Equal(0, low.Heard);
            // High returned false, so neither low nor the counter handled the event and the label
            // keeps 7.
            Assert.Equal("7", _label.text);

            high.Pass = true;
            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, (ObscuredInt)5);
            Assert.Equal(1, low.Heard);
            Assert.Equal("5", _label.text);
        }
    }

    /// <summary>The apple counter as the game joins it: the counter in the knife scene, left for the hall.</summary>
    public class KnifeVisitTests : HallTest
    {
        [Fact]
        public void ACounterLeftBehindNoLongerHearsTheEvent()
        {
            StartGame();
            Click("UIHall/Scroll View/Viewport/Content/ButtonKnife");
            EngineHost.RunSeconds(1f);
            AppleCounterTests.BuildCounter(out Text label);
            // Going home leaves the counter built in the knife scene behind; the event sent
            // afterwards must not change its label.
            GoHome();

            EventMgr.Instance.SendEvent(EventDefine.Knife_SetAppleCnt, (ObscuredInt)3);

            Assert.Equal("7", label.text);
        }
    }
}
