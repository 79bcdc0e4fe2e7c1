/*
 * A singleton that keeps a static list of string-keyed countdowns and reports the remaining whole
 * seconds to a callback. Adding a key replaces any entry with that key, calls the callback once
 * with the full duration, and starts timing from Time.realtimeSinceStartup. Tick has to be called
 * regularly and works at most about once a second: it marks entries over when their duration has
 * passed and passes duration minus elapsed time to each callback. Expired entries stay in the list
 * until RemoveFromTimeCalc is called.
 */
using System.Collections.Generic;
using com.bribevex;
using com.bribevex.Common;
using UnityEngine;

/// <summary>
/// 公共倒计时组件，UI倒计时通过AddEveryDelegateToTimeCalc方法将时间变化表现出来
/// </summary>
public class CountDownTimeManager : Singleton<CountDownTimeManager>
{
    /// <summary>
    /// Holds the time of Tick's last real pass; starting at 0 lets the first Tick more than one
    /// second after startup do its work.
    /// </summary>
    private float _timeCalcLastTime = 0;
    
    private void StopCalc(string key)
    {
        if (!TimeCalc.ContainsKey(key)) return;

        // Once stopped, Tick skips the entry and GetCalcTime returns -1.
        TimeCalc.GetTimeCalc(key).IsOverTime = true;
        TimeCalc.GetTimeCalc(key).StartTime = -1f;
    }

    public float GetCalcTime(string key)
    {
        if (!TimeCalc.ContainsKey(key))
        {
            return -1f;
        }

        // Returns -1 for an unknown or stopped key; otherwise returns the seconds elapsed since
        // the start.
        return TimeCalc.GetTimeCalc(key).StartTime < 0f ? -1f : (Time.realtimeSinceStartup - TimeCalc.GetTimeCalc(key).StartTime);
    }

    private bool IsTimeCalcKeyExist(string key)
    {
        return TimeCalc.ContainsKey(key);
    }

    /// 添加到公共UI倒计时，指定key
    public bool AddEveryDelegateToTimeCalc(CountDownTimeDefine.CountDownType key, float duration,TimeCalcIntDelegate intDelegate = null)
    {
        return AddEveryDelegateToTimeCalc(key.ToString(),duration,intDelegate);
    }

    /// 添加到公共UI倒计时，指定key
    public bool AddEveryDelegateToTimeCalc(string key,float duration, TimeCalcIntDelegate intDelegate = null)
    {
        // Removing the old entry first means adding an existing key restarts its countdown.
        if (IsTimeCalcKeyExist(key))
        {
            RemoveFromTimeCalc(key);
        }
        
        
        if (TimeCalc.ContainsKey(key))
        {
            return false;
        }


        // The callback gets the truncated duration even when nothing is added: 5.7 becomes 5, and
        // a duration of 0 reports 0 and then returns false.
        if (intDelegate != null) intDelegate(((int)duration));

        if (duration <= 0)
        {
            return false;
        }

        // The entry is created stopped and StartCalc starts it. Tick selects only DelegateMode 1.
        TimeCalc.TimeCalcList.Add(new TimeCalc()
        {
            key = key,
            IsOverTime = true,
            StartTime = -1f,
            OverTimeDuration = duration,
            TimeCalcInt_Delegate = intDelegate,
            DelegateMode = 1
        });

        StartCalc(key);
        return true;
    }
    
    /// 添加到公共UI倒计时
    public string AddEveryDelegateToTimeCalc(float duration,TimeCalcIntDelegate intDelegate = null)
    {
        // The GUID is returned even when the add fails because duration is zero or less.
        var guid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.CountDown).ToString();
        AddEveryDelegateToTimeCalc(guid,duration,intDelegate);
        return guid;
    }
    
    private void StartCalc(string key)
    {
        if (!TimeCalc.ContainsKey(key)) return;
        TimeCalc.GetTimeCalc(key).IsOverTime = false;
        TimeCalc.GetTimeCalc(key).StartTime = Time.realtimeSinceStartup;
    }
    

    /// 从公共UI倒计时移除，指定key
    public bool RemoveFromTimeCalc(CountDownTimeDefine.CountDownType key)
    {
        return RemoveFromTimeCalc(key.ToString());
    }

    /// 从公共UI倒计时移除，指定key
    public bool RemoveFromTimeCalc(string key)
    {
        StopCalc(key);
        if (!TimeCalc.ContainsKey(key))
        {
            return false;
        }

        TimeCalc.TimeCalcList.Remove( TimeCalc.GetTimeCalc(key));
        return true;
    }

    public void Tick(float deltaTimeInSecond)
    {
        // Throttle: Tick works only when more than one real second has passed since its last pass.
        if (Time.realtimeSinceStartup - _timeCalcLastTime <= 1)
        {
            return;
        }

        // The running entries are copied first, so callbacks can add or remove entries without
        // changing the list being enumerated.
        var tempSource = new System.Collections.Generic.List<TimeCalc>();
        foreach (var each in TimeCalc.TimeCalcList)
        {
            if (each.DelegateMode == 1)
            {
                if (each.StartTime >= 0 && !each.IsOverTime)
                {
                    tempSource.Add(each);
                }
                
            }
        }

        for (int i = 0; i < tempSource.Count; i++)
        {
            // An expiring entry still gets its callback on this pass and is skipped afterwards.
            // With duration 10 and 10.5 seconds elapsed, it reports 10 - 10 = 0.
            if (Time.realtimeSinceStartup - tempSource[i].StartTime > tempSource[i].OverTimeDuration)
            {
                tempSource[i].IsOverTime = true;
            }

            if (tempSource[i].TimeCalcInt_Delegate != null)
            {
                // Both values are truncated: duration 10 and 3.8 seconds elapsed report 10 - 3 =
                // 7.
                tempSource[i].TimeCalcInt_Delegate((int) tempSource[i].OverTimeDuration -
                                                   ((int) GetCalcTime(tempSource[i].key)));
            }
        }
        
        _timeCalcLastTime = Time.realtimeSinceStartup;
    }

    public delegate void TimeCalcIntDelegate(int x);
    
    class TimeCalc
    {
        public string key;
        public bool IsOverTime;
        public float StartTime;
        public float OverTimeDuration;
        /// <summary>
        /// Static, so a single list is shared by all users of the manager.
        /// </summary>
        public static readonly List<TimeCalc> TimeCalcList = new List<TimeCalc>();

        public int
            DelegateMode;
        public TimeCalcIntDelegate TimeCalcInt_Delegate;

        public TimeCalc(string key)
        {
            this.key = key;
        }

        public TimeCalc()
        {
        }


        public static bool ContainsKey(string key)
        {
            for (int i = 0; i < TimeCalcList.Count; i++)
            {
                TimeCalc each = TimeCalcList[i];
                if (each.key == key)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search that returns the first entry with the key, or null if no entry matches.
        /// </summary>
        public static TimeCalc GetTimeCalc(string key)
        {
            if (!ContainsKey(key)) return null;
            for (int i = 0; i < TimeCalcList.Count; i++)
            {
                TimeCalc each = TimeCalcList[i];
                if (each.key == key)
                {
                    return each;
                }
            }

            return TimeCalcList[0];
        }
    }
}
