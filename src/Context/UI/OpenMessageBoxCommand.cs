/*
 * Turns a MessageBoxDictType into a message box request and opens it through the open-UI signal.
 * The CommandParam constructor reads the table template for that type. For each text it takes the
 * caller's string when non-empty and the template text otherwise. It also wraps the confirm and
 * cancel callbacks so the box can close itself. Execute then sends the whole CommandParam as the
 * single show argument to the UI that the template names.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.command.impl;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 打开提示框ui command
    /// </summary>
    public class OpenMessageBoxCommand : UIBaseCommand
    {
        #region inject
        /// <summary>
        /// 传递参数
        /// </summary>
        [Inject]
        public CommandParam Param { get; set; }
        #endregion

        #region 方法

        /// <summary>
        /// 执行命令
        /// </summary>
        public override void Execute()
        {
            ShowMessageBox();
        }

        /// <summary>
        /// 显示消息提示框
        /// </summary>
        private void ShowMessageBox()
        {
            // The view receives the CommandParam object itself rather than its separate fields, so
            // the view reads titles, texts and callbacks from that object.
            UISignalManager.OpenUISignal.Dispatch((new OpenUICommand.CommandParam
            {
                UIName = Param.MessageBoxUIName,
                ShowParams = new object[] {Param}
            }));
        }

        #endregion

        #region 参数类

        /// <summary>
        /// 清单数据包
        /// </summary>
        public class CommandParam
        {
            /// <summary>
            /// 标题
            /// </summary>
            public string TitleString;

            /// <summary>
            /// 内容1
            /// </summary>
            public string ContentString1;

            /// <summary>
            /// 货币类型数量（0，1，2）代表none，double，应该有3不过只做了后两种
            /// </summary>
            public int CurrencyTypeCount;

            /// <summary>
            /// 内容2
            /// </summary>
            public string ContentString2;

            /// <summary>
            /// 警告内容
            /// </summary>
            public string WarningContentString;

            /// <summary>
            /// 点击确定按钮回调
            /// </summary>
            public Action ConfirmAction;

            /// <summary>
            /// 点击取消按钮回调
            /// </summary>
            public Action CancelAction;

            /// <summary>
            /// 确定按钮的文案
            /// </summary>
            public string ConfirmString;

            /// <summary>
            /// 取消按钮的文案
            /// </summary>
            public string CancelString;

            /// <summary>
            /// 界面类型
            /// </summary>
            public UIDefine.Name MessageBoxUIName;

            public CommandParam(MessageBoxDictType messageBoxDictType,
                Action confirmAction = null,
                Action cancelAction = null,
                string title = null,
                string content = null,
                string warningContent = null,
                string confirmString = null,
                string cancelString = null,
                int currencyCount = 0,
                bool isClose = true)
            {
                // The template is looked up by the enum cast to int, so each MessageBoxDictType
                // value must match a table id.
                TableTemplateMessageBox template = ManagerMediator.DataManager.GetTableData<TableTemplateMessageBox>((int) messageBoxDictType);
                // With no template the constructor returns before any assignment, leaving every
                // field at its default, including null ConfirmAction and CancelAction.
                if (null == template)
                {
                    LogManager.LogError("无效的MessageBoxDictType:", messageBoxDictType);
                    return;
                }

                // Both null and empty fall back to the template, so an empty string cannot blank
                // out the title; the same rule holds for the content, warning and button texts,
                // while Content2 always comes from the template.
                TitleString = string.IsNullOrEmpty(title) ? template.Title : title;
                ContentString1 = string.IsNullOrEmpty(content) ? template.Content1 : content;
                CurrencyTypeCount = currencyCount;
                ContentString2 = template.Content2;
                WarningContentString = string.IsNullOrEmpty(warningContent) ? template.WarningContent : warningContent;

                // The closures read MessageBoxUIName when they run, so they see the name assigned
                // at the end of the constructor. Without a caller callback, confirm just closes
                // the box. With one, the callback runs first and the box closes only when both
                // template.IsClose and isClose are true; for example, isClose false keeps it open.
                ConfirmAction = null == confirmAction
                    ? () => { Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(MessageBoxUIName); }
                    : () =>
                    {
                        confirmAction();
                        if (template.IsClose && isClose)
                        {
                            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(MessageBoxUIName);
                        }
                    };
                // A caller-supplied cancel callback replaces the close entirely, so that callback
                // has to close the box itself if it should disappear.
                CancelAction = cancelAction ?? (Action)(() => { Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(MessageBoxUIName); });

                ConfirmString = string.IsNullOrEmpty(confirmString) ? template.ConfirmText : confirmString;
                CancelString = string.IsNullOrEmpty(cancelString) ? template.CancelText : cancelString;
                MessageBoxUIName = template.UIName;
            }
        }
        #endregion
    }
}
