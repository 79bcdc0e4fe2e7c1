namespace com.bribevex.Context.Game
{
    /// <summary>
    /// Marks the commands that handle an incoming message, injected as their MessageContent.
    /// </summary>
    public interface IMessageHandleCommand
    {
    }
}
