/*
 * Logs whether the TopOn SDK started, a failure as a warning with its message; neither handler
 * changes any state.
 */
using AnyThinkAds.Api;
using com.bribevex.Common;

namespace com.bribevex.ChannelSDK.topon
{
    /// <summary>
    /// Result of the TopOn SDK init.
    /// </summary>
    public class InitListener : ATSDKInitListener
    {
        public void initSuccess()
        {
            LogManager.Log("TopOn init success");
        }

        public void initFail(string message)
        {
            LogManager.LogWarning("TopOn init fail ", message);
        }
    }
}
