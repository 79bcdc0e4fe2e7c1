/*
 * Lets C# call static methods and read static fields of Android Java classes through plain static
 * wrappers. Each subclass names its Java class, and its static methods go through a lazily created
 * singleton of itself. That singleton opens an AndroidJavaClass for the name on every call and
 * disposes it afterwards. In the editor every call is skipped, and Java-side exceptions are logged
 * instead of rethrown. Callers therefore see the type's default (null, false, 0) both in the
 * editor and on failure. The subclasses cover device info, bundled assets, sharing, exit, restart,
 * updates and notch detection.
 */
using System;
using com.bribevex.Common;
using UnityEngine;

// ReSharper disable CheckNamespace
namespace com.bribevex.nativecode.android
{

    /// <summary>
    /// 静态
    /// </summary>
    /// <typeparam name="T"></typeparam>
    // ReSharper disable once InconsistentNaming
    public abstract class JavaClassStaticAgent<T> where T : class, new()
    {
        /// <summary>
        /// java类名
        /// </summary>
        protected abstract string JavaClassName { get; }

        /// <summary>
        /// Subclasses still need a public parameterless constructor, because Singleton creates them
        /// through the new() constraint.
        /// </summary>
        protected JavaClassStaticAgent()
        {
        }
 
        /// <summary>
        /// One instance exists per closed type T, created on first access to Singleton and shared
        /// by all static wrappers of that subclass.
        /// </summary>
        private static T _instance;

        protected static T Singleton
        {
            get { return _instance ?? (_instance = new T()); }
        }

