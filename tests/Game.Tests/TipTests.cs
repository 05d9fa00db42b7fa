/*
 * Tests the hall tip window, driven only by EventDispatcher messages. TipSetactive shows the
 * window and ShowTip fills the title, body and two buttons. ShowDialog uses the single confirm
 * button, CloseTip hides the window, and InitTipButtonText relabels the buttons. The Tip helper
 * reads the text as title|body.
 */
using GameCore;
using Xunit;

namespace Game.Tests
{
    public class TipTests : HallTest
    {
        const string Panel = "UIHall/TipUI/Panel/";

        static void ShowTip(DelPositive positive, DelNegative negative)
        {
            // TipSetactive is raised before ShowTip, the order every test here uses.
            EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
            EventDispatcher.TriggerEvent(EMessageType.ShowTip, "标题", "正文", positive, negative);
        }

        [Fact]
        public void ShowTipShowsTwoButtonsThatRunTheirCallbacks()
        {
            StartGame();
            Assert.False(Shown("UIHall/TipUI"));
            string pressed = "";

            ShowTip(() => pressed += "+", () => pressed += "-");

            Assert.Equal("标题|正文", Tip);
            Assert.False(Shown(Panel + "ButtonConfirm"));
            Click(Panel + "ButtonPositive");
            Click(Panel + "ButtonNegative");
            Assert.Equal("+-", pressed);
            // With callbacks given, neither button closes the window, and the window is listed in
            // GameMgr.WindowLists.
            Assert.True(Shown("UIHall/TipUI"));
            Assert.Contains(Find("UIHall/TipUI"), GameMgr.Instance.WindowLists);
        }

        [Theory]
        [InlineData(Panel + "ButtonPositive")]
        [InlineData(Panel + "ButtonNegative")]
        public void WithoutCallbacksAButtonClosesAndTheTextsReset(string button)
        {
            StartGame();
            ShowTip(null, null);

            Click(button);

            Assert.False(Shown("UIHall/TipUI"));
            Find("UIHall/TipUI").SetActive(true);
            // After a null-callback close, reactivating the window shows the default title and
            // body texts.
            Assert.Equal("提示|内容", Tip);
            Click(button);
            Assert.True(Shown("UIHall/TipUI"));
        }

        [Fact]
        public void ShowDialogHasOneButtonThatRunsItsCallbackOrCloses()
        {
            StartGame();
            int confirmed = 0;
            EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
            EventDispatcher.TriggerEvent(EMessageType.ShowDialog, "标题", "一个按钮", (DelPositive)(() => confirmed++));

            Assert.False(Shown(Panel + "ButtonPositive"));
            Assert.False(Shown(Panel + "ButtonNegative"));
            Click(Panel + "ButtonConfirm");
            Assert.Equal(1, confirmed);
            Assert.True(Shown("UIHall/TipUI"));
            // A second ShowDialog replaces the callback: 1 + 10 = 11, and the first callback does
            // not run again.
            EventDispatcher.TriggerEvent(EMessageType.ShowDialog, "标题", "又一个", (DelPositive)(() => confirmed += 10));
            Click(Panel + "ButtonConfirm");
            Assert.Equal(11, confirmed);

            EventDispatcher.TriggerEvent(EMessageType.CloseTip);
            Assert.False(Shown("UIHall/TipUI"));
            EventDispatcher.TriggerEvent(EMessageType.TipSetactive);
            // With a null callback, Confirm closes the window and the count stays at 11.
            EventDispatcher.TriggerEvent(EMessageType.ShowDialog, "标题", "关闭", (DelPositive)null);
            Click(Panel + "ButtonConfirm");
            Assert.False(Shown("UIHall/TipUI"));
            Assert.Equal(11, confirmed);
        }

        [Fact]
        public void InitTipButtonTextLabelsTheButtonsOfAShownTip()
        {
            StartGame();
            ShowTip(null, null);

            EventDispatcher.TriggerEvent(EMessageType.InitTipButtonText, "好的", "不要");

            Assert.Equal("好的", Text(Panel + "ButtonPositive/Text"));
            // The positive label is applied to both ButtonPositive and ButtonConfirm.
            Assert.Equal("好的", Text(Panel + "ButtonConfirm/Text"));
            Assert.Equal("不要", Text(Panel + "ButtonNegative/Text"));
        }
    }
}
