
/*
 * Base types for login commands, each injected with the login model, the login signal manager and
 * the game service. The message-handling variant also receives the message content as an untyped
 * object.
 */
namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseCommand : CommandBase
    {
        protected LoginBaseCommand()
        {
        }
        [Inject]
        public LoginModel Model { get; set; }
        [Inject]
        public LoginSignalManager SignalManager { get; set; }
        [Inject]
        public IGSService Service { get; set; }
    }

    public abstract class LoginBaseMessageHandleCommand : LoginBaseCommand, IMessageHandleCommand
    {
        protected LoginBaseMessageHandleCommand()
        {
        }

        [Inject]
        public object MessageContent { get; set; }
    }
}
