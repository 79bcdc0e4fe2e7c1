/*
 * Holds the widgets of one top notice row, all filled by AutoUIInject. Only the content text is
 * set here, by InitUiInfo. The icon, border, other images, name and VIP texts and the button
 * listener are injected but not changed by this code.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.UI;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 陛下万岁
    /// </summary>
    public class TopNoticeElementView : AutoInjectUI
    {
        /// <summary>
        /// These fields are filled by AutoUIInject. InitUiInfo shows the content string.
        /// </summary>
        [AutoUIInject]
        public Image img_icon;

        [AutoUIInject]
        public Image img_border;

        [AutoUIInject]
        public Image img_zhenYing;

        [AutoUIInject]
        public Text txt_name;

        [AutoUIInject]
        public Text txt_vip;

        [AutoUIInject]
        public Text txt_content;

        /// <summary>
        /// Pointer-event listener for the join control. No handler is attached to it in this class.
        /// </summary>
        [AutoUIInject]
        public EventTriggerListener JionButton;      

        public void InitUiInfo(string conent)
        {
            // Assigns the string as given, replacing any earlier content.
            txt_content.text = conent;
        }

        

    }
}
