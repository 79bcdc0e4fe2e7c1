/*
 * Declares the client contract for native banner ads: load a unit with JSON options, check
 * readiness, show it in a rectangle with string settings, and remove it.
 */
using System.Collections.Generic;
using AnyThinkAds.Api;
using UnityEngine;


namespace AnyThinkAds.Common
{
    public interface IATNativeBannerAdClient
    {
        void loadAd(string unitId, string mapJson);
        bool adReady(string unitId);
        void setListener(ATNativeBannerAdListener listener);
        void showAd(string unitId, ATRect rect,Dictionary<string,string> pairs);
        void removeAd(string unitId);
    }

}
