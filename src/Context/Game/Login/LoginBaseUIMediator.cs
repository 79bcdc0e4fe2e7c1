/*
 * Abstract mediator base that hands every login mediator the injected LoginModel and
 * LoginSignalManager.
 */
namespace com.bribevex.Context.Game.Login
{
    public abstract class LoginBaseUIMediator : UIMediator
    {
        [Inject]
        public LoginModel Model { get; set; }

        [Inject]
        public LoginSignalManager SignalManager { get; set; }
    }
}
