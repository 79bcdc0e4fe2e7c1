using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    public class LoginEnterCommand : LoginBaseCommand
    {
        [Inject]
        public bool isDefault { get; set; }
        /// <summary>
        /// Enters the game with the account and server the login chose: the server becomes the
        /// record's most recent one and the account is saved with it, a later relogin may run again,
        /// and the main screen opens.
        /// </summary>
        public override void Execute()
        {
            ManagerMediator.GameRecord.System.SetServerIds(Model.ServerId);
            ManagerMediator.GameRecord.SaveAccoundInfo(Model.AccountId, Model.Password, Model.Channel, Model.SDKData);
            ReloginCommand.IsCanUse = true;
            UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = UIDefine.Name.IdiomMain});
        }
    }
}
