/*
 * Keeps a running estimate of server time in Unix milliseconds and answers calendar questions
 * about it. Setting ServerTime stores the server value together with the device clock at that
 * moment, and each later read adds the device time elapsed since then, so the day, week, month and
 * reset queries that read ServerTime keep moving forward between updates. Calendar boundaries come
 * from converting a timestamp to a local DateTime through ConvertUTCDateTime and subtracting its
 * fields, with weeks starting on Monday. Separate counters measure time since construction, either
 * from the device clock or from the deltas passed to Tick. Static helpers turn durations in
 * seconds or timestamps into display strings, some of them localized through
 * ManagerMediator.TextDict.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using IFix;

namespace com.bribevex.Common
{
	public class SystemTimeManager
	{
		//const var-------------------------------------------------------------------------
		public const string ZeroTime = "00:00:00"; //0点
		/// <summary>
		/// Three seconds past midnight, in the text form TimeSpan.Parse accepts.
		/// </summary>
		public const string ZeroRefreshTime = "00:00:03";
		/// <summary>
		/// The Unix epoch in the device's local time, at the zone's 1970 offset. The millisecond
		/// values below are Unix milliseconds, and every DateTime produced by ConvertUTCDateTime
		/// carries the device's local hours at that moment, daylight saving included. Day, week and
		/// month boundaries therefore follow the device time zone.
		/// </summary>
		public static readonly DateTime EpochTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		public const long MaxDaysPerMonth = 31;
		public const long SecondsPerMinute = 60;
		public const long MinutesPerHour = 60;
		public const long HoursPerDay = 24;
		public const long DaysPerWeek = 7;
		/// <summary>
		/// A constant may refer to one declared further down; this evaluates to 604,800,000.
		/// </summary>
		public const long MilliSecondsPerWeek = 7 * MilliSecondsPerDay;
		public const long MilliSecondsPerDay = 24 * MilliSecondsPerHour;
		public const long MilliSecondsPerHour = 3600000L; //60 * 60 *1000
		public const long SecondsPerHour = 3600L; //60 * 60
		public const long SecondsPerDay = 24 * 60 * 60;
		public const long SecondsPerWeek = 7 * SecondsPerDay;
		public const float MinutesPerSecond = 1 / (float)SecondsPerMinute;
		public const float HoursPerMinute = 1 / (float)MinutesPerHour;
		public const float DaysPerHour = 1 / (float)HoursPerDay;
		public const float WeeksPerDay = 1 / (float)DaysPerWeek;
		public const float HoursPerSecond = 1 / (float)SecondsPerHour;
		/// <summary>
		/// One hour is 3,600,000 ms, so this is 1 / 3,600,000.
		/// </summary>
		public const float HoursPerMilliSecond = 1 / (float)(SecondsPerHour * MilliSecondsPerSecond);
		public const float DaysPerSecond = 1 / (float)SecondsPerDay;
		public const float WeeksPerSecond = 1 / (float)SecondsPerWeek;
		public const long MilliSecondsPerSecond = 1000;
		public const long MilliSecondsPerMinute = 60000;
		public const long MicroSecondsPerSecond = 1000000;
		public const float SecondsPerMilliSecond = 0.001f;
		public const float SecondsPerMicroSecond = 0.000001f;
		public const long TicksPerSecond = 10000000L;
		public const float SecondsPerTicks = 1 / (float)TicksPerSecond;
		/// <summary>
		/// int.MaxValue widened to long; it is the initializer of _serverTime, which the
		/// constructor overwrites.
		/// </summary>
		public const long InvalidTime = int.MaxValue;
		/// <summary>
		/// Default clamps for GetRoughTimeAgo: 259,200 seconds (three days) and 60 seconds.
		/// </summary>
		public const float MaxRoughTimeAgo = SecondsPerDay * 3;
		public const float MinRoughTimeAgo = SecondsPerMinute;
		/// <summary>
		/// Scratch values written and read by GetUniformedTimeString; they carry no meaning between
		/// calls.
		/// </summary>
		static int _temptimesec = 0;
		static int _temptimehour = 0;
		static int _temptimemin;
		//-----------------------------------------------------------------------------

		// 上次更新时间
		long _clientTime;
		/// <summary>
		/// Holds the last server timestamp set, paired with _clientTime, the device Unix
		/// milliseconds read when it was set; their difference is the offset applied to the device
		/// clock.
		/// </summary>
		long _serverTime = InvalidTime;
		/// <summary>
		/// Wall-clock moment of construction, the base for GetSeconds, GetMilliSeconds and
		/// GetMicroSeconds.
		/// </summary>
		DateTime _beginTime;
		/// <summary>
		/// Milliseconds summed from Tick deltas, separate from the wall clock.
		/// </summary>
		long _currentRunTime;

		/// <summary>
		/// Device Unix milliseconds at construction; only the constructor sets it.
		/// </summary>
		public long StartTime
		{
			get;
			private set;
		}

		public long ServerTime
		{
			get
			{
				// Worked example: server set to 1,000,000 when the device read 5,000; when the
				// device reads 7,000 this returns 1,000,000 + 7,000 - 5,000 = 1,002,000.
				return _serverTime + ConvertDateTimeToUTC(DateTime.Now) - _clientTime;
			}
			set
			{
				_serverTime = value;
				// The device stamp must be retaken together with the new server value, or the
				// getter would add device time that passed before this value arrived.
				ResetClientTime();
			}
		}

		public SystemTimeManager()
		{
			// Clears all counters, then both stamps take the same device time, so until ServerTime
			// is set it equals the device clock.
			ResetTime();
			_clientTime = ConvertDateTimeToUTC(DateTime.Now);
			_serverTime = _clientTime;
			StartTime = _clientTime;
		}

		public void Tick(float deltaTimeInSecond)
		{
			// Each call truncates to whole milliseconds, so 0.0166 s adds 16 ms and the fraction
			// is dropped.
			_currentRunTime += (long)(deltaTimeInSecond * 1000);
		}

		void ResetTime()
		{
			_serverTime = 0;
			_clientTime = 0;
			_beginTime = DateTime.Now;
			_currentRunTime = 0;
		}

		void ResetClientTime()
		{
            _clientTime = ConvertDateTimeToUTC(DateTime.Now);
		}

		public long GetCurrentRunTime()
		{
			return _currentRunTime;
		}

        public float GetCurrentRunTimeBySeconds()
        {
            return _currentRunTime * SecondsPerMilliSecond;
        }

        /// <summary>
        /// DateTime ticks are 100 ns units; the result follows the device wall clock, so changing
        /// the device time shifts it.
        /// </summary>
        public float GetSeconds()
		{
			return (DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks;
		}

		public long GetMilliSeconds()
		{
			return (long)((DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks * 1000);
		}

		public long GetMicroSeconds()
		{
			return (long)((DateTime.Now.Ticks - _beginTime.Ticks) * SecondsPerTicks * 1000000);
		}

		public static float GetTimeDistanceAfterTimestampBySeconds(long timeStamp)
		{
			// Reads the shared instance through ManagerMediator rather than this one; 90,000 ms
			// after timeStamp gives 90 seconds.
			return (ManagerMediator.SystemTimeManager.ServerTime - timeStamp) * SecondsPerMilliSecond;
		}

		public static long GetTimeStampBeforeGetServerTime()
		{
			// Device time only, in whole seconds by integer division of Unix milliseconds.
			return ConvertDateTimeToUTC(DateTime.Now) / MilliSecondsPerSecond;
		}

        //今天开始时间----------------------------------------------------------
        public long GetStartTimeOfToday()
        {
            return GetStartTimeOfThisDay(ServerTime);
        }

        /// <summary>
        /// 获取utc当天开始时刻
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
        public long GetStartTimeOfThisDay(long utc)
        {
            // Worked example: at local 14:30:15.250 the steps below remove 50,400,000 + 1,800,000
            // + 15,000 + 250 = 52,215,250 ms.
            var time = ConvertUTCDateTime(utc);
            // Subtracting the time-of-day fields gives local midnight. The fields come from
            // DateTime rather than from a modulo by a day's length, so they follow the device's
            // local time.
            utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
            utc -= time.Second * MilliSecondsPerSecond;
            utc -= time.Millisecond;
            return utc;
        }

        /// <summary>
        /// 获取utc当周周一开始时刻
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
		public long GetStartTimeOfThisWeek(long utc)
		{
			// The fields are read from the original moment before utc changes, so subtracting
			// whole days first leaves the time-of-day fields valid.
			var time = ConvertUTCDateTime(utc);
			// GetDayOfWeek counts Monday as 1 and Sunday as 7, so Wednesday removes two days and
			// Sunday six, putting every day in a Monday-based week.
			utc -=(GetDayOfWeek(utc) -1) * SecondsPerDay * MilliSecondsPerSecond;
			utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
			utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
			utc -= time.Second * MilliSecondsPerSecond;
			utc -= time.Millisecond;
			return utc;
		}

        /// <summary>
        /// 获取utc当月开始时刻
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
        public long GetStartTimeOfThisMonth(long utc)
        {
            var time = ConvertUTCDateTime(utc);
            // Day is 1-based: the 15th at 10:00 removes 14 days and then 10 hours.
            utc -= (time.Day-1) * SecondsPerDay * MilliSecondsPerSecond;
            utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
            utc -= time.Second * MilliSecondsPerSecond;
            utc -= time.Millisecond;
            return utc;
        }

        /// <summary>
        /// 获取utc当年开始时刻
        /// </summary>
        /// <param name="utc"></param>
        /// <returns></returns>
        public long GetStartTimeOfThisYear(long utc)
        {
            var time = ConvertUTCDateTime(utc);
            // DayOfYear is 1-based, so 1 January removes no whole days.
            utc -= (time.DayOfYear - 1) * SecondsPerDay * MilliSecondsPerSecond;
            utc -= time.Hour * SecondsPerHour * MilliSecondsPerSecond;
            utc -= time.Minute * SecondsPerMinute * MilliSecondsPerSecond;
            utc -= time.Second * MilliSecondsPerSecond;
            utc -= time.Millisecond;
            return utc;
        }
        //判断时间关系----------------------------------------------------------
		public int CompareToDay(long left, long right, long delay = 0)
		{
			// Returns -1, 0 or 1 by comparing local day starts. delay shifts both times alike,
			// moving the day boundary: with -18,000,000 (five hours) 04:59 falls in the previous
			// day and 05:00 starts a new one.
			return GetStartTimeOfThisDay(left + delay).CompareTo(GetStartTimeOfThisDay(right + delay));
		}

		public int CompareToWeek(long left, long right, long delay = 0)
		{
			// Same as CompareToDay with Monday-based weeks.
			return GetStartTimeOfThisWeek(left + delay).CompareTo(GetStartTimeOfThisWeek(right + delay));
		}

		/// <summary>
		/// 判断utc时间是否同月
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <param name="delay"></param>
		/// <returns></returns>
		public int CompareToMonth(long left, long right, long delay = 0)
		{
			// Same as CompareToDay with calendar months.
			return GetStartTimeOfThisMonth(left + delay).CompareTo(GetStartTimeOfThisMonth(right + delay));
		}

		public int CompareToYear(long left, long right, long delay = 0)
		{
			return GetStartTimeOfThisYear(left + delay).CompareTo(GetStartTimeOfThisYear(right + delay));
		}

		//具体时间点---------------------------------------------------------------
        /// <summary>
        /// 获取今天某个具体时刻
        /// </summary>
        /// <param name="timeSpan"></param>
        /// <returns></returns>
		public long GetTodayTargerTime(TimeSpan timeSpan)
		{
			// Today here is the local day of ServerTime. Only the Hours, Minutes and Seconds
			// components of timeSpan are used, so a span of 1.02:00:00 still gives 02:00 today and
			// milliseconds are dropped.
			var time = GetStartTimeOfThisDay(ServerTime);
			time += timeSpan.Hours * SecondsPerHour * MilliSecondsPerSecond;
			time += timeSpan.Minutes * SecondsPerMinute * MilliSecondsPerSecond;
			time += timeSpan.Seconds * MilliSecondsPerSecond;
			return time;
		}

        /// <summary>
        /// 获取这周某时刻
        /// </summary>
        /// <param name="weekDay">星期几</param>
        /// <param name="timeSpan"></param>
        /// <returns></returns>
		public long GetThisWeekTargerTime(int weekDay, TimeSpan timeSpan)
		{
			var time = GetStartTimeOfThisWeek(ServerTime);
			// weekDay uses GetDayOfWeek numbering, 1 for Monday to 7 for Sunday; weekDay 5 with
			// 20:00 gives Friday 20:00 of the current week.
			time += (weekDay - 1) * SecondsPerDay * MilliSecondsPerSecond;
			time += timeSpan.Hours * SecondsPerHour * MilliSecondsPerSecond;
			time += timeSpan.Minutes * SecondsPerMinute * MilliSecondsPerSecond;
			time += timeSpan.Seconds * MilliSecondsPerSecond;
			return time;
		}

        public int GetCurrentTimeToTargerTime(string timeSpanStr)
        {
            // Null or empty text returns -1; other text goes to TimeSpan.Parse, which throws on
            // text it cannot parse.
            if (string.IsNullOrEmpty(timeSpanStr))
            {
                return -1;
            }

            return GetCurrentTimeToTargerTime(TimeSpan.Parse(timeSpanStr));
        }

		public int GetCurrentTimeToTargerTime(TimeSpan timeSpan)
		{
			var targetTime = GetTodayTargerTime(timeSpan);
            var time = targetTime - ServerTime;
            // A time already passed today counts toward tomorrow: at 23:00 a target of 01:00 gives
            // -22 h, plus 24 h = 7,200 s. Exactly now gives 0.
            if (time < 0)
                time += MilliSecondsPerDay;
            return (int)(time * SecondsPerMilliSecond);
		}

        public int GetCurrentTimeToTargerTime(long targetTime)
        {
            // Seconds until an absolute Unix millisecond time, truncated, and 0 once it has
            // passed.
            var time = targetTime - ServerTime;
            if (time < 0)
                return 0;
            return (int)(time * SecondsPerMilliSecond);
        }

        public long GetTargetTimeToCurrentTime(long targetTime)
        {
            // Milliseconds, not seconds, since targetTime; 0 for a future time.
            var time = ServerTime - targetTime;

            return time < 0 ? 0 : time;
        }

        public long GetTargetTimeToCurrentTime(TimeSpan timeSpan1, TimeSpan timeSpan2)
        {
            var targetTime1 = GetTodayTargerTime(timeSpan1);
            var targetTime2 = GetTodayTargerTime(timeSpan2);
            // Both times share today's midnight, so this is the millisecond gap from timeSpan2 to
            // timeSpan1, clamped to 0 when timeSpan1 is earlier.
            var time = targetTime1 - targetTime2;

            return time < 0 ? 0 : time;
        }
        /// <summary>
        /// 获取当前(serverTime)到某时刻剩余的秒数
        /// </summary>
        /// <param name="weekDay">周几</param>
        /// <param name="timeSpan">某时刻</param>
        /// <returns></returns>
        public long GetTargetTimeToCurrentTime(int weekDay, TimeSpan timeSpan)
        {
            var targetTime = GetThisWeekTargerTime(weekDay, timeSpan);
            // The millisecond gap goes through MathUtils.SafeDivideLong with 1000; the result is
            // then handled in seconds.
            var time = MathUtils.SafeDivideLong(targetTime - ServerTime, MilliSecondsPerSecond);

            // A target passed this week rolls to next week: target Monday 10:00 seen at Tuesday
            // 10:00 gives -86,400 s, plus 604,800 = 518,400 s.
            return time < 0 ? time + SecondsPerWeek : time;
        }
        /// <summary>
        /// 判断指定this week时刻是否已到
        /// </summary>
        /// <param name="weekDay"></param>
        /// <param name="timeSpan"></param>
        /// <returns></returns>
        public bool IsArriveTargerTime(int weekDay, TimeSpan timeSpan)
        {
            var targetTime = GetThisWeekTargerTime(weekDay, timeSpan);
            var time = targetTime - ServerTime;

            // Only this week's occurrence counts, so the answer returns to false when a new
            // Monday-based week begins.
            return time <= 0;
        }

        public bool IsArriveTargerTime(TimeSpan timeSpan)
        {
            var targetTime = GetTodayTargerTime(timeSpan);

            // True from the target moment itself onward, through the end of today.
            return ServerTime >= targetTime;
        }

        public bool IsArriveTargerTime(TimeSpan targetSpan, long assignTime)
        {
            // The target is on the local day of ServerTime, not of assignTime.
            var targetTime = GetTodayTargerTime(targetSpan);

            return assignTime >= targetTime;
        }

        public bool IsArriveSomeDayTargerTime(TimeSpan targetSpan, long assignTime, int days)
        {
            var targetTime = GetTodayTargerTime(targetSpan);

            // days moves the threshold back whole 24-hour spans: days = 1 with 05:00 tests against
            // yesterday 05:00.
            return assignTime >= targetTime - days * MilliSecondsPerDay;
        }

        public long GetLastResetTime(string resetTimeOfDay)
        {
            // TimeSpan.Parse throws on text it cannot parse.
            var timeSpan = TimeSpan.Parse(resetTimeOfDay);
            var resetTime = GetTodayTargerTime(timeSpan);
            // The latest occurrence at or before now: for reset 05:00 seen at 03:00 today's 05:00
            // is ahead, so yesterday 05:00 is returned; at exactly 05:00 today's is kept.
            if (resetTime > ServerTime)
            {
                resetTime -= MilliSecondsPerDay;
            }

            return resetTime;
        }

        public bool TryGetTodayResetTime(TimeSpan timeSpanOfDay, out long resetTime)
        {
            // resetTime is always today's target; the return value says whether it is still ahead.
            resetTime = GetTodayTargerTime(timeSpanOfDay);

            return resetTime > ServerTime;
        }

        public long GetLastResetTime(TimeSpan timeSpanOfDay)
        {
            var resetTime = GetTodayTargerTime(timeSpanOfDay);
            if (resetTime > ServerTime)
            {
                resetTime -= MilliSecondsPerDay;
            }
            return resetTime;
        }

        public long GetLastResetTime(int weekDay, TimeSpan timeSpanOfDay)
        {
            var resetTime = GetThisWeekTargerTime(weekDay, timeSpanOfDay);
            // Weekly form of the same rule: a target later this week steps back one week to the
            // last one passed.
            if (resetTime > ServerTime)
            {
                resetTime -= MilliSecondsPerWeek;
            }

            return resetTime;
        }

        public bool NeedReset(int weekDay, TimeSpan resetTimeSpan, long lastResetTime)
        {
            var resetTime = GetLastResetTime(weekDay, resetTimeSpan);
            // Strictly earlier than the last reset moment: with daily reset 05:00, a record from
            // yesterday 06:00 seen today at 07:00 needs a reset, while a record of exactly today's
            // 05:00 does not.
            return lastResetTime < resetTime;
        }

        public bool NeedReset(TimeSpan resetTimeSpan, long lastResetTime)
        {
            var resetTime = GetLastResetTime(resetTimeSpan);
            return lastResetTime < resetTime;
        }

        public bool IsInTimQuantumSystemTime(TimeSpan startTimeSpan, TimeSpan sndTimeSpan)
        {
            // Windows that wrap past midnight, such as 22:00 to 02:00, have start greater than end
            // and are logged and rejected here.
            if (startTimeSpan > sndTimeSpan)
            {
                LogManager.LogError("开始时间大于结束时间", startTimeSpan, sndTimeSpan);
                return false;
            }

            // The window is [start, end): true from start and false from end onward, both taken on
            // today's local day.
            return IsArriveTargerTime(startTimeSpan) && IsArriveTargerTime(sndTimeSpan) == false;
        }

        public bool IsInTimQuantumSystemTime(string startTime, string endTime)
        {
            // Both strings go through TimeSpan.Parse, which throws on text it cannot parse, before
            // the checks below.
            var startTimeSpan = TimeSpan.Parse(startTime);
            var sndTimeSpan = TimeSpan.Parse(endTime);

            if (startTimeSpan > sndTimeSpan)
            {
                LogManager.LogError("开始时间大于结束时间", startTimeSpan, sndTimeSpan);
                return false;
            }

            return IsArriveTargerTime(startTimeSpan) && IsArriveTargerTime(sndTimeSpan) == false;
        }

        //剩余秒数
        public int GetRemainTimeSeconds(long startTimeMilliseconds, int existTimeMinutes)
        {
            // Uses the shared instance from ManagerMediator; the elapsed value is in milliseconds
            // and is clamped to 0 for a future start.
            var spentTimeMilliSeconds = ManagerMediator.SystemTimeManager.GetTargetTimeToCurrentTime(startTimeMilliseconds);
            // The result here is seconds: a 10-minute life started 90,500 ms ago gives 600 - 90.5
            // = 509.5, truncated to 509; lifetimes already over give 0.
            var remainTimeMilliSeconds = existTimeMinutes * 60 - spentTimeMilliSeconds * SecondsPerMilliSecond;
            return (int)Math.Max(0, remainTimeMilliSeconds);
        }

        public TimeSpan GetNearestTime(List<TimeSpan> timeSpans)
        {
            // A null list returns TimeSpan.MinValue, while an empty list or one whose times have
            // all passed today returns TimeSpan.MaxValue; callers need to test both.
            if (timeSpans == null)
            {
                return TimeSpan.MinValue;
            }

            // Starts at the largest span so that the first time not yet reached replaces it; times
            // already reached today are skipped.
            var nearestTime = TimeSpan.MaxValue;
            foreach (var time in timeSpans)
            {
                if (IsArriveTargerTime(time))
                {
                    continue;
                }
                if (nearestTime > time)
                {
                    nearestTime = time;
                }
            }

            return nearestTime;
        }

		public int GetCurrentTimeInSecondsToTargerTime(TimeSpan timeSpan)
		{
			var targetTime = GetTodayTargerTime(timeSpan);
			var time = targetTime - ServerTime;
			if (time < 0)
				time += MilliSecondsPerDay;
			// Same rollover as the TimeSpan overload of GetCurrentTimeToTargerTime, but with
			// integer division: 7,200,999 ms gives 7,200.
			return (int)(time / MilliSecondsPerSecond);
		}
        

        public int GetDayOfWeek(long utc)
        {
            var time = ConvertUTCDateTime(utc);
            // DayOfWeek numbers Sunday 0; moving it to 7 gives Monday 1 through Sunday 7, the
            // numbering the week methods expect.
            return time.DayOfWeek == DayOfWeek.Sunday 
                ? 7 
                : (int)time.DayOfWeek;
        }

        public int GetTodayOfWeek()
        {
            return GetDayOfWeek(ServerTime);
        }

        public int DaysInMonth(long utc)
        {
            var time = ConvertUTCDateTime(utc);
            // Uses the local year and month of utc, so a leap-year February gives 29.
            return DateTime.DaysInMonth(time.Year, time.Month);
        }

        public int GetDaysBetween1And2(long firstT, long secondT)
        {
            var a = GetStartTimeOfThisDay(firstT);
            var b = GetStartTimeOfThisDay(secondT);
            // Counts calendar-day boundaries, not 24-hour spans: 23:59 and 00:01 of the next day
            // give 1, in either order.
            return Math.Abs((int)((b - a) / MilliSecondsPerDay));
        }
		//连续登录
        public int GetDaysBetween1And2(long secondT)
        {
            // Same count against the local day of ServerTime, dividing through
            // MathUtils.SafeDivideLong.
            var a = GetStartTimeOfThisDay(ServerTime);
            var b = GetStartTimeOfThisDay(secondT);
            return Math.Abs((int)MathUtils.SafeDivideLong((b - a),MilliSecondsPerDay));
        }

        public bool IsMaxSencondTime(long secondT)
        {
            var a = GetStartTimeOfThisDay(ServerTime);
            var b = GetStartTimeOfThisDay(secondT);

            // True only when secondT's local day is before today's.
            return a > b;
        }

        public int BetweenDaysWithCurrent(long utc)
        {
            // Whole 24-hour spans elapsed, truncated toward zero: 36 hours ago gives 1, and future
            // times give zero or a negative count.
            return (int)((ServerTime - utc) / MilliSecondsPerDay);
        }

        public string GetTimeByTimestamp(long timestamp)
        {
            return string.Empty;
        }

        public bool IsToday(long time)
        {
            // No delay is passed, so days change at local midnight.
            return 0 == CompareToDay(time, ServerTime);
        }
        
        public bool IsYesterdayOrEarlier(long time)
        {
            return CompareToDay(time, ServerTime) < 0;
        }

        public bool IsTomorrowOrLater(long time)
        {
            return CompareToDay(time, ServerTime) > 0;
        }
		//工具函数-----------------------------------

		public static DateTime ConvertUTCDateTime(long utc)
		{
			// The DateTime comes back in device local time.
			return DateTimeOffset.FromUnixTimeMilliseconds(utc).LocalDateTime;
		}

		public static long ConvertDateTimeToUTC(DateTime time)
		{
			// DateTimeOffset treats a Local or Unspecified DateTime as local time and a Utc one as
			// offset zero, so DateTime.Now maps to current Unix milliseconds.
			return new DateTimeOffset(time).ToUnixTimeMilliseconds();
		}

		public static string GetTimeHourMinuteSecondFormat(long seconds)
		{
		    // One hour or more gives HH:MM:SS, otherwise MM:SS: 3,725 gives 01:02:05 and 125 gives
		    // 02:05; D2 pads to two digits but allows more.
		    if (seconds / SecondsPerHour > 0)
		    {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / SecondsPerHour, seconds % SecondsPerHour / SecondsPerMinute, seconds % SecondsPerHour % SecondsPerMinute);
		    }
		    else
		    {
                return string.Format("{0:D2}:{1:D2}", seconds % SecondsPerHour / SecondsPerMinute, seconds % SecondsPerHour % SecondsPerMinute);
		    }
		}

		public static string GetTimeSecondFormat(long seconds)
		{
			// Pads to two digits and appends the seconds character.
			return string.Format("{0:D2}秒", seconds);
		}
        
		public string GetTimeMinuteSecondFormat(long timestamp)
		{
			// Time elapsed since timestamp, shown as hours and minutes: 3,723,000 ms gives 01时02分;
			// a future timestamp gives zeros.
			var time = ServerTime - timestamp;
			if (time < 0)
			{
				return "00时00分";
			}
			return string.Format("{0:D2}时{1:D2}分", time / MilliSecondsPerHour, time % MilliSecondsPerHour / MilliSecondsPerMinute);
		}

		public static string GetTimeDayMinuteSecondFormat(long seconds)
		{
			// Picks the largest unit of at least one: 59 gives 59秒 and 90,061 gives 01天01时01分01秒.
			if (seconds < SecondsPerMinute)
			{
				return string.Format("{0:D2}秒", seconds % SecondsPerMinute);
			}
			if (seconds < SecondsPerHour)
			{
                return string.Format("{0:D2}分{1:D2}秒", seconds / SecondsPerMinute, seconds % SecondsPerMinute);
			}
			if (seconds < SecondsPerDay)
			{
				return string.Format("{0:D2}时{1:D2}分{2:D2}秒", seconds / SecondsPerHour, (seconds / SecondsPerMinute) % 60, seconds % SecondsPerMinute);
			}
			return string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", seconds / SecondsPerDay, (seconds / SecondsPerHour) % HoursPerDay, (seconds / SecondsPerMinute) % 60, seconds % SecondsPerMinute);
		}
		
		public static string GetDayHourMinuteSecondFormat(long seconds)
		{
			// Always shows all four units, so 59 gives 00天00时00分59秒.
			return string.Format("{0:D2}天{1:D2}时{2:D2}分{3:D2}秒", seconds / SecondsPerDay, (seconds / SecondsPerHour) % HoursPerDay, (seconds / SecondsPerMinute) % 60, seconds % SecondsPerMinute);
		}

		public static string GetTimeDayHourMinuteSecondFormat(long seconds)
		{
		    // Under an hour gives MM:SS, under a day HH:MM:SS, otherwise an unpadded day count:
		    // 90,061 gives 1天01:01:01.
		    if (seconds < SecondsPerHour)
		    {
                return string.Format("{0:D2}:{1:D2}", seconds / SecondsPerMinute % 60, seconds % SecondsPerMinute);
		    }
            if (seconds < SecondsPerDay)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / SecondsPerHour, (seconds / SecondsPerMinute) % 60, seconds % SecondsPerMinute);
            }
		    return string.Format("{0}天{1:D2}:{2:D2}:{3:D2}", seconds / SecondsPerDay, (seconds / SecondsPerHour) % HoursPerDay, (seconds / SecondsPerMinute) % 60, seconds % SecondsPerMinute);
		}

		public static string GetTimeMonthDayFormat(long timestamp)
		{
			// Month and day are read in device local time.
			var dateTime = ConvertUTCDateTime(timestamp);
			return string.Format("{0:D2}月{1:D2}日", dateTime.Month, dateTime.Day);
		}

		public static string GetTimeMonthDayHourMinuteFormat(long timestamp)
		{
			var dateTime = ConvertUTCDateTime(timestamp);
			return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}", dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute);
		}

		public static string GetTimeMonthDayHourMinuteSecondFormat(long timestamp)
		{
			var dateTime = ConvertUTCDateTime(timestamp);
			return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}:{4:D2}", dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
		}

		public static string GetTimeYearMonthDayHourMinuteSecondFormat(long timestamp)
		{
			var dateTime = ConvertUTCDateTime(timestamp);
			return string.Format("{0:D4}年 {1:D2}月{2:D2}日{3:D2}时{4:D2}分{5:D2}秒", dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
		}

		public static string GetTimeFormat(long seconds, string format)
		{
			if (seconds < 0)
			{
				return string.Empty;
			}
			// Adds the seconds to DateTime.MinValue, 1 January of year 1, so whole days spill into
			// date fields: 90,061 with "dd HH:mm:ss" gives 02 01:01:01.
			var time = new DateTime().AddSeconds(seconds);
			return time.ToString(format);
		}
		
		public string GetRoughTime(float timeInSeconds, float minShowTime = int.MaxValue, float maxShowTime = int.MaxValue)
		{
			float timeStep;
			// int.MaxValue is the "no limit" default for both bounds; the maximum is applied
			// first, so a minimum above the maximum wins.
			timeStep = MathUtils.IsEqual(maxShowTime, int.MaxValue) ? timeInSeconds : Math.Min(timeInSeconds, maxShowTime);
			timeStep = MathUtils.IsEqual(minShowTime, int.MaxValue) ? timeStep : Math.Max(timeStep, minShowTime);

			TextDictType timeUnit;

			// Picks the largest unit that fits and converts to it: 5,400 s falls under a day,
			// becomes 1.5 hours and floors to 1.
			if (timeStep < MinRoughTimeAgo)
			{
				timeUnit = TextDictType.SecondsName;
			}
			else if (timeStep < SecondsPerHour)
			{
				timeUnit = TextDictType.MinuteName;
				timeStep = timeStep * MinutesPerSecond;
			}
			else if (timeStep < SecondsPerDay)
			{
				timeUnit = TextDictType.HourName;
				timeStep = timeStep * HoursPerSecond;
			}
			else if (timeStep < SecondsPerWeek)
			{
				timeUnit = TextDictType.DayName;
				timeStep = timeStep * DaysPerSecond;
			}
			else
			{
				timeUnit = TextDictType.WeekName;
				timeStep = timeStep * WeeksPerSecond;
			}
            // Math.Floor drops partial units, and the invariant culture keeps the digits
            // independent of device settings.
            return StringUtils.LinkText(Math.Floor(timeStep).ToString(CultureInfo.InvariantCulture), ManagerMediator.TextDict.GetString(timeUnit));
		}

		public string GetRoughTimeAgo(float timeInSeconds, float minShowTime = MinRoughTimeAgo, float maxShowTime = MaxRoughTimeAgo)
		{
			// With the default bounds anything under a minute reads as 1 minute and anything over
			// three days as 3 days.
			return ManagerMediator.TextDict.GetString(TextDictType.TimeAgo, GetRoughTime(timeInSeconds, minShowTime, maxShowTime));
		}

        public static string GetUniformedTimeString(int mTime)
        {
            // No zero padding: 3,725 gives 1:2:5 and 65 gives 1:5.
            _temptimesec = mTime % 60;
            _temptimemin = mTime / 60;

            _temptimehour = _temptimemin / 60;
            _temptimemin = _temptimemin % 60;
            if(_temptimehour > 0)
            {
                return StringUtils.LinkText(_temptimehour.ToString(), ":", _temptimemin.ToString(), ":", _temptimesec.ToString());
            }
            else
            {
                return StringUtils.LinkText(_temptimemin.ToString(), ":", _temptimesec.ToString());
            }
        }

        public static long GetSecendTimesByDays(int days)
        {
            // The int days is widened to long by SecondsPerDay before multiplying.
            return days * SecondsPerDay;
        }

        public long GetAfterTargetTime(long time)
        {
            // time is an offset in milliseconds added to the current ServerTime.
            return ServerTime + time;
        }

        public int GetServerKaiFuDays()
        {
            return 0;
        }
	}
}
