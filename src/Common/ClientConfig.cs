/*
 * Client-wide settings: channel, crash reporting and logging switches, server base URLs, wait-UI
 * and timeout durations, screen blur parameters, input throttling and sensitivity, and the
 * reference resolution. They are plain serializable fields with no logic.
 */
using System;
using LogUtility;
using UnityEngine;


namespace com.bribevex.Common
{
    [Serializable]
    public class ClientConfig : JsonData
    {
        public string Channel;
        public bool BuglyDebugMode;
        public string AutoReportLogLevel;
        public string BuglyAppIDForAndroid;
        public string BuglyAppIDForIOS;
        public string Wechatappid;        
        public string WechatappSecretst;
        public bool IsEnableDebug;
        public bool DebugLogInReleaseBuild;
        /// <summary>
        /// Separate from the fields of the same names in AppInfoConfig, so the two can hold
        /// different values.
        /// </summary>
        public string CDNServerBaseURL;
        public string DownloadServerBaseURL;
        public string UploadServerBaseURL;
        public float ShowWaitServerUITime;
        public float LiuHaiScreenEdgeDistance;
        public float ShowWaitServerUITimeAfterCGLogin;
        public float WaitServerResponseTimeout;
        public bool ShowScreenBlur;
        public int ScreenBlurDownSampleNum;
        public float ScreenBlurSpreadSize;
        public int ScreenBlurIterations;
        public float MinSendMessageInterval;
        public float MinClickInterval;
        public float ClickSwipeTimeSensitivity;
        public float ClickSwipeDistanceSensitivity;
        /// <summary>
        /// A UnityEngine Vector2, so the data must supply both components.
        /// </summary>
        public Vector2 DatumResolution;
    }
}
