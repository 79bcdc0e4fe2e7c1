// Stands in for the AnyThinkAds (TopOn) SDK entry point: initSDK succeeds at once and tells the
// listener (the game's AnyThinkAds.Api.ATSDKInitListener) initSuccess. Channel, custom map and log
// switch go nowhere.
using System.Collections.Generic;

namespace AnyThinkAds.Api
{
    public static class ATSDKAPI
    {
        public static void setChannel(string channel)
        {
        }

        public static void initCustomMap(Dictionary<string, string> customMap)
        {
        }

        public static void setLogDebug(bool isDebug)
        {
        }

        public static void initSDK(string appId, string appKey, object listener)
        {
            ATListenerCall.Call(listener, "AnyThinkAds.Api.ATSDKInitListener", "initSuccess");
        }
    }
}
