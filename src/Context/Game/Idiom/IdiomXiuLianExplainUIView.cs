/*
 * Explains the current training idiom. The panel takes the training view from show parameter 0 and
 * fills the explanation element with that view's data. Cancel closes this panel and opens the
 * close-hint panel, passing the same training view on as its parameter. Continue plays a rewarded
 * video. On success it reports the reward, reinitialises the training data, restarts the timer and
 * closes this panel.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXiuLianExplainUIView : IdiomBaseUIView
    {
        [AutoUIInject] public IdiomExplainElementView Explain;
        [AutoUIInject] public EventTriggerListener Continue;

        private IdiomXiuLianUIView _view;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _view = ShowParams.GetParam<IdiomXiuLianUIView>(0);
            IdiomXiuLianData data = _view.Data;
            Explain.Refresh(data.Idiom, data);
        }

        public void CloseUI()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam
            {
                UIName = UIDefine.Name.IdiomXiuLianCloseTiShi, ShowParams = new object[]
                {
                    _view
                }
            });
        }

        public void ContinueEvent()
        {
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                // When no video is ready, a load is requested and nothing else happens, so the
                // player must press again.
                IdiomSDKManager.loadVideo();
            }
        }

        private void ShowVideoFail()
        {
        }

        void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "xiuLianExplain");
            // The data is reinitialised before the timer starts, so the timer runs on the restored
            // round.
            _view.InitData(true);
            _view.StartTime();
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }
    }
}
