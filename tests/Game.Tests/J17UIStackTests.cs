/*
 * Drives the UI stack through UIModel and UISignalManager, both shared singletons, and checks what
 * the scene shows. The first test opens Login over IdiomMain, closes it, and watches Login's
 * cached view time out and be destroyed. The second test opens two message boxes, clicks their
 * buttons, and records any exceptions Unity logs along the way. Each check reads
 * GameFixture.Screen(), a text listing of the current screen, and GameFixture.WaitUntil, which
 * polls for up to the given number of seconds.
 */
using System;
using System.Collections.Generic;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// J17: the UI stack (a full screen over another, closed, the former back from the cache, the
    /// closed one destroyed when its cache time runs out) and the message boxes with their table
    /// texts and buttons.
    /// </summary>
    [Collection("Game")]
    public class J17UIStackTests
    {
        /// <summary>
        /// The UI state is shared by every test in the "Game" collection, so each test starts from
        /// whatever screens the earlier tests left open.
        /// </summary>
        private readonly UIModel _model = Singleton<UIModel>.Instance;
        private readonly UISignalManager _signals = Singleton<UISignalManager>.Instance;

        /// <summary>
        /// xUnit passes the shared GameFixture in through this constructor, and the class keeps no
        /// reference to it.
        /// </summary>
        public J17UIStackTests(GameFixture game)
        {
        }

        [Fact]
        public void AFullScreenCoversTheFormerWhichComesBackWhenItClosesAndTheClosedOneExpiresFromTheCache()
        {
            // Boot is expected to leave IdiomMain as the active screen, and this instance is
            // compared with Assert.Same after Login closes.
            var main = _model.GetActiveUI(UIDefine.Name.IdiomMain);
            Assert.NotNull(main);

            _signals.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.Login });
            Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("Login (Login(Clone))"), 3), GameFixture.Screen());
            Assert.DoesNotContain("IdiomMain", GameFixture.Screen());
            // FullScreenUINames lists the stack from bottom to top, so Login sits above IdiomMain,
            // which is hidden but stays in the cache.
            Assert.Equal(new[] { UIDefine.Name.IdiomMain, UIDefine.Name.Login }, _model.FullScreenUINames);
            Assert.True(_model.CachedUIViewDict.ContainsKey(UIDefine.Name.IdiomMain));

            _signals.CloseUISignal.Dispatch(UIDefine.Name.Login);
            Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("Login") && GameFixture.Screen().Contains("IdiomMain (IdiomMain(Clone))"), 3), GameFixture.Screen());
            // Assert.Same proves that IdiomMain came back from the cache and was not built again.
            Assert.Same(main, _model.GetActiveUI(UIDefine.Name.IdiomMain));
            Assert.Equal(new[] { UIDefine.Name.IdiomMain }, _model.FullScreenUINames);

            var login = _model.CachedUIViewDict[UIDefine.Name.Login];
            // Seconds left before the cached Login is due to be destroyed, measured on the same
            // run-time clock that sets DestroyTimeInSeconds.
            var left = login.DestroyTimeInSeconds - ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds();
            Assert.True(left >= 29.9f, left.ToString());
            // A predicate that is always false makes WaitUntil simply wait. With left at 30, it
            // waits 29 seconds, one second before expiry.
            GameFixture.WaitUntil(() => false, left - 1);
            Assert.True(_model.CachedUIViewDict.ContainsKey(UIDefine.Name.Login));
            // Allows up to 12 seconds past that point for the cache sweep to remove Login.
            Assert.True(GameFixture.WaitUntil(() => !_model.CachedUIViewDict.ContainsKey(UIDefine.Name.Login), 12));
            Assert.True(login.UILoadState.UIView == null);
        }

        [Fact]
        public void AMessageBoxShowsItsTableTextsAndItsButtonsRunTheirActionsAndCloseIt()
        {
            var exceptions = new List<string>();
            // Collects only exception-type log messages, because the message box flow can log
            // exceptions without throwing into the test.
            Application.LogCallback collect = (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception)
                {
                    exceptions.Add(condition);
                }
            };
            Application.logMessageReceived += collect;
            try
            {
                var confirmed = false;
                // The confirm callback sets a local flag, so the test can check that the button
                // ran it.
                _signals.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(MessageBoxDictType.MessageBox1, () => confirmed = true));
                Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("MessageBox1 (MessageBox1(Clone))"), 3), GameFixture.Screen());
                var screen = GameFixture.Screen();
                Assert.Contains("MessageBox1(Clone)/Panel/Title/Text: 提示", screen);
                Assert.Contains("MessageBox1(Clone)/Panel/Content: 确定要进行此操作吗？", screen);
                Assert.Contains("MessageBox1(Clone)/Panel/WarningContent: 此操作不可撤销", screen);
                Assert.Contains("MessageBox1(Clone)/Panel/Confirm/Text: 确定", screen);
                Assert.Contains("MessageBox1(Clone)/Panel/Cancel/Text: 取消", screen);
                // While the box is open, the main screen stops blocking raycasts, and it gets them
                // back once the box closes (see the check after the box is gone).
                Assert.False(_model.GetActiveUI(UIDefine.Name.IdiomMain).IsBlocksRaycasts);

                // The callback has already run when the click returns, so the flag is checked
                // straight away, before the box has finished closing.
                GameFixture.Do("click MessageBox1(Clone)/Panel/Confirm");
                Assert.True(confirmed);
                Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("MessageBox1"), 2), GameFixture.Screen());
                Assert.True(_model.GetActiveUI(UIDefine.Name.IdiomMain).IsBlocksRaycasts);

                // The title argument overrides the table title, and the content still comes from
                // the table.
                _signals.OpenMessageBoxSignal.Dispatch(new OpenMessageBoxCommand.CommandParam(MessageBoxDictType.MessageBox2, title: "退出游戏"));
                Assert.True(GameFixture.WaitUntil(() => GameFixture.Screen().Contains("MessageBox2(Clone)/Panel/Title/Text: 退出游戏"), 3), GameFixture.Screen());
                Assert.Contains("MessageBox2(Clone)/Panel/Content: 确定要退出吗？", GameFixture.Screen());
                GameFixture.Do("click MessageBox2(Clone)/Panel/Cancel");
                Assert.True(GameFixture.WaitUntil(() => !GameFixture.Screen().Contains("MessageBox2"), 2), GameFixture.Screen());
            }
            finally
            {
                // Unsubscribes in finally, so a failed assertion does not leave the handler on the
                // shared Application event.
                Application.logMessageReceived -= collect;
            }
            // Checked after unsubscribing, so an exception logged at any step of either message
            // box fails the test.
            Assert.Empty(exceptions);
        }
    }
}
