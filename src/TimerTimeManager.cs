/*
 * Runs keyed countdown timers that report to an int callback about once a second. All timers live
 * in one static list and are found by key. AddEveryDelegateToTimeCalc replaces any timer with the
 * same key, calls the callback once with the duration, and starts the timer at the current real
 * time. Tick must be called every frame. It then calls each started timer's callback with the
 * duration plus the elapsed seconds, and flags the timer as over time once the elapsed time
 * exceeds the duration. RemoveFromTimeCalc stops a timer and drops it.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex;
using UnityEngine;

public class TimerTimeManager : Singleton<TimerTimeManager>
{
     //==================================================时间计算器

    private float _timeCalcLastTime;      // 实时刷新的时间计算，每隔1秒检查一次，返回值在Tick方法（驱动方法）
    public delegate void TimeCalcIntDelegate(int x);
    /// <summary>
    /// One timer entry. A StartTime of -1 means stopped. DelegateMode 1 marks the entries that Tick
    /// reports on.
    /// </summary>
    private class TimeCalc
    {
        public string key;
        public bool IsOverTime;     // 是否超时
        public float StartTime;
        public float OverTimeDuration;    //  从触发开始，多久会超时
        public int DelegateMode = 0;
        public TimeCalcIntDelegate TimeCalcInt_Delegate;     //  委托

        public TimeCalc(string key)
        {
            this.key = key;
        }

        public TimeCalc()
        {
        }

        //计时器列表
        public static readonly List<TimeCalc> TimeCalcList = new List<TimeCalc>();

        /// <summary>
        /// Linear search comparing keys with string equality.
        /// </summary>
        public static bool ContainsKey(string key)
        {
            for (int i = 0; i < TimeCalcList.Count; ++i)
            {
                TimeCalc timeCalc = TimeCalcList[i];
                if (timeCalc.key == key)
                    return true;
            }
            return false;
        }

        public static TimeCalc GetTimeCalc(string key)
        {
            if (!ContainsKey(key)) return null;
            for (int i = 0; i < TimeCalcList.Count; ++i)
            {
                TimeCalc timeCalc = TimeCalcList[i];
                if (timeCalc.key == key)
                    return timeCalc;
            }
            return TimeCalcList[0];
        }
    }

    private void StopCalc(string key)
    {
        if (!TimeCalc.ContainsKey(key))
            return;
        // The entry stays in the list, but a StartTime of -1 makes GetCalcTime and Tick treat it
        // as not running.
        TimeCalc.GetTimeCalc(key).IsOverTime = true;
        TimeCalc.GetTimeCalc(key).StartTime = -1;
    }

    //获取计时器计算时间
    public float GetCalcTime(string key)
    {
        if (TimeCalc.ContainsKey(key))
        {
            if (TimeCalc.GetTimeCalc(key).StartTime >= 0)
                return Time.realtimeSinceStartup - TimeCalc.GetTimeCalc(key).StartTime;
        }
        // -1 means the key is unknown or the timer is stopped.
        return -1;
    }

    private bool IsTimeCalcKeyExist(string key)
    {
        return TimeCalc.ContainsKey(key);
    }

    [IFix.Core.IDTag(0)]
    public bool AddEveryDelegateToTimeCalc(string key, float duration, TimeCalcIntDelegate intDelegate = null)       // 需要输入过超时时间和超时计时器执行方法
    {
        // Adding a key that already exists restarts it. The old entry is removed first, so the
        // check below does not find it.
        if (IsTimeCalcKeyExist(key))
        {
            RemoveFromTimeCalc(key);
        }
        if (TimeCalc.ContainsKey(key))
        {
            return false;
        }

        // The callback fires at once with the truncated duration (9.7 gives 9), even when a
        // negative duration then rejects the timer.
        if (intDelegate != null)
            intDelegate((int)duration);

        if (duration < 0)
        {
            return false;
        }

        // The entry is created stopped. StartCalc then stamps the current real time on it.
        TimeCalc.TimeCalcList.Add(
                new TimeCalc
                {
                    key = key,
                    IsOverTime = true,
                    StartTime = -1,
                    OverTimeDuration = duration,
                    TimeCalcInt_Delegate = intDelegate,
                    DelegateMode = 1
                });
        StartCalc(key);
        return true;
    }


    /// <summary>
    /// 给倒计时 每秒刷新的方法使用，有些非倒计时任务也可以使用
    /// </summary>
    /// <param name="duration"></param>
    [IFix.Core.IDTag(1)]
    public string AddEveryDelegateToTimeCalc(float duration, TimeCalcIntDelegate intDelegate = null)
    {
        // A generated GUID string becomes the key, which the caller keeps in order to remove the
        // timer. The keyed overload's bool result is dropped.
        string timeKey = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.CountDown).ToString();
        AddEveryDelegateToTimeCalc(timeKey, duration, intDelegate);
        return timeKey;
    }




    private void StartCalc(string key)
    {
        if (!TimeCalc.ContainsKey(key))
            return;
        TimeCalc.GetTimeCalc(key).IsOverTime = false;
        TimeCalc.GetTimeCalc(key).StartTime = Time.realtimeSinceStartup;
    }

    [IFix.Core.IDTag(1)]
    public bool RemoveFromTimeCalc(CountDownTimeDefine.CountDownType key)
    {
        // Enum keys map to their names, so this removes the timer that was added under that name
        // string.
        return RemoveFromTimeCalc(key.ToString());
    }

    [IFix.Core.IDTag(0)]
    public bool RemoveFromTimeCalc(string key) //从计算器里删除
    {
        StopCalc(key);
        if (TimeCalc.ContainsKey(key))
        {
            TimeCalc.TimeCalcList.Remove(TimeCalc.GetTimeCalc(key));
            return true;
        }
        return false;
    }


    /// <summary>
    /// 要在Tick更新中每帧调用
    /// </summary>
    /// <param name="deltaTimeInSecond"></param>
    public void Tick(float deltaTimeInSecond)      // 时间计算器的调用
    {
        // 驱动函数计算时间,每秒算一次
        if (Time.realtimeSinceStartup - _timeCalcLastTime > 1)
        {
            // Started timers are copied out first, so a callback that adds or removes timers does
            // not change the list being enumerated.
            List<TimeCalc> tempTimeCalcInt_HaveRunTimer = new List<TimeCalc>();

            foreach (TimeCalc timerCalc in TimeCalc.TimeCalcList)
            {
                if (timerCalc.DelegateMode == 1 && timerCalc.StartTime >= 0)
                {
                    tempTimeCalcInt_HaveRunTimer.Add(timerCalc);
                }

            }

            for (int i = 0; i < tempTimeCalcInt_HaveRunTimer.Count; i++)
            {
                
                // Over-time timers are only flagged. They stay in the list and are reported every
                // second until they are removed.
                if (Time.realtimeSinceStartup - tempTimeCalcInt_HaveRunTimer[i].StartTime > tempTimeCalcInt_HaveRunTimer[i].OverTimeDuration)
                {
                    tempTimeCalcInt_HaveRunTimer[i].IsOverTime = true;
                }
                // The reported value is the integer duration plus the integer elapsed time. For
                // example, a duration of 10.0 started 3.4 s ago gives 10 + 3 = 13.
                if (tempTimeCalcInt_HaveRunTimer[i].TimeCalcInt_Delegate != null)
                    tempTimeCalcInt_HaveRunTimer[i].TimeCalcInt_Delegate((int)tempTimeCalcInt_HaveRunTimer[i].OverTimeDuration + (int)GetCalcTime(tempTimeCalcInt_HaveRunTimer[i].key));
                
               
            }

            // The stamp is taken after the pass and the check above requires more than one second,
            // so with per-frame calls reports arrive slightly over a second apart.
            _timeCalcLastTime = Time.realtimeSinceStartup;
        }
    }
}
//================================================时间计算器
