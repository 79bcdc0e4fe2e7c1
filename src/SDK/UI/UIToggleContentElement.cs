using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// 带Toggle的Content元素
    /// </summary>
    [DisallowMultipleComponent]
    public class UIToggleContentElement : UIContentElement
    {
        /// <summary>
        /// 开关组件
        /// </summary>
        [AutoUIInject(new string[0])]
        public Toggle Toggle;

        /// <summary>
        /// 开关的点击监听
        /// </summary>
        [AutoUIInject(new[] { "Toggle/Background" })]
        public EventTriggerListener ClickToggle;
    }
}
