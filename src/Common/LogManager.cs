// **************************************
// Description:日志管理
// *************************************
namespace com.bribevex.Common
{
    using com.bribevex.Context.UI;
    using com.bribevex.SDK;
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using UnityEngine;
    using UnityEngine.UI;
    using Debug = UnityEngine.Debug;


    /// <summary>
    /// Central logging and profiling helper, reached through Instance from its static methods.
    /// Messages pass from the static Log* methods through the private _Log* methods to
    /// UnityEngine.Debug, which raises Application.logMessageReceived. OutPutLog then appends each
    /// entry to a per-level file under persistentDataPath/log/. The same object also holds
    /// stopwatches, per-UI timing reports, atlas usage scans and combat FPS samples, which the
    /// outPut* and Save* methods write as text and CSV files beside the logs.
    /// </summary>
    public class LogManager : Singleton<LogManager>
    {
        /// <summary>
        /// Signature of the callback that receives each message passing the IsShowLog check, with
        /// its level, right after it has been handed to Debug.
        /// </summary>
        public delegate void AddLogInConsoleDelegate(LogManager.ConsoleLogData logData);

        /// <summary>
        /// Data-report points. Each value equals the number in its name's suffix, and LogDataInfo
        /// writes both that number and the name, so renaming a member changes the logged text while
        /// the number stays.
        /// </summary>
        public enum DaDianDefine
        {
            InitAfterHotUpdate_1 = 1,
            Login_2 = 2,
            LoginSDK_3 = 3,
            LoginResult_4 = 4,
            Enter_5 = 5,
            PlayBattle0_6 = 6,
            PlayStory2_7 = 7
        }


        /// <summary>
        /// Payload handed to the console delegate: the level and the already formatted message
        /// object.
        /// </summary>
        public struct ConsoleLogData
        {
            public LogType Type;

            public object ConsoleLog;
        }

        /// <summary>
        /// Every value except AssetBuildPipeLine has a Stopwatch in _stopwatchDict, so typed calls
        /// with AssetBuildPipeLine pass the enable checks and then return early (PrintWatch returns
        /// -1). Single-step watches are keyed separately and accept it.
        /// </summary>
        public enum StopWatchType
        {
            UI,    //记录一次UI打开关闭到下一个UI打开关闭的过程
            PreloadScene,    //预加载场景整个过程
            PreloadSceneSingleDetail,    //预加载场景详细分类
            Monitoring, //监测某个过程的时间
            AssetBuildPipeLine,
        }

        public const long Recvtime = 150;

        /// <summary>
        /// When false, every _Log* method returns before reaching Debug or the console delegate, so
        /// messages sent through this class are also absent from the log files. Debug calls made
        /// elsewhere still reach OutPutLog.
        /// </summary>
        public bool IsShowLog = true;

        /// <summary>
        /// Checked only by Log, and by LogFormat through it. With this false in a non-development
        /// build those calls are dropped, while LogInfo, LogWarning, LogError, LogException and
        /// LogDataInfo still go out.
        /// </summary>
        public bool DebugLogInReleaseBuild = true;
        //当前是否处于战斗状态
        private bool _PlayCombatStatus;
        /// <summary>
        /// Rotation counters, one per level file, indexed by (int)LogType like _logFilePath.
        /// OutPutLog post-increments a slot each time it renames a full file, and
        /// CompressAllLogFiles sets all of them back to zero once the rotated files have been moved
        /// away.
        /// </summary>
        private readonly int[] _logFileCount = new int[5];

        /// <summary>
        /// Static, so all threads calling the static Log* methods share it and format and dispatch
        /// one message at a time. Monitor locks are reentrant, so LogDataInfo can call LogError
        /// while already holding it.
        /// </summary>
        private static readonly object s_LogLock = new object();

        /// <summary>
        /// Single target set by SetAddLogInConsoleDelegate; null means no console forwarding.
        /// </summary>
        private AddLogInConsoleDelegate _addLogInConsoleDelegate;

        private readonly string _logStorePath;

        private readonly string _logZipStorePath;


        private string _lastUInameStr;

        /// <summary>
        /// Full path of each level's current file, in the order of Unity's LogType values (Error 0,
        /// Assert 1, Warning 2, Log 3, Exception 4), so that OutPutLog can index it with (int)type.
        /// </summary>
        private readonly string[] _logFilePath;



        /// <summary>
        /// Keys are bare file names such as "Error.log". GetLogLocker matches them only for files
        /// directly in _logStorePath, so rotated names like "Log_0.log" have no entry and are
        /// handled without a lock.
        /// </summary>
        private readonly Dictionary<string, object> _logFileLocker = new Dictionary<string, object>()  //每个文件都有自己对应的文件锁
                                                                    {
                                                                                { Path.ChangeExtension(LogType.Error.ToString(),  "log"), new object()},
                                                                                { Path.ChangeExtension(LogType.Assert.ToString(),  "log"), new object()},
                                                                                { Path.ChangeExtension(LogType.Warning.ToString(), "log"), new object()},
                                                                                { Path.ChangeExtension(LogType.Log.ToString(),     "log"), new object()},
                                                                                { Path.ChangeExtension(LogType.Exception.ToString(), "log"), new object()}
                                                                    };


        /// <summary>
        /// Per-UI records keyed by the UI name's enum string. PrintWatch fills the timing fields,
        /// GetObjAtlas fills the atlas fields, and outPutStopWatchLog writes one CSV row per entry.
        /// </summary>
        private readonly Dictionary<string, StopWatchPrefabPerReport> _reports = new Dictionary<string, StopWatchPrefabPerReport>();    //用于测试写入csv

        /// <summary>
        /// Enables the UI and Monitoring stopwatches. Either this flag or IsPrintScneStopWatch also
        /// enables the untyped _stopwatch and the atlas collection in AddatlasObjList.
        /// </summary>
        public bool IsPrintUIStopWatch;
        /// <summary>
        /// Enables the PreloadScene and PreloadSceneSingleDetail stopwatches.
        /// </summary>
        public bool IsPrintScneStopWatch;

        private readonly string _watchLogPath;
        /// <summary>
        /// Lines gathered by PrintWatch and GetObjAtlas. outPutStopWatchLog writes them to
        /// watchLog.txt, and OnDestroy empties the list.
        /// </summary>
        private readonly List<string> _watchLogList = new List<string>();

        /// <summary>
        /// FPS values and their times, appended together by AddFPSData, so index i in both lists is
        /// the same sample.
        /// </summary>
        private readonly List<float> _playCombatFpsData = new List<float>();
        private readonly List<float> _palyComboatFpsTime = new List<float>();
        private readonly string _watchLogName = "watchLog";
        /// <summary>
        /// Stopwatch used by the overloads that take no StopWatchType.
        /// </summary>
        private readonly Stopwatch _stopwatch;

