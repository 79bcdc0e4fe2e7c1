/*
 * Strange context for the game. MapBindings registers the GameSignalManager and GameModel
 * singletons with GameStartCommand, binds IGSService to one shared GSService, and routes
 * SendCGMessageSignal to SendCGMessageCommand; Start then dispatches GameStartSignal.
 */
using UnityEngine;

namespace com.bribevex.Context.Game
{
    public class GameContext : SignalMVCSContext<GameStartSignal>
    {
        public GameContext(MonoBehaviour view) : base(view)
        {
        }

        public override strange.extensions.context.api.IContext Start()
        {
            var context = base.Start();
            // The signal is dispatched only after base.Start returns, so the command bound to it
            // runs against a started context.
            InjectionBinder.GetInstance<GameStartSignal>().Dispatch();
            return context;
        }

        protected override void MapBindings()
        {
            MapBindings<GameSignalManager, GameModel, GameStartCommand>(
                Common.Singleton<GameSignalManager>.Instance, 
                Common.Singleton<GameModel>.Instance
                );
            // CrossContext makes this single GSService injectable in other contexts, such as the
            // Service property of GuangBo commands.
            InjectionBinder.Bind<IGSService>().To<GSService>().ToSingleton().CrossContext();

            CommandBinder.Bind(Common.Singleton<GameSignalManager>.Instance.ServiceSignalManager.SendCGMessageSignal).To<SendCGMessageCommand>();
        }
    }
}
