/*
 * Abstract base for idiom module commands: derived commands get the idiom model, the idiom signal
 * manager and an IGSService instance by property injection.
 */
using strange.extensions.command.impl;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using com.bribevex.Common;


namespace com.bribevex.Context.Game.Idiom
{
    public abstract class IdiomBaseCommand : CommandBase
    {
        protected IdiomBaseCommand() : base() { }

        [Inject]
        public IdiomModel Model { get; set; }

        [Inject]
        public IdiomSignalManager SignalManager { get; set; }

        [Inject]
        public IGSService Service { get; set; }
    }
}
