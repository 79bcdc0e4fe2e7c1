// Stands in for the AnyThinkAds interstitial API: a load is ready at once (listener told loaded);
// showing a ready ad uses it up and tells the listener it closed; with none ready, that it failed to show.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public interface ATInterstitialAdListener
    {
        void onInterstitialAdLoad(string unitId);
        void onInterstitialAdFailedToShow(string unitId);
        void onInterstitialAdClose(string unitId);
    }

    public class ATInterstitialAd
    {
        public static readonly ATInterstitialAd Instance = new ATInterstitialAd();

        private readonly HashSet<string> _ready = new HashSet<string>();
        private ATInterstitialAdListener _listener;

        public void setListener(ATInterstitialAdListener listener)
        {
            _listener = listener;
        }

        public void loadInterstitialAd(string unitId, Dictionary<string, string> extra)
        {
            _ready.Add(unitId);
            if (_listener != null)
            {
                _listener.onInterstitialAdLoad(unitId);
            }
        }

        public void showInterstitialAd(string unitId)
        {
            bool ready = _ready.Remove(unitId);
            if (_listener == null)
            {
                return;
            }
            if (ready)
            {
                _listener.onInterstitialAdClose(unitId);
            }
            else
            {
                _listener.onInterstitialAdFailedToShow(unitId);
            }
        }
    }
}
