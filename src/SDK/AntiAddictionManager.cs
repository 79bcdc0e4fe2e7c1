/*
 * Enforces play-time limits by age and real-name status. It checks a player's name and ID number
 * with a remote service and works out a blocked window from a stop timestamp and an end timestamp
 * in milliseconds. It saves that window in the game record and opens or closes the blocking
 * screens when the window starts or ends. Init exits early unless the app-version check passes,
 * then calls LoadData before Start, because Start reads the login time and the stored window that
 * LoadData copies in. Start either keeps a stored window that is still active or computes a new
 * one, then registers time-of-day callbacks for both edges.
 */
using System;
using System.Globalization;
using com.bribevex.Common;
using static com.bribevex.Common.ConfigManager;
using com.bribevex.Context.UI;
using strange.extensions.signal.impl;

namespace com.bribevex.SDK
{
    /// <summary>
    /// AntiAddiction管理
    /// </summary>
    public class AntiAddictionManager : Singleton<AntiAddictionManager>
    {
        /// <summary>
        /// Age boundaries split players into three bands: under 13, 13 to 17, and 18 or over.
        /// </summary>
        public const int Age13 = 13;
        public const int Age18 = 18;
        public const int NoRealnameTime = 60;
        /// <summary>
        /// 13岁以下游戏最多1小时,强制休息10分钟
        /// </summary>
        public const int Time13_Down = 60;
        /// <summary>
        /// 13~18岁游戏最多2小时,强制休息10分钟
        /// </summary>
        public const int Time13_18 = 120;
        /// <summary>
        /// Break length in minutes; Start multiplies it by 60000 to get milliseconds, so 10 becomes
        /// 600,000 ms.
        /// </summary>
        public const int BreakTime = 10;

        /// <summary>
        /// Both strings are parsed with TimeSpan.Parse as offsets from midnight, so 21:00:00
        /// becomes 75,600,000 ms.
        /// </summary>
        public const string StartStopTime = "21:00:00";
        public const string EndStopTime = "8:00:00";
        /// <summary>
        /// All three are millisecond timestamps on the same clock as ServerTime: StartTime is the
        /// login moment, and StopTime to EndTime is the blocked window. A value of zero means no
        /// limit.
        /// </summary>
        public long StartTime;
        public long StopTime;
        public long EndTime;

        /// <summary>
        /// 今日8点时间戳
        /// </summary>
        public long Today8Timestamp
        {
            get
            {
                TimeSpan timeSpan = TimeSpan.Parse(EndStopTime);
                // For example, 8:00:00 gives 28,800,000 ms, which is added to the start of today.
                return ManagerMediator.SystemTimeManager.GetStartTimeOfToday() + (long)timeSpan.TotalMilliseconds;
            }
        }

        /// <summary>
        /// 21:00今日21点时间戳
        /// </summary>
        public long Today21Timestamp
        {
            get
            {
                TimeSpan timeSpan = TimeSpan.Parse(StartStopTime);
                return ManagerMediator.SystemTimeManager.GetStartTimeOfToday() + (long)timeSpan.TotalMilliseconds;
            }
        }

        /// <summary>
        /// 明日8:00时间戳,相差24小时时间戳
        /// </summary>
        public long Tomorrow8Timestamp
        {
            get
            {
                // 86,400,000 ms is exactly 24 hours, so this is 8:00 on the following day.
                return Today8Timestamp + 86400000;
            }
        }

        /// <summary>
        /// 解禁剩余时间(秒)
        /// </summary>
        public int RemainEndTime
        {
            get
            {
                // Converts the remaining milliseconds to whole seconds, so 90,500 ms gives 90. The
                // result goes negative once EndTime has passed.
                return (int)((EndTime - ManagerMediator.SystemTimeManager.ServerTime) * 0.001f);
            }
        }

        /// <summary>
        /// 防沉迷状态
        /// </summary>
        public bool IsAntiAddictionState
        {
            get
            {
                // Both bounds are strict, so a player who is exactly at StopTime is not yet
                // blocked. When both values are zero this is always false.
                return ManagerMediator.SystemTimeManager.ServerTime > StopTime && ManagerMediator.SystemTimeManager.ServerTime < EndTime;
            }
        }

        /// <summary>
        /// 实名认证状态
        /// </summary>
        public bool IsRealnameAuthentication
        {
            get
            {
                // Verification is recorded only as a non-empty stored name, which
                // RealNameAuthentication writes after a successful check.
                return !string.IsNullOrEmpty(ManagerMediator.GameRecord.System.Name);
            }
        }

