/*
 * Drives the idiom game's main screen. When it is shown, it sets up the turntable, the red-packet
 * button, the audio toggles, the optional entries, the player and home sprites, the SDK ads and
 * three timed loops: clouds, XianYou scroll refresh and a red-packet reminder countdown.
 * RefreshPlayer reads Model to choose the next YangCheng template, then updates the promote button
 * or hint text, the icons and the background pair. ChangeChangjing first plays an OpenDoor effect
 * when a home upgrade changes the background. A turntable spin starts only after a rewarded video
 * succeeds, and the pointer's landing callback opens the reward UI.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using static com.bribevex.Context.UI.UIDefine;
using com.bribevex.SDK.Audio;
using com.bribevex.Context;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomMainUIView : IdiomBaseUIView
    {
        [AutoUIInject("GoToAnswer")]
        public EventTriggerListener GoToAnswer;
        [AutoUIInject("GoToAnswer/Icon")]
        public Transform GoToAnswerTiLiIcon;
        [AutoUIInject("Promote")]
        public EventTriggerListener Promote;
        [AutoUIInject("Promote/Text")]
        public Text PromoteText;
        [AutoUIInject("NoEnoughTip")]
        public Text NoEnoughTip;
        [AutoUIInject("Music")]
        public EventTriggerListener Music;
        [AutoUIInject("RankingList")]
        public EventTriggerListener RankingList;
        [AutoUIInject("Music/Close")]
        public GameObject MusicClose;
        [AutoUIInject("SoundEffect")]
        public EventTriggerListener SoundEffect;
        [AutoUIInject("SoundEffect/Close")]
        public GameObject SoundEffectClose;
        [AutoUIInject("PassRedPacket")]
        public EventTriggerListener PassRedPacket;
        [AutoUIInject("Turntable ")]
        public EventTriggerListener Turntable;
        [AutoUIInject("TurntableView")]
        public IdiomTurntableElementView IdiomTurntableView;
        [AutoUIInject("TurntableView/Pointer")]
        public ZhuanPanControl Pointer;
        [AutoUIInject("TurntableView/StartTurn")]
        public EventTriggerListener StartTurn;
        [AutoUIInject("TurntableView/StartTurn")]
        public Image StartTurnIcon;
        [AutoUIInject("TurntableView/CloseTurntable")]
        public EventTriggerListener CloseTurntable;
        [AutoUIInject("TurntableView/TurntableRemainTimes")]
        public Text TurntableRemainTimes;
        [AutoUIInject("PassRedPacketView/GetRedPacket")]
        public EventTriggerListener GetRedPacket;
        [AutoUIInject("PassRedPacketView/GoToAnswer")]
        public EventTriggerListener PassRedPacketGoToSnswer;
        [AutoUIInject("RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;
        [AutoUIInject("IdiomUITitleElementView")]
        public IdiomUITitleElementView IdiomUITitleView;
        [AutoUIInject("PassRedPacketView")]
        public GameObject PassRedPacketView;
        [AutoUIInject("Build")]
        public Image BuildIcon;
        [AutoUIInject("BuildClick")]
        public EventTriggerListener ClickBuild;
        [AutoUIInject("Player")]
        public EventTriggerListener ClickPlayer;
        [AutoUIInject("Player/Di1")]
        public Image PlayerDi1;
        [AutoUIInject("Player/Di2")]
        public Image PlayerDi2;
        [AutoUIInject("Player/Body")]
        public Image Body;
        [AutoUIInject("Player/Head")]
        public Image Head;
        [AutoUIInject("Player/Name/Value")]
        public Text PlayerName;
        [AutoUIInject("XianYou/ScrollView")]
        public IdiomXianYouScrollView ScrollView;
        [AutoUIInject("StartBeginnerGuid")]
        public GameObject StartBeginnerGuid;
        [AutoUIInject("Bg/Bg1")]
        public Image Bg1;
        [AutoUIInject("Bg/Bg2")]
        public Image Bg2;
        [AutoUIInject("Yun/Yun1Pos1")]
        public Transform Yun1Pos1;
        [AutoUIInject("Yun/Yun1Pos2")]
        public Transform Yun1Pos2;
        [AutoUIInject("Yun/Yun1")]
        public Tween Yun1;
        [AutoUIInject("Yun/Yun2Pos1")]
        public Transform Yun2Pos1;
        [AutoUIInject("Yun/Yun2Pos2")]
        public Transform Yun2Pos2;
        [AutoUIInject("Yun/Yun2")]
        public Tween Yun2;
        [AutoUIInject("BuildShengJiEffect")]
        public GameObject BuildShengJiEffect;
        [AutoUIInject("PlayerShengJiEffect")]
        public GameObject PlayerShengJiEffect;
        [AutoUIInject("RedPacketRemind")]
        public GameObject RedPacketRemind;
        [AutoUIInject("")]
        public EventTriggerListener Activity;

        /// <summary>
        /// Holds the template RefreshPlayer last picked: the next upgradable template, else the
        /// next template, else null.
        /// </summary>
        public TableTemplateRole Role;

        /// <summary>
        /// Set only when the reminder countdown reaches zero; cleared on every show and hide so a
        /// new show starts without the reminder.
        /// </summary>
        public bool _isShowRedPacketRemind;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            ContextEntranceUtils.CanShellDestory = true;
            _isShowRedPacketRemind = false;
            // Called with false so the pointer landing callback is registered while the turntable
            // panel starts hidden; it is skipped if the pointer is still spinning.
            TurntableEvent(false);
            RedPacketInit();
            Refresh();
            RedPacketButtonView.Refresh(new RedPacketButtonParameter()
            {
                IsCanPlayRedPacketAnimation = false,
                IsRefreshButton = true
            });

            GameObjectHelper.SetActiveSilent(RedPacketRemind, false);
            // The turntable entry and the pass red-packet entry are both hidden whenever
            // IsNextVersion returns true.
            GameObjectHelper.SetActiveSilent(this.Turntable.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            IdiomTurntableView.Init();
            GameObjectHelper.SetActiveSilent(MusicClose, !ManagerMediator.GameRecord.System.IsMusicOn);
            GameObjectHelper.SetActiveSilent(SoundEffectClose, !ManagerMediator.GameRecord.System.IsSoundEffectOn);
            GameObjectHelper.SetActiveSilent(this.PassRedPacket.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            GameObjectHelper.SetActiveSilent(StartBeginnerGuid, !UnitySDKManager.Instance.GameRecord.Role.BeginnerGuidFirstAnswer);
            GameObjectHelper.SetActiveSilent(BuildShengJiEffect, false);
            GameObjectHelper.SetActiveSilent(PlayerShengJiEffect, false);
            // The activity entry appears only once Model.Level exceeds 300, so level 300 still
            // hides it.
            GameObjectHelper.SetActiveSilent(Activity.gameObject, Model.Level > 300);
            GameObjectHelper.SetActiveSilent(RankingList.gameObject, NativeCodeGlobalInterface.IsIOS());
            // Passing null takes RefreshPlayer's branch that sets the home, body, head and name
            // sprites directly, with no upgrade effect.
            RefreshPlayer(null);
            AllSDKManager.InitSDK();
            if (ConfigManager.AppInfoConfig.GetAppIsTurn())
            {
                AllSDKManager.showTuiaAD("show");
            }
            IdiomSDKManager.hideBannerAd();
            ScrollView.Init();
            // The three timed loops start last, after all sprites and visibility have been set.
            AddPlayAction();
            PlayXianYouSayAction();
            OpenRedPacketRemindCountDown();
        }

        protected override void OnHide()
        {
            // The key and group name must match those used in OpenRedPacketRemindCountDown and
            // AddPlayAction, or the loops keep running while hidden.
            Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("RedPacketRemindCountDown");
            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(UIName.ToString(), "PlayYunAction"));
            _isShowRedPacketRemind = false;
        }

        public void Refresh()
        {
            IdiomUITitleView.Refresh(this.ToString());
        }
        public void RefreshRedPacket(RedPacketButtonParameter parameter)
        {
            // The button view is refreshed first because RefreshRedPacketRemind reads the active
            // state of its GetAD parent.
            RedPacketButtonView.Refresh(parameter);
            RefreshRedPacketRemind();
        }
        public void RedPacketInit()
        {
            RedPacketButtonView.Init();
        }
        public void TurntableEvent(bool isShow)
        {
            // Re-initialising during a spin would replace the landing callback the running spin
            // will call.
            if (Pointer.Spinning)
            {
                return;
            }
            Pointer.Init((index) =>
            {
                // The landing index is zero-based and the table rows start at 1, so index 0 reads
                // row 1; a missing row opens nothing and leaves the button disabled.
                TableTemplateZhuanPan award = ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index + 1);
                if (award == null) 
                {
                    return;
                }
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam()
                {
                    UIName = UIDefine.Name.IdiomGetSomethingSuccess,
                    ShowParams = new object[] { award.ItemId, award.Count }
                });
                // Re-enables the start button after landing, but only if spins remain.
                RefreshTruntableState(true);
            });
            RefreshTruntableState(true);
            GameObjectHelper.SetActiveSilent(IdiomTurntableView.RectTransform.gameObject, isShow);
        }

        public void PassRedPacketEvent(bool isShow)
        {
            GameObjectHelper.SetActiveSilent(PassRedPacketView, isShow);
        }

        public void StartTurntableEvent()
        {
            // If no video is ready, it only requests a load and the player must tap again; the
            // failure callback is empty, so no spin is spent.
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(showVideoSuccess, showVideoFail);
            }
            else
            {
                IdiomSDKManager.loadVideo();
            }
        }

        private void showVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "zhuanpan");
            // The remaining count is decremented and saved before the spin, so closing the game
            // mid-spin still uses up the spin.
            Model.RemainTimesTurntable--;
            Model.SaveData();
            int turns = 3;
            int index = Model.GetTurntableIndex();
            int max = ManagerMediator.DataManager.GetTableRowCount<TableTemplateZhuanPan>();
            // Spins 3 full turns toward the index chosen by Model, out of as many slots as the
            // table has rows, then disables the button until landing.
            Pointer.StartTurn(turns, index, max);
            RefreshTruntableState(false);
        }

        private void RefreshTruntableState(bool isCanClick)
        {
            // The button is clickable only when isCanClick is true and spins remain; for example,
            // with 0 spins left it shows Button2 and ignores touches even after landing.
            RSpriteLoader.SetSprite(StartTurnIcon, isCanClick && Model.RemainTimesTurntable > 0 ? SpriteId.UI_Turntable_Button1: SpriteId.UI_Turntable_Button2);
            StartTurnIcon.raycastTarget = isCanClick && Model.RemainTimesTurntable > 0;
            // A Percent-formatted "remaining / daily max" pair is nested inside the RemainTimes
            // text.
            LanguageManager.SetText(TurntableRemainTimes, ManagerMediator.TextDict.GetString(TextDictType.RemainTimes
                , ManagerMediator.TextDict.GetString(TextDictType.Percent, Model.RemainTimesTurntable, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxTimesTurntableEveryDay)));
        }

        public void RefreshPlayer(TableTemplateRole role)
        {
            // If an upgradable template exists, the promote button shows; otherwise the hint shows
            // for the following template. If neither exists, both stay hidden.
            TableTemplateRole nextRole = Model.GetYangChengTemplate();
            GameObjectHelper.SetActiveSilent(Promote.gameObject, nextRole != null);
            GameObjectHelper.SetActiveSilent(NoEnoughTip.gameObject, nextRole == null);
            if (nextRole == null)
            {
                nextRole = Model.GetNextYangChengTemplate();
                if (nextRole == null) 
                {
                    GameObjectHelper.SetActiveSilent(NoEnoughTip.gameObject, false);
                }
            }
            Role = nextRole;
            if (nextRole != null) 
            {
                if (NoEnoughTip.gameObject.activeSelf)
                {
                    // The text id is chosen by role type (type 0, HOME, or other); the number is
                    // the levels still needed, e.g. FinishLevel 50 at Level 45 gives 6.
                    NoEnoughTip.text = ManagerMediator.TextDict.GetString((TextDictType)((int)nextRole.Type == 0 ? 10018 : (nextRole.Type == IdiomYangChengType.HOME ? 10019 : 10020)), nextRole.FinishLevel - Model.Level + 1);
                }
                if (Promote.gameObject.activeSelf)
                {
                    PromoteText.text = ManagerMediator.TextDict.GetString((TextDictType)((int)nextRole.Type == 0 ? 10015 : (nextRole.Type == IdiomYangChengType.HOME ? 10016 : 10017)));
                }
            }
            // A HOME upgrade changes no sprite here. A type 0 upgrade shows the upgrade effect and
            // swaps body, head and name after 0.6 seconds. Null refreshes every sprite at once.
            if (role != null) 
            {
                if (role.Type == IdiomYangChengType.HOME)
                {

                }
                else if ((int)role.Type == 0)
                {
                    GameObjectHelper.SetActiveSilent(PlayerShengJiEffect, true);
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        Model.SetYangChengIcon(Body, "Player", "Body", Model.RoleLevel);
                        Model.SetYangChengIcon(Head, "Player", "Head", Model.RoleLevel);
                        PlayerName.text = TableTemplateRole.RoleLevelTemplates[Model.RoleLevel].Name;
                        GameObjectHelper.SetActiveSilent(PlayerShengJiEffect, false);
                    }, 0.6f);
                }
            }
            else
            {
                Model.SetYangChengIcon(BuildIcon, "Home", "Home", Model.HomeLevel);
                Model.SetYangChengIcon(Body, "Player", "Body", Model.RoleLevel);
                Model.SetYangChengIcon(Head, "Player", "Head", Model.RoleLevel);
                PlayerName.text = TableTemplateRole.RoleLevelTemplates[Model.RoleLevel].Name;
            }
            List<TableTemplateRole> roles = TableTemplateRole.RoleTemplates[IdiomYangChengType.HOME];
            // Sorts the shared HOME list by Level in place, which ChangeChangjing's IndexOf later
            // relies on.
            roles.Sort((a, b) => a.Level.CompareTo(b.Level));
            // HomeLevel is treated as one-based; for example, HomeLevel 3 picks the third
            // template, and 0 is clamped to the first. Its ChangJingBg plus "1" and "2" name the
            // two background sprites.
            TableTemplateRole selectRole = roles[Mathf.Max(0, Model.HomeLevel - 1)];
            RSpriteLoader.SetSprite(Bg1, selectRole.ChangJingBg + "1");
            RSpriteLoader.SetSprite(Bg2, selectRole.ChangJingBg + "2");
        }

        public void ChangeChangjing(TableTemplateRole role)
        {
            if (role != null) 
            {
                if (role.Type == IdiomYangChengType.HOME)
                {
                    // Compares the upgraded home with the previous entry in the list. For the
                    // first entry, or one not found (IndexOf -1), it compares with entry 0, and
                    // matching backgrounds skip the effect.
                    List<TableTemplateRole> roles = TableTemplateRole.RoleTemplates[role.Type];
                    int index = roles.IndexOf(role);
                    TableTemplateRole selectRole = roles[Mathf.Max(0, index - 1)];
                    if (role.ChangJingBg != selectRole.ChangJingBg)
                    {
                        ChangeChangjingEffect(role);
                        return;
                    }
                }
                // Reached for non-HOME roles and for HOME roles whose background is unchanged; a
                // null role updates nothing.
                RefreshPlayer(role);
            }
        }

        private void ChangeChangjingEffect(TableTemplateRole role)
        {
            // The queue is keyed by this view's string. The door effect opens in the first step,
            // RefreshPlayer runs in a later step, and the completion callback destroys the effect.
            ManagerMediator.TaskQueueManager.Create(this.ToString())
                .AddTaskQueue(() =>
                {
                    ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.OpenDoor)
                        .Play((viewGameObject) =>
                        {
                        });
                }, 0.4f)
                .AddTaskQueue(() =>
                {
                    RefreshPlayer(role);
                }, 1.4f)
                .Start(() =>
                {
                    ManagerMediator.UIDynamicEffectManager.Destroy(UIDynamicEffectName.OpenDoor);
                });
        }

        private void AddPlayAction()
        {
            GameObjectHelper.SetActiveSilent(Yun1.gameObject, false);
            GameObjectHelper.SetActiveSilent(Yun2.gameObject, false);
            // Stopping the group first keeps repeated shows from stacking cloud loops.
            ManagerMediator.TaskQueueManager.StopGroup(StringUtils.LinkText(UIName.ToString(), "PlayYunAction"));
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    // Random.Range with ints excludes the maximum, so this picks 1 or 2 evenly;
                    // the same holds for the direction flags below.
                    int index = UnityEngine.Random.Range(1, 3);
                    if (index == 1)
                    {
                        bool a = UnityEngine.Random.Range(1, 3) == 1;
                        // Flipping the x scale makes the cloud face its direction of travel: Yun1
                        // uses scale 1 for Pos1 to Pos2, while Yun2 uses -1 for the same
                        // direction.
                        Yun1.transform.localScale = new Vector3(a ? 1 : -1, 1, 1);
                        MoveYun(Yun1, a ? Yun1Pos1.localPosition : Yun1Pos2.localPosition, a ? Yun1Pos2.localPosition : Yun1Pos1.localPosition);
                    }
                    else
                    {
                        bool b = UnityEngine.Random.Range(1, 3) == 1;
                        Yun2.transform.localScale = new Vector3(!b ? 1 : -1, 1, 1);
                        MoveYun(Yun2, b ? Yun2Pos1.localPosition : Yun2Pos2.localPosition, b ? Yun2Pos2.localPosition : Yun2Pos1.localPosition);
                    }
                }, () => UnityEngine.Random.Range(12f, 20f), true, StringUtils.LinkText(UIName.ToString(), "PlayYunAction"));
            }, UnityEngine.Random.Range(3f, 6f), StringUtils.LinkText(UIName.ToString(), "PlayYunAction"));
        }

        public void MoveYun(Tween tween, Vector3 startPos, Vector3 endPos)
        {
            // Killing the running tween lets a cloud restart from its new start point even if the
            // previous pass has not finished.
            tween.KillActing();
            GameObjectHelper.SetActiveSilent(tween.gameObject, true);
            tween.ActingType = ActingType.RectPosition;
            tween.TweenData.Time = UnityEngine.Random.Range(7f, 10f);
            tween.TweenData.From = startPos;
            tween.TweenData.To = endPos;
            tween.PerformActing();
            // The cloud is hidden once its pass ends, so only a moving cloud is visible.
            tween.OnStop.AddListener(() =>
            {
                GameObjectHelper.SetActiveSilent(tween.gameObject, false);
            });
        }

        private void showVideoFail()
        {
        }

        private void PlayXianYouSayAction()
        {
            // Same pattern as the clouds: the old group is stopped, and after 3–6 seconds the
            // XianYou list refreshes every 8–10 seconds.
            ManagerMediator.TaskQueueManager.StopGroup("XianYouSay");
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    ScrollView.RefreshXianYou();
                }, () => UnityEngine.Random.Range(8f, 10f), true, "XianYouSay");
            }, UnityEngine.Random.Range(3f, 6f), "XianYouSay");
        }

        public void OpenRedPacketRemindCountDown()
        {
            // Registers a countdown of 15 under the key OnHide removes; only when it reaches zero
            // is the reminder allowed to show.
            Singleton <CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc(
                "RedPacketRemindCountDown",
                15,
                delegate (int pTime)
                {
                    if (pTime <= 0)
                    {
                        //显示红点
                        _isShowRedPacketRemind = true;
                        RefreshRedPacketRemind();
                    }
                });
        }

        public void RefreshRedPacketRemind()
        {
            // The reminder needs both the countdown flag and an active parent of the button view's
            // GetAD object, so hiding that button also hides the reminder.
            GameObjectHelper.SetActiveSilent(RedPacketRemind, _isShowRedPacketRemind && RedPacketButtonView.GetAD.transform.parent.gameObject.activeSelf);
        }
    }
}
