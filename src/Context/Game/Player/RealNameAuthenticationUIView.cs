/*
 * Real-name authentication popup view with cancel and confirm buttons and two input fields, one
 * for the name and one for the ID number. Each input field path is injected twice, once as an
 * InputField and once as an EventTriggerListener. This lets the mediator read the field's text and
 * also react to taps on it.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine;
using com.bribevex.SDK.UI;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Player
{
	public class RealNameAuthenticationUIView : PlayerBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        [AutoUIInject("Panel/Sure")]
        public EventTriggerListener Sure;
        [AutoUIInject("Panel/NameInputField")]
        public InputField NameInputField;
        [AutoUIInject("Panel/IDNumberInputField")]
        public InputField IDNumberInputField;

        [AutoUIInject("Panel/NameInputField")]
        public EventTriggerListener NameClick;
        [AutoUIInject("Panel/IDNumberInputField")]
        public EventTriggerListener NumberClick;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
    }
}
