// Stands in for the AnyThinkAds rewarded-video API: a load is ready at once (listener told loaded);
// showing a ready ad uses it up and tells the listener reward, then closed with the reward; showing
// with none ready tells it the play failed. No payment or network is involved.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATRewardedVideoListener
    {
        void onRewardedVideoAdLoaded(string unitId);
        void onRewardedVideoAdPlayFail(string unitId, string code, string message);
        void onReward(string unitId);
        void onRewardedVideoAdPlayClosed(string unitId, bool isReward);
    }

    public class ATRewardedVideo
    {
        public static readonly ATRewardedVideo Instance = new ATRewardedVideo();

        private readonly HashSet<string> _ready = new HashSet<string>();
        private ATRewardedVideoListener _listener;

        public void setListener(ATRewardedVideoListener listener)
        {
            _listener = listener;
        }

        public void addsetting(string unitId, Dictionary<string, object> setting)
        {
        }

        public void loadVideoAd(string unitId, Dictionary<string, string> extra)
        {
            _ready.Add(unitId);
            if (_listener != null)
            {
                _listener.onRewardedVideoAdLoaded(unitId);
            }
        }

        public bool hasAdReady(string unitId)
        {
            return _ready.Contains(unitId);
        }

        public void showAd(string unitId)
        {
            if (!_ready.Remove(unitId))
            {
                if (_listener != null)
                {
                    _listener.onRewardedVideoAdPlayFail(unitId, "-1", "no rewarded video loaded for " + unitId);
                }
                return;
            }
            if (_listener != null)
            {
                _listener.onReward(unitId);
                _listener.onRewardedVideoAdPlayClosed(unitId, true);
            }
        }

        public void cleanAd(string unitId)
        {
            _ready.Remove(unitId);
        }
    }
}
