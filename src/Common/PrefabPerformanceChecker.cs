/*
 * Measures Unity prefabs by loading each from Resources, timing the load and the instantiation of
 * CopyCount copies, then sampling frame times and live particle counts for TestDuration seconds
 * and storing the figures in a report. The Analyze methods reset state, set UnfinishedCount and
 * start one coroutine per path. The coroutines share _currentIndex to stagger their starts, the
 * static IsStart flag that Stop clears to abort them, and the _reports list they append to. Each
 * coroutine decrements UnfinishedCount when it exits, whether it finishes, fails to load or is
 * stopped. The print methods sort _reports in place and emit each report as a log line or a
 * tab-separated row.
 */
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace com.bribevex.Common
{
    public class PrefabPerformanceChecker
    {
        /// <summary>
        /// Plain holder for one texture's name, size and byte count.
        /// </summary>
        public class TextureInfo
        {
            public string Name;
            public int Width;
            public int Height;
            public int Bytes;
        }

        /// <summary>
        /// Figures for one prefab path; times are in seconds from Time.realtimeSinceStartup or
        /// Time.deltaTime, and the render and particle maxima are divided per copy once sampling
        /// ends.
        /// </summary>
        public class PrefabPerformanceReport
        {
            public string Path;

            public float LoadTime;
            public float InstiateTime;
            public float MinRenderTime;
            public float MaxRenderTime;
            public float TopNFramesAvgRenderTime;

            /// <summary>
            /// Seconds into the sampling window at which the slowest frame began.
            /// </summary>
            public float MaxRenderOccurTime;

            public int ActiveRendererCount;
            public int TotalPsCount;
            public int MaterialCount;
            public int MaxParticleCount;
            /// <summary>
            /// Seconds into the sampling window at which the particle peak was seen, counted after
            /// adding that frame's delta.
            /// </summary>
            public float MaxParticleOccurTime;

            public int textureMemoryBytres;
            public int TextureMemoryCount;
            public Dictionary<string, TextureInfo> TextureNameList = new Dictionary<string, TextureInfo>();

            public int AnimationCount;
            public int AnimatorCount;
            /// <summary>
            /// Live instances of this prefab; they are destroyed and the list cleared on every exit
            /// once copies exist.
            /// </summary>
            public readonly List<GameObject> CopyPrefabs = new List<GameObject>();

            public string GetLog()
            {
                // Human-readable line with each value labelled in Chinese; floats use three
                // decimals, so 0.01234 prints as 0.012.
                return "单帧最大粒子数[ " + MaxParticleCount +
                    " ]，单帧最大粒子数时运行时间[ " + MaxParticleOccurTime.ToString("0.000") +
                    " ]，路径[ " + Path +
                    " ]，加载时间[ " + LoadTime.ToString("0.000") +
                    " ]，实例化时间[ " + InstiateTime.ToString("0.000") +
                    " ]，单帧最大时间[ " + MaxRenderTime.ToString("0.000") +
                    " ]，最耗时N帧平均时间[ " + TopNFramesAvgRenderTime.ToString("0.000") +
                    " ]，单帧最大时间时运行时间[ " + MaxRenderOccurTime.ToString("0.000") +
                    " ]，激活的Renderer个数[ " + ActiveRendererCount +
                    " ]，发射器个数[ " + TotalPsCount +
                    " ]，不同材质个数[ " + MaterialCount +
                    " ]，贴图内存KB[ " + textureMemoryBytres +
                    " ]，贴图个数[ " + TextureMemoryCount +
                    " ]，Animation个数[ " + AnimationCount +
                    " ]，Animator个数[ " + AnimatorCount +
                    " ]";
            }

            public static string GetFileHead()
            {
                // Tab-separated header whose column order must stay in step with GetFileContent,
                // or rows will not line up under their headings.
                return "每帧最大粒子数\t单帧最大粒子数时运行时间\t路径\t加载时间\t实例化时间\t单帧最大时间\t最耗时N帧平均时间\t单帧最大时间时运行时间\t激活的Renderer个数\t发射器个数\t不同材质个数\t贴图内存KB\t贴图个数\tAnimation个数\tAnimator个数";
            }

            public string GetFileContent()
            {
                // One tab-separated row in the same column order as GetFileHead.
                return MaxParticleCount +
                   "\t" + MaxParticleOccurTime.ToString("0.000") +
                   "\t" + Path +
                   "\t" + LoadTime.ToString("0.000") +
                   "\t" + InstiateTime.ToString("0.000") +
                   "\t" + MaxRenderTime.ToString("0.000") +
                   "\t" + TopNFramesAvgRenderTime.ToString("0.000") +
                   "\t" + MaxRenderOccurTime.ToString("0.000") +
                   "\t" + ActiveRendererCount +
                   "\t" + TotalPsCount +
                   "\t" + MaterialCount +
                   "\t" + textureMemoryBytres +
                   "\t" + TextureMemoryCount +
                   "\t" + AnimationCount +
                   "\t" + AnimatorCount;
            }
        }

        /// <summary>
        /// Fixed camera pose handed to TransformHelper together with the scene camera's transform
        /// in Init and the UI analyzers.
        /// </summary>
        public TransformHelper.TransformData CameraTransformData = new TransformHelper.TransformData
        {
            Position = new Vector3(35.67f, 29.5f, -21.2f),
            Rotation = new Vector3(35f, -60f, 0f)
        };
        /// <summary>
        /// Extra gap in seconds added to each prefab's time slot on top of TestDuration.
        /// </summary>
        public float TestInterval;
        /// <summary>
        /// Seconds of frame sampling per prefab; it also sets the slot length. At zero or less the
        /// sampling loop never runs, range becomes 0 and TopNFramesAvgRenderTime is 0/0, which is
        /// NaN.
        /// </summary>
        public float TestDuration = 1f;
        /// <summary>
        /// Copies instantiated per prefab; timings and the particle peak are divided by it. At zero
        /// or less no copy is made, sampling is skipped and InstiateTime becomes a float division
        /// by zero.
        /// </summary>
        public int CopyCount = 1;
        /// <summary>
        /// How many of the slowest sampled frames are averaged; fewer samples than this average all
        /// of them.
        /// </summary>
        public int TopNFrame = 10;

        /// <summary>
        /// Static, so one Stop halts the coroutines of every checker instance.
        /// </summary>
        public static bool IsStart { get; private set; }
        /// <summary>
        /// Set to the number of paths at start and lowered by one as each coroutine exits.
        /// </summary>
        public int UnfinishedCount { get; private set; }
        /// <summary>
        /// Estimated seconds left, e.g. 4 unfinished with TestInterval 0.5 and TestDuration 1 gives
        /// 4 * 1.5 = 6.
        /// </summary>
        public float TotalTime { get { return UnfinishedCount * (TestInterval + TestDuration); } }

        /// <summary>
        /// Next delay slot; each coroutine takes one when it starts, so it must be reset before a
        /// run launches.
        /// </summary>
        private int _currentIndex;
        private readonly List<PrefabPerformanceReport> _reports = new List<PrefabPerformanceReport>();
        /// <summary>
        /// Receives each finished report's log line; may be null.
        /// </summary>
        private readonly Action<string> _showSingleLogAction;

        public PrefabPerformanceChecker(Action<string> showSingleLogAction)
        {
            _showSingleLogAction = showSingleLogAction;
        }

        private void Init()
        {
            _reports.Clear();

            // Only the editor-builder entrance lifts the frame cap and raises maximumDeltaTime to
            // 10 s, so long frames are not clamped to Unity's default cap before being measured.
            if (ContextEntranceUtils.Entrance == Entrance.EditorBuilder)
            {
                Application.targetFrameRate = -1;
                Time.maximumDeltaTime = 10f;
            }

            CameraTransformData.Load(ManagerMediator.SceneCamera.transform);

            UnfinishedCount = 0;
        }

        private List<String> GetAllPrefabs(String key)
        {
            List<String> prefabs = new List<String>();
            return prefabs;
        }

        public void AnalyzeAllFxs()
        {
            Init();

            var prefabs = GetAllPrefabs("Prefabs/Effects");
            // A null or empty list logs an error and starts nothing, leaving IsStart and
            // UnfinishedCount as Init left them.
            if (prefabs == null || prefabs.Count <= 0)
            {
                LogManager.LogError("一个预设都没找到");
            }
            else
            {
                LogManager.LogWarning("总共", prefabs.Count, "个预设");
                // The count, slot index and flag are set before any coroutine starts, because each
                // coroutine reads them on its first step.
                UnfinishedCount = prefabs.Count;
                _currentIndex = 0;
                IsStart = true;

                foreach (var fxPath in prefabs)
                {
                    ContextEntranceUtils.StaticStartCoroutine(AnalyzeSinglePrefab(fxPath));
                }
            }
        }

        public void AnalyzeAllUIEffects()
        {
            Init();

            var prefabs = GetAllPrefabs("Prefabs/UIEffects");
            if (prefabs == null || prefabs.Count <= 0)
            {
                LogManager.LogError("一个预设都没找到");
            }
            else
            {
                LogManager.LogWarning("总共", prefabs.Count, "个预设");

                // Repeats Init's setup without the entrance check, so this run lifts the frame cap
                // on every entrance.
                _reports.Clear();
                Application.targetFrameRate = -1;
                Time.maximumDeltaTime = 10f;

                CameraTransformData.Load(ManagerMediator.SceneCamera.transform);

                UnfinishedCount = prefabs.Count;
                _currentIndex = 0;
                IsStart = true;

                foreach (var fxPath in prefabs)
                {
                    ContextEntranceUtils.StaticStartCoroutine(AnalyzeSinglePrefab(fxPath));
                }
            }
        }

        public void AnalyzeAllUIs()
        {
            Init();

            var prefabs = GetAllPrefabs("Prefabs/UIs");
            if (prefabs == null || prefabs.Count <= 0)
            {
                LogManager.LogError("一个预设都没找到");
            }
            else
            {
                LogManager.LogWarning("总共", prefabs.Count, "个预设");

                _reports.Clear();
                Application.targetFrameRate = -1;
                Time.maximumDeltaTime = 10f;

                CameraTransformData.Load(ManagerMediator.SceneCamera.transform);

                UnfinishedCount = prefabs.Count;
                _currentIndex = 0;
                IsStart = true;

                foreach (var fxPath in prefabs)
                {
                    // Paths containing UICanvas start no coroutine and take no delay slot, so
                    // later prefabs move up one slot.
                    if (fxPath.Contains("UICanvas"))
                    {
                        continue;
                    }
                    ContextEntranceUtils.StaticStartCoroutine(AnalyzeSinglePrefab(fxPath));
                }
            }
        }

        /// <summary>
        /// Runs one prefab through clean-up, timed load, static counts, timed instantiation,
        /// per-frame sampling and teardown, checking IsStart between stages so that Stop can cut it
        /// short.
        /// </summary>
        private IEnumerator AnalyzeSinglePrefab(string fxPath)
        {
            // All coroutines start in the same frame; the post-increment gives each a distinct
            // start delay of index * (TestInterval + TestDuration), so prefabs run one after
            // another rather than together.
            yield return new WaitForSeconds(_currentIndex++ * (TestInterval + TestDuration));

            // Stop was called during the start delay; nothing was loaded or added yet.
            if (!IsStart)
            {
                UnfinishedCount--;
                yield break;
            }

            var report = new PrefabPerformanceReport();
            // The report is added before loading, so a failed load or a stop leaves a partial
            // report in the list with at least Path set.
            _reports.Add(report);

            report.Path = fxPath;
            // Collects garbage and waits for unused assets to unload before the timed load.
            GC.Collect();
            yield return Resources.UnloadUnusedAssets();

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // No copies exist yet at this point, so the cleanup loop finds nothing and only the
            // count is lowered.
            if (!IsStart)
            {
                foreach (var copyPrefab in report.CopyPrefabs)
                {
                    GameObject.DestroyImmediate(copyPrefab);
                }
                report.CopyPrefabs.Clear();
                UnfinishedCount--;
                yield break;
            }

            // Wall-clock time around the synchronous Resources.Load call gives LoadTime.
            var a = Time.realtimeSinceStartup;
            var prefab = Resources.Load(fxPath) as GameObject;
            var b = Time.realtimeSinceStartup;
            report.LoadTime = b - a;

            yield return new WaitForEndOfFrame();

            yield return new WaitForEndOfFrame();
            if (!IsStart)
            {
                foreach (var copyPrefab in report.CopyPrefabs)
                {
                    GameObject.DestroyImmediate(copyPrefab);
                }
                report.CopyPrefabs.Clear();
                UnfinishedCount--;
                yield break;
            }



            // An unloadable path logs an error; its report stays in the list with only Path and
            // LoadTime.
            if (null == prefab)
            {
                LogManager.LogError("不能加载", fxPath);
                UnfinishedCount--;
                yield break;
            }

            // Passing true includes inactive children, so emitters on disabled objects still count
            // here.
            report.TotalPsCount = prefab.GetComponentsInChildren<ParticleSystem>(true).Length;

            // Used as a set of distinct shared materials: three renderers that share two materials
            // give MaterialCount 2. Renderers on inactive children and null materials are left
            // out, and only each renderer's first shared material is read.
            Dictionary<Material, bool> materialDic = new Dictionary<Material, bool>();
            report.ActiveRendererCount = 0;
            var renders = prefab.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renders.Length; i++)
            {
                var render = renders[i];
                bool isContain;
                if (null != render.sharedMaterial && !materialDic.TryGetValue(render.sharedMaterial, out isContain))
                {
                    materialDic.Add(render.sharedMaterial, true);
                }

                if (render.enabled)
                {
                    report.ActiveRendererCount++;
                }
            }

            report.MaterialCount = materialDic.Count;
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            if (!IsStart)
            {
                foreach (var copyPrefab in report.CopyPrefabs)
                {
                    GameObject.DestroyImmediate(copyPrefab);
                }
                report.CopyPrefabs.Clear();
                UnfinishedCount--;
                yield break;
            }

            GameObject lastCopyObj = null;

            // Any active RectTransform marks the prefab as UI, and its copies are parented under
            // the default sorting-layer canvas; other copies are created at the scene root.
            var isUIPrefab = (prefab.GetComponentsInChildren<RectTransform>().Length > 0);

            var instantiateTimeStart = Time.realtimeSinceStartup;
            // Counting down means i == 0 is the last copy made, which becomes lastCopyObj.
            for (int i = CopyCount - 1; i >= 0; i--)
            {
                var copyObj = GameObject.Instantiate(prefab, isUIPrefab ? Singleton<UIModel>.Instance.GetCanvas(SortingLayerType.Default).transform : null);
                copyObj.transform.localPosition = Vector3.zero;
                report.CopyPrefabs.Add(copyObj);

                if (i == 0)
                {
                    lastCopyObj = copyObj;
                }
            }

            var instantiateTimeEnd = Time.realtimeSinceStartup;

            // Average per copy, e.g. three copies made in 0.03 s give 0.01.
            report.InstiateTime = ((instantiateTimeEnd - instantiateTimeStart) / CopyCount);


            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            if (!IsStart)
            {
                foreach (var copyPrefab in report.CopyPrefabs)
                {
                    GameObject.DestroyImmediate(copyPrefab);
                }
                report.CopyPrefabs.Clear();
                UnfinishedCount--;
                yield break;
            }

            // Only the last copy is inspected for Animation and Animator counts and has its
            // LifeTimeHelpers disabled; the other copies keep theirs running.
            if (null != lastCopyObj)
            {
                report.AnimationCount = lastCopyObj.GetComponentsInChildren<Animation>().Length;
                report.AnimatorCount = lastCopyObj.GetComponentsInChildren<Animator>().Length;
                // 强行禁用LifeTimeHelper
                var allTimeHelpers = lastCopyObj.GetComponentsInChildren<LifeTimeHelper>();
                for (int i = 0; i < allTimeHelpers.Length; i++)
                {
                    var timeHelper = allTimeHelpers[i];
                    timeHelper.enabled = false;
                }

                // Despite the name, this sums the deltaTime of sampled frames from zero, and the
                // loop ends once it reaches TestDuration.
                float lastTimeSinceStartup = 0;
                int frames = 0;
                // Sentinels so that the first sampled frame sets both the minimum and the maximum.
                report.MinRenderTime = float.MaxValue;
                report.MaxRenderTime = float.MinValue;
                var renderTimeStack = new List<float>();



                // One pass per frame, since each pass ends by waiting for the end of the frame.
                while (lastTimeSinceStartup < TestDuration)
                {
                    if (!IsStart)
                    {
                        foreach (var copyPrefab in report.CopyPrefabs)
                        {
                            GameObject.DestroyImmediate(copyPrefab);
                        }
                        report.CopyPrefabs.Clear();
                        UnfinishedCount--;
                        yield break;
                    }

                    var deltaTime = Time.deltaTime;
                    frames++;
                    report.MinRenderTime = Mathf.Min(report.MinRenderTime, deltaTime);
                    if (deltaTime > report.MaxRenderTime)
                    {
                        report.MaxRenderTime = deltaTime;
                        // Recorded before this frame's delta is added, so it marks when that frame
                        // started.
                        report.MaxRenderOccurTime = lastTimeSinceStartup;
                    }

                    renderTimeStack.Add(deltaTime);

                    lastTimeSinceStartup += deltaTime;

                    int particleCount = 0;
                    // Every live copy is sampled, and inactive emitters are skipped here,
                    // unlike TotalPsCount.
                    foreach (var copyPrefab in report.CopyPrefabs)
                    {
                        if (null == copyPrefab)
                        {
                            continue;
                        }
                        var particleSystems = copyPrefab.GetComponentsInChildren<ParticleSystem>();
                        for (int i = particleSystems.Length - 1; i >= 0; i--)
                        {
                            particleCount += particleSystems[i].particleCount;
                        }
                    }

                    if (particleCount > report.MaxParticleCount)
                    {
                        report.MaxParticleOccurTime = lastTimeSinceStartup;
                        report.MaxParticleCount = particleCount;
                    }

                    yield return new WaitForEndOfFrame();
                }
                // Per-copy estimates: with CopyCount 2, a 0.04 s worst frame reports 0.02.
                // MaxParticleCount is summed over all copies and divided as well.
                report.MinRenderTime /= CopyCount;
                report.MaxRenderTime /= CopyCount;
                report.MaxParticleCount /= CopyCount;

                // Sorted, then reversed, so the slowest frames come first.
                renderTimeStack.Sort();
                renderTimeStack.Reverse();
                float topNFramesSumTime = 0;

                // With TopNFrame 10 and only 6 samples, the average covers all 6.
                int range = Math.Min(TopNFrame, renderTimeStack.Count);
                for (int i = range - 1; i >= 0; i--)
                {
                    topNFramesSumTime += renderTimeStack[i];
                }

                // Frames of 0.05, 0.04 and 0.03 s with CopyCount 2 give 0.12 / 3 / 2 = 0.02.
                report.TopNFramesAvgRenderTime = topNFramesSumTime / range / CopyCount;
            }

            yield return new WaitForEndOfFrame();

            // Copies are destroyed at once after sampling so that they don't load the next
            // prefab's frames.
            foreach (var copyPrefab in report.CopyPrefabs)
            {
                GameObject.DestroyImmediate(copyPrefab);
            }
            report.CopyPrefabs.Clear();

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Lowered before the callback runs, so a callback that reads UnfinishedCount already
            // sees this prefab as done.
            UnfinishedCount--;

            if (null != _showSingleLogAction)
            {
                _showSingleLogAction(report.GetLog());
            }
        }

        /// <summary>
        /// Only clears the flag; each running coroutine sees it at its next check, destroys its
        /// copies and lowers UnfinishedCount.
        /// </summary>
        public void Stop()
        {
            IsStart = false;
        }

        public void PrintToLog()
        {
            // Ascending by per-copy particle peak; the sort reorders _reports in place for any
            // later output.
            _reports.Sort((report1, report2) => (report1.MaxParticleCount - report2.MaxParticleCount));
            foreach (var report in _reports)
            {
                LogManager.LogWarning(report.GetLog());
            }
        }

        public void PrintMobileLogSortingWithLoadTime()
        {
            // The comparer floors the load-time difference: 2.4 against 0.9 gives Floor(1.5) = 1,
            // so the faster report sorts first, while any difference from 0 up to under 1 gives 0
            // and counts as equal.
            _reports.Sort((report1, report2) => (int)Math.Floor(report1.LoadTime - report2.LoadTime));

            LogManager.LogWarning(PrefabPerformanceReport.GetFileHead());
            foreach (var report in _reports)
            {
                LogManager.LogWarning(report.GetFileContent());
            }
        }

        public void PrintToCsv()
        {
            // Descending by particle peak, then the header and rows go as tab-separated text to
            // EffectPerformance.csv under PathUtils.AssetsPath.
            _reports.Sort((report1, report2) => (report2.MaxParticleCount - report1.MaxParticleCount));

            StringBuilder content = new StringBuilder();
            content.AppendLine(PrefabPerformanceReport.GetFileHead());
            foreach (var report in _reports)
            {
                content.AppendLine(report.GetFileContent());
            }
            FileUtils.WriteAllText(PathUtils.AssetsPath + "EffectPerformance.csv", content.ToString());
        }

        public void ForeachReport(Action<string> refreshReportAction)
        {
            // Descending by particle peak; refreshReportAction is called once per report, so it
            // must not be null when there are reports.
            _reports.Sort((report1, report2) => (report2.MaxParticleCount - report1.MaxParticleCount));
            foreach (var report in _reports)
            {
                refreshReportAction(report.GetLog());
            }
        }
    }

    /// <summary>
    /// Particle totals for one name across several prefabs, in the same log-line and tab-row shape
    /// as the prefab report.
    /// </summary>
    public class EffectPerformanceReport
    {
        public String Name;
        public int PrefabCount;
        public int TotalParticleCount;
        /// <summary>
        /// Truncating average: 10 particles over 3 prefabs gives 3, and zero prefabs gives 0 rather
        /// than dividing.
        /// </summary>
        public int ParticleCountAverage { get { return PrefabCount > 0 ? (int)(((float)TotalParticleCount) / PrefabCount) : 0; } }

        public String GetLog()
        {
            return "整体粒子数[ " + TotalParticleCount +
                " ]，名字[ " + Name +
                " ]，平均粒子数[ " + ParticleCountAverage +
                " ]，预设个数[ " + PrefabCount + " ]";
        }

        public static String GetFileHead()
        {
            // Column order must match GetFileContent.
            return "名字\t整体粒子数\t平均粒子数\t预设个数";
        }

        public String GetFileContent()
        {
            return Name +
                "\t" + TotalParticleCount +
                "\t" + ParticleCountAverage +
                "\t" + PrefabCount;
        }
    }
}
