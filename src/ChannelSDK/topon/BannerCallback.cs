/*
 * Keeps one flag for the TopOn banner, set by a successful load and cleared by a failed one, and
 * logs every other banner event.
 */
using AnyThinkAds.Api;
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK.topon
{
    /// <summary>
    /// Banner listener of TopOnADManager: adReady holds while a loaded banner can be shown.
    /// </summary>
    public class BannerCallback : ATBannerAdListener
    {
        /// <summary>
        /// Impressions, refreshes and closes leave it unchanged; only onAdLoadFail sets it false,
        /// so a closed banner still counts as ready.
        /// </summary>
        public bool adReady;

        public void onAdLoad(string unitId)
        {
            LogManager.Log("TopOn banner loaded ", unitId);
            adReady = true;
        }

        public void onAdLoadFail(string unitId, string code, string message)
        {
            LogManager.LogWarning("TopOn banner load fail ", unitId, code, message);
            adReady = false;
        }

        public void onAdImpress(string unitId)
        {
            LogManager.Log("TopOn banner shown ", unitId);
        }

        public void onAdClick(string unitId)
        {
            LogManager.Log("TopOn banner clicked ", unitId);
        }

        public void onAdAutoRefresh(string unitId)
        {
            LogManager.Log("TopOn banner refreshed ", unitId);
        }

        /// <summary>
        /// A failed auto refresh is only logged and adReady keeps its value, unlike a failed first
        /// load.
        /// </summary>
        public void onAdAutoRefreshFail(string unitId, string code, string message)
        {
            LogManager.LogWarning("TopOn banner refresh fail ", unitId, code, message);
        }

        public void onAdClose(string unitId)
        {
            LogManager.Log("TopOn banner closed ", unitId);
        }

        public void onAdCloseButtonTapped(string unitId)
        {
            LogManager.Log("TopOn banner close tapped ", unitId);
        }
    }
}