        /// <summary>
        /// JavaClassName is read from the instance, so the subclass override picks which Java class
        /// is loaded.
        /// </summary>
        protected void CallStatic(string methodName, params object[] args)
        {
            try
            {
                // The editor check sits before any AndroidJavaClass is built, so editor play mode
                // never touches the Java bridge.
                if (Application.isEditor) { return; }
                // A fresh AndroidJavaClass is made per call and disposed by the using block, so no
                // Java reference is kept between calls.
                using (var jc = new AndroidJavaClass(JavaClassName))
                {
                    jc.CallStatic(methodName, args);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError("Could not get class " + JavaClassName);
                LogManager.LogException(ex);
            }
        }

        /// <summary>
        /// Typed variant: in the editor or after an exception it returns default(ReturnType), so
        /// CallStatic&lt;bool&gt; yields false and a result of false cannot tell a real no from a
        /// failure.
        /// </summary>
        protected ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            try
            {
                if (Application.isEditor) { return default(ReturnType); }

                using (var jc = new AndroidJavaClass(JavaClassName))
                {
                    return jc.CallStatic<ReturnType>(methodName, args);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError("Could not call class method " + methodName + " of class " + JavaClassName);
                LogManager.LogException(ex);
                return default(ReturnType);
            }
        }

        /// <summary>
        /// Reads a static Java field by name, with the same editor skip, per-call class handle and
        /// default-on-failure rules as the typed call.
        /// </summary>
        protected ReturnType GetStatic<ReturnType>(string fieldName)
        {
            try
            {
                if (Application.isEditor) { return default(ReturnType); }
                using (var dc = new AndroidJavaClass(JavaClassName))
                {
                    dc.GetStatic<ReturnType>(fieldName);
                    return dc.GetStatic<ReturnType>(fieldName);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogError("Could not get class field " + fieldName + " of class " + JavaClassName);
                LogManager.LogException(ex);
                return default(ReturnType);
            }
        }
    }

    /// <summary>
    /// 全局静态（安卓）
    /// </summary>
    public class NativeCodeGlobalInterfaceAndroid : JavaClassStaticAgent<NativeCodeGlobalInterfaceAndroid>
    {
        protected override string JavaClassName
        {
            get { return "com.dallezo.unitynativecode.Unity3D.NativeCodeGlobalInterface"; }
        }

        /// <summary>
        /// 获取机器类型
        /// </summary>
        /// <returns></returns>
        public static string GetDeviceName()
        {
            // Returns null in the editor or when the Java call fails, like the other string
            // getters here.
            return Singleton.CallStatic<string>("getModel");
        }

        /// <summary>
        /// Mac Address
        /// </summary>
        public static string GetMacAddress()
        {
            return Singleton.CallStatic<string>("getMacAddress");
        }

        /// <summary>
        /// 物理内存
        /// </summary>
        public static string GetTotalMemory()
        {
            return Singleton.CallStatic<string>("getTotalMemory");
        }


        /// <summary>
        /// 可运行内存
        /// </summary>
        public static string GetAvailMemory()
        {
            return Singleton.CallStatic<string>("getAvailMemory");
        }

        /// <summary>
        /// 返回ip地址
        /// </summary>
        public static uint GetWifiIP()
        {
            var ip = Singleton.CallStatic<int>("getWifiIP");
            // The Java int is cast to uint with its bits kept, so for example -1 becomes
            // 4294967295.
            return (uint)ip;
        }

        //返回掩码
        public static uint GetWifiNetMask()
        {
            var ip = Singleton.CallStatic<int>("getWifiNetMask");
            // Same bit-preserving cast as the IP address.
            return (uint)ip;
        }

        /// <summary>
        /// 提示
        /// </summary>
        public static void ShowTips(string message)
        {
            Singleton.CallStatic("showTips", message);
        }

        /// <summary>
        /// 得到渠道号
        /// </summary>
        public static string GetChannelId()
        {
            return Singleton.CallStatic<string>("getChannelId");
        }

        /// <summary>
        /// 资源是否存在
        /// </summary>
        public static bool IsAssetExists(string path)
        {
            // Returns false in the editor, so an asset check there always reports missing.
            return Singleton.CallStatic<bool>("isAssetExists", path);
        }

        /// <summary>
        /// 获得字符串
        /// </summary>
        public static string GetAssetString(string path)
        {
            return Singleton.CallStatic<string>("getAssetString", path);
        }

        /// <summary>
        /// 获得字节
        /// </summary>
        public static byte[] GetAssetBytes(string path)
        {
            // The Java byte array is converted to a C# byte[] by the bridge, and null comes back
            // in the editor or on failure.
            return Singleton.CallStatic<byte[]>("getAssetBytes", path);
        }

        /// <summary>
        /// 分享到微信朋友圈
        /// </summary>
        public static void ShareToWechatTimeLine(string imagePath)
        {
            Singleton.CallStatic("shareToWechatTimeLine", imagePath);
        }

        /// <summary>
        /// 退出游戏
        /// </summary>
        public static void Exit()
        {
            Singleton.CallStatic("exit");
        }

        /// <summary>
        /// 重启app
        /// </summary>
        public static void RestartApp()
        {
            Singleton.CallStatic("restartApp");
        }

        /// <summary>
        /// 是否debug模式
        /// </summary>
        public static bool IsDebug()
        {
            return Singleton.CallStatic<bool>("isDebug");
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        public static string GetVersion()
        {
            // Calls the Java getVersionCode method and returns its value as a string.
            return Singleton.CallStatic<string>("getVersionCode");
        }

        /// <summary>
        /// 获取包名
        /// </summary>
        public static string GetPackageName()
        {
            return Singleton.CallStatic<string>("getPackageName");
        }

        /// <summary>
        /// 使用内部更新
        /// </summary>
        public static void ToUpdate()
        {
            Singleton.CallStatic("toUpdate");
        }

        /// <summary>
        /// 使用外部浏览器更新
        /// </summary>
        public static void UpdateByBrowser(string url)
        {
            Singleton.CallStatic("updateByBrowser", url);
        }
    }

    /// <summary>
    /// 全面屏
    /// </summary>
    public class NotchInScreenManager : JavaClassStaticAgent<NotchInScreenManager>
    {
        protected override string JavaClassName
        {
            get { return "com.dallezo.unitynativecode.notchInScreen.NotchInScreenManager"; }
        }

        public static bool IsNotchInScreen()
        {
            // Java methods are looked up by exact name, so the capitalised IsNotchInScreen must
            // match the Java side. In the editor the result is false, so no notch is assumed
            // there.
            return Singleton.CallStatic<bool>("IsNotchInScreen");
        }
    }
}
