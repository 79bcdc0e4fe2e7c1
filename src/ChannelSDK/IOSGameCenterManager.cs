using com.bribevex.Common;
using com.bribevex.nativecode;
using UnityEngine;

namespace com.bribevex.ChannelSDK
{
    /// <summary>
    /// Game Center through Unity's Social API: the player signs in at init, scores go to the named
    /// leaderboard, and the leaderboard screen opens on request. Off iOS, or before sign-in, the calls
    /// do nothing.
    /// </summary>
    public static class IOSGameCenterManager
    {
        public static void Init()
        {
            if (!NativeCodeGlobalInterface.IsIOS())
            {
                return;
            }
            Social.localUser.Authenticate(success =>
            {
                LogManager.Log("GameCenter Authenticate ", success);
            });
        }

        public static void ReportScore(string leaderboardID, long score)
        {
            if (!NativeCodeGlobalInterface.IsIOS() || !Social.localUser.authenticated)
            {
                return;
            }
            Social.ReportScore(score, leaderboardID, success =>
            {
                LogManager.Log("GameCenter ReportScore ", leaderboardID, score, success);
            });
        }

        public static void ShowLeaderboard()
        {
            if (!NativeCodeGlobalInterface.IsIOS() || !Social.localUser.authenticated)
            {
                return;
            }
            Social.ShowLeaderboardUI();
        }
    }
}
