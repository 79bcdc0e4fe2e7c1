/*
 * Abstract base for GuangBo commands, injecting their model, signal manager and the shared
 * IGSService.
 */
using com.bribevex.Common;
namespace com.bribevex.Context.Game.GuangBo
{
    public abstract class GuangBoBaseCommand : CommandBase
    {
        [Inject]
        public GuangBoModel Model { get; set; }

        [Inject]
        public GuangBoSignalManager SignalManager { get; set; }

        [Inject]
        public IGSService Service { get; set; }
    }
}
