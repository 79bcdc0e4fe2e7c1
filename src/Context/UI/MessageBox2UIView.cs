/*
 * Same flow as the first message box but without a warning line. After each show it reads the
 * first show parameter as OpenMessageBoxCommand.CommandParam, copies the title, body and two
 * button labels, and binds Confirm and Cancel to the parameter's actions.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageBox2UIView : UIBaseUIView
    {
        [AutoUIInject("Panel/Title/Text")] public Text Title;
        [AutoUIInject("Panel/Content")] public Text Content;
        [AutoUIInject("Panel/Confirm/Text")] public Text ConfirmText;
        [AutoUIInject("Panel/Cancel/Text")] public Text CancelText;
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
            CancelText.text = openParam.CancelString;

            // Both delegates are replaced on every show, so only the latest parameter's actions
            // run.
            Confirm.OnClickDelegate = (go, data) => { openParam.ConfirmAction(); };

            Cancel.OnClickDelegate = (go, data) => { openParam.CancelAction(); };
        }
    }


}
