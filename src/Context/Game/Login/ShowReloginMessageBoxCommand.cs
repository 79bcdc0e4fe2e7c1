using strange.extensions.signal.impl;
using UnityEngine;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using static com.bribevex.Common.ConfigManager;
using UnityEngine.SceneManagement;


namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// Bound to ShowReloginMessageBoxSignal in LoginContext: asks in the generic message box whether
    /// to log in again; confirm dispatches ReloginSignal, cancel only closes the box.
    /// </summary>
    public class ShowReloginMessageBoxCommand : LoginBaseCommand
    {
        public override void Execute()
        {
            var box = ManagerMediator.DataManager.GetTableData<TableTemplateMessageBox>((int)MessageBoxDictType.MessageBox);
            UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.MessageBox,
                ShowParams = new object[] { null, (System.Action)SignalManager.CommandSignalManager.ReloginSignal.Dispatch, box.Title, box.Content1, box.WarningContent, box }
            });
        }
    }
}
