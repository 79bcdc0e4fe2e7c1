/*
 * View for a two-button message box that fills its texts and button callbacks from positional show
 * parameters each time it is shown, for the mediator to invoke when a button is clicked.
 */
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageBoxUIView : UIBaseUIView
    {
        [AutoUIInject("Panel/LeftButton")]
        public EventTriggerListener LeftButton;

        [AutoUIInject("Panel/RightButton")]
        public EventTriggerListener RightButton;

        [AutoUIInject("Panel/Title/Text")]
        public Text Title;

        [AutoUIInject("Panel/TipText")]
        public Text TipText;

        [AutoUIInject("Panel/WarningTipText")]
        public Text WarningTipText;

        [AutoUIInject("Panel/LeftButton/Text")]
        public Text LeftBtnName;

        [AutoUIInject("Panel/RightButton/Text")]
        public Text RightBtnName;

        /// <summary>
        /// Reassigned from show parameter 0 on every show and may be null, which the mediator
        /// handles with a null-conditional call.
        /// </summary>
        public Action LeftButtonClickAction;

        public Action RightButtonClickAction;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Init();
        }

        private void Init()
        {
            // The positions are fixed: 0 is the left action, 1 the right action, 2 the title, 3
            // the tip, 4 the warning, and 5 the button labels; each call passes null or an empty
            // string as its fallback.
            LeftButtonClickAction = ShowParams.GetParam<Action>(0, null);
            RightButtonClickAction = ShowParams.GetParam<Action>(1, null);

            Title.text = ShowParams.GetParam<string>(2, string.Empty);
            TipText.text = ShowParams.GetParam<string>(3, string.Empty);
            WarningTipText.text = ShowParams.GetParam<string>(4, string.Empty);

            var button = ShowParams.GetParam<TableTemplateMessageBox>(5, null);
            // Without a labels entry the button texts keep whatever they already showed; otherwise
            // the left button takes CancelText and the right button takes ConfirmText.
            if (button == null)
            {
                return;
            }

            LeftBtnName.text = button.CancelText;
            RightBtnName.text = button.ConfirmText;
        }
    }
}
