/*
 * Handles shared startup and per-tick work. BuildPackageData reads build settings from a JSON
 * file, CommonManager creates and drives the time, data, HTTP and task-queue managers, and two
 * small types carry 7-Zip progress. Startup runs InitAsync as an enumerator that initializes
 * resources, then the GUID generator, then data registration. After that, Tick advances the time
 * and queue managers in a fixed sequence. Most methods first check IFix.WrappersManagerImpl for a
 * patch registered under a numeric id; when one exists, it runs instead of the body shown.
 */
namespace com.bribevex.Common
{
    using com.bribevex.SDK;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// The fields are public so JsonUtility can fill them by name from the build data file.
    /// </summary>
    public class BuildPackageData
    {
        public int PlatformType;
        public int Channel;
        public string Version;
        public bool IsRenewGenerateBasePackage;
        public int PackageType;
        public string SdkPath;
        public string ProjectPath;
        public int PatchType;

        /// <summary>
        /// Logs and returns null when the file is missing or deserializes to null, so callers must
        /// check for null. Exceptions from reading or parsing the file are not caught here.
        /// </summary>
        public static BuildPackageData GetBuildPackageData()
        {
            if (IFix.WrappersManagerImpl.IsPatched(238))
            {
                return IFix.WrappersManagerImpl.GetPatch(238).__Gen_Wrap_34();
            }
            if (!File.Exists(PathUtils.BuildPackageDataFilePath))
            {
                LogManager.LogError(new object[] { "File not exist : ", PathUtils.BuildPackageDataFilePath });
                return null;
            }
            BuildPackageData data = JsonUtility.FromJson<BuildPackageData>(File.ReadAllText(PathUtils.BuildPackageDataFilePath));
            if (data == null)
            {
                LogManager.LogError(new object[] { "无法加载", data });
                return null;
            }
            return data;
        }
    }

    public class CommonManager : Singleton<CommonManager>
    {
        /// <summary>
        /// Each manager is created in turn inside one try block. If a constructor throws, the
        /// exception is logged and the remaining properties stay null. CountDownTimeManager and
        /// TimerTimeManager are taken from their singletons rather than created here.
        /// </summary>
        public CommonManager()
        {
            try
            {
                this.DataManager = new DataManager();
                this.GuidGenerator = new GuidGenerator();
                this.SystemTimeManager = new SystemTimeManager();
                this.CentreServerDailyRefreshTimeManager = new CentreServerDailyRefreshTimeManager();
                this.CentreServerSystemTimeManager = new CentreServerSystemTimeManager();
                this.HttpManager = new HttpManager();
                this.TaskQueueManager = new TaskQueueManager();
                this.DailyRefreshTimeManager = new DailyRefreshTimeManager();
                this.CountDownTimeManager = Singleton<CountDownTimeManager>.Instance;
                this.TimerTimeManager = Singleton<TimerTimeManager>.Instance;
            }
            catch (Exception exception)
            {
                LogManager.LogException(new object[] { exception });
            }
        }

        /// <summary>
        /// Setting up the GuidGenerator and DataManager happens only as the returned iterator
        /// advances, so nothing runs until it is enumerated.
        /// </summary>
        [DebuggerHidden]
        public IEnumerator InitAsync()
        {
            if (IFix.WrappersManagerImpl.IsPatched(242))
            {
                return IFix.WrappersManagerImpl.GetPatch(242).__Gen_Wrap_47(this);
            }
            return new InitAsyncIterator { owner = this };
        }

        public void OnHumanLogout()
        {
            if (IFix.WrappersManagerImpl.IsPatched(307))
            {
                IFix.WrappersManagerImpl.GetPatch(307).__Gen_Wrap_1(this);
            }
            else
            {
                // Forwards logout to both daily refresh managers, the local one first and then the
                // centre server one.
                this.DailyRefreshTimeManager.OnHumanLogout();
                this.CentreServerDailyRefreshTimeManager.OnHumanLogout();
            }
        }

