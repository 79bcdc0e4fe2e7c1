/*
 * Connects the main idiom screen's buttons and refresh signals to the model and to other panels.
 * The answer button checks TiLi, may play a consume effect, opens IdiomFillInTheBlank after a
 * delay, and deducts TiLi at once. The promote button raises RoleLevel or HomeLevel, or opens
 * IdiomXunXian, depending on the selected role type. The music and sound toggles flip and save the
 * system settings. The remaining buttons open panels, call view events or show SDK screens.
 * Everything added in OnRegister is removed again in OnRemove.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.UIDefine;
using com.bribevex.SDK.Audio;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomMainUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public IdiomMainUIView View { get; set; }

        //视图注册时调用
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // IdiomGetTiLiUIView dispatches this signal after a successful video, so the main
            // screen's TiLi display updates through View.Refresh.
            SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.AddListener(View.Refresh);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.AddListener(View.RefreshRedPacket);

            //按钮点击事件列表
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>
            {
                {View.GoToAnswer,()=>
                {
                    //赏题
                    if (Model.TiLi <= 0)
                    {
                        // With TiLi at zero or below, this opens IdiomGetTiLi and returns before
                        // any raycast blocking or TiLi deduction happens.
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {UIName = Name.IdiomGetTiLi});
                        return;
                    }

                    // Input is blocked until the delayed action clears the flag, which prevents a
                    // second tap from starting another answer during the wait.
                    UIModel.UIBlockRaycastShow = true;
                    if (Model.LastLevelIsPass)
                    {
                        // The consume effect runs only after a passed level. It is given the
                        // title's TiLi icon and the button's icon, and its callback does nothing
                        // beyond the null check.
                        ManagerMediator.UIDynamicEffectManager.Open(SDK.UI.UIDynamicEffectName.ConsumeTiLi)
                            .Play(viewGameObject =>
                            {
                                if (null == viewGameObject)
                                {
                                    return;
                                }
                            }, null, View.IdiomUITitleView.TiLiIcon, View.GoToAnswerTiLiIcon);
                    }

                    // The delay is 1.1 seconds when the effect plays and 0 otherwise. For example,
                    // if LastLevelIsPass is false, the panel opens with no wait.
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                        {
                            UIModel.UIBlockRaycastShow = false;
                            // The first-answer flag is set and saved only once, the first time a
                            // player answers.
                            if (!UnitySingletonPersistent<SDK.UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstAnswer)
                            {
                                UnitySingletonPersistent<SDK.UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstAnswer = true;
                                Model.SaveData();
                            }

                            // The fill-in-the-blank panel is opened with a single true parameter.
                            Singleton<UISignalManager>.Instance.OpenUISignal
                                .Dispatch(new OpenUICommand.CommandParam()
                                {
                                    UIName = Name.IdiomFillInTheBlank,
                                    ShowParams = new object[] {true}
                                });
                        }, Model.LastLevelIsPass ? 1.1f : 0,
                        null);

                    // The deduction runs immediately, before the delayed open, so TiLi already
                    // reflects the cost while input is blocked.
                    Model.SetTiLi(-1);
                }
                },
                {View.Promote,()=>
                {
                    // Without a selected role, the promote button does nothing.
                    if (null == View.Role)
                    {
                        return;
                    }
                    if (View.Role.Type ==IdiomYangChengType.PLAYER)
                    {
                        // The level is increased, saved, shown and reported in that order, so the
                        // report always sends the new level.
                        Model.RoleLevel++;
                        Model.SaveData();
                        View.RefreshPlayer(View.Role);
                        ChannelSDK.AllSDKManager.PlayerReport("level", Model.RoleLevel.ToString());
                    }
                    else if (View.Role.Type ==IdiomYangChengType.HOME)
                    {
                        // Home promotion follows the same steps but redraws the scene through
                        // ChangeChangjing.
                        Model.HomeLevel++;
                        Model.SaveData();
                        View.ChangeChangjing(View.Role);
                        ChannelSDK.AllSDKManager.BuildingReport("level", Model.HomeLevel.ToString());
                    }
                    else
                    {
                        // Any role type other than PLAYER or HOME opens IdiomXunXian instead of
                        // levelling up.
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {UIName = Name.IdiomXunXian});
                        ChannelSDK.AllSDKManager.FriendReport("clicked", "open");
                    }
                }
                },
                {View.Music,()=>
                {
                    // The setting is flipped and saved before the audio reacts, so the stored
                    // value and the playback stay in step.
                    ManagerMediator.GameRecord.System.IsMusicOn = !ManagerMediator.GameRecord.System.IsMusicOn;

                    ManagerMediator.GameRecord.SaveSystem();

                    if (ManagerMediator.GameRecord.System.IsMusicOn)
                    {
                        // Turning music on plays the normal BGM of scene template 1.
                        ManagerMediator.AudioManager.PlayAudio(ManagerMediator.DataManager.GetTableData<TableTemplateScene>(1).NormalBgmAudioId);
                    }
                    else
                    {
                        ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music);
                    }

                    // The close marker is shown when music is off.
                    SDK.GameObjectHelper.SetActiveSilent(View.MusicClose, !ManagerMediator.GameRecord.System.IsMusicOn);
                }
                },
                {View.SoundEffect,()=>
                {
                    // The sound-effect toggle only updates the flag and its marker. It starts or
                    // stops no audio here.
                    ManagerMediator.GameRecord.System.IsSoundEffectOn = !ManagerMediator.GameRecord.System.IsSoundEffectOn;

                    ManagerMediator.GameRecord.SaveSystem();

                    SDK.GameObjectHelper.SetActiveSilent(View.SoundEffectClose,
                        !ManagerMediator.GameRecord.System.IsSoundEffectOn);
                }
                },
                {View.PassRedPacket,()=>
                {
                    // The same view event is used with true here and with false from
                    // PassRedPacketGoToSnswer.
                    View.PassRedPacketEvent(true);
                }
                },
                {View.Turntable,()=>
                {
                    // The app config decides whether the turntable button shows the Tuia ad or
                    // opens the turntable view.
                    if (ConfigManager.AppInfoConfig.GetAppIsTurn())
                    {
                        ChannelSDK.AllSDKManager.showTuiaAD("click");
                    }
                    else
                    {
                        View.TurntableEvent(true);
                    }
                }
                },
                {View.StartTurn,()=>
                {
                    View.StartTurntableEvent();
                }
                },
                {View.CloseTurntable,()=>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
                    // Closing the turntable plays the close sound and calls the same event with
                    // false.
                    View.TurntableEvent(false);
                }
                },
                {View.GetRedPacket,()=>
                {
                    // This button only shows a prompt and grants nothing.
                    UISignalManager.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.DontPassAllLevel));
                }
                },
                {View.PassRedPacketGoToSnswer,()=>
                {
                    View.PassRedPacketEvent(false);
                }
                },
                {View.ClickBuild,()=>
                {
                    // ClickBuild and ClickPlayer open the same IdiomRoleLevelUp panel, differing
                    // only in the HOME or PLAYER parameter.
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = Name.IdiomRoleLevelUp, ShowParams = new object[]{IdiomYangChengType.HOME}});
                }
                },
                {View.ClickPlayer,()=>
                {
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = Name.IdiomRoleLevelUp, ShowParams = new object[]{IdiomYangChengType.PLAYER}});
                }
                },
                {View.Activity,()=>
                {
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() {UIName = Name.IdiomActivity});
                }
                },
                {View.RankingList, () =>
                {
                    // The ranking button opens the Game Center leaderboard through the channel
                    // SDK.
                    ChannelSDK.IOSGameCenterManager.ShowLeaderboard();
                }
                },
            };

            base.OnRegister();
        }

        //视图移除时调用
        public override void OnRemove()
        {
            // Both refresh signals are detached here, so a removed view no longer receives
            // refreshes.
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.RemoveListener(View.Refresh);
            SignalManager.ViewSignalManager.IdiomMainUIRedPacketRefreshSignal.RemoveListener(View.RefreshRedPacket);
            ViewEventTriggerActions = null;
        }
    }
}
