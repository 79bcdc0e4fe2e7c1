// Stands in for UnityEngine.Screen (a portrait phone screen of plain values that SetResolution changes),
// Resolution, ScreenOrientation, SleepTimeout, SystemInfo and Handheld (a full-screen movie
// plays at once, showing nothing).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }

        public override string ToString()
        {
            return width + " x " + height;
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft,
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        internal const int NativeWidth = 1080;
        internal const int NativeHeight = 1920;

        private static int s_Width = NativeWidth;
        private static int s_Height = NativeHeight;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        public static bool fullScreen { get; set; } = true;

        /// <summary>
        /// Setting this only stores the value, and width and height stay as they are; on a Unity
        /// device the screen rotates and the two swap.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = NativeWidth, height = NativeHeight }; }
        }

        public static Resolution[] resolutions
        {
            get { return new[] { currentResolution }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size holds at once and all canvases are refitted; Unity applies a resolution
            // change only when the current frame ends.
            s_Width = width;
            s_Height = height;
            fullScreen = fullscreen;
            Canvas.FitAll();
        }

        internal static void Reset()
        {
            s_Width = NativeWidth;
            s_Height = NativeHeight;
            fullScreen = true;
            orientation = ScreenOrientation.Portrait;
            sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    public class SystemInfo
    {
        public static string deviceModel
        {
            get { return "StandIn Phone"; }
        }

        public static string deviceName
        {
            get { return "standin"; }
        }

        public static string operatingSystem
        {
            get { return "Android OS (stand-in)"; }
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var md5 = MD5.Create())
                {
                    return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
                }
            }
        }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput,
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFit,
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            return true;
        }
    }
}
