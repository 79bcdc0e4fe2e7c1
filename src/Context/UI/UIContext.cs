/*
 * Builds the UI system's StrangeIoC context, which starts with UIStartSignal. MapBindings
 * registers the singleton signal manager and model together with UIStartCommand. It then binds
 * each UI signal to the command that handles it and pairs each message box view type with its
 * mediator. Because the bindings use the same singleton signal instances, code that dispatches
 * through Singleton<UISignalManager>.Instance reaches these commands whether or not it was
 * injected.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 用于UI系统的Context管理
    /// </summary>
    public class UIContext : SignalMVCSContext<UIStartSignal>
    {
        public UIContext(MonoBehaviour view)
            : base(view)
        {
        }

        protected override void MapBindings()
        {
            // The same singleton instances are passed here and read in every binding below, so
            // injected consumers and direct Singleton callers share one signal manager and one
            // model.
            MapBindings<UISignalManager, UIModel, UIStartCommand>(
                Singleton<UISignalManager>.Instance,
                Singleton<UIModel>.Instance);

            // Dispatching any bound signal runs its command with the signal's arguments. A signal
            // left out of this list has no command behind it.
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.OpenUISignal).To<OpenUICommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.BackOpenFormerUIsSignal).To<BackOpenFormerUIsCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseUISignal).To<CloseUICommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseUIAndPromptSignal).To<CloseUIAndPromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.CloseAllUIBeforeChangeSceneSignal).To<CloseAllUIBeforeChangeSceneCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowPromptSignal).To<ShowPromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowHideAllUISignal).To<ShowHideAllUICommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.QiPaoSignal).To<QiPaoCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.OpenMessageBoxSignal).To<OpenMessageBoxCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ReturnToMainUISignal).To<ReturnToMainUICommand>();

            // Bindings for showing and hiding 3D actors, the experience and ZhanLi prompts, and
            // the scene background, whose bool argument picks show or hide.
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowUI3DActorSignal).To<ShowUI3DActorCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.HideUI3DActorSignal).To<HideUI3DActorCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.AddExpPromptSignal).To<AddExpPromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ZhanLiChangePromptSignal).To<ZhanLiChangePromptCommand>();
            CommandBinder.Bind(Singleton<UISignalManager>.Instance.ShowOrHideSceneBackgroundSignal).To<ShowOrHideSceneBackgroundCommand>();

            //注册绑定对话框
            BindUIView<MessageBoxUIView, MessageBoxUIMediator>();
            // Each message box variant is its own view type and needs its own line here to be
            // paired with its mediator.
            BindUIView<MessageBox1UIView, MessageBox1UIMediator>();
            BindUIView<MessageBox2UIView, MessageBox2UIMediator>();
            BindUIView<MessageBox3UIView, MessageBox3UIMediator>();
            BindUIView<MessageTextBoxUIView, MessageTextBoxUIMediator>();
            BindUIView<MessageBoxBuyUIView, MessageBoxBuyUIMediator>();
            BindUIView<MessageBoxConnectionUIView, MessageBoxConnectionUIMediator>();
        }


    }
}
