/*
 * Mediator for the real-name authentication popup, mapping four controls of the view to actions.
 * Cancel quits the app and closes the popup, and also opens the anti-addiction popup when
 * anti-addiction is active and this is not the first real-name prompt. Sure checks the name and ID
 * fields locally and sends them to AntiAddictionManager; on success it closes the popup and calls
 * Start(true) on the manager. Tapping either input field opens the SDK keyboard with that field's
 * current text.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.ChannelSDK;
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
	public class RealNameAuthenticationUIMediator : PlayerBaseUIMediator
	{
        [Inject]
        public RealNameAuthenticationUIView View { get; set; }

		public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>
            {
                {View.Cancel, ()=>
                {
                    UnitySingletonPersistent<PlatformDevice>.Instance.QuitApp();
                    // Both flags are read before IsFirstPopupRealnameAuthentication is cleared
                    // below. So on the first cancel the flag is still true and only this popup
                    // closes; later cancels while anti-addiction is active also open the
                    // anti-addiction popup.
                    if (Singleton<AntiAddictionManager>.Instance.IsAntiAddictionState == true &&
                        Singleton<AntiAddictionManager>.Instance.IsFirstPopupRealnameAuthentication==false)
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                        UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.AntiAddiction });
                    }
                    else
                    {
                        UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    }
                    Singleton<AntiAddictionManager>.Instance.IsFirstPopupRealnameAuthentication = false;
                } },
                {View.Sure, ()=>
                {
                if (String.IsNullOrEmpty(View.NameInputField.text))
                {
                    UISignalManager.ShowPromptSignal.Dispatch("请输入姓名！");
                    return;
                }
                // Only the length is checked: exactly 18 characters passes, while 17 or 19 are
                // rejected with a prompt. The characters themselves are not validated here.
                if (View.IDNumberInputField.text.Length!=18)
                {
                    UISignalManager.ShowPromptSignal.Dispatch("请输入有效的身份证号！");
                    return;
                } 
                // The result arrives through the callback; a false result leaves the popup open
                // with the typed values intact.
                Singleton<AntiAddictionManager>.Instance.RealNameAuthentication(View.NameInputField.text, View.IDNumberInputField.text, isOk =>
                {
                    if (!isOk)
                    {
                        return;
                    }
                    UISignalManager.CloseUISignal.Dispatch(View.UIName);
                    Singleton<AntiAddictionManager>.Instance.Start(true);
                });               
                } },
                {View.NameClick, ()=>
                {
                    // An empty field sends string.Empty to ShowKeyboard; otherwise the field's
                    // current text is sent.
                    var text = string.Empty;
                    if (string.IsNullOrEmpty(View.NameInputField.text))
                    {
                    }
                    else
                    {
                        text = View.NameInputField.text;
                    }
                    AllSDKManager.ShowKeyboard(View.NameInputField, text);
                } },
                {View.NumberClick, ()=>
                {
                    var text = string.Empty;
                    if (string.IsNullOrEmpty(View.IDNumberInputField.text))
                    {
                    }
                    else
                    {
                        text = View.IDNumberInputField.text;
                    }
                    AllSDKManager.ShowKeyboard(View.IDNumberInputField, text);
                } },
            };
            base.OnRegister();
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            ViewEventTriggerActions = null;
        }
    }
}
