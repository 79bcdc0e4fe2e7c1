/*
 * Login screen view. When shown, it initialises the SDK, fills the server label from the last
 * saved server, and starts a coroutine that loads the notice config and may trigger YYB
 * auto-login. It then picks which login panels to show from the platform and the debug flag.
 * Nested element views group the server block and the debug, normal and YYB login panels. Login
 * entry points either hand off to AllSDKManager.Login or, for debug login, copy the typed account
 * into the LoginModel singleton and dispatch LoginEnterSignal.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using com.bribevex.ChannelSDK;
using System.Collections;

namespace com.bribevex.Context.Game.Login
{
    public class LoginUIView : LoginBaseUIView
    {
        [AutoUIInject]
        public ServerElementView ServerView;

        [AutoUIInject]
        public DebugLoginElementView DebugLoginView;

        [AutoUIInject]
        public NormalLoginElementView NormalLoginView;

        [AutoUIInject]
        public YYBLoginElementView YYBLoginView;

        [AutoUIInject(true)]
        public EventTriggerListener Click;

        [AutoUIInject("JumpStoryButton")]
        public EventTriggerListener JumpStoryButton;

        [AutoUIInject("JingTou")]
        public GameObject JingTouGo;

        /// <summary>
        /// Server block: shows the selected server's zone and name, and records the selection in
        /// LoginModel.
        /// </summary>
        [System.Serializable]
        public class ServerElementView : UIElementView
        {
            [AutoUIInject]
            public Text SeverName;

            [AutoUIInject]
            public Image SeverType;

            [AutoUIInject("SeverNameBackground")]
            public EventTriggerListener ChooseSeverButton;

            [AutoUIInject("ChooseSever_41015")]
            public GameObject ChooseSever;

            public ServerElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }

            /// <summary>
            /// A serverId of -1 means no server is saved yet: the type icon is hidden, the
            /// default-server text is shown and LoginModel.ServerId is left unchanged. Any other id
            /// with no entry in the server list config returns without touching the label or the
            /// model. Otherwise the label is built from the ServerWithZone text with the zone as a
            /// string and the server name, and the id is stored as LoginModel.ServerId.
            /// </summary>
            public void RefreshInfo(int serverId)
            {
                if (serverId == -1)
                {
                    GameObjectHelper.SetActiveSilent(SeverType.gameObject, false);
                    SeverName.text = ManagerMediator.TextDict.GetString(TextDictType.LoginMoRenFuWuQiMingCheng);
                    return;
                }
                ServerListConfig.ServerInfo showServerInfo = ManagerMediator.ConfigManager.ServerListConfig.GetShowServerInfo(serverId);
                if (showServerInfo == null)
                {
                    return;
                }

                SeverName.text = ManagerMediator.TextDict.GetString(TextDictType.ServerWithZone, showServerInfo.Zone.ToString(), showServerInfo.Name);
                Singleton<LoginModel>.Instance.ServerId = serverId;
            }

            /// <summary>
            /// Shows or hides every part of the server block together with one flag.
            /// </summary>
            public void ShowServerInfo(bool isShow)
            {
                GameObjectHelper.SetActiveSilent(SeverName.gameObject, isShow);
                GameObjectHelper.SetActiveSilent(SeverType.gameObject, isShow);
                GameObjectHelper.SetActiveSilent(SeverName.gameObject, isShow);
                GameObjectHelper.SetActiveSilent(ChooseSever, isShow);
                GameObjectHelper.SetActiveSilent(ChooseSeverButton.gameObject, isShow);
            }


        }

        /// <summary>
        /// Account and password inputs plus a login button; InitAfterShow makes this panel visible
        /// only when AllSDKManager.IsDebug is true.
        /// </summary>
        [System.Serializable]
        public class DebugLoginElementView : UIElementView
        {
            [AutoUIInject("AccountIdBackground/AccountId")]
            public InputField AccountId;

            [AutoUIInject("PasswordBackground/Password")]
            public InputField Password;

            [AutoUIInject]
            public EventTriggerListener Login;

            public DebugLoginElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }
        }


        [System.Serializable]
        public class NormalLoginElementView : UIElementView
        {
            [AutoUIInject]
            public EventTriggerListener GuestLogin;
            public NormalLoginElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }
        }

        /// <summary>
        /// Channel login buttons for QQ and WeiXin, shown instead of NormalLoginView when the
        /// platform is YYB.
        /// </summary>
        [System.Serializable]
        public class YYBLoginElementView : UIElementView
        {
            [AutoUIInject]
            public EventTriggerListener QQLogin;

            [AutoUIInject]
            public EventTriggerListener WeiXinLogin;

            public YYBLoginElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }
        }

        [AutoUIInject(true)]
        public Animator Animator;

        /// <summary>
        /// Tracks the state that SetUIState flips; InitAfterShow sets it to true each time the view
        /// is shown.
        /// </summary>
        public bool IsShow = false;

        /// <summary>
        /// Afterwards exactly one of the two panels is active: the YYB panel on the YYB platform,
        /// the normal panel on every other platform.
        /// </summary>
        public void ShowYYBLogin()
        {
            if (AllSDKManager.PlatformId == Platform.YYB)
            {
                NormalLoginView.RectTransform.gameObject.SetActive(false);
                YYBLoginView.RectTransform.gameObject.SetActive(true);
            }
            else
            {
                NormalLoginView.RectTransform.gameObject.SetActive(true);
                YYBLoginView.RectTransform.gameObject.SetActive(false);
            }
        }

        private RInstancePrefabLoader _backgroundPrefabLoader;


        /// <summary>
        /// Runs each time the view is shown. It resets the animation and hides JingTou, then fills
        /// the server label from GameRecord.System.LastServerId, where -1 shows the default text.
        /// It also decides which login panels are visible.
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // Called before the IsDebug and PlatformId reads further down in this method.
            AllSDKManager.InitSDK();

            // When isLBWan() is true, the beginner guide is switched off in the client config.
            if (AppInfoConfig.isLBWan())
            {
                ManagerMediator.ConfigManager.ClientGameConfig.EnableBeginnerGuide = false;
            }


            Singleton<LogManager>.Instance.StartWatch();
            //初始化开始游戏页面上的数据
            ServerView.RefreshInfo(ManagerMediator.GameRecord.System.LastServerId);

            // The notice loading runs as a coroutine, so this method returns before it finishes;
            // any YYB auto-login happens only after the config has loaded.
            ContextEntranceUtils.StaticStartCoroutine(ShowGameNotice());


            bool isDebugLogin = false;

            IsShow = true;
            // Puts the Animator on the first frame of the LoginUIView animation; together with
            // IsShow = true just above, the next SetUIState call starts from the shown state.
            AnimatorUtils.SetAnimationFirstFarme(Animator, "LoginUIView");

            JingTouState(false);

            isDebugLogin = AllSDKManager.IsDebug;
            ShowYYBLogin();
            LogManager.LogWarning("login page ",isDebugLogin);
            // In debug mode the account panel is shown and prefilled with the last saved account
            // and password; otherwise it is hidden.
            if (isDebugLogin)
            {
                DebugLoginView.RectTransform.gameObject.SetActive(true);
                DebugLoginView.AccountId.text = ManagerMediator.GameRecord.System.LastAccount;
                DebugLoginView.Password.text = ManagerMediator.GameRecord.Account.LastPassword;
            }
            else
            {
                DebugLoginView.RectTransform.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Sets State to the opposite of IsShow, then flips IsShow. Example: after InitAfterShow,
        /// IsShow is true, so the first call sets State false and IsShow false; the second call
        /// sets State true and IsShow true again.
        /// </summary>
        public void SetUIState()
        {
            Animator.enabled = true;
            Animator.SetBool("State",IsShow? false : true);
            IsShow = !IsShow;
        }


        /// <summary>
        /// Shows or hides the JingTou object; InitAfterShow starts with it hidden.
        /// </summary>
        public void JingTouState(bool stage)
        {
            GameObjectHelper.SetActiveSilent(JingTouGo, stage);
        }

        /// <summary>
        /// Waits for LoadAffichey to complete, then calls YYBAutoLogin only when the notice is not
        /// set to show before login.
        /// </summary>
        private IEnumerator ShowGameNotice()
        {
            yield return ManagerMediator.ConfigManager.LoadAffichey();

            if (!ManagerMediator.ConfigManager.AfficheConfig.IsShowBeforeLogin)
            {
                AllSDKManager.YYBAutoLogin();
            }
        }

        private void ShowCamera()
        {
            Singleton<LogManager>.Instance.StartWatch();
            ManagerMediator.DynamicSceneManager.GetPointData(SceneSubConfig.SceneConfigType.Login, 0).Format(ManagerMediator.SceneCamera.gameObject);
            //摄像机视场矫正
            ManagerMediator.SceneCamera.fieldOfView = ManagerMediator.ConfigManager.ClientGameConfig.HallCameraAmendFieldOfView;
        }

        protected override void OnHide()
        {
            base.OnHide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            AbstractResourceLoader.Release<RInstancePrefabLoader>(ref _backgroundPrefabLoader);
        }

        private void ShowBackgroundUIView(bool isShow)
        {
            Singleton<LogManager>.Instance.StartWatch();
        }

        /// <summary>
        /// An empty account shows a prompt asking for a user name and stops; an empty password is
        /// allowed. Otherwise the account and password go into LoginModel, and Login dispatches the
        /// enter signal.
        /// </summary>
        public void DebugLogin()
        {
            if (string.IsNullOrEmpty(DebugLoginView.AccountId.text))
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入用户名");
                return;
            }
            Singleton<LoginModel>.Instance.AccountId = DebugLoginView.AccountId.text;
            Singleton<LoginModel>.Instance.Password = DebugLoginView.Password.text;
            Login();
        }
        /// <summary>
        /// Passes "false" and "0" to the SDK login; YYBLogin passes the same first argument with a
        /// caller-supplied second one.
        /// </summary>
        public void GuestLogin()
        {
            AllSDKManager.Login("false", "0");
        }
        /// <summary>
        /// Copies the LoginModel account and password back into the debug fields, then dispatches
        /// LoginEnterSignal with true.
        /// </summary>
        private void Login()
        {
            DebugLoginView.AccountId.text = Singleton<LoginModel>.Instance.AccountId;
            DebugLoginView.Password.text = Singleton<LoginModel>.Instance.Password;
            SignalManager.CommandSignalManager.LoginEnterSignal.Dispatch(true);
        }


        public void YYBLogin(string loginParam)
        {
            AllSDKManager.Login("false", loginParam);
        }
    }
}
