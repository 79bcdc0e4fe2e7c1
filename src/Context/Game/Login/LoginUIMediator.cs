/*
 * Connects LoginUIView to the login signals while the mediator is registered. OnRegister
 * subscribes the view's click signal and forwards five view signals to view and server-panel
 * methods. It also builds a table that maps the view's trigger listeners to login actions, such as
 * choosing the WeChat or QQ platform, guest or debug login, or opening the server chooser.
 * OnRemove removes each of these listeners and clears the table, so a removed mediator keeps no
 * subscriptions.
 */
using UnityEngine;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace com.bribevex.Context.Game.Login
{
    //ui Mediator
    public class LoginUIMediator : LoginBaseUIMediator
    {
        #region LifeCycle

        [Inject]
        public LoginUIView View { get; set; }


        #region YYB登录

        /// <summary>
        /// Platform codes passed as strings to View.YYBLogin by the WeChat and QQ buttons.
        /// </summary>
        public const string Platform_QQ = "1";
        public const string Platform_WX = "2";

        #endregion

        public override void OnRegister()
        {
            base.OnRegister();
            // Every listener added here has a matching RemoveListener in OnRemove; adding one
            // without the other would keep a destroyed view subscribed to the shared signals.
            View.OnClickSignal.AddListener(OnClick);

            
            // Listeners are the view's own methods, so dispatches from commands update the view
            // directly without going through this mediator.
            SignalManager.ViewSignalManager.LoginRefreshChooseServerSignal.AddListener(View.ServerView.RefreshInfo);
            SignalManager.ViewSignalManager.LoginShowServerInfoSignal.AddListener(View.ServerView.ShowServerInfo);
            SignalManager.ViewSignalManager.LoginYYBSignal.AddListener(View.ShowYYBLogin);
            SignalManager.ViewSignalManager.LoginSetUIState.AddListener(View.SetUIState);
            SignalManager.ViewSignalManager.LoginJintTouState.AddListener(View.JingTouState);

            // Built after View is injected, so each key reads a live listener from the view's
            // sub-views; a duplicate key would throw inside the collection initializer.
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, System.Action> //这种ui点击操作要在 onregister下注册
            {
                //YYB登录微信
                {View.YYBLoginView.WeiXinLogin, () => { View.YYBLogin(Platform_WX); }},
                //YYB登录qq
                {View.YYBLoginView.QQLogin, () => { View.YYBLogin(Platform_QQ); }},
                //以游客身份进入游戏
                {View.NormalLoginView.GuestLogin, View.GuestLogin},
                //提交内置登录右边的登录
                {View.DebugLoginView.Login, View.DebugLogin},
                //进入选服界面
                {
                    View.ServerView.ChooseSeverButton, () => { UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = UIDefine.Name.LoginChooseServer}); }
                },
                //输入密码界面开始游戏按钮

                {
                    View.Click, () => { }
                },
                //开始剧情
                {
                    View.JumpStoryButton, () =>
                    {
                    }
                },
            };
        }

        public override void OnRemove()
        {
            base.OnRemove();
            SignalManager.ViewSignalManager.LoginRefreshChooseServerSignal.RemoveListener(View.ServerView.RefreshInfo);
            SignalManager.ViewSignalManager.LoginShowServerInfoSignal.RemoveListener(View.ServerView.ShowServerInfo);
            SignalManager.ViewSignalManager.LoginYYBSignal.RemoveListener(View.ShowYYBLogin);
            SignalManager.ViewSignalManager.LoginJintTouState.RemoveListener(View.JingTouState);
            SignalManager.ViewSignalManager.LoginSetUIState.RemoveListener(View.SetUIState);

            View.OnClickSignal.RemoveListener(OnClick);

            // Dropping the table releases the lambdas that capture View after the listeners above
            // are gone.
            ViewEventTriggerActions = null;
        }

        #endregion
    }
}
