// Part of the AnyThinkAds ad SDK stand-in. The game declares some of the SDK's listener interfaces
// itself (AnyThinkAds.Api.ATSDKInitListener, ATBannerAdListener, ATNativeAdListener, ...), which this
// library cannot see; so those listeners are taken as object and called through the interface of that
// full name. A listener that does not implement it is not called.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace AnyThinkAds.Api
{
    internal static class ATListenerCall
    {
        public static void Call(object listener, string interfaceName, string method, params object[] args)
        {
            if (listener == null)
            {
                return;
            }
            Type listenerInterface = listener.GetType().GetInterface(interfaceName);
            MethodInfo callback = listenerInterface == null ? null : listenerInterface.GetMethod(method);
            if (callback == null)
            {
                return;
            }
            try
            {
                callback.Invoke(listener, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