        public Hashtable _atlasObjList = new Hashtable();
        /// <summary>
        /// Read by outPutDrawCallLog, which casts each value to a string and writes it as one CSV
        /// row.
        /// </summary>
        readonly Hashtable DrawCallList = new Hashtable();


        /// <summary>
        /// Fixed set of typed stopwatches. StopAllWatch and OnDestroy empty it, after which typed
        /// calls find nothing.
        /// </summary>
        private readonly Dictionary<StopWatchType, Stopwatch> _stopwatchDict = new Dictionary<StopWatchType, Stopwatch>()
                        {
                           {StopWatchType.UI,new Stopwatch()},
                           {StopWatchType.PreloadScene,new Stopwatch()},
                           {StopWatchType.PreloadSceneSingleDetail,new Stopwatch()},
                           {StopWatchType.Monitoring,new Stopwatch()},
                        };

        /// <summary>
        /// Watches keyed by the StopWatchType name joined with a subType. StartSingleStepWatch
        /// creates them on demand and PrintSingleStepWatch removes them.
        /// </summary>
        private readonly Dictionary<string, Stopwatch> _singleStepStopWatches = new Dictionary<string, Stopwatch>();

        /// <summary>
        /// Time.time captured when PlayCombatStatus is set to true; AddFPSData stores sample times
        /// relative to it. Static, so it is shared by every LogManager object.
        /// </summary>
        public static float _oldTime;

        /// <summary>
        /// Hooks OutPutLog into Application.logMessageReceived, so every Debug message from
        /// anywhere in the app is written to file, not only those sent through this class.
        /// OnDestroy must run to unhook it; otherwise the static event keeps this object reachable
        /// and still writing files.
        /// </summary>
        public LogManager()
        {
            Application.logMessageReceived += OutPutLog;

            _PlayCombatStatus = false;

            // Logs and watch reports share persistentDataPath/log/. The trailing slash lets later
            // code build file paths by plain concatenation, as outPutStopWatchLog, SaveFpsData and
            // the CSV writers do.
            _logStorePath = Application.persistentDataPath + "/log/";
            _watchLogPath = Application.persistentDataPath + "/log/";
            // Kept apart from /log/, so moving that folder in CompressAllLogFiles leaves earlier
            // archives in place.
            _logZipStorePath = Application.persistentDataPath + "/logzip/";
            _stopwatch = new Stopwatch();
            _lastUInameStr = string.Empty;

            // For example, the LogType.Warning entry is persistentDataPath/log/Warning.log.
            _logFilePath = new string[] {
                                            Path.ChangeExtension(
                                                                    Path.Combine(_logStorePath, LogType.Error.ToString()),
                                                                    "log"
                                                                ),

                                            Path.ChangeExtension(
                                                                    Path.Combine(_logStorePath, LogType.Assert.ToString()),
                                                                    "log"
                                                                ),

                                            Path.ChangeExtension(
                                                                    Path.Combine(_logStorePath, LogType.Warning.ToString()),
                                                                    "log"
                                                                ),

                                            Path.ChangeExtension(
                                                                    Path.Combine(_logStorePath, LogType.Log.ToString()),
                                                                    "log"
                                                                ),
                                             Path.ChangeExtension(
                                                                    Path.Combine(_logStorePath, LogType.Exception.ToString()),
                                                                    "log"
                                                                ),

                                        };
        }
        /// <summary>
        /// Replaces any earlier delegate rather than adding to it; passing null stops forwarding.
        /// </summary>
        public void SetAddLogInConsoleDelegate(AddLogInConsoleDelegate dele)
        {
            this._addLogInConsoleDelegate = dele;
        }

        /// <summary>
        /// Clearing _stopwatchDict makes later typed stopwatch calls return early, just as after
        /// StopAllWatch.
        /// </summary>
        public void OnDestroy()
        {
            Application.logMessageReceived -= OutPutLog;
            _stopwatchDict.Clear();
            _watchLogList.Clear();
        }

