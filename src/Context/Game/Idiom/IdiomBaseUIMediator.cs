namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// Idiom Base View Mediator
    /// </summary>
    public abstract class IdiomBaseUIMediator : UIMediator
    {
        /// <summary>
        /// Every idiom mediator gets the shared model and signal hub by injection, so subclasses
        /// never construct or look them up.
        /// </summary>
        [Inject]
        public IdiomModel Model { get; set; }
        [Inject]
        public IdiomSignalManager SignalManager { get; set; }
    }
}
