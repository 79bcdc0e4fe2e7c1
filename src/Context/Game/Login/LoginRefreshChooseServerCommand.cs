
/*
 * A login command whose Execute does no work when run.
 */
namespace com.bribevex.Context.Game.Login
{
    public class LoginRefreshChooseServerCommand : LoginBaseCommand
    {
        public override void Execute()
        {
        }
    }
}