        public void Tick(float deltaTimeInSecond)
        {
            if (IFix.WrappersManagerImpl.IsPatched(314))
            {
                IFix.WrappersManagerImpl.GetPatch(314).__Gen_Wrap_48(this, deltaTimeInSecond);
            }
            else
            {
                // Advances the clock managers first and the task queue after them, then lets both
                // daily refresh managers check their state; those two take no delta.
                this.SystemTimeManager.Tick(deltaTimeInSecond);
                this.CentreServerSystemTimeManager.Tick(deltaTimeInSecond);
                this.CountDownTimeManager.Tick(deltaTimeInSecond);
                this.TimerTimeManager.Tick(deltaTimeInSecond);
                this.TaskQueueManager.Tick(deltaTimeInSecond);
                this.DailyRefreshTimeManager.Tick();
                this.CentreServerDailyRefreshTimeManager.Tick();
            }
        }

        public DataManager DataManager { get; private set; }

        public GuidGenerator GuidGenerator { get; private set; }

        public SystemTimeManager SystemTimeManager { get; private set; }

        public CentreServerSystemTimeManager CentreServerSystemTimeManager { get; private set; }

        public HttpManager HttpManager { get; private set; }

        public TaskQueueManager TaskQueueManager { get; private set; }

        public DailyRefreshTimeManager DailyRefreshTimeManager { get; private set; }

        public CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager { get; private set; }

        public CountDownTimeManager CountDownTimeManager { get; private set; }

        public TimerTimeManager TimerTimeManager { get; private set; }

        /// <summary>
        /// State machine for InitAsync. State 0 yields the resource manager's init; state 1
        /// initializes the GUID generator and yields data registration; state 2 ends; -1 means
        /// finished.
        /// </summary>
        private sealed class InitAsyncIterator : IEnumerator, IDisposable, IEnumerator<object>
        {
            internal object current;
            internal bool disposed;
            internal int state;
            internal CommonManager owner;

            [DebuggerHidden]
            public void Dispose()
            {
                this.disposed = true;
                this.state = -1;
            }

            public bool MoveNext()
            {
                int currentState = this.state;
                // The state is set to -1 before the switch, so an unknown state or an exception
                // leaves the iterator finished. After Dispose the next state is not stored, so the
                // following MoveNext returns false.
                this.state = -1;
                switch (currentState)
                {
                    case 0:
                        this.current = ResourceManager.Instance.InitAsync();
                        if (!this.disposed)
                        {
                            this.state = 1;
                        }
                        return true;

                    case 1:
                        this.owner.GuidGenerator.Init();
                        this.current = this.owner.DataManager.RegisterAsync();
                        if (!this.disposed)
                        {
                            this.state = 2;
                        }
                        return true;

                    case 2:
                        this.state = -1;
                        break;
                }
                return false;
            }

            [DebuggerHidden]
            public void Reset()
            {
                // Restarting is not supported; call InitAsync again to get a new iterator.
                throw new NotSupportedException();
            }

            object IEnumerator<object>.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
                }
            }

            object IEnumerator.Current
            {
                [DebuggerHidden]
                get
                {
                    return this.current;
                }
            }
        }
    }

    /// <summary>
    /// Adapts the 7-Zip progress interface to a ProgressDelegate. SetProgress passes the input and
    /// output sizes straight through, so del must not be null.
    /// </summary>
    public class CodeProgress : SevenZip.ICodeProgress
    {
        public readonly ProgressDelegate ProgressDelegate;

        public CodeProgress(ProgressDelegate del)
        {
            this.ProgressDelegate = del;
        }

        public void SetProgress(long inSize, long outSize)
        {
            if (IFix.WrappersManagerImpl.IsPatched(343))
            {
                IFix.WrappersManagerImpl.GetPatch(343).__Gen_Wrap_59(this, inSize, outSize);
            }
            else
            {
                this.ProgressDelegate(inSize, outSize);
            }
        }
    }

    /// <summary>
    /// Plain data for one file operation: the source path, the destination path and the progress
    /// callback to report through.
    /// </summary>
    public class FileChangeInfo
    {
        public string InPath;
        public string OutPath;
        public ProgressDelegate ProgressDelegate;
    }
}
