using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Single-confirm box; the confirm and cancel actions are taken from the parameter, the
    /// mediator's cancel only serves a box shown without one.
    /// </summary>
    public class MessageBox3UIView : UIBaseUIView
    {
        [AutoUIInject("Panel/Title/Text")] public Text Title;
        [AutoUIInject("Panel/Content")] public Text Content;
        [AutoUIInject("Panel/Confirm/Text")] public Text ConfirmText;
        [AutoUIInject("Panel/Confirm")] public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Cancel;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>(0);
            if (null == openParam)
            {
                return;
            }

            Title.text = openParam.TitleString;
            Content.text = openParam.ContentString1;
            ConfirmText.text = openParam.ConfirmString;

            // Replaced on each show so a reused view runs only the current action.
            Confirm.OnClickDelegate = (go, data) => { openParam.ConfirmAction(); };
            Cancel.OnClickDelegate = (go, data) => { openParam.CancelAction(); };
        }
    }


}
