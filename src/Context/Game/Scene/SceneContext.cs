/*
 * Builds the scene's IoC context. It binds the shared scene signal manager and model singletons,
 * the loading view with its mediator, and four scene command signals to their commands. After
 * setup is done, it fires the start signal.
 */
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// 场景Context 仅用于场景内部
    /// </summary>
    public class SceneContext : SignalMVCSContext<SceneStartSignal>
    {
        public SceneContext(UnityEngine.MonoBehaviour view) : base(view)
        {
        }

        public override strange.extensions.context.api.IContext Start()
        {
            base.Start();
            // Dispatched only after base.Start returns, so the bindings made in MapBindings are in
            // place when the signal fires.
            InjectionBinder.GetInstance<SceneStartSignal>().Dispatch();
            return this;
        }

        protected override void MapBindings()
        {
            // Passes the global Singleton instances, so injected code and code reading
            // Singleton<...>.Instance work on the same model and signal manager.
            MapBindings<SceneSignalManager, SceneModel, SceneStartCommand>(Singleton<SceneSignalManager>.Instance, Singleton<SceneModel>.Instance);

            BindUIView<SceneLoadingUIView, SceneLoadingUIMediator>();

            //command
            CommandBinder.Bind(Singleton<SceneSignalManager>.Instance.CommandSignalManager.ChangeSceneSignal).To<ChangeSceneCommand>();
            // Each signal is bound to one command type, so dispatching the signal runs that
            // command.
            CommandBinder.Bind(Singleton<SceneSignalManager>.Instance.CommandSignalManager.LoadSceneSignal).To<LoadSceneCommand>();
            CommandBinder.Bind(Singleton<SceneSignalManager>.Instance.CommandSignalManager.PreloadSceneSignal).To<PreloadSceneCommand>();

            CommandBinder.Bind(Singleton<SceneSignalManager>.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal).To<ShowOrHideSceneLoadingCommand>();
        }
    }
}
