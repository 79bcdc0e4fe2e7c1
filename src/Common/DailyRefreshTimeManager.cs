/*
 * Runs registered callbacks once per reset point and reports how long until an observer's next
 * refresh. AddObserver parses a time of day into a one-element week schedule and stores it with
 * the callback and a last-refresh stamp under a newly generated id, which it returns. Registration
 * needs an initialized server time. Tick, driven from outside, asks SystemTimeManager whether each
 * callback's reset has passed since its stamp, runs it and restamps it. GetNextRefreshIntervalTime
 * uses the same stamps to report zero when a refresh is overdue.
 */
namespace com.bribevex.Common
{
    using System;
    using System.Collections.Generic;

    public class DailyRefreshTimeManager
    {
        /// <summary>
        /// Keyed by the ids AddObserver returns. OnHumanLogout empties each entry's callback list
        /// but leaves the entry and its schedule in place.
        /// </summary>
        private readonly Dictionary<string, RefreshData> _observers = new Dictionary<string, RefreshData>();

        public class RefreshData
        {
            public bool IsDaily;
            public WeekTimeSpanOfDayArray TimeSpans;
            public List<RefreshAction> ActionPairs;
            
            /// <summary>
            /// After OnHumanLogout the list is empty but not null, so the entry stays valid and
            /// Tick simply finds nothing to run.
            /// </summary>
            public bool Valid => null != TimeSpans && null != ActionPairs;
            
            public void OnHumanLogout()
            {
                ActionPairs.Clear();
            }

            public class RefreshAction
            {
                /// <summary>
                /// Server-time stamp that NeedReset and GetNextRefreshIntervalTime compare against
                /// reset points. Tick rewrites it after each run so a reset fires once.
                /// </summary>
                public long LastRefreshTime;
                public Action Action;
            }
        }

        public DailyRefreshTimeManager()
        {
        }
        
        public void OnLoadTable()
        {

        }

        public void OnHumanLogout()
        {
            foreach (var observer in _observers)
            {
                observer.Value.OnHumanLogout();
            }
        }

        // 传入的时间是UTC时间
        public string AddObserver(string timeString, Action refreshAction, long lastRefreshTimeFunc = int.MaxValue)
        {
            // A new key is generated on every call, so each registration becomes its own entry and
            // the update branch below is reached only if the generator repeats a key. The key is
            // returned as the observer's name for GetNextRefreshIntervalTime.
            string guid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Observer).ToString();
            // int.MaxValue is the sentinel for an unset server time. In that case the call returns
            // null instead of an id.
            if (ManagerMediator.SystemTimeManager.ServerTime == int.MaxValue)
            {
                LogManager.LogError("服务器时间未初始化，说明还未登陆，那你不能在这个时刻注册，改到OnHumanLogin去注册");
                return null;
            }
            // The default int.MaxValue means "use the current server time", treating the moment of
            // registration as the last refresh. A caller can pass its own stamp instead.
            long lastRefreshTime = lastRefreshTimeFunc == int.MaxValue ? ManagerMediator.SystemTimeManager.ServerTime : lastRefreshTimeFunc;
            // Expects a TimeSpan string such as "05:30:00", which gives 5 hours 30 minutes; a
            // malformed string makes Parse throw before anything is stored.
            var timeSpan = TimeSpan.Parse(timeString);
            WeekTimeSpanOfDayArray weekTimeSpans;
            var dayTimeSpans = new List<TimeSpanOfDayArrayElement>();
            dayTimeSpans.Add(new TimeSpanOfDayArrayElement{TimeSpan = timeSpan, Valid = true});
            // A single daily entry; Tick picks the daily or weekly NeedReset overload from each
            // element's IsWeek.
            weekTimeSpans = new WeekTimeSpanOfDayArray(new TimeSpanOfDayArray(dayTimeSpans));
            var action = new RefreshData.RefreshAction{LastRefreshTime = lastRefreshTime, Action = refreshAction};
            if (!_observers.ContainsKey(guid))
            {
                _observers.Add(guid, new RefreshData
                                         {
                                             TimeSpans = weekTimeSpans,
                                             ActionPairs = new List<RefreshData.RefreshAction>{action}
                                         });
            }
            else
            {
                _observers[guid].TimeSpans = weekTimeSpans;
                _observers[guid].ActionPairs.Add(action);
            }
            return guid;
        }