        /// <summary>
        /// Builds the line from a "D/[ClientLog]:" tag, a day, time and millisecond stamp, a colon
        /// and the contents joined by StringUtils.LinkText. It is then sent as LogType.Log, so
        /// OutPutLog appends it to Log.log.
        /// </summary>
        public static void Log(params object[] contents)
        {
            lock (s_LogLock)
            {
                // Skipped only when release logging is off and Unity also reports a
                // non-development build.
                if (!Instance.DebugLogInReleaseBuild && !Debug.isDebugBuild)
                {
                    return;
                }

                string message = StringUtils.LinkText("D/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));

                Instance._Log(message); 
            }
        }


        public static void LogFormat(string format, params object[] contents)
        {
            // With no arguments the format string is logged verbatim, so text with braces such as
            // "{x}" never reaches string.Format and cannot throw a FormatException. Every *Format
            // method follows this rule.
            Log(contents.Length <= 0 ? format : string.Format(format, contents));
        }

        /// <summary>
        /// Same layout as Log with an "I/" tag, also sent as LogType.Log, but not subject to the
        /// DebugLogInReleaseBuild check.
        /// </summary>
        public static void LogInfo(params object[] contents)
        {

            lock (s_LogLock)
            {

                string message = StringUtils.LinkText("I/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));

                Instance._Log(message);
            }
        }
        public static void LogInfoFormat(string format, params object[] contents)
        {
            LogInfo(contents.Length <= 0 ? format : string.Format(format, contents));
        }

        /// <summary>
        /// Writes one pipe-separated report line. It holds "[DataLog]", the start time, the point's
        /// number and name, then the device id, last account, operating system, device model and
        /// channel English name. It goes out as LogType.Log and lands in Log.log.
        /// </summary>
        public static void LogDataInfo(DaDianDefine daDianDefine)
        {
            lock (s_LogLock)
            {
  
                // Rejects values cast from numbers outside the enum, such as (DaDianDefine)99,
                // before any table lookup.
                if (TypeUtils.IsEnumDefined(daDianDefine) == false)
                {
                    LogError("not found DaDianDefineName");
                    return;
                }

                // A row must exist for the current channel id; without it the report line is not
                // written and an error is logged instead.
                var tableData = ManagerMediator.DataManager.GetTableData<TableTemplateChannel>(ManagerMediator.ConfigManager.ChannelConfig.ChannelID);

                if (tableData == null)
                {
                    LogError("未找到目标渠道数据  渠道Id:" + ManagerMediator.ConfigManager.ChannelConfig.ChannelID);
                    return;
                }
                string  message = StringUtils.LinkText("[DataLog]",
                                                                     ManagerMediator.SystemTimeManager.StartTime, "|" ,
                                                                     (int)daDianDefine, "|",
                                                                      daDianDefine.ToString(), "|",
                                                                      PlatformDevice.Instance.Udid, "|",
                                                                      ManagerMediator.GameRecord.System.LastAccount, "|",
                                                                      PlatformDevice.Instance.OperatingSystem, "|",
                                                                      PlatformDevice.Instance.DeviceModel, "|",
                                                                      tableData.ChannelEnglishName
                                                                     );
                Instance._Log(message);
            }
        }
        /// <summary>
        /// "W/" tag, sent through Debug.LogWarning so it lands in Warning.log. Every stopwatch and
        /// atlas printout in this class goes through here.
        /// </summary>
        public static void LogWarning(params object[] contents)
        {
            lock (s_LogLock)
            {

                string message = StringUtils.LinkText("W/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));

                Instance._LogWarning(message);
            }
        }


        public static void LogWarningFormat(string format, params object[] contents)
        {
            LogWarning(contents.Length <= 0 ? format : string.Format(format, contents));
        }


        /// <summary>
        /// "E/" tag, sent through Debug.LogError into Error.log.
        /// </summary>
        public static void LogError(params object[] contents)
        {
            lock (s_LogLock)
            {

                string message = StringUtils.LinkText("E/[ClientLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));

                Instance._LogError(message);
            }
        }

        public static void LogErrorFormat(string format, params object[] contents)
        {
            LogError(contents.Length <= 0 ? format : string.Format(format, contents));
        }


        /// <summary>
        /// Unlike the other levels, the stamp uses DateTime's invariant default format, with the
        /// full date and seconds but no milliseconds. _LogException wraps the text in an Exception,
        /// so it lands in Exception.log.
        /// </summary>
        public static void LogException(params object[] contents)
        {
            lock (s_LogLock)
            {

                string message = StringUtils.LinkText("FAULT_[ClientLog]:", DateTime.Now.ToString(CultureInfo.InvariantCulture), ":", StringUtils.LinkText(contents));

                Instance._LogException(message);
            }
        }

        public static void LogExceptionFormat(string format, params object[] contents)
        {
            LogException(contents.Length <= 0 ? format : string.Format(format, contents));
        }

        /// <summary>
        /// Restarts the untyped stopwatch from zero. It does nothing unless at least one print flag
        /// is set.
        /// </summary>
        public void StartWatch()
        {
            if (this.IsPrintUIStopWatch == false && this.IsPrintScneStopWatch == false)
            {
                return;
            }
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        /// <summary>
        /// These checks gate UI and Monitoring on IsPrintUIStopWatch, and both scene types on
        /// IsPrintScneStopWatch. The same checks recur in each typed method below.
        /// </summary>
        public void StartWatch(StopWatchType stopWatchType)
        {

            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if(!this.IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if(!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            Stopwatch itemStopWatch;
            if (_stopwatchDict.TryGetValue(stopWatchType, out itemStopWatch) == false)
            {
                return;
            }

            // Monitoring continues from its previous total, so separate spans add up: 50 ms, a
            // stop, then 30 ms more reads 80 ms. Every other type restarts at zero on each start.
            if (stopWatchType == StopWatchType.Monitoring)
            {
                itemStopWatch.Start();
            }
            else
            {
                itemStopWatch.Reset();  
                itemStopWatch.Start();
            }

        }

        /// <summary>
        /// Same gating and accumulation rule as StartWatch, but the watch is looked up by type and
        /// subType and created on first use, so several named steps can run at once.
        /// </summary>
        public void StartSingleStepWatch(StopWatchType stopWatchType, string subType)
        {

            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!this.IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            // The key joins the type name with subType, so the same subType under two types gives
            // two separate watches.
            string watchStepName = StringUtils.LinkText(stopWatchType.ToString(), subType);
            Stopwatch itemStopWatch;
            if (_singleStepStopWatches.TryGetValue(watchStepName, out itemStopWatch) == false)
            {
                itemStopWatch = new Stopwatch();
                _singleStepStopWatches.Add(watchStepName, itemStopWatch);
            }


            if (stopWatchType == StopWatchType.Monitoring)
            {
                itemStopWatch.Start();
            }
            else
            {
                itemStopWatch.Reset();
                itemStopWatch.Start();
            }

        }

        /// <summary>
        /// Only stops the watch, keeping its elapsed time for PrintWatch. Monitoring is not gated
        /// here, and Stop on a watch that is not running has no effect.
        /// </summary>
        public void StopWatch(StopWatchType stopWatchType)
        {

            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!this.IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }

            Stopwatch itemStopWatch;
            if (_stopwatchDict.TryGetValue(stopWatchType, out itemStopWatch) == false)
            {
                return;
            }
            itemStopWatch.Stop();
        }

        /// <summary>
        /// Stops every typed watch and then removes them all. From here on, StartWatch, StopWatch
        /// and ResetWatch with a type return early, and PrintWatch returns -1. The untyped
        /// _stopwatch and the single-step watches are untouched.
        /// </summary>
        public void StopAllWatch()
        {
            foreach ( var stopWatch in _stopwatchDict)
            {
                if(stopWatch.Value != null)
                {
                    stopWatch.Value.Stop();
                }
            }
            _stopwatchDict.Clear();
        }

        /// <summary>
        /// Pauses the untyped stopwatch, keeping its elapsed time.
        /// </summary>
        public void StopWatch()
        {
            if (this.IsPrintUIStopWatch == false && this.IsPrintScneStopWatch == false)
            {
                return;
            }
            _stopwatch.Stop();
        }

        public void ResetWatch()
        {
            if (this.IsPrintUIStopWatch == false && this.IsPrintScneStopWatch == false)
            {
                return;
            }
            _stopwatch.Reset();
        }

        /// <summary>
        /// Logs the untyped watch and restarts it, so consecutive calls give lap times. Starting at
        /// 0, PrintWatch("A") at 120 ms logs 120, and PrintWatch("B") at 200 ms logs 80.
        /// </summary>
        public void PrintWatch(String watchName)
        {
            if (this.IsPrintUIStopWatch == false && this.IsPrintScneStopWatch == false)
            {
                return;
            }
            LogWarning(watchName, "运行时间：", _stopwatch.ElapsedMilliseconds, "毫秒");
            _stopwatch.Reset();
            _stopwatch.Start();
        }


        /// <summary>
        /// Returns the elapsed milliseconds, or -1 when the type is disabled or has no watch. Names
        /// containing one of four step prefixes also store that time in the per-UI report.
        /// </summary>
        public long PrintWatch(StopWatchType stopWatchType, String watchName)
        {
            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return -1;
            }
            if (!this.IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return -1;
                }
            }

            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return -1;
            }


            Stopwatch itemStopWatch;
            if (_stopwatchDict.TryGetValue(stopWatchType, out itemStopWatch) == false)
            {
                return -1;
            }

            string message = string.Empty;
            // Read once here, so the value returned and stored in the report is fixed before the
            // watch is reset below.
            long time = itemStopWatch.ElapsedMilliseconds;
            // Evaluated while message is still empty, so it holds only the "D/[StopWatchLog]:" tag
            // and timestamp. This becomes the prefix of the entry added to _watchLogList.
            string wtachName = StringUtils.LinkText("D/[StopWatchLog]:", DateTime.Now.ToString("dd HH:mm:ss fff", CultureInfo.InvariantCulture), ":", StringUtils.LinkText(message));
            switch (stopWatchType)
            {
                // Monitoring is logged without a reset, so its total keeps growing across prints.
                // The other types log a lap and restart from zero.
                case StopWatchType.Monitoring:
                    message = string.Format("{0}_类型,{1}运行时间：{2}毫秒", stopWatchType, watchName, itemStopWatch.ElapsedMilliseconds);
                    LogWarning(message);
                    break;

                case StopWatchType.UI:
                case StopWatchType.PreloadScene:
                case StopWatchType.PreloadSceneSingleDetail:
                    message = string.Format("{0}_类型,{1}运行时间：{2}毫秒", stopWatchType, watchName, itemStopWatch.ElapsedMilliseconds);
                    LogWarning(message);
                    itemStopWatch.Reset();
                    itemStopWatch.Start();
                    break;

            }

            if (string.IsNullOrEmpty(message) == false)
            {
                _watchLogList.Add(wtachName + message);
            }

            // A timing whose name has none of the four step prefixes is only logged, not recorded
            // in a report.
            if (watchName.Contains("CreateUIView:") == false && watchName.Contains("GetUIInject:") == false && watchName.Contains("instantiate:") == false && watchName.Contains("InitAfterShow:") == false)
            {
                return time;
            }
            // Later checks override earlier ones, so a name containing two prefixes is filed under
            // the last one checked. The prefix is removed to leave the UI name: "CreateUIView:X"
            // gives timeType 1 and name "X".
            int timeType = 0;
            string name = string.Empty;
            if (watchName.Contains("CreateUIView:") == true)
            {
                timeType = 1;
                name =  watchName.Replace("CreateUIView:",string.Empty);
            }
            if (watchName.Contains("GetUIInject:") == true)
            {
                timeType = 2;
                name = watchName.Replace("GetUIInject:", string.Empty);
            }
            if (watchName.Contains("instantiate:") == true)
            {
                timeType = 3;
                name = watchName.Replace("instantiate:", string.Empty);
            }
            if (watchName.Contains("InitAfterShow:") == true)
            {
                timeType = 4;
                name = watchName.Replace("InitAfterShow:", string.Empty);
            }

            if (timeType == 0)
            {
                return time;
            }

            // The remaining text must parse as a UIDefine.Name and be registered in
            // NameDefineDict; otherwise an error is logged and the time is only returned.
            com.bribevex.Context.UI.UIDefine.Name uIname = StringUtils.ToEnum<com.bribevex.Context.UI.UIDefine.Name>(name, TypeUtils.GetEnumInvalid<com.bribevex.Context.UI.UIDefine.Name>());

            KeyValuePair<Type, GameObject> value;
            if (com.bribevex.Context.UI.UIDefine.NameDefineDict.TryGetValue(uIname, out value) == false)
            {
                LogError(uIname, "没有定义类型");
                return time;
            }


            StopWatchPrefabPerReport stopWatchReport = null;
            // An existing report gets the field for this step, and step 4 (InitAfterShow) also
            // marks it full. A report created here starts with IsFull false even when its first
            // step is 4. IsFull therefore turns true only when InitAfterShow arrives for an entry
            // that another step or GetObjAtlas has already created.
            if (_reports.TryGetValue(uIname.ToString(), out stopWatchReport))
            {
                switch (timeType)
                {
                    case 1:
                        stopWatchReport.CreateUIviewTime = time;
                        break;
                    case 2:
                        stopWatchReport.UiInjectTime = time;
                        break;
                    case 3:
                        stopWatchReport.InstiateTime = time;
                        break;
                    case 4:
                        stopWatchReport.InitAfterShowTime = time;
                        stopWatchReport.IsFull = true;
                        if (string.IsNullOrEmpty(_lastUInameStr))
                        {
                            _lastUInameStr = uIname.ToString();
                        }
                        else
                        {
                            _lastUInameStr = uIname.ToString();
                        }
                        break;
                }
            }
            else
            {
                stopWatchReport = new StopWatchPrefabPerReport { IsFull = false };
                switch (timeType)
                {
                    case 1:
                        stopWatchReport.CreateUIviewTime = time;

                        break;
                    case 2:
                        stopWatchReport.UiInjectTime = time;
                        break;
                    case 3:
                        stopWatchReport.InstiateTime = time;
                        break;
                    case 4:
                        stopWatchReport.InitAfterShowTime = time;
                        break;
                }

                _reports.Add(uIname.ToString(), stopWatchReport);
            }
            return time;
        }

        /// <summary>
        /// Logs the named step's elapsed time and discards its watch, so the next
        /// StartSingleStepWatch with the same key begins again at zero. A key that was never
        /// started is ignored.
        /// </summary>
        public void PrintSingleStepWatch(StopWatchType stopWatchType, string subType)
        {
            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!this.IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            string watchStepName = StringUtils.LinkText(stopWatchType.ToString(), subType);
            Stopwatch itemStopWatch;
            if (_singleStepStopWatches.TryGetValue(watchStepName, out itemStopWatch) == false)
            {
                return;
            }
            LogWarning(subType, "运行时间：", itemStopWatch.ElapsedMilliseconds, "毫秒");
            _singleStepStopWatches.Remove(watchStepName);

        }

        /// <summary>
        /// Leaves the typed watch at zero and stopped, whereas StartWatch would restart it.
        /// </summary>
        public void ResetWatch(StopWatchType stopWatchType)
        {

            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.UI)
            {
                return;
            }
            if (!this.IsPrintScneStopWatch)
            {
                if (stopWatchType == StopWatchType.PreloadScene || stopWatchType == StopWatchType.PreloadSceneSingleDetail)
                {
                    return;
                }
            }
            if (!this.IsPrintUIStopWatch && stopWatchType == StopWatchType.Monitoring)
            {
                return;
            }
            Stopwatch itemStopWatch;
            if (_stopwatchDict.TryGetValue(stopWatchType, out itemStopWatch) == false)
            {
                return;
            }

            itemStopWatch.Reset();
            itemStopWatch.Stop();
        }


        /// <summary> 获得压缩日志文件列表
        /// </summary>
         public string[] GetLogZipFiles()
        {
            // Returns null both when the archive folder is missing and when listing fails with an
            // IOException. It returns an empty array when the folder exists but is empty, so
            // callers must check for null.
            try
            {

               return !Directory.Exists(_logZipStorePath) ? null : Directory.GetFiles(_logZipStorePath);
            }
            catch (IOException e)
            {
                LogException(e);
            }

            return null;

        }

        /// <summary> 删除压缩日志文件列表
        /// </summary>
        public void DeleteLogZipFiles()
        {
            try
            {

                // Deletes the archive files and then the folder. If a subfolder exists,
                // Directory.Delete throws an IOException, which is logged below.
                DirectoryDelete(_logZipStorePath);
            }
            catch (IOException e)
            {
                LogException(e);
            }

        }

        /// <summary>
        /// Coroutine that packs the current logs into one LZMA archive in _logZipStorePath. The log
        /// folder is first moved to a GUID-named folder in temporaryCachePath, and OutPutLog
        /// recreates /log/ on its next write, so logging continues meanwhile. The moved files are
        /// concatenated into one .log and compressed asynchronously. Only after the archive exists
        /// are the merged file and the moved folder deleted.
        /// </summary>
        public IEnumerator CompressAllLogFiles()
        {
            string srcDirPath;
            string logFilePath;
            string logZipFilePath;
            object async;

            //移动文件夹
            srcDirPath = MoveLogDirectory();

            //把所有文件合到一个文件中
            logFilePath = MergeAllLogFileIntoOne(srcDirPath);

            //压缩
            if (File.Exists(logFilePath) == false)
            {
                // MergeAllLogFileIntoOne returns an empty string when the moved folder does not
                // exist, and File.Exists of an empty string is false, so a missing log folder ends
                // the coroutine here.
                yield break;
            }

            // ChangeExtension replaces the ".log" extension with "log.lzma", so
            // "{temp}/{guid}.log" becomes "{temp}/{guid}.log.lzma".
            logZipFilePath = Path.ChangeExtension(logFilePath,"log.lzma");

            if (string.IsNullOrEmpty(logZipFilePath))
            {                        
                yield break;
            }

            // The coroutine yields the object returned by LZMAFile.CompressAsync and only then
            // checks for the archive.
            async = LZMAFile.CompressAsync(logFilePath, logZipFilePath, null);
            yield return async;

            // A failed compression leaves no archive; the logs are then kept.
            if (File.Exists(logZipFilePath) == false)
            {
                yield break;
            }

            // Order matters here. The merged source is removed only once the archive is known to
            // exist, and the archive reaches the archive folder before the temporary folder is
            // removed.
            try
            {
                //删除文件
                FileDelete(logFilePath);

                //移动文件
                FileMove(logZipFilePath, Path.Combine(_logZipStorePath, Path.GetFileName(logZipFilePath)));

                //移走大的文件
                DirectoryDelete(srcDirPath);

                // Rotated files such as Log_0.log have left /log/ with the moved folder, so
                // numbering restarts at _0.
                for (int idx = 0; idx < _logFileCount.Length;  idx++)
                {
                    _logFileCount[idx] = 0;
                }
            }
            catch (IOException e)
            {
                LogException(e);
            }
        }


        /// <summary>
        /// Hands the message to Debug, whose logMessageReceived event reaches OutPutLog, then
        /// forwards the same object to the console delegate as LogType.Log.
        /// </summary>
        private void _Log(System.Object message)
        {
            if (IsShowLog == false)
            {
                return;
            }
            Debug.Log(message);
            AddLogInConsole(LogType.Log, message);
        }

        private void _LogWarning(System.Object message)
        {
            if (IsShowLog == false)
            {
                return;
            }
            Debug.LogWarning(message);
            AddLogInConsole(LogType.Warning, message);
        }

        private void _LogError(System.Object message)
        {
            if (IsShowLog == false)
            {
                return;
            }
            Debug.LogError(message);
            AddLogInConsole(LogType.Error, message);
        }

        /// <summary>
        /// Wrapping the text in an Exception makes Debug.LogException report it as
        /// LogType.Exception, so OutPutLog routes it to Exception.log.
        /// </summary>
        private void _LogException(string message)
        {
            if (IsShowLog == false)
            {
                return;
            }
            Debug.LogException(new Exception(message));

            AddLogInConsole(LogType.Exception, message);
        }

        /// <summary>
        /// Appends "{time} [{type}] {condition}\n{stackTrace}\n" to the file for the entry's level.
        /// After each append the size is checked, and a file past 1 MiB (1,048,576 bytes) is
        /// renamed with the next counter. The first full Log.log becomes Log_0.log, and the next
        /// append starts a fresh Log.log.
        /// </summary>
        private void OutPutLog(string condition, string stackTrace, LogType type)
        {
            try
            {
                string logTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                string log = string.Format("{0} [{1}] {2}\n{3}\n", logTime, type, condition, stackTrace);

                switch (type)
                {
                    case LogType.Assert:
                    case LogType.Error:
                    case LogType.Warning:
                    case LogType.Log:
                    case LogType.Exception:
                        {
                            // Recreated on demand, because CompressAllLogFiles moves the whole
                            // folder away.
                            DirectoryCreate(_logStorePath);

                            // (int)type indexes both _logFilePath and _logFileCount, whose order
                            // follows LogType.
                            FileAppendText(_logFilePath[(int)type], log);

                            FileInfo txtInfo = new FileInfo(_logFilePath[(int)type]);
                            if (txtInfo.Length > (1024*1024))
                            {
                                // The new name strips ".log", appends "_" and the counter, then
                                // restores ".log". The counter is post-incremented, and FileMove
                                // deletes any file already at that name first.
                                FileMove(_logFilePath[(int)type],Path.ChangeExtension(string.Format("{0}_{1}", Path.ChangeExtension(_logFilePath[(int)type], null), _logFileCount[(int)type]++), "log"));
                            }
                            break;
                        }

                    //不支持类型
                    default:
                        break;
                }
            }
            catch (IOException e)
            {
                // LogException calls Debug.LogException, which raises logMessageReceived again;
                // OutPutLog is unhooked meanwhile so that a file that keeps failing cannot recurse.
                Application.logMessageReceived -= OutPutLog;
                // Only IOException is caught; any other exception from file access propagates to
                // Unity's event dispatch.
                LogException(e);
                Application.logMessageReceived += OutPutLog;
            }
        }
         

        /// <summary>
        /// Nothing happens without a delegate. The struct is filled field by field and passed by
        /// value, so each call gets its own copy.
        /// </summary>
        private void AddLogInConsole(LogType type, object linkedContent) 
        {
            if (this._addLogInConsoleDelegate == null) {
                return;
            }

            ConsoleLogData data;
            data.Type = type;
            data.ConsoleLog = linkedContent;

            this._addLogInConsoleDelegate(data);
        }

        /// <summary>
        /// Copies /log/ into a new GUID-named folder under temporaryCachePath and deletes the
        /// original. The new path is returned even when /log/ did not exist, in which case that
        /// folder was never created. An IOException reaches the caller.
        /// </summary>
        private string MoveLogDirectory()
        {
            try
            {

                string dirName = Path.Combine(Application.temporaryCachePath, Guid.NewGuid().ToString());   //生成新路径

                DirectoryMove(_logStorePath, dirName);

                return dirName;
            }
            catch (IOException e)
            {
                throw e;
            }
        }

        private string MergeAllLogFileIntoOne(string filePath)
        {
            if (Directory.Exists(filePath) == false)
            {
                return string.Empty;
            }

            // "{temp}/{guid}" is merged into "{temp}/{guid}.log", so each upload gets its own name.
            string mergedFilePath = Path.ChangeExtension(filePath, "log");
            // Each file in the folder is appended whole, in the order Directory.GetFiles returns
            // them, which .NET does not guarantee. Entries therefore follow one another file by
            // file rather than by time.
            using (FileStream mergedFile = File.Create(mergedFilePath))
            {
                foreach (string logFile in Directory.GetFiles(filePath))
                {
                    using (FileStream part = File.OpenRead(logFile))
                    {
                        part.CopyTo(mergedFile);
                    }
                }
            }
            return mergedFilePath;
        }

        private void DirectoryCreate(string dirName)
        {

            if (Directory.Exists(dirName) == false)
            {
                Directory.CreateDirectory(dirName);
            }
        }

        /// <summary>
        /// Done as a copy and then a delete of top-level files, so subfolders are not carried over.
        /// </summary>
        private void DirectoryMove(string sourceDirName, string destDirName)
        {

            if (Directory.Exists(sourceDirName) == false)
            {
                return;
            }

            DirectoryCopy(sourceDirName, destDirName);

            DirectoryDelete(sourceDirName);
        }

        /// <summary>
        /// Copies only the files directly inside the source and refuses to overwrite. A fresh GUID
        /// destination has no files to collide with.
        /// </summary>
        private void DirectoryCopy(string sourceDirName, string destDirName)
        {

            if (Directory.Exists(sourceDirName) == false)
            {
                return;
            }

            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (Directory.Exists(destDirName) == false)  //判断目标目录是否存在
            {
                Directory.CreateDirectory(destDirName);
            }

            FileInfo[] files = dir.GetFiles();  //获取源文件下所有的文件


            foreach (FileInfo file in files)
            {
                string sourceFileName = Path.Combine(destDirName, file.Name);

                file.CopyTo(sourceFileName, false);
            }

        }

        /// <summary>
        /// Removes the top-level files and then the folder itself. Directory.Delete without
        /// recursion throws an IOException if a subfolder remains.
        /// </summary>
        private void DirectoryDelete(string dirName)
        {

            if (Directory.Exists(dirName) == false)
            {
                return;
            }

            DirectoryInfo direction = new DirectoryInfo(dirName);

            FileInfo[] files = direction.GetFiles();

            foreach (FileInfo file in files)
            {
                file.Delete();
            }

            Directory.Delete(dirName);
        }

        /// <summary>
        /// Does nothing when the source is missing; otherwise it replaces an existing destination
        /// and creates the destination folder. The lock taken is the source's, so rotating Log.log
        /// waits for any append holding the same object.
        /// </summary>
        private void FileMove(string sourceFileName, string destFileName)
        {
            if (File.Exists(sourceFileName) == false)
            {
                return;
            }

            if (File.Exists(destFileName))
            {
                FileDelete(destFileName);
            }

            var dirName = Path.GetDirectoryName(destFileName);

            if (Directory.Exists(dirName) == false)
            {
                Directory.CreateDirectory(dirName);
            }

            object locker = GetLogLocker(sourceFileName);
            if (locker != null)
            {
                lock (locker)
                {
                    File.Move(sourceFileName, destFileName);
                }
            }
            else
            {
                File.Move(sourceFileName, destFileName);
            }
        }

        private void FileDelete(string fileName)
        {
            if (File.Exists(fileName) == false)
            {
                return;
            }

            // The lock is chosen by file name, so files outside /log/, such as the merged file and
            // archive, are deleted without one.
            object locker = GetLogLocker(fileName);
            if (locker != null)
            {
                lock (locker)
                {
                    File.Delete(fileName);
                }
            }
            else
            {
                File.Delete(fileName);
            }
        }

        private void FileAppendText(string fileName, string content)
        {
            // Appending to and rotating the same level file use one lock object, so a rename from
            // another thread cannot interleave with an append.
            object locker = GetLogLocker(fileName);
            if (locker != null)
            {
                lock (locker)
                {
                    File.AppendAllText(fileName, content);
                }
            }
            else
            {
                File.AppendAllText(fileName, content);
            }
        }

        // 这里根据文件名取出对应的文件锁
        private object GetLogLocker(string fileName) 
        {
            object locker = null;
            // Only files directly in _logStorePath get a lock. GetDirectoryName drops the store
            // path's trailing slash, so both sides name the same folder.
            if (!String.Equals(Path.GetDirectoryName(fileName), Path.GetDirectoryName(_logStorePath)))
            {
                return null;
            }

            string name = Path.GetFileName(fileName);
            if (_logFileLocker.TryGetValue(name, out locker))
            {
                return locker;
            }
            return null;

        }

        private FileStream GetTempFile()
        {
            // Names a file after the current time to the second in the yyyyMMddHHmmss pattern,
            // with a .log extension, under temporaryCachePath. FileInfo.Create creates or
            // truncates it and returns the open stream, which the caller must dispose.
            string tempFileName = Path.ChangeExtension(DateTime.Now.ToString("yyyyMMddHHmmss"), ".log");
            tempFileName = Path.Combine(Application.temporaryCachePath,tempFileName);

            FileInfo fileInfo = new FileInfo(tempFileName);
            return fileInfo.Create(); 
        }
        //把prefab的名字存起来
        public void AddatlasObjList(GameObject item , com.bribevex.Context.UI.UIDefine.Name name)

        {
            // Records each UI name once, storing the GameObject's name, and runs the atlas scan
            // only on that first registration. Later calls for the same name do nothing.
            if (this.IsPrintUIStopWatch == false && this.IsPrintScneStopWatch == false)
            {
                return;
            }
            if (!_atlasObjList.ContainsKey(name.ToString()))
            {
                _atlasObjList.Add(name.ToString(), item.name);
                GetObjAtlas(item, name);
            }
        }
        //根据名字把图集的名字保存到test-把图集存在数组里面（如果已经存在了就不re-add） 
     
        public void GetObjAtlas(GameObject t , com.bribevex.Context.UI.UIDefine.Name name)
        {
            // Collects the distinct atlases used by the object's active Image components. Each
            // sprite name must parse as a SpriteId and have a sprite table row. The atlas name is
            // the third '/'-separated segment of that row's AtlasResourcePath, so "A/B/C/D" gives
            // "C".
            GameObject goa = t;
            Image[] objImage = goa.GetComponentsInChildren<Image>();
            List<string> goAtliasList = new List<string>();
            foreach (var itemImage in objImage)
            {
                if (itemImage.sprite == null || string.IsNullOrEmpty(itemImage.sprite.name))
                {
                    continue;
                }
                var name1 = StringUtils.ToEnum<SpriteId>(itemImage.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                if (name1 == TypeUtils.GetEnumInvalid<SpriteId>())
                {
                    continue;
                }
                var data = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)name1);
                if (data == null)
                {
                    LogError("找不到图集", name1);
                    continue;
                }

                string[] atlasPath = data.AtlasResourcePath.Split('/');
                string atlasName = atlasPath[2];
                
                if (!goAtliasList.Contains(atlasName))
                {
                    goAtliasList.Add(atlasName);
                }
                
            }
            string strAtlas = string.Empty;
            foreach(var itemName in goAtliasList)
            {
                // Each name is preceded by "+++", so atlases a and b give "+++a+++b".
                strAtlas += "+++"+ itemName;
            }
            
            string strGo = "预设体名字:" + goa + "图集数量:" + goAtliasList.Count + "图集的名字:"+strAtlas;
            _watchLogList.Add(strGo);
            KeyValuePair<Type, GameObject> value;
            if (com.bribevex.Context.UI.UIDefine.NameDefineDict.TryGetValue(name, out value) == false)
            {
                LogError(name, "没有定义类型");
            }

            // Shares the report entry with PrintWatch: whichever runs first creates it, and the
            // other fills in its own fields.
            StopWatchPrefabPerReport stopWatchReport = null;
            if (_reports.TryGetValue(name.ToString(), out stopWatchReport))
            {   
                    
                    stopWatchReport.AtliasNameList = goAtliasList;
                    stopWatchReport.AtlasCount = goAtliasList.Count;
                    stopWatchReport.GameObjectName = goa.name;



            }
            else
            {
                stopWatchReport = new StopWatchPrefabPerReport { 
                    GameObjectName = goa.name,
                    AtliasNameList = goAtliasList,                  
                    AtlasCount= goAtliasList.Count
                };

                _reports.Add(name.ToString(), stopWatchReport);
            }





            LogWarning(strGo);


        }
        /// <summary>
        /// Writes the text lines to watchLog.txt and the reports as watchLog.csv under the log
        /// folder, each in its own try so one failure does not block the other. It then writes the
        /// FPS samples. Exceptions other than IOException, and any from SaveFpsData, are not caught
        /// here.
        /// </summary>
        public void outPutStopWatchLog()
        {
            try
            {
               FileUtils.WriteAllLines(PathUtils.CombinePath(_watchLogPath, _watchLogName + ".txt"), _watchLogList.ToArray());
                LogError("watchLogPath == ",_watchLogPath);
            }
            catch (IOException e)
            {
                LogException(e);
            }
            try
            {
                var checkBuilder = new StringBuilder();
                // Header from StopWatchPrefabPerReport, followed by one row per report in
                // dictionary order.
                checkBuilder.AppendLine(StopWatchPrefabPerReport.GetFileHead());
                foreach (var item in _reports)
                {
                    checkBuilder.AppendLine(item.Value.GetFileContent());
                }
                FileUtils.WriteAllText(_watchLogPath +_watchLogName + ".csv", checkBuilder.ToString());
            }
            catch (IOException e)
            {
                LogException(e);
            }
            
            SaveFpsData();
        }

        //输出drawcall 的log
        public void outPutDrawCallLog()
        {
            try
            {

                // Writes DrawCallList.csv with a tab-separated header and one stored row per
                // entry. Hashtable enumeration order is unspecified, and any exception is logged
                // rather than thrown.
                var checkBuilder = new StringBuilder();
                string drawCallLogTitle = "预设体名字" + "\t" + "setPassCalls" + "\t" + "Total DrawCall" + "\t" + "Batch" + "\t" +
                                            "Static Batch DC" + "\t" + "Static Batch" + "\t" + "DynamicBatch DC" +
                                            "\t" + "DynamicBatch" + "\t" + "Tri" + "\t" + "Ver" + "\t" +
                                            "AnimationsCout";
                checkBuilder.AppendLine(drawCallLogTitle);
                foreach (DictionaryEntry item in DrawCallList)
                {
                    checkBuilder.AppendLine((string)item.Value);
                }

                FileUtils.WriteAllText(_watchLogPath + "DrawCallList.csv", checkBuilder.ToString());
            }
            catch (Exception e)
            {
                LogException(e);
            }
           

        }


        /// <summary>
        ///输出所有的散图文件列表
        /// </summary>
        public void SpriteCollectionAllData()
        {
           
            // Starts with every sprite in the table whose name parses as a SpriteId. Each one
            // found on a prefab below is removed, leaving the sprites no prefab uses.
            var allNotSpriteName = new List<SpriteId>();
            var tableRowCount = ManagerMediator.DataManager.GetTableRowCount<TableTemplateSprite>();
            for (var i = 0; i < tableRowCount; i++)
            {
                var tableData = ManagerMediator.DataManager.GetTableDataByLine<TableTemplateSprite>(i);
                var spriteId = StringUtils.ToEnum<SpriteId>(tableData.SpriteName, TypeUtils.GetEnumInvalid<SpriteId>());
                if (spriteId == TypeUtils.GetEnumInvalid<SpriteId>())
                {
                    continue;
                }
                allNotSpriteName.Add(spriteId);
            }


            var itemDebuger = new Dictionary<string, List<string>>();
            // Each prefab path PathUtils returns for Prefabs/UIs is loaded through Resources. Its
            // Image components are scanned including inactive ones (the true argument), which
            // AtlasCollectionAllData does not do.
            List<string> uiGameObjectList = PathUtils.GetFilesInDirectory(PathUtils.GetFullPathFromResourcePath("Prefabs/UIs"), "*.prefab", true);
            if (uiGameObjectList == null || uiGameObjectList.Count <= 0)
            {
                LogError("一个预设都没找到");
                return;
            }
            foreach (var item in uiGameObjectList)
            {
                var files = PathUtils.GetPathWithoutExtension(PathUtils.GetResourcePathFromFullPath(item));
                var go = Resources.Load(files) as GameObject;
                if (go == null)
                {
                    continue;
                }
                
                Image[] itemImage = go.GetComponentsInChildren<Image>(true);
                
                foreach (var images in itemImage)
                {
                    if (images.sprite == null || string.IsNullOrEmpty(images.sprite.name))
                    {
                        continue;
                    }
                    SpriteId spriteId = StringUtils.ToEnum<SpriteId>(images.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                    if (spriteId == TypeUtils.GetEnumInvalid<SpriteId>())
                    {
                        continue;
                    }
                    
                    List<String> goName=null;
                    
                    // Maps each sprite name to the distinct prefab names that use it.
                    if (itemDebuger.TryGetValue(spriteId.ToString(), out goName))
                    {
                        if (!goName.Contains(go.name))
                        {
                            goName.Add(go.name);
                        }



                    }
                    else
                    {
                        goName = new List<string>() {  go.name };                       
                        itemDebuger.Add(spriteId.ToString(), goName);
                    }

                    if (allNotSpriteName.Contains(spriteId))
                    {
                        allNotSpriteName.Remove(spriteId);
                    }
                }
            }
          

           

            // Writes SpriteName.csv with the atlas, sprite, prefab count and then each prefab
            // name, all tab-separated. Sprites without a table row are logged and left out.
            var checkBuilder = new StringBuilder();
            checkBuilder.AppendLine("所属图集\t图片名字\t预设体总数\t预设体名字\t");
            foreach (var item in itemDebuger)
            {

                SpriteId spriteId = StringUtils.ToEnum<SpriteId>(item.Key, TypeUtils.GetEnumInvalid<SpriteId>());
                var data = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId);
                if (data == null)
                {
                    LogError("找不到图集", spriteId);
                    continue;
                }

                string[] atlasPath = data.AtlasResourcePath.Split('/');
                string atlasName = atlasPath[2];
                string itemName = atlasName + "\t" + item.Key + "\t" + item.Value.Count;

                foreach (var itemList in item.Value)
                {
                    itemName += "\t" + itemList;
                }

                checkBuilder.AppendLine(itemName);
            }

            FileUtils.WriteAllText(_watchLogPath + "SpriteName.csv", checkBuilder.ToString());

            
            checkBuilder = new StringBuilder();

            // SpriteNotUse.csv gets a count line and one unused sprite per line. It is still
            // written, empty, when every sprite is in use.
            if (allNotSpriteName.Count > 0)
            {
                string notSpriteName = allNotSpriteName.Count + "个尚未使用的图片\t";
                foreach (var itemList in allNotSpriteName)
                {
                    notSpriteName += "\n" + itemList;
                }
                checkBuilder.AppendLine(notSpriteName);
            }
            FileUtils.WriteAllText(_watchLogPath + "SpriteNotUse.csv", checkBuilder.ToString());
        }


        /// <summary>记录战斗状态下的每帧的fps
        /// </summary>
        public void  AddFPSData(float fps)
        {
            // Samples are taken only during combat. The time stored is seconds since
            // PlayCombatStatus last became true: set at Time.time 12.0 and sampled at 15.5, it
            // stores 3.5.
            if (PlayCombatStatus == false)
            {
                return;
            }
            _playCombatFpsData.Add(fps);
            _palyComboatFpsTime.Add(Time.time - _oldTime);
        }
        
        public bool PlayCombatStatus
        {
            get
            {
                return _PlayCombatStatus;
            }
            // Turning combat on resets the time baseline, while turning it off keeps the samples.
            // Several fights therefore accumulate in the same lists, each timed from its own
            // start.
            set
            {
                _PlayCombatStatus = value;
                if (_PlayCombatStatus == true)
                {
                    _oldTime = Time.time;
                }
            }
        }
     

        /// <summary>
        /// Writes the samples newest first as "time\tfps" lines to playCombatFpsData.csv, and does
        /// nothing when there are none. The lists are not cleared afterwards, so a later call
        /// writes them again.
        /// </summary>
        public void SaveFpsData()
        {
            if (_playCombatFpsData.Count <= 0)
            {
                return;
            }
            var roleDataBuilder = new StringBuilder();
            roleDataBuilder.Append("本帧时间\t");
            roleDataBuilder.Append("帧率\n");
            for (int i = _playCombatFpsData.Count - 1; i > -1; i--)
            {

                roleDataBuilder.Append(_palyComboatFpsTime[i] + "\t" +_playCombatFpsData[i] + "\n");
            }

            FileUtils.WriteAllText(_watchLogPath + "playCombatFpsData.csv", roleDataBuilder.ToString());
        }


        /// <summary>
        /// Maps each atlas to the distinct UI prefabs whose active Image components use one of its
        /// sprites. The result goes to the same SpriteName.csv path as SpriteCollectionAllData, so
        /// whichever runs later replaces the other's file.
        /// </summary>
        public void AtlasCollectionAllData()
        {


            var itemDebuger = new Dictionary<string, List<string>>();
            List<string> uiGameObjectList = PathUtils.GetFilesInDirectory(PathUtils.GetFullPathFromResourcePath("Prefabs/UIs"), "*.prefab", true);
            if (uiGameObjectList == null || uiGameObjectList.Count <= 0)
            {
                LogError("一个预设都没找到");
                return;
            }
            foreach (var item in uiGameObjectList)
            {
                var files = PathUtils.GetPathWithoutExtension(PathUtils.GetResourcePathFromFullPath(item));
                var go = Resources.Load(files) as GameObject;
                if (go == null)
                {
                    continue;
                }

                Image[] itemImage = go.GetComponentsInChildren<Image>();

                foreach (var images in itemImage)
                {
                    if (images.sprite == null || string.IsNullOrEmpty(images.sprite.name))
                    {
                        continue;
                    }
                    var name1 = StringUtils.ToEnum<SpriteId>(images.sprite.name, TypeUtils.GetEnumInvalid<SpriteId>());
                    if (name1 == TypeUtils.GetEnumInvalid<SpriteId>())
                    {
                        continue;
                    }
                    var data = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)name1);
                    if(data == null)
                    {
                        LogError("找不到图集", name1);
                        continue;
                    }

                    string[] atlasPath =data.AtlasResourcePath.Split('/');
                    // Same third-segment rule as GetObjAtlas.
                    string atlasName = atlasPath[2];
                    List<string> goName = null;
                    if (itemDebuger.TryGetValue(atlasName, out goName))
                    {
                        if (!goName.Contains(go.name))
                        {
                            goName.Add(go.name);
                        }



                    }
                    else
                    {
                        goName = new List<string>() { go.name };
                        itemDebuger.Add(atlasName, goName);
                    }
                     

                }
            }

            var checkBuilder = new StringBuilder();
            checkBuilder.AppendLine("图片名字\t预设体总数\t预设体名字\t");
            foreach (var item in itemDebuger)
            {
                // Each row holds the atlas name, the prefab count and then every prefab name,
                // tab-separated.
                string itemName = item.Key + "\t" + item.Value.Count;

                foreach (var itemList in item.Value)
                {
                    itemName += "\t" + itemList;
                }

                checkBuilder.AppendLine(itemName);
            }

            FileUtils.WriteAllText(_watchLogPath + "SpriteName.csv", checkBuilder.ToString());
           
        }
    }
}
