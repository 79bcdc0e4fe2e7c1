namespace com.bribevex.Context.UI
{
    /// <summary>
    /// BaseCommand for UI Ioc Container
    /// </summary>
    public abstract class UIBaseCommand : CommandBase
    {
        /// <summary>
        /// Base for commands in the UI context.
        /// </summary>
        protected UIBaseCommand()
        {
        }
    }
}
