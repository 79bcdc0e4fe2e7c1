// Stands in for the AnyThinkAds native-ad API: a load is ready at once and tells the listener (the game's
// AnyThinkAds.Api.ATNativeAdListener) onAdLoaded; rendering a ready ad into a view uses it up and tells
// it onAdImpressed. Nothing is drawn.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public class ATNativeItemProperty
    {
        public int x;
        public int y;
        public int width;
        public int height;
        public string backgroundColor;
        public string textColor;
        public int textSize;

        public ATNativeItemProperty(int x, int y, int width, int height, string backgroundColor, string textColor, int textSize)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.backgroundColor = backgroundColor;
            this.textColor = textColor;
            this.textSize = textSize;
        }
    }

    public class ATNativeConfig
    {
        public ATNativeItemProperty parentProperty;
        public ATNativeItemProperty adLogoProperty;
        public ATNativeItemProperty appIconProperty;
        public ATNativeItemProperty ctaButtonProperty;
        public ATNativeItemProperty descProperty;
        public ATNativeItemProperty mainImageProperty;
        public ATNativeItemProperty titleProperty;
    }

    public class ATNativeAdView
    {
        public ATNativeConfig config;

        public ATNativeAdView(ATNativeConfig config)
        {
            this.config = config;
        }
    }

    public class ATNativeAd
    {
        private const string ListenerInterface = "AnyThinkAds.Api.ATNativeAdListener";

        public static readonly ATNativeAd Instance = new ATNativeAd();

        private readonly HashSet<string> _ready = new HashSet<string>();
        private object _listener;

        public void setListener(object listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// The extras are dropped in this stub, while the SDK keeps them for the unit's loads.
        /// </summary>
        public void setLocalExtra(string unitId, Dictionary<string, string> localExtra)
        {
        }

        public void loadNativeAd(string unitId, Dictionary<string, string> customRule)
        {
            _ready.Add(unitId);
            ATListenerCall.Call(_listener, ListenerInterface, "onAdLoaded", unitId);
        }

        public bool hasAdReady(string unitId)
        {
            return _ready.Contains(unitId);
        }

        public void renderAdToScene(string unitId, ATNativeAdView view)
        {
            if (!_ready.Remove(unitId))
            {
                return;
            }
            ATListenerCall.Call(_listener, ListenerInterface, "onAdImpressed", unitId);
        }

        /// <summary>
        /// Empty in this stub, unlike the SDK, which removes the rendered native ad view.
        /// </summary>
        public void cleanAdView(string unitId, ATNativeAdView view)
        {
        }
    }
}
