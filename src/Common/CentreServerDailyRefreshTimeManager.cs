/*
 * Runs callbacks at a set time of day on the central server clock. AddObserver parses a time
 * string into a one-entry time table, stores it with the callback and its last refresh time under
 * a newly generated name, and returns that name. Tick has to be called repeatedly: for each valid
 * observer it asks CentreServerSystemTimeManager whether a reset point has passed since each
 * action's last refresh, runs the action and stamps the current server time on it. The two query
 * methods read the same dictionary, and OnHumanLogout empties every observer's action list while
 * keeping the entries.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 中心服时间构建类
    /// </summary>
    public class CentreServerDailyRefreshTimeManager
    {
        /// <summary>
        /// Keyed by the GUID string that AddObserver returns; each value holds the time table and
        /// the actions checked against it.
        /// </summary>
        private readonly Dictionary<string, RefreshData> _observers = new Dictionary<string, RefreshData>();

        public CentreServerDailyRefreshTimeManager()
        {
        }
        public void OnLoadTable()
        {
        }

        public void OnHumanLogout()
        {
            foreach (var observerPair in _observers)
            {
                observerPair.Value.OnHumanLogout();
            }
        }
        
        /// <summary>
        /// int.MaxValue means no last refresh time was given, so the current server time is used
        /// and nothing fires until the next matching time. Returns the observer's name for the
        /// query methods.
        /// </summary>
        public string AddObserver(string timeString,Action refreshAction,long lastRefreshTimeFunc = int.MaxValue)
        {
            var observerName = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.Observer).ToString();
            // A ServerTime of int.MaxValue means the clock is not set yet. Registration is refused
            // and null is returned, so callers must handle a null name.
            if (ManagerMediator.CentreServerSystemTimeManager.ServerTime == int.MaxValue)
            {
                LogManager.LogError("服务器时间未初始化，说明还未登陆，那你不能在这个时刻注册，改到OnHumanLogin去注册");
                return null;
            }
            var lastRefreshTime = lastRefreshTimeFunc != int.MaxValue ? lastRefreshTimeFunc : ManagerMediator.CentreServerSystemTimeManager.ServerTime;
            
            // TimeSpan.Parse throws on a malformed string; "00:00:03" becomes three seconds after
            // midnight.
            var timeSpanAim = TimeSpan.Parse(timeString);
            var timeSpanArray = new TimeSpanOfDayArray(new List<TimeSpanOfDayArrayElement>{new TimeSpanOfDayArrayElement{TimeSpan = timeSpanAim,Valid = true}});
            var refreshActionPair = new RefreshData.RefreshAction
            {
                LastRefreshTime = lastRefreshTime,
                Action = refreshAction
            };
            if (!_observers.ContainsKey(observerName))
            {
                _observers.Add(observerName, new RefreshData
                {
                    TimeSpans = (new WeekTimeSpanOfDayArray(timeSpanArray)),
                    ActionPairs = (new List<RefreshData.RefreshAction>{refreshActionPair})
                });
                
            }
            else
            {
                _observers[observerName].TimeSpans = (new WeekTimeSpanOfDayArray(timeSpanArray));
                _observers[observerName].ActionPairs.Add(refreshActionPair);
            }
            return observerName;
        }
        
        
        public string AddZeroObserver(Action refreshAction,long lastRefreshTimeFunc = int.MaxValue)
        {
            // A daily observer that fires three seconds after midnight.
            return AddObserver("00:00:03",refreshAction,lastRefreshTimeFunc);
        }
        
        /// <summary>
        /// 驱动器
        /// </summary>
        public void Tick()
        {
            // Actions run while this dictionary and the action lists are being enumerated, so an
            // action that calls AddObserver or OnHumanLogout changes a collection mid-loop, and
            // the enumerator throws InvalidOperationException.
            foreach (var observerPair in _observers)
            {
                if (!observerPair.Value.Valid) continue;
                foreach (var timeSpanContainer in observerPair.Value.TimeSpans.Elements)
                {
                    foreach (var actionPair in observerPair.Value.ActionPairs)
                    {
                        // Week entries go to the NeedReset overload that also takes a week day;
                        // other entries use the daily overload. Both compare the reset point with
                        // this action's own LastRefreshTime.
                        if ((timeSpanContainer.IsWeek && ManagerMediator.CentreServerSystemTimeManager.NeedReset(timeSpanContainer.WeekDay, timeSpanContainer.TimeSpan, actionPair.LastRefreshTime)) ||
                            (!timeSpanContainer.IsWeek && ManagerMediator.CentreServerSystemTimeManager.NeedReset(timeSpanContainer.TimeSpan, actionPair.LastRefreshTime)))
                        {
                            actionPair.Action();
                            // Stamping the current time after the call keeps the next Tick from
                            // firing the action again before the following reset point.
                            actionPair.LastRefreshTime = ManagerMediator.CentreServerSystemTimeManager.ServerTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the latest passed reset time only if some action is overdue, meaning the reset
        /// is later than its last refresh and earlier than now. Example: last refresh 1000, reset
        /// 2000, now 2500 gives 2000; a last refresh of 2100 gives int.MaxValue.
        /// </summary>
        public long GetNextRefreshTime(string observerName)
        {
            RefreshData refreshData;
            // An unknown name or an incomplete entry gives the same int.MaxValue as "not due".
            if (!_observers.TryGetValue(observerName, out refreshData) || !refreshData.Valid)
            {
                return int.MaxValue;
            }
            foreach (var timeSpanContainer in refreshData.TimeSpans.Elements)
            {
                var currentTime = ManagerMediator.CentreServerSystemTimeManager.GetLastResetTime(timeSpanContainer.TimeSpan);
                // 已经到当天的刷新时间但是还没刷新
                foreach (var actionPair in refreshData.ActionPairs)
                {
                    if (currentTime > actionPair.LastRefreshTime && currentTime < ManagerMediator.CentreServerSystemTimeManager.ServerTime)
                    {
                        return currentTime;
                    }
                }
            }
            // 尚未到达，还没有满足当天的时分，返回一个无限大的整数
            return int.MaxValue;
        }
        /// <summary>
        /// Returns 0 when an action has missed today's reset; otherwise returns the wait until the
        /// first entry's time of day.
        /// </summary>
        public long GetNextRefreshIntervalTime(string observerName)
        {
            RefreshData refreshData;
            if (!_observers.TryGetValue(observerName, out refreshData) || !refreshData.Valid)
            {
                return int.MaxValue;
            }
            foreach (var timeSpanContainer in refreshData.TimeSpans.Elements)
            {
                long currentTime;
                // An entry with no reset time today is skipped.
                if (ManagerMediator.CentreServerSystemTimeManager.TryGetTodayResetTime(timeSpanContainer.TimeSpan,out currentTime))
                {
                    // 已经到当天的刷新时间但是还没刷新
                    foreach (var actionPair in refreshData.ActionPairs)
                    {
                        if (currentTime > actionPair.LastRefreshTime && currentTime < ManagerMediator.CentreServerSystemTimeManager.ServerTime)
                        {
                            // The refresh is already due, so there is no wait left.
                            return 0;
                        }
                    }
                }
            }
            return ManagerMediator.CentreServerSystemTimeManager.GetCurrentTimeToTargerTime(refreshData.TimeSpans.Elements.First().TimeSpan);
        }
        /// <summary>
        /// Per-observer state; both TimeSpans and ActionPairs must be set for Valid to hold.
        /// </summary>
        public class RefreshData
        {
            public List<RefreshAction> ActionPairs;
            public bool IsDaily;
            public WeekTimeSpanOfDayArray TimeSpans;
            public bool Valid
            {
                get
                {
                    return this.TimeSpans != null && null != this.ActionPairs;
                }
            }

            /// <summary>
            /// Only the actions are dropped, so the entry stays Valid. GetNextRefreshTime then
            /// gives int.MaxValue, and GetNextRefreshIntervalTime still returns the wait until the
            /// target time.
            /// </summary>
            public void OnHumanLogout()
            {
                ActionPairs.Clear();
            }

            public class RefreshAction
            {
                /// <summary>
                /// Kept per action, so several actions on one observer track their refreshes
                /// separately, in the units of ServerTime.
                /// </summary>
                public long LastRefreshTime;
                public Action Action;
            }
        }
    }
}
