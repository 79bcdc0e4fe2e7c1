/*
 * Checks broadcast display by dispatching notice signals whose texts are read from the client
 * broadcast table by type. In the column test, the text must show, move left within a second, and
 * the column must hide within 20 s. The top notice must show its text and hide within 8 s. In the
 * queue test, a second notice sent a second after the first must wait until the first is done,
 * then replace it before the notice hides.
 */
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.UI;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J15: LoginModel.Init reads the broadcast flag from its stand-in; a GuangBoColumnSignal and a
    /// TopNoticeSignal show their client_guangbo text in the broadcast column and the top notice.
    /// </summary>
    [Collection("Game")]
    public class J15GuangBoTests
    {
        public J15GuangBoTests(GameFixture game)
        {
        }

        [Fact]
        public void TheFlagIsReadAndNoticesShowInTheColumnAndTheTopNotice()
        {
            Assert.True(Singleton<LoginModel>.Instance.IsGuangBoShow);
            var signals = Singleton<GuangBoSignalManager>.Instance.CommandSignalManager;

            var column = Singleton<UIModel>.Instance.GuangBoColumn;
            var welcome = Notice(GuangBoDefine.ClientGuangBoType.HelloWord);
            signals.GuangBoColumnSignal.Dispatch(welcome);
            Assert.True(column.activeInHierarchy);
            var text = column.GetComponentInChildren<Text>();
            Assert.Equal(welcome, text.text);
            GameFixture.Do("wait 1");
            // After one second, the text's x must be more than 50 left of 688.
            Assert.True(text.rectTransform.anchoredPosition.x < 688 - 50);
            Assert.True(GameFixture.WaitUntil(() => !column.activeSelf, 20));

            var notice = Singleton<UIModel>.Instance.TopNotice;
            var level = Notice(GuangBoDefine.ClientGuangBoType.Level);
            signals.TopNoticeSignal.Dispatch(level);
            Assert.True(notice.gameObject.activeInHierarchy);
            Assert.Equal(level, notice.txt_content.text);
            Assert.True(GameFixture.WaitUntil(() => !notice.gameObject.activeSelf, 8));
        }

        [Fact]
        public void ATopNoticeArrivingWhileOneIsShownWaitsForItsTurn()
        {
            var signals = Singleton<GuangBoSignalManager>.Instance.CommandSignalManager;
            var notice = Singleton<UIModel>.Instance.TopNotice;
            var first = Notice(GuangBoDefine.ClientGuangBoType.Level);
            var second = Notice(GuangBoDefine.ClientGuangBoType.HelloWord);
            signals.TopNoticeSignal.Dispatch(first);
            GameFixture.Do("wait 1");
            signals.TopNoticeSignal.Dispatch(second);
            GameFixture.Do("wait 1");
            // A second after the second dispatch the first text is still shown, so the new notice
            // waited its turn.
            Assert.Equal(first, notice.txt_content.text);
            Assert.True(GameFixture.WaitUntil(() => notice.txt_content.text == second, 8));
            Assert.True(GameFixture.WaitUntil(() => !notice.gameObject.activeSelf, 8));
        }

        private static string Notice(GuangBoDefine.ClientGuangBoType type)
        {
            // Looks up the table row whose id is the enum's integer value and returns its Content.
            return ManagerMediator.DataManager.GetTableData<TableTemplateClientGuangbo>((int)type).Content;
        }
    }
}
