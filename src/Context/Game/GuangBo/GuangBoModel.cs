/*
 * Keeps the broadcast message lists and drives the scrolling bar. PlayGuangBo checks the scene and
 * the channel of the top screen, then schedules QueuePlayGuangBo after a delay. QueuePlayGuangBo
 * picks the next message by priority: the world list first, then the single-channel list, then a
 * cycling index over the default list on the main screen. It dispatches the message to the bar
 * command and starts a countdown; when the countdown ends, the current message is cleared and
 * QueuePlayGuangBo runs again. StopGuangBo resets this loop. The top notice queue also lives here,
 * but TopNoticeCommand fills and drains it.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Scene;
using pb = global::Google.Protobuf;
using com.bribevex.Context.Game.Login;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoModel : Singleton<GuangBoModel>, IModelSingleton
    {
        /// <summary>
        /// 全屏滚动公告速度
        /// </summary>
        private const float _speed = 0.01f;

        private const int MaxInfosCount = 100;

        /// <summary>
        /// 首次广播恒播间隔
        /// </summary>
        private const float FirstGuangBoDelayTime = 5F;
        /// <summary>
        /// 广播播放间隔
        /// </summary>
        private const float GuangBoIntervalTime = 3F;
        /// <summary>
        /// 动态数据
        /// </summary>
        public readonly List<GuangBoInfo> DefaultChannelGuangBoInfos = new List<GuangBoInfo>();
        /// <summary>
        /// Consumed from the front, and each message is removed once played. StopGuangBo also
        /// empties this list.
        /// </summary>
        private List<GuangBoInfo> SingleChannelGuangBoInfos = new List<GuangBoInfo>();
        /// <summary>
        /// Highest priority: any world message plays before single-channel or default ones,
        /// whatever screen is on top.
        /// </summary>
        private List<GuangBoInfo> WorldChannelGuangBoInfos = new List<GuangBoInfo>();
        /// <summary>
        /// Created in Init. Clear and TopNoticeCommand use it without a null check, so Init must
        /// run first.
        /// </summary>
        public  Queue<TopNoticeObject > _topNoticeObject;
        /// <summary>
        /// 默认信息的下标
        /// </summary>
        private int _defaultGuangBoInfoIndex = 0;
        /// <summary>
        /// 现在播放的广播信息
        /// </summary>
        private GuangBoInfo _currentPlayingGuangBoInfo;
        /// <summary>
        /// 计算全屏滚屏公告时间
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public int GuangBoCDTime(int length)
        {
            // Scroll time in whole seconds: the move distance times 0.01, rounded up. For example,
            // width 62 gives (62 + 738) * 0.01 = 8.
            return Mathf.CeilToInt(GetMoveLength(length) * _speed);
        }
        /// <summary>
        /// 计算移动的距离
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public int GetMoveLength(int length)
        {
            // The text width plus a fixed 738, so even an empty string travels 738.
            return length + 688 + 50;
        }
        public void Init()
        {
            _topNoticeObject = new Queue<TopNoticeObject>();
        }
        public void Clear()
        {
            DefaultChannelGuangBoInfos.Clear();
            SingleChannelGuangBoInfos.Clear();
            WorldChannelGuangBoInfos.Clear();
            _topNoticeObject.Clear();
            TableTemplateClientGuangbo.ClearData();
        }
        public void OnLoadData()
        {
        }
        public void OnHumanLoginBefore()
        {
            // GuangBoInfo's constructor reads this table, so client messages built before this
            // call get empty content.
            TableTemplateClientGuangbo.InitData();
        }
        public void OnHumanLogin()
        {
        }
        public void OnHumanLoginAfter()
        {
        }

        public void AfterEnterHallScene()
        {
        }
        public void Tick(float deltaTimeInSecond)
        {
        }
        /// <summary>
        /// /是否是公告页面
        /// </summary>
        /// <returns></returns>
        private bool IsCanGuangBoScene()
        {
            return Singleton<SceneModel>.Instance.CurrentSceneType != SceneType.Login;
        }
        public void RefreshChannelGuangBoInfos(GuangBoInfo info)
        {
        }
        private void InsterGuangBoInfo(ref List<GuangBoInfo> infos, GuangBoInfo newInfo)
        {
        }

        /// <summary>
        /// 获取当前播放频道
        /// </summary>
        /// <returns></returns>
        private GuangBoDefine.GuangBoChannelType CurrentGuangBoType()
        {
            // The channel follows the topmost UI: the first map entry listing its name wins. No
            // UI, or no match, yields All. Only Main lists a screen.
            UIView topUI = Singleton<UIModel>.Instance.GetTopActiveUI();
            if (topUI == null)
            {
                return GuangBoDefine.GuangBoChannelType.All;
            }
            foreach (KeyValuePair<GuangBoDefine.GuangBoChannelType, List<UIDefine.Name>> items in GuangBoDefine.sGuangBoUIDic)
            {
                if (items.Value.Contains(topUI.UIName))
                {
                    return items.Key;
                }
            }
            return GuangBoDefine.GuangBoChannelType.All;
        }

        /// <summary>
        /// 是否正在播放广播
        /// </summary>
        private bool _isPlayingGuangBo
        {
            get
            {
                // A message counts as playing from the moment it is selected until its countdown
                // reaches zero or StopGuangBo runs.
                return null != _currentPlayingGuangBoInfo;
            }
        }

        /// <summary>
        /// 排队播放广播
        /// </summary>
        private void QueuePlayGuangBo()
        {
            //正在播放就返回
            if (_isPlayingGuangBo) 
            {
                return;
            }

            // Hidden before choosing; the column command shows the bar again when a message is
            // dispatched.
            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
            GuangBoDefine.GuangBoChannelType curGuangBoType = CurrentGuangBoType();
            string content = string.Empty;

            if (WorldChannelGuangBoInfos.Count > 0)
            {
                _currentPlayingGuangBoInfo = WorldChannelGuangBoInfos.First();
                content = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(content);
                // Removed after dispatch, so each world message plays once.
                WorldChannelGuangBoInfos.RemoveAt(0);
            }
            else if (curGuangBoType != GuangBoDefine.GuangBoChannelType.All && SingleChannelGuangBoInfos.Count > 0)
            {
                // Single-channel messages need the top UI to map to a specific channel, not All.
                _currentPlayingGuangBoInfo = SingleChannelGuangBoInfos.First();
                content = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(content);
                SingleChannelGuangBoInfos.RemoveAt(0);
            }
            else if (GuangBoDefine.GuangBoChannelType.Main == curGuangBoType && 0 == SingleChannelGuangBoInfos.Count && 0 != DefaultChannelGuangBoInfos.Count)
            {
                // Default messages are kept and cycled. With three of them, the index runs 0, 1,
                // 2, then wraps to 0.
                if (DefaultChannelGuangBoInfos.Count == _defaultGuangBoInfoIndex)
                {
                    _defaultGuangBoInfoIndex = 0;
                }
                _currentPlayingGuangBoInfo = DefaultChannelGuangBoInfos[_defaultGuangBoInfoIndex];
                // Skips controllable client messages while IsGuangBoShow is false; if every
                // default message is of that kind nothing is played.
                int skippedCount = 0;
                while (!Singleton<LoginModel>.Instance.IsGuangBoShow && _currentPlayingGuangBoInfo.IsClientGuangBo && _currentPlayingGuangBoInfo.IsCanControl)
                {
                    // If all three of three messages are skippable, the third increment reaches 3
                    // and the method returns with nothing playing and no countdown, so the loop
                    // waits for the next PlayGuangBo.
                    if (++skippedCount >= DefaultChannelGuangBoInfos.Count)
                    {
                        _currentPlayingGuangBoInfo = null;
                        return;
                    }
                    _defaultGuangBoInfoIndex++;
                    if (DefaultChannelGuangBoInfos.Count == _defaultGuangBoInfoIndex)
                    {
                        _defaultGuangBoInfoIndex = 0;
                    }
                    _currentPlayingGuangBoInfo = DefaultChannelGuangBoInfos[_defaultGuangBoInfoIndex];
                }
                content = _currentPlayingGuangBoInfo.Content;
                Singleton<GuangBoSignalManager>.Instance.CommandSignalManager.GuangBoColumnSignal.Dispatch(content);
                // The next call starts after the message just played.
                _defaultGuangBoInfoIndex++;
            }
            else if (WorldChannelGuangBoInfos.Count == 0 && SingleChannelGuangBoInfos.Count == 0 && GuangBoDefine.GuangBoChannelType.Main != curGuangBoType)
            {
                // With no world or single-channel messages on a non-main screen, the loop ends and
                // its countdown is removed. A case that matches no branch, such as the main screen
                // with every list empty, falls through with empty content and nothing marked as
                // playing, so the countdown below still starts and retries.
                _currentPlayingGuangBoInfo = null;
                Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(ToString());
                return;
            }
            // 获取字符串的像素大小
            StringUtils.GetStrWight(content, "UI/Fonts/SimHei/SimHei", 20, (int length) =>
            {
                    // The countdown covers the scroll time plus a 3-second gap, for example 8 + 3
                    // = 11 for width 62. It is keyed by ToString(), so StopGuangBo and the end
                    // branch can remove it.
                    Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(ToString(), GuangBoCDTime(length) + GuangBoIntervalTime, (int pTime) =>
                    {
                        // Clearing the current message first lets the call below pass its playing
                        // check. The next message then follows without the 5-second first delay.
                        if (pTime <= 0)
                        {
                            _currentPlayingGuangBoInfo = null;
                            QueuePlayGuangBo();
                        }
                        //提前隐藏透明UI遮罩 优化点击穿透问题
                        if (Math.Abs(pTime - GuangBoIntervalTime) < 0.1F)
                        {
                            // pTime is an int, so this fires only when exactly 3 seconds of the
                            // countdown remain, which is when the scroll time has elapsed.
                            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
                        }
                    });
            });
        }

        /// <summary>
        /// 播放广播
        /// </summary>
        public void PlayGuangBo()
        {
            // Outside allowed scenes, the whole loop is stopped.
            if (!IsCanGuangBoScene())
            {
                StopGuangBo();
                return;
            }
            //正在播放就返回
            if (_isPlayingGuangBo && _currentPlayingGuangBoInfo.GuangBoChannelType == GuangBoDefine.GuangBoChannelType.All)
            {
                // A message on channel All keeps playing whatever screen comes to the top.
                return;
            }
            GuangBoDefine.GuangBoChannelType curGuangBoType = CurrentGuangBoType();
            if (_isPlayingGuangBo && _currentPlayingGuangBoInfo.GuangBoChannelType != curGuangBoType)
            {
                // A change to a screen with another channel stops playback instead of restarting
                // it; a later call starts it again.
                StopGuangBo();
                return;
            }

            // Stops this group's queued tasks, then queues QueuePlayGuangBo 5 seconds out under
            // the same group name. If a message is still playing by then, QueuePlayGuangBo returns
            // at once and the running countdown carries on.
            ManagerMediator.TaskQueueManager.StopGroup(ToString());
            ManagerMediator.TaskQueueManager.DelayAction(QueuePlayGuangBo, FirstGuangBoDelayTime, ToString());
        }

        /// <summary>
        /// 暂定播放广播
        /// </summary>
        public void StopGuangBo()
        {
            // Restarts the default rotation and drops waiting single-channel messages; the world
            // and default lists are kept.
            _defaultGuangBoInfoIndex = 0;
            _currentPlayingGuangBoInfo = null;
            SingleChannelGuangBoInfos.Clear();
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc(ToString());
            GameObjectHelper.SetActiveSilent(Singleton<UIModel>.Instance.GuangBoColumn, false);
        }
    }
}
