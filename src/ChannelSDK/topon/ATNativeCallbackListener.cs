/*
 * Logs each TopOn native-ad event and nothing more: no handler keeps state or calls back into the
 * game, so none of them changes what is shown next.
 */
using AnyThinkAds.Api;
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK.topon
{
    /// <summary>
    /// Native-ad listener of TopOnADManager; readiness is asked of the SDK, so the events are logged.
    /// </summary>
    public class ATNativeCallbackListener : ATNativeAdListener
    {
        public void onAdLoaded(string unitId)
        {
            LogManager.Log("TopOn native loaded ", unitId);
        }

        /// <summary>
        /// A failed load is logged as a warning with the SDK's code and message; nothing here asks
        /// for another load.
        /// </summary>
        public void onAdLoadFail(string unitId, string code, string message)
        {
            LogManager.LogWarning("TopOn native load fail ", unitId, code, message);
        }

        public void onAdImpressed(string unitId)
        {
            LogManager.Log("TopOn native shown ", unitId);
        }

        public void onAdClicked(string unitId)
        {
            LogManager.Log("TopOn native clicked ", unitId);
        }

        public void onAdVideoStart(string unitId)
        {
            LogManager.Log("TopOn native video start ", unitId);
        }

        public void onAdVideoEnd(string unitId)
        {
            LogManager.Log("TopOn native video end ", unitId);
        }

        /// <summary>
        /// Progress ticks are dropped without logging.
        /// </summary>
        public void onAdVideoProgress(string unitId, int progress)
        {
        }
    }
}
