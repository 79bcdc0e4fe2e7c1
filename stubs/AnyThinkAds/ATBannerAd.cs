// Stands in for the AnyThinkAds banner API: a load is ready at once and tells the listener (the game's
// AnyThinkAds.Api.ATBannerAdListener) onAdLoad; showing a loaded banner (again after a hide) tells it
// onAdImpress; clean drops it. Nothing is drawn.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public class ATBannerAdLoadingExtra
    {
        public const string kATBannerAdLoadingExtraBannerAdSizeStruct = "banner_ad_size_struct";
        public const string kATBannerAdShowingPisitionBottom = "bottom";
    }

    public class ATSize
    {
        public int width;
        public int height;
        public bool usesPixel;

        public ATSize(int width, int height, bool usesPixel)
        {
            this.width = width;
            this.height = height;
            this.usesPixel = usesPixel;
        }
    }

    public class ATRect
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public bool usesPixel;

        public ATRect(int x, int y, int width, int height, bool usesPixel)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.usesPixel = usesPixel;
        }
    }

    public class ATBannerAd
    {
        private const string ListenerInterface = "AnyThinkAds.Api.ATBannerAdListener";

        public static readonly ATBannerAd Instance = new ATBannerAd();

        private readonly HashSet<string> _loaded = new HashSet<string>();
        private object _listener;

        public void setListener(object listener)
        {
            _listener = listener;
        }

        public void loadBannerAd(string unitId, Dictionary<string, object> extra)
        {
            _loaded.Add(unitId);
            ATListenerCall.Call(_listener, ListenerInterface, "onAdLoad", unitId);
        }

        /// <summary>
        /// The rect and the position are ignored in this stub, while the SDK places the banner by
        /// them.
        /// </summary>
        public void showBannerAd(string unitId, ATRect rect)
        {
            showBannerAd(unitId);
        }

        public void showBannerAd(string unitId, string position)
        {
            showBannerAd(unitId);
        }

        public void showBannerAd(string unitId)
        {
            if (!_loaded.Contains(unitId))
            {
                return;
            }
            ATListenerCall.Call(_listener, ListenerInterface, "onAdImpress", unitId);
        }

        /// <summary>
        /// Empty in this stub, unlike the SDK, which hides the shown banner; here the unit stays
        /// loaded.
        /// </summary>
        public void hideBannerAd(string unitId)
        {
        }

        public void cleanBannerAd(string unitId)
        {
            _loaded.Remove(unitId);
        }
    }
}