        public string AddZeroObserver(Action refreshAction, long lastRefreshTimeFunc = int.MaxValue)
        {
            // Midnight, given in the same UTC terms as AddObserver's time string.
            return AddObserver("00:00:00", refreshAction, lastRefreshTimeFunc);
        }

        // 检查刷新
        public void Tick()
        {
            // 循环检查每一个刷新的条件以及刷新后的回调
            foreach (var observer in _observers)
            {
                if (!observer.Value.Valid)
                {
                    continue;
                }
                foreach (var timeSpan in observer.Value.TimeSpans.Elements)
                {
                    foreach (var refreshAction in observer.Value.ActionPairs)
                    {
                        // Skips the callback unless its reset point has arrived since
                        // LastRefreshTime. Weekly elements check weekday plus time, daily ones
                        // only the time.
                        if (timeSpan.IsWeek && !ManagerMediator.SystemTimeManager.NeedReset(timeSpan.WeekDay, timeSpan.TimeSpan, refreshAction.LastRefreshTime) ||
                            !timeSpan.IsWeek && !ManagerMediator.SystemTimeManager.NeedReset(timeSpan.TimeSpan, refreshAction.LastRefreshTime))
                        {
                            continue;
                        }
                        // The dictionary is being enumerated here, so a callback that adds an
                        // observer would make the loop throw InvalidOperationException.
                        refreshAction.Action();
                        // Stamped only after the callback returns; if it throws, the stamp is
                        // unchanged and the rest of this Tick is abandoned.
                        refreshAction.LastRefreshTime = ManagerMediator.SystemTimeManager.ServerTime;
                    }
                }
            }
        }
        
        /// <summary>
        /// 返回下次刷新的时间差 单位：秒
        /// </summary>
        public long GetNextRefreshIntervalTime(string observerName)
        {
            // 获得观察者
            if (!_observers.TryGetValue(observerName, out var observer) || !observer.Valid)
            {
                // int.MaxValue means no scheduled refresh, for an unknown name or an entry lacking
                // schedule or callbacks.
                return int.MaxValue;
            }
            
            // 循环检查每一个刷新的条件以及刷新后的回调
            foreach (var timeSpan in observer.TimeSpans.Elements)
            {
                // 如果今天这个时刻没有刷新过，就返回他 但必须大于刷新的时间
                if (!ManagerMediator.SystemTimeManager.TryGetTodayResetTime(timeSpan.TimeSpan, out var resetTime))
                {
                    // No usable reset time for today, so this element cannot make the refresh due
                    // now.
                    continue;
                }

                foreach (var refreshAction in observer.ActionPairs)
                {
                    // Example: reset 05:00 today, last refresh yesterday, server time 06:00. The
                    // reset lies after the stamp and before now, so the refresh is overdue.
                    if (resetTime > refreshAction.LastRefreshTime && resetTime < ManagerMediator.SystemTimeManager.ServerTime)
                    {
                        // Today's reset has already passed without a refresh, so it is due now.
                        return 0;
                    }
                }
            }

            // 如果没有获得想要的时间，获得明天的刷新时间
            var minTimeSpanInTodayUtc = ContainerUtils.First<WeekTimeSpanOfDayArrayElement>(observer.TimeSpans.Elements).TimeSpan;
            // Otherwise counts down to the first element's time of day, the only element for
            // observers made by AddObserver.
            return ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(minTimeSpanInTodayUtc);
        }
    }
}
