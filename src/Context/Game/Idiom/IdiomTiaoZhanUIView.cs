/*
 * Shows the challenge entry panel and picks its visible buttons from the activity's challenge
 * count and used time, read from the model each time the panel is shown. A successful rewarded
 * video runs the same start routine as the start button. That routine opens the hint panel for a
 * fresh challenge or the main challenge panel for one already under way, then closes this panel. A
 * failed video only closes the panel.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomTiaoZhanUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")] public EventTriggerListener Quit;
        [AutoUIInject("Panel/ShowVideo")] public EventTriggerListener ShowVideo;
        [AutoUIInject("Panel/Start")] public EventTriggerListener StartTiaoZhan;
        [AutoUIInject("Panel/Continue")] public EventTriggerListener Continue;
        [AutoUIInject("Panel/Finish")] public EventTriggerListener Finish;
        private IdiomActivity _activity;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _activity = Model.IdiomActivity;
            // Example: count 0 with used time 0 shows Start and ShowVideo together, count 2 with
            // used time 45 shows only Continue, and count 3 shows only Finish whatever the used
            // time.
            StartTiaoZhan.gameObject.SetActiveSilent(_activity.TiaoZhanTimes == 0 && _activity.TiaoZhanUseTime == 0);
            ShowVideo.gameObject.SetActiveSilent(_activity.TiaoZhanTimes < 3 && _activity.TiaoZhanUseTime == 0);
            Continue.gameObject.SetActiveSilent(_activity.TiaoZhanTimes < 3 && _activity.TiaoZhanUseTime != 0);
            Finish.gameObject.SetActiveSilent(_activity.TiaoZhanTimes >= 3);
        }

        public void ShowVideoEvent()
        {
            if (IdiomSDKManager.isVideoReady())
            {
                // StartTiaoZhanEvent is the success callback, so watching the video leads to the
                // same panels as pressing Start.
                IdiomSDKManager.showVideo(StartTiaoZhanEvent, ShowVideoFail);
            }
            else
            {
                // When no video is ready, a load is requested and nothing else happens, so the
                // player must press again.
                IdiomSDKManager.loadVideo();
            }
        }

        public void StartTiaoZhanEvent()
        {
            // A used time of zero means no challenge has begun, so the reward is reported and the
            // hint panel opens first.
            if (_activity.TiaoZhanUseTime == 0)
            {
                AllSDKManager.RewardReport("rewardSuccess", "tiaoZhanStart");
                Singleton<UISignalManager>.Instance.OpenUISignal
                    .Dispatch(new CommandParam {UIName = UIDefine.Name.IdiomGetTiShi});
            }
            else
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam
                {
                    UIName = UIDefine.Name.IdiomTiaoZhanMain
                });
            }

            // Runs after either branch, so this panel always closes once the next one is opened.
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }

        void ShowVideoFail()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }
    }
}
