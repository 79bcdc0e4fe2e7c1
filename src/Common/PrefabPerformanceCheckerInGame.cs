/*
 * Collects particle-effect statistics from the live scene for profiling. AnalyzeAllEffectsInGame
 * freezes time, walks effect objects under two roots, groups them by exact object name into
 * reports sorted by particle count, and keeps a running total. PrintToLog, PrintToCsv and
 * AppendCsvContent then read that shared report list, so analysis must run first or they output
 * stale or empty data. Restart sets a static start time that AppendCsvContent measures elapsed
 * time against.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using com.bribevex.SDK;

namespace com.bribevex.Common
{
    /// <summary>
    /// 预制体性能检查器
    /// </summary>
    public class PrefabPerformanceCheckerInGame
    {
        /// <summary>
        /// 所有特效预制体
        /// </summary>
        private readonly List<EffectPerformanceReport> _reports;

        /// <summary>
        /// 当前生成的粒子总数
        /// </summary>
        private int _totalParticleCount;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PrefabPerformanceCheckerInGame()
        {
            _reports = new List<EffectPerformanceReport>();
        }

        /// <summary>
        /// 分析游戏场景中所有特效数据
        /// </summary>
        public void AnalyzeAllEffectsInGame()
        {
            // Time is frozen during the scan so that particle counts do not change while it runs,
            // and the old scale is restored at the end.
            var oldTimeScale = Time.timeScale;
            Time.timeScale = 0;
            _reports.Clear();
            _totalParticleCount = 0;
            //场景内特效
            var allGo = TransformHelper.GetComponentsByNames<Transform>(ContextEntranceUtils.EntranceRoot.transform, new[] { "BFX_", "UIFX_", "SceneFX_", "ScenesFX_" }, false);
            foreach (var tran in allGo)
            {
                // Children of a SceneFX_/ScenesFX_ object are skipped so that they are counted
                // only through their parent's GetComponentsInChildren pass, not twice.
                if(tran.parent.name.StartsWith("SceneFX_") || tran.parent.name.StartsWith("ScenesFX_"))
                {
                    continue;
                }

                //查找已有的预制体报告
                var report = _reports.Find(report1 => 0 == string.Compare(report1.Name, tran.name, StringComparison.Ordinal));

                //（没有的）预制体加入到列表中
                if (report == null)
                {
                    report = new EffectPerformanceReport
                    {
                        Name = tran.name,
                    };
                    _reports.Add(report);
                }                

                report.PrefabCount++;

                //分析粒子数量
                var emitters = tran.GetComponentsInChildren<ParticleSystem>();
                foreach (var emitter in emitters)
                {
                    report.TotalParticleCount += emitter.particleCount;
                    // Both totals are reset at the start of each call.
                    _totalParticleCount += emitter.particleCount;
                }
            }
            //UIFX
            allGo = TransformHelper.GetComponentsByNames<Transform>(UnitySDKManager.Instance.transform, new[] { "BFX_", "UIFX_", "SceneFX_", "ScenesFX_" }, false);
            // Same pass as above for the SDK manager's hierarchy; reports from both roots merge by
            // name.
            foreach (var tran in allGo)
            {
                if (tran.parent.name.StartsWith("SceneFX_") || tran.parent.name.StartsWith("ScenesFX_"))
                {
                    continue;
                }

                //查找已有的预制体报告
                var report = _reports.Find(report1 => 0 == string.Compare(report1.Name, tran.name, StringComparison.Ordinal));

                //（没有的）预制体加入到列表中
                if (report == null)
                {
                    report = new EffectPerformanceReport
                    {
                        Name = tran.name,
                    };
                    _reports.Add(report);
                }

                report.PrefabCount++;

                //分析粒子数量
                var emitters = tran.GetComponentsInChildren<ParticleSystem>();
                foreach (var emitter in emitters)
                {
                    report.TotalParticleCount += emitter.particleCount;
                    _totalParticleCount += emitter.particleCount;
                }
            }
            //排序
            _reports.Sort((report1, report2) => report1.TotalParticleCount - report2.TotalParticleCount);
            Time.timeScale = oldTimeScale;
        }

        /// <summary>
        /// 将预制体性能报告打印到日志
        /// </summary>
        public void PrintToLog()
        {
            // Sums the report totals again rather than reading _totalParticleCount; after one
            // analysis both hold the same value.
            int particleCount = 0;
            foreach (var report in _reports)
            {
                LogManager.LogWarning(report.GetLog());
                particleCount += report.TotalParticleCount;
            }
            LogManager.LogWarning("当前帧粒子数：", particleCount);
        }

        /// <summary>
        /// 将预制体性能报告打印到CSV
        /// </summary>
        public void PrintToCsv()
        {
            //文件内容
            var content = new StringBuilder();
            content.AppendLine(EffectPerformanceReport.GetFileHead());
            foreach (var report in _reports)
            {
                content.AppendLine(report.GetFileContent());
            }

            //输出到文件
            FileUtils.WriteAllText(PathUtils.AssetsPath + "EffectPerformance" + DateTime.Now.ToString("ddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + ".csv", content.ToString());
        }

        /// <summary>
        /// 重置计时
        /// </summary>
        public static void Restart()
        {
            // Static, so one start time is shared by every checker and mirrored into LogManager.
            _oldTime = Time.time;
            LogManager._oldTime = _oldTime;
        }

        private static float _oldTime;

        /// <summary>
        /// 增加打印到文件的行内容
        /// </summary>
        public void AppendCsvContent(StringBuilder builder)
        {
            //帧率、Pass执行时间、粒子数
            builder.AppendFormat("\n{0}\t{1}\t{2}", WFPS.instance.FPS, Math.Round(Time.time - _oldTime, 3) + string.Empty, _totalParticleCount);

            //每种特效的粒子数（倒序）
            for (int i = _reports.Count - 1; i >= 0; i--)
                builder.AppendFormat("\t{0}", _reports[i].GetFileContent());
        }
    }
}
