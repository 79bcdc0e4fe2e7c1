/*
 * Builds the connection box after each show. It first applies the blurred screenshot to Quit.
 * Then, given a parameter, it sets the confirm label and action and picks which of two content
 * objects to show from the UIs currently open.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageBoxConnectionUIView : UIBaseUIView
    {
        [AutoUIInject(new string[] { })] public Image Quit;
        
        [AutoUIInject("Panel/Confirm")] public EventTriggerListener Confirm;
        [AutoUIInject("Panel/Confirm/Text")] public Text ConfirmContent;
        [AutoUIInject("Panel/Content")] public GameObject Content;
        [AutoUIInject("Panel/Content1")] public GameObject Content1;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // Placed before the parameter check, so the blur is applied even when no parameter was
            // passed.
            ImageHelper.SetBlurScreenShot(Quit, RectTransform);
            
            var openParam = ShowParams.GetParam<OpenMessageBoxCommand.CommandParam>(0);
            if (null == openParam)
            {
                return;
            }

            ConfirmContent.text = openParam.ConfirmString;

            Confirm.OnClickDelegate = (go, data) => { openParam.ConfirmAction(); };
            // True only while Login is active and CreateHuman is not; with both active it is
            // false, so Content shows and Content1 hides.
            var isLogin = Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.Login) &&
                          !Singleton<UIModel>.Instance.IsUIActive(UIDefine.Name.CreateHuman);
            GameObjectHelper.SetActiveSilent(Content, !isLogin);
            GameObjectHelper.SetActiveSilent(Content1, isLogin);
        }
    }
}
