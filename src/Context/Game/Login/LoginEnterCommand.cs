
namespace com.bribevex.Context.Game.Login
{
    public class LoginEnterCommand : LoginBaseCommand
    {
        [Inject]
        public bool isDefault { get; set; }
        /// <summary>
        /// This command has no action.
        /// </summary>
        public override void Execute()
        {
        }
    }
}
