/*
 * Holds three find buttons; a press opens the success screen for the draw template chosen by the
 * model. The pressed button's index does not change the result.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXunXianUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Buttons/Xun?", 1, 3)]
        public EventTriggerListener[] XunButtons;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }

        internal void XunXian(int clickIndex)
        {
            int chouXianYouId = Model.GetChouXianYouTemplateId();
            TableTemplateChouXianYou table = ManagerMediator.DataManager.GetTableData<TableTemplateChouXianYou>(chouXianYouId);
            // When the draw id has no table row, no screen opens.
            if (table == null)
            {
                return;
            }
            // The third parameter is the model's god friend id only when the item id is 6;
            // otherwise it is 0.
            Common.Singleton<Context.UI.UISignalManager>.Instance.OpenUISignal.Dispatch(
                new OpenUICommand.CommandParam() 
                {
                    UIName = UIDefine.Name.IdiomGetSomethingSuccess,
                    ShowParams = new object[] { table.ItemId, table.Count, table.ItemId == 6 ? Model.GetGodFirendId() : 0 }
                });
        }
    }

}
