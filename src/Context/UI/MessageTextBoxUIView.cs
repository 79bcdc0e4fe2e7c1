/*
 * Shows a scrollable block of preset text chosen by a message type. The type comes in as show
 * parameter 0 and is mapped through LanguageIds to a language id. The resolved string is split on
 * '|' into segments, one per text slot in WarningTipTexts. Slots that get a segment are filled and
 * shown, the rest are hidden, and the content's children are then re-stacked vertically.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    public class MessageTextBoxUIView : UIBaseUIView
    {
        /// <summary>
        /// Each member needs an entry in LanguageIds, or SetText logs an error and leaves the texts
        /// as they were.
        /// </summary>
        public enum MessageTextBoxType
        {
            CenterCity,// 中央城————1
            Warning,//警告————2
            MingJiang_Warning,//名将————3
            ZhuangJiaConster_Warning,//装配伙伴————4
            BossMaQiNuo_Warning,//mqn————5
            TankZhiHuan,//坦克置换————6
            NvShen,//女神名望————7
            JiFenDuiHuan,//积分兑换————8
            World,//世界————9
            YuanShuai,//远帅.......
            ZhenYing,//阵营.......
            TeJiZhiHuan,//特技置换.....
            FanJiZhan,//akada攻略.....
            BeiSai,//北赛......
            KuaFuSai,//跨服.......
            ZhanDiRanking,//排名
            TuanXiao,//团效........
            JiaLiNingGuiZeShuoMing,//加力营.......
            JiaLiNingChanLiangAdd,//加力营产量....
            BattlefieldAdviser,//情报室......
            QuartetForHegemony,//四家争霸
        }

        [AutoUIInject]
        public EventTriggerListener Quit;

        [AutoUIInject("Panel/Scroll View/Viewport/Content")]
        public RectTransform Content;

        /// <summary>
        /// Ordered slots, one per '|'-separated segment; their count caps how many segments can be
        /// shown.
        /// </summary>
        [AutoUIInject("Panel/Scroll View/Viewport/Content/WarningTipText?", 0, 2)]
        public Text[] WarningTipTexts;

        /// <summary>
        /// Several types can map to the same id, as CenterCity, YuanShuai and ZhenYing do, and they
        /// then show the same text.
        /// </summary>
        public static Dictionary<MessageTextBoxType, int> LanguageIds = new Dictionary<MessageTextBoxType, int>
        {
            {MessageTextBoxType.CenterCity,(int)Language.Text ._44025 },
            {MessageTextBoxType.Warning,(int)Language.Text ._44007 },
            {MessageTextBoxType.MingJiang_Warning,(int)Language.Text ._44008 },
            {MessageTextBoxType.ZhuangJiaConster_Warning,(int)Language.Text ._44010 },
            {MessageTextBoxType.BossMaQiNuo_Warning,(int)Language.Text ._44009 },
            {MessageTextBoxType.TankZhiHuan,(int)Language.Text ._44011 },
            {MessageTextBoxType.NvShen,(int)Language.Text ._44015 },
            {MessageTextBoxType.JiFenDuiHuan,(int)Language.Text ._44012 },
            {MessageTextBoxType.World,(int)Language.Text ._44013 },
            {MessageTextBoxType.YuanShuai,(int)Language.Text ._44025 },
            {MessageTextBoxType.ZhenYing,(int)Language.Text ._44025 },
            {MessageTextBoxType.TeJiZhiHuan,(int)Language.Text._44017 },
            {MessageTextBoxType.FanJiZhan,(int)Language.Text._44022 },
            {MessageTextBoxType.BeiSai,(int)Language.Text._44018 },
            {MessageTextBoxType.KuaFuSai,(int)Language.Text._44019 },
            {MessageTextBoxType.ZhanDiRanking,(int)Language.Text ._44023 },
            {MessageTextBoxType.TuanXiao,(int)Language.Text ._44024 },
            {MessageTextBoxType.JiaLiNingGuiZeShuoMing,(int)Language.Text ._44026 },
            {MessageTextBoxType.JiaLiNingChanLiangAdd,(int)Language.Text ._44027},
            {MessageTextBoxType.BattlefieldAdviser,(int)Language.Text ._44028},
            {MessageTextBoxType.QuartetForHegemony,(int)Language.Text._44033 }
        };

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            // Warning is the fallback passed for parameter 0.
            var type = ShowParams.GetParam(0, MessageTextBoxType.Warning);
            SetText(type);
        }

        /// <summary>
        /// 设置显示内容 use language key
        /// </summary>
        public void SetText(MessageTextBoxType type)
        {
            // An unmapped type returns before touching any slot, so the previous content stays
            // visible.
            if (!LanguageIds.ContainsKey(type))
            {
                LogManager.LogError("LanguageIds not type: ", type, "  please add!!");
                return;
            }

            var languageText = LanguageManager.ToContent(LanguageIds[type]);

            // Split always yields at least one element, so an empty string still fills and shows
            // slot 0 with empty text.
            var messages = languageText.Split('|');

            // Example: with three slots and the text "A|B", slots 0 and 1 get A and B and are
            // shown while slot 2 is hidden; with "A|B|C|D" the fourth segment is dropped.
            for (int i = 0; i < WarningTipTexts.Length; i++)
            {
                if (i < messages.Length)
                {
                    LanguageManager.SetText(WarningTipTexts[i], messages[i]);
                }
                // Visibility is set for every slot, including those not filled, so slots left over
                // from a longer earlier message are hidden.
                GameObjectHelper.SetActiveSilent(WarningTipTexts[i].gameObject, i < messages.Length);
            }

            // Re-stacks Content's children once every slot's visibility is settled.
            RectTransformHelper.SortChildrenPositionVertically(Content, true, 0f, 0f, 0f, 0f, true);
        }
    }
}
