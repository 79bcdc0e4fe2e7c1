/*
 * Activity hub panel that opens the IdiomDianGu, IdiomXiuLian and IdiomTiaoZhan panels by
 * dispatching an open-UI command with the target name. The TiaoZhan entry is gated on Model.Level.
 * At level 17 or below, InitAfterShow shows the WeiKaiQi overlay and IdiomTiaoZhanEvent returns
 * without opening anything, so the two checks must keep the same threshold.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using UnityEngine;
using Random = UnityEngine.Random;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomActivityUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public SDK.UI.EventTriggerListener Quit;

        [AutoUIInject("Panel/Idiom")]
        public SDK.UI.EventTriggerListener IdiomDianGu;
        [AutoUIInject("Panel/Content/XiuLian")]
        public SDK.UI.EventTriggerListener XiuLian;
        [AutoUIInject("Panel/Content/TiaoZhan")]
        public SDK.UI.EventTriggerListener TiaoZhan;

        [AutoUIInject("Panel/Content/TiaoZhan/WeiKaiQi")]
        public GameObject WeiKaiQi;


        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // Set to true on every show, before the level check; nothing here sets it back to
            // false.
            Model.IdiomActivity.IsActivityBackOpen = true;
            WeiKaiQi.SetActiveSilent(Model.Level <= 17);
        }

        public void IdiomDianGuEvent()
        {
            Common.Singleton<Context.UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new Context.UI.OpenUICommand.CommandParam
            {
                UIName = Context.UI.UIDefine.Name.IdiomDianGu,
            });
        }

        public void IdiomTiaoZhanEvent()
        {
            // Same threshold as the WeiKaiQi overlay: level 17 shows the overlay and opens
            // nothing, while level 18 hides the overlay and opens the panel.
            if (Model.Level <= 17)
                return;
            Common.Singleton<Context.UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new Context.UI.OpenUICommand.CommandParam
            {
                UIName = Context.UI.UIDefine.Name.IdiomTiaoZhan,
            });
        }
        public void XiuLianEvent()
        {
            Common.Singleton<Context.UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new Context.UI.OpenUICommand.CommandParam
            {
                UIName = Context.UI.UIDefine.Name.IdiomXiuLian,
            });
        }
    }
}