        /// <summary>
        /// 玩家年纪
        /// </summary>
        public int Age
        {
            get
            {
                var idCard = ManagerMediator.GameRecord.System.IdCard;
                var now = DateTime.Now;
                var birthday = StringUtils.ToInt(idCard.Substring(10, 4));
                // Characters 6 to 9 of the ID are read as the birth year and characters 10 to 13
                // as MMDD. For example, with a birth year 14 years before now, MMDD 0615, and
                // today being March 1, 301 < 615 subtracts one, giving 13. The ID must be at least
                // 14 characters long.
                return now.Year - StringUtils.ToInt(idCard.Substring(6, 4)) - (now.Month * 100 + now.Day < birthday ? 1 : 0);
            }
        }

        /// <summary>
        /// Init shows the real-name prompt at startup only while this is true and the player is
        /// unverified.
        /// </summary>
        public bool IsFirstPopupRealnameAuthentication = true;
        public void Init()
        {
            if(!ConfigManager.AppInfoConfig.IsNextVersion())
                return;
            LoadData();
            // Passing false keeps the saved window if the player is still inside it, instead of
            // starting a fresh session.
            Start(false);
            if(IsFirstPopupRealnameAuthentication && !IsRealnameAuthentication)
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.RealNameAuthentication });
        }

        /// <summary>
        /// 玩家端的实名认证
        /// </summary>
        /// <param name="name"></param>
        /// <param name="idCard"></param>
        /// <param name="action"></param>
        public void RealNameAuthentication(string name, string idCard, Action<bool> action)
        {
            // Server time is in milliseconds, so multiplying by 0.001 gives the request timestamp
            // in seconds.
            var timestamp = (int)(ManagerMediator.SystemTimeManager.ServerTime * 0.001f);
            var userId = ManagerMediator.SystemTimeManager.ServerTime;
            var gameId = 0;
            var key = "YOUR_SIGN_KEY";
            // The placeholders are filled in order: timestamp, user id, game id, escaped name,
            // escaped ID number, then the MD5 signature built from timestamp, ID number, game id,
            // user id and key.
            var port = "http://api.realname-service.example/local.faceid.php?timestamp={0}&userid={1}&gameid={2}&name={3}&idcard={4}&sign={5}";
            //md5(timestamp+idcard+gameid+userid+key)
            var sign = StringUtils.GetMD5(timestamp + idCard + gameId + userId + key);
            // Name and ID number are escaped because they may contain characters that are not
            // valid in a query string.
            var url = string.Format(port, timestamp.ToString(CultureInfo.InvariantCulture), userId, gameId, Uri.EscapeDataString(name), Uri.EscapeDataString(idCard), sign);
            ManagerMediator.HttpManager.DownloadFile(url, str =>
            {
                LogManager.LogError(str);
                //ok：1收到请求，并且提交身份信息和实名核查通过
                //返回 1 ：真实姓名无效
                //2：身份证件号无效
                //3：时间戳过期
                //4：游戏ID无效
                //5：用户ID无效
                //6：签名无效
                //7：认证失败
                //999：系统异常，更新操作不成功
                var ss = str.Split(':');
                // The reply is read as "status:code". The status decides which table of codes
                // applies.
                var ok = ss[0].Equals("ok");
                if(ok)
                {
                    switch(ss[1])
                    {
                        case "1":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("认证成功");
                            // Name and ID number are stored and saved only for status ok with code
                            // 1; this makes IsRealnameAuthentication true.
                            ManagerMediator.GameRecord.System.Name = name;
                            ManagerMediator.GameRecord.System.IdCard = idCard;
                            ManagerMediator.GameRecord.Save();
                            break;
                    }
                }
                else
                {
                    // On any other status, codes 1 to 7 and 999 map to prompts; an unlisted code
                    // shows nothing.
                    switch(ss[1])
                    {
                        case "1":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("真实姓名无效");
                            break;
                        case "2":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("身份证件号无效");
                            break;
                        case "3":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("时间戳过期");
                            break;
                        case "4":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("游戏ID无效");
                            break;
                        case "5":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("用户ID无效");
                            break;
                        case "6":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("签名无效");
                            break;
                        case "7":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("认证失败");
                            break;
                        case "999":
                            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("系统异常，更新操作不成功");
                            break;
                    }
                }
                // The caller is told only whether the status was ok, whatever the code.
                action.Invoke(ok);
            });
        }

        /// <summary>
        /// Copies the current server time and the saved window into the fields that Start reads.
        /// </summary>
        public void LoadData()
        {
            //开始禁玩的本地时间
            StartTime = ManagerMediator.SystemTimeManager.ServerTime;
            //禁玩结束的本地时间
            StopTime = ManagerMediator.GameRecord.System.StopTime;
            //解禁的本地时间
            EndTime = ManagerMediator.GameRecord.System.EndTime;
        }

        public void Start(bool isRestart)
        {
            // A new window is computed when the player is outside the saved one or a restart is
            // forced. Otherwise the saved window is kept and only rescheduled.
            if(!IsAntiAddictionState || isRestart)
            {
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.AntiAddiction);
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.RealNameAuthentication);
                // An unverified player gets a 60-minute session followed by a 10-minute break, so
                // StopTime is StartTime + 3,600,000 and EndTime is 600,000 ms later.
                if(!IsRealnameAuthentication)
                {
                    //未实名认证
                    //行为：游戏最大1小时强制休息10分钟后再玩1小时
                    //禁玩时间：StartTime(当前登陆时间)+60*60s
                    //解禁时间：禁玩时间+10*60s
                    StopTime = StartTime + (Time13_Down * 60000);
                    EndTime = StopTime + (BreakTime * 60000);
                }
                else
                {
                    // Age is parsed again for each comparison in this chain.
                    if(Age < Age13)
                    {
                        //13岁以下每日21点至到次日8点不允许游戏
                        //行为：游戏最大1小时强制休息10分钟后再玩1小时
                        //时间段：21点以前允许正常玩，如果正常玩到21点则停止此模块计时与游戏，禁止登录时间到明天8点
                        //禁玩时间：StartTime(当前登陆时间)+60*60s
                        //解禁时间：禁玩时间+10*60s
                        if(StartTime < Today8Timestamp)
                        {
                            //8点以前的禁玩
                            StopTime = StartTime;
                            // Logging in before 8:00 blocks play immediately until 8:00 today.
                            EndTime = Today8Timestamp;
                        }
                        else if(StartTime > Today21Timestamp)
                        {
                            //21点至次日8点的禁玩
                            StopTime = StartTime;
                            // Logging in after 21:00 blocks play immediately until 8:00 tomorrow.
                            // A login exactly at 21:00 falls through to the next branch.
                            EndTime = Tomorrow8Timestamp;
                        }
                        else
                        {
                            StopTime = StartTime + (Time13_Down * 60000);
                            EndTime = StopTime + (BreakTime * 60000);
                            // For example, a login at 20:30 gives a stop at 21:30 and an end at
                            // 21:40, which is past 21:00. The stop is then clamped to 21:00 and
                            // the end moved to 8:00 tomorrow.
                            if(EndTime > Today21Timestamp)
                            {
                                StopTime = Math.Min(StopTime, Today21Timestamp);
                                EndTime = Tomorrow8Timestamp;
                            }
                        }
                    }
                    else if(Age >= Age13 && Age < Age18)
                    {
                        //行为：游戏最大2小时强制休息10分钟后再玩2小时
                        //禁玩时间：StartTime(当前登陆时间)+2*60*60s
                        //解禁时间：禁玩时间+10*60s
                        StopTime = StartTime + (Time13_18 * 60000);
                        // Players aged 13 to 17 get 120 minutes (7,200,000 ms) before a 10-minute
                        // break.
                        EndTime = StopTime + (BreakTime * 60000);
                    }
                    else
                    {
                        //根据需求,1.18岁以上可以无限制的玩,不强制休息时间
                        StopTime = 0;
                        // Zeros turn off both scheduling blocks below and keep
                        // IsAntiAddictionState false.
                        EndTime = 0;
                    }
                }

                // The window is saved so that LoadData can restore it on the next launch.
                ManagerMediator.GameRecord.System.StopTime = StopTime;
                ManagerMediator.GameRecord.System.EndTime = EndTime;
                ManagerMediator.GameRecord.Save();
            }

            // Only the time of day is kept, so the callback is registered for a daily HH:mm:ss
            // moment rather than for a full date.
            if(StopTime > 0)
            {
                var stopTm = SystemTimeManager.ConvertUTCDateTime(StopTime);
                var stopTimeFormat = stopTm.ToString("HH:mm:ss");

                Action uiAction = () =>
                {
                    // An unverified player is shown the verification screen instead of the block
                    // screen, so verifying can lift the limit.
                    if(!IsRealnameAuthentication)
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.RealNameAuthentication });
                    }
                    else
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.AntiAddiction });
                    }
                };
                // If the player is already inside the window, the screen opens now. Otherwise the
                // screen waits for the stop time.
                if(IsAntiAddictionState)
                {
                    uiAction();
                }
                else
                {
                    LogManager.LogWarning("禁玩时间: ", stopTimeFormat);
                    ManagerMediator.DailyRefreshTimeManager.AddObserver(stopTimeFormat, () =>
                        {
                            uiAction();
                        });
                }
            }
            // When the end time arrives, both blocking screens are closed.
            if(EndTime > 0)
            {
                var endTm = SystemTimeManager.ConvertUTCDateTime(EndTime);
                var endTimeFormat = endTm.ToString("HH:mm:ss");
                LogManager.LogWarning("解禁时间: ", endTimeFormat);
                ManagerMediator.DailyRefreshTimeManager.AddObserver(endTimeFormat, () =>
                    {
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.AntiAddiction);
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.RealNameAuthentication);
                    });
            }

            // Saves the system section of the record after every Start call, including calls that
            // kept the existing window.
            ManagerMediator.GameRecord.SaveSystem();
        }

        public void Stop()
        {
        }
    }
}
