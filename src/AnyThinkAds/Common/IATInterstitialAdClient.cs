#if UNITY_ANDROID
using AnyThinkAds.Api;
using UnityEngine;

namespace AnyThinkAds.Common
{
    public interface IATInterstitialAdClient
    {
        void loadInterstitialAd(string unitId,string mapJson);

        void setListener(ATInterstitialAdListener listener);

        bool hasInterstitialAdReady(string unitId);
        void showInterstitialAd(string unitId);
        void cleanCache(string unitId);
    }

}

#endif
