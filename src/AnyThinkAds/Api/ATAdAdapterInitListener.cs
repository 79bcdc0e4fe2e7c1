/*
 * Declares the callback interfaces that receive SDK initialization and ad events for banner,
 * native banner and native ads. Every ad callback names the ad unit by its string id, and each
 * failure callback also carries a code and a message as strings.
 */
using UnityEngine;


namespace AnyThinkAds.Api
{
    public interface ATSDKInitListener
    {
        void initSuccess();
        void initFail(string message);
    }

    /// <summary>
    /// Method names differ from the native banner interface (onAdLoad versus onAdLoaded, onAdClose
    /// as well as a close-button tap), so implementations cannot be shared between the two.
    /// </summary>
    public interface ATBannerAdListener
    {
        void onAdLoad(string unitId);
        void onAdLoadFail(string unitId, string code, string message);
        void onAdImpress(string unitId);
        void onAdClick(string unitId);
        void onAdAutoRefresh(string unitId);
        void onAdAutoRefreshFail(string unitId, string code, string message);
        void onAdClose(string unitId);
        void onAdCloseButtonTapped(string unitId);

    }

    public interface ATNativeBannerAdListener
    {
        void onAdLoaded(string unitId);
        void onAdLoadFail(string unitId, string code, string message);
        void onAdImpressed(string unitId);
        void onAdClicked(string unitId);
        void onAdAutoRefresh(string unitId);
        void onAdAutoRefreshFailure(string unitId, string code, string message);
        void onAdCloseButtonClicked(string unitId);
    }

    public interface ATNativeAdListener
    {
        void onAdLoaded(string unitId);
        void onAdLoadFail(string unitId, string code, string message);
        void onAdImpressed(string unitId);
        void onAdClicked(string unitId);
        void onAdVideoStart(string unitId);
        void onAdVideoEnd(string unitId);
        /// <summary>
        /// Progress is passed as a plain int, with no range stated here.
        /// </summary>
        void onAdVideoProgress(string unitId , int progress);

    }

    
}
