/*
 * Sets up the login scene's dependency context. LoginRoot builds a LoginContext in Awake. The
 * context then maps the LoginSignalManager and LoginModel singletons, with LoginStartSignal and
 * LoginStartCommand as its start pair. It also binds five command signals to their commands and
 * pairs LoginUIView with LoginUIMediator.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.command.impl;
using com.bribevex.Common;
using strange.extensions.context.impl;

namespace com.bribevex.Context.Game.Login
{

    // 登陆界面的context
    public class LoginRoot : ContextRoot<LoginRoot, LoginContext>
    {

        void Awake()
        {
            // The context is built in Awake and gets this component as its view root.
            this.Context = new LoginContext(this);
        }
    }

    public class LoginContext : SignalMVCSContext<LoginStartSignal>
    {
        public LoginContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            // The same Singleton<...>.Instance objects are passed here and read below, so injected
            // code and command bindings share one signal manager and one model.
            MapBindings<LoginSignalManager, LoginModel, LoginStartCommand>(Singleton<LoginSignalManager>.Instance, Singleton<LoginModel>.Instance);

            // Dispatching any of these signals runs a new instance of the bound command;
            // ShowTankInLoginSignal is not bound here.
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.CreateHumanSignal).To<CreateHumanCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginEnterSignal).To<LoginEnterCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.ShowReloginMessageBoxSignal).To<ShowReloginMessageBoxCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.ReloginSignal).To<ReloginCommand>();
            CommandBinder.Bind(Singleton<LoginSignalManager>.Instance.CommandSignalManager.LoginQuitGameSignal).To<LoginQuitGameCommand>();

            BindUIView<LoginUIView, LoginUIMediator>();
        }
    }
}
