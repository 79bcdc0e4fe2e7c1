/*
 * Runs the idiom fill-in-the-blank puzzle screen. It builds word cells and answer tiles from the
 * model's current IdiomData, tracks which cell is selected, and handles the hint, unlock, restart,
 * debug goto-level and banner buttons. Each placement goes through CheckIdiom, which scores the
 * horizontal and vertical idioms through a cell and clears barriers on crossing cells. When no
 * unanswered cell is left, SetSelected plays the pass animation, advances Model.Level and opens
 * the success screen. Data, SelectedIndex and _isSuccess are shared by every handler. A null Data
 * tells Init to rebuild the board, and Init must finish before selection works.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;
using LogManager = com.bribevex.Common.LogManager;
using TextDictType = com.bribevex.Common.TextDictType;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomFillInTheBlankUIView : IdiomBaseUIView
    {
        [AutoUIInject("Quit")] public EventTriggerListener Quit;
        [AutoUIInject("Panel/Reset")] public EventTriggerListener Reset;
        [AutoUIInject("Panel/Hint")] public EventTriggerListener Hint;
        [AutoUIInject("Panel/Explain")] public EventTriggerListener Explain;
        [AutoUIInject("Panel/Deblocking")] public EventTriggerListener Deblocking;
        [AutoUIInject("Panel/Deblocking/Buy")] public EventTriggerListener DeblockingBuy;
        [AutoUIInject("Panel/RedPacketButtonElementView")] public RedPacketButtonElementView RedPacketButtonView;
        [AutoUIInject("Panel/Deblocking/Count/Value")] public Text DeblockingCount;
        [AutoUIInject("Panel/Hint/Count/Value")] public Text HintCount;
        [AutoUIInject("Panel/Hint/Buy")] public GameObject HintBuy;
        [AutoUIInject("Panel/GotoLevel")] public EventTriggerListener GotoLevel;
        [AutoUIInject("Panel/LevelInputField")] public InputField LevelInputField;
        [AutoUIInject("Panel/Level")] public Text Level;
        [AutoUIInject("Panel/FillInTheBlankParent/FillInTheBlank")] public RectTransform FillInTheBlank;
        [AutoUIInject("Panel/Answars")] public RectTransform Answars;
        [AutoUIInject("Panel/FillInTheBlankParent/FillInTheBlank/Selected")] public RectTransform Selected;
        [AutoUIInject("Panel/BeginnerGuidRectTransform/?", 1, 3)] public IdiomBeginnerGuidElementView[] IdiomBeginnerGuidViews;
        /// <summary>
        /// Word cells line up with Data.IdiomWords by index, so SelectedIndex and the model's cell
        /// indexes address this list directly. Cells left over from a larger earlier level stay in
        /// the list but are deactivated.
        /// </summary>
        public List<IdiomWordElementView> IdiomWordElementViews = new List<IdiomWordElementView>();
        /// <summary>
        /// Answer tiles are appended in the order their prefab loads finish. Tiles beyond
        /// Data.Answers.Count are deactivated rather than removed.
        /// </summary>
        public List<IdiomAnswerElementView> IdiomAnswerElementViews = new List<IdiomAnswerElementView>();

        /// <summary>
        /// Index into IdiomWordElementViews of the cell that hint and unlock act on. It is set only
        /// by SetSelected.
        /// </summary>
        public int SelectedIndex;
        /// <summary>
        /// Null means the board must be rebuilt from Model.CurrentIdiomData on the next Init. The
        /// success path, Restart and GotoLevelEvent clear it for that reason.
        /// </summary>
        public IdiomData Data;
        /// <summary>
        /// Latches true once the level is passed, so later SetSelected calls do nothing until Init
        /// resets it.
        /// </summary>
        private bool _isSuccess;
        /// <summary>
        /// Threshold compared against the server time elapsed since the last red packet. The -1
        /// sentinel makes it read from config, multiplied by 1000, on first use and then cached.
        /// </summary>
        private int redTime = -1;

        /// <summary>
        /// 当前选中用语
        /// </summary>
        public IdiomWordElementView SelectedIdiomWord
        {
            get
            {
                // An out-of-range index logs an error and yields null, so callers that dereference
                // the result need a valid SelectedIndex.
                if (SelectedIndex < 0 || SelectedIndex >= IdiomWordElementViews.Count)
                {
                    LogManager.LogError("IdiomWordElementViews don`t index:", SelectedIndex);
                    return null;
                }

                return IdiomWordElementViews[SelectedIndex];
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            // The red packet button is initialised and refreshed without animation before the
            // level data loads.
            RedPacketButtonView.Init();
            Refresh();
            RedPacketButtonView.Refresh(new RedPacketButtonParameter() {IsCanPlayRedPacketAnimation = false, IsRefreshButton = true});
            GameObjectHelper.SetActiveSilent(Selected.gameObject, false);
            // Index -1 with isShow false hides every guide view and also clears
            // Model.IsOpenBeginner.
            SetBeginnerGuid(-1, false, Vector2.zero);
            // The board is built only after the model has the current level, because Init reads
            // Model.CurrentIdiomData.
            Model.CurrentLevel(() =>
            {
                ContextEntranceUtils.StaticStartCoroutine(Init());
            });
            // The goto-level button and its input field are shown only in debug builds.
            GameObjectHelper.SetActiveSilent(GotoLevel.gameObject, NativeCodeGlobalInterface.IsDebug());
            GameObjectHelper.SetActiveSilent(LevelInputField.gameObject, NativeCodeGlobalInterface.IsDebug());
            LogManager.LogWarning("canMaskWord:" + IdiomSDKManager.canMaskWord);
            // When canMaskWord is false the banner is handled here once per show. Otherwise Init
            // decides it per level from the answer count.
            if (!IdiomSDKManager.canMaskWord)
            {
                LogManager.LogWarning("Banner 可以显示");
                if (IdiomSDKManager.readyBannerAd())
                {
                    IdiomSDKManager.reshowBannerAd();
                }
                else
                {
                    LoadBanner();
                }
            }
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        protected override void OnHide()
        {
            // This stops the red packet timer while the screen is hidden. Init restarts it on
            // every level entry.
            Singleton<IdiomModel>.Instance.StopCheckRedPackage();
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public IEnumerator Init()
        {
            Model.RestartCheckRedPackageTime();  //每次进入下一关着新的计时器；
            _isSuccess = false;
            // A non-null Data means the current board is kept, as after NextLevel when endAction
            // has not cleared it, so only the selection marker is shown again.
            if (Data != null)
            {
                GameObjectHelper.SetActiveSilent(Selected.gameObject, true);
            }
            else
            {
                Data = Model.CurrentIdiomData;
                if (Data != null)
                {
                    Level.text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, Model.Level);
                    FillInTheBlank.localScale = Data.Scale;
                    // Scale and position come from the level data, so large grids can be shrunk
                    // and recentred.
                    FillInTheBlank.anchoredPosition = Data.Postion;
                    for (int i = 0; i < Data.IdiomWords.Count; i++)
                    {
                        IdiomWord word = Data.IdiomWords[i];
                        int i1 = i;
                        if (i >= IdiomWordElementViews.Count)
                        {
                            // Missing views load asynchronously, so the callbacks can finish after
                            // this loop. i1 and word are captured per iteration so each callback
                            // sets up its own cell in the slot reserved at its word index, and the
                            // list holds no empty slot only after every load has succeeded.
                            IdiomWordElementViews.Add(null);
                            RInstancePrefabLoader.Load(PathUtils.IdiomWordElementViewResourcePath, true,  FillInTheBlank.transform, (ok, go) =>
                            {
                                if (!ok)
                                {
                                    return;
                                }
                                IdiomWordElementView idiomWord = ((GameObject) go).TouchAutoInjectUI<IdiomWordElementView>();
                                IdiomWordElementViews[i1] = idiomWord;
                                Singleton<IdiomModel>.Instance.SetIdiomWordPosition(idiomWord.RectTransform,
                                    word.Index,
                                    false);
                                idiomWord.Init(this, i1, Data, word);
                            },false);
                        }
                        else
                        {
                            Singleton<IdiomModel>.Instance.SetIdiomWordPosition(IdiomWordElementViews[i].RectTransform,
                                word.Index,
                                false);
                            IdiomWordElementViews[i].Init(this, i1, Data, word);
                            GameObjectHelper.SetActiveSilent(IdiomWordElementViews[i].gameObject, true);
                        }
                    }
                    // Surplus cells from a previous, larger level are hidden, not destroyed, so
                    // later levels can reuse them.
                    if (IdiomWordElementViews.Count > Data.IdiomWords.Count)
                    {
                        for (int i = Data.IdiomWords.Count; i < IdiomWordElementViews.Count; i++)
                        {
                            GameObjectHelper.SetActiveSilent(IdiomWordElementViews[i].gameObject, false);
                        }
                    }

                    for (int i = 0; i < Data.Answers.Count; i++)
                    {
                        // Data.Answers holds indexes into Data.IdiomWords. For example, Answers =
                        // [3, 7] creates two tiles showing the words of cells 3 and 7.
                        IdiomWord word = Data.IdiomWords[Data.Answers[i]];
                        int i1 = i;
                        if (i >= IdiomAnswerElementViews.Count)
                        {
                            // Unlike word cells, new answer tiles are appended when their load
                            // completes, so their order in the list follows load completion. Their
                            // layout slot comes from the captured i1.
                            RInstancePrefabLoader.Load(PathUtils.IdiomAnswerElementViewResourcePath, true,  Answars.transform, (ok, go) =>
                            {
                                if (!ok)
                                {
                                    return;
                                }
                                IdiomAnswerElementView idiomAnswer = ((GameObject) go).TouchAutoInjectUI<IdiomAnswerElementView>();
                                IdiomAnswerElementViews.Add(idiomAnswer);
                                idiomAnswer.Init(this, Data, word);
                                Singleton<IdiomModel>.Instance.SetIdiomWordPosition(idiomAnswer.RectTransform,
                                    i1,
                                    true);
                            },false);
                        }
                        else
                        {
                            IdiomAnswerElementViews[i].Init(this, Data, word);
                            Singleton<IdiomModel>.Instance.SetIdiomWordPosition(IdiomAnswerElementViews[i].RectTransform,
                                i1,
                                true);
                            GameObjectHelper.SetActiveSilent(IdiomAnswerElementViews[i].gameObject, true);
                        }
                    }
                    LogManager.LogWarning("canShowBanner:" +IdiomSDKManager.canShowBanner + ", canMaskWord:" +IdiomSDKManager.canMaskWord + ", Count:" +Data.Answers.Count);
                    // The per-level banner appears only when both SDK flags allow it and the level
                    // has at most 14 answer tiles.
                    if (IdiomSDKManager.canShowBanner  && IdiomSDKManager.canMaskWord  && Data.Answers.Count <= 14)
                    {
                        LogManager.LogWarning("Banner 可以显示");
                        if (IdiomSDKManager.readyBannerAd())
                        {
                            IdiomSDKManager.reshowBannerAd();
                        }
                        else
                        {
                            LoadBanner();
                        }
                    }

                    if (IdiomAnswerElementViews.Count > Data.Answers.Count)
                    {
                        for (int i = Data.Answers.Count; i < IdiomAnswerElementViews.Count; i++)
                        {
                            GameObjectHelper.SetActiveSilent(IdiomAnswerElementViews[i].gameObject, false);
                        }
                    }
                    // Execution stops here until every word cell slot is filled and enough answer
                    // tiles exist, because the selection and guide code below index into both
                    // lists.
                    yield return new WaitUntil(() =>
                    {
                        return IdiomWordElementViews.Count >= Data.IdiomWords.Count && !IdiomWordElementViews.Contains(null) &&
                               IdiomAnswerElementViews.Count >= Data.Answers.Count;
                    });
                }
            }

            if (Data == null)
            {
                yield break;
            }

            // Passing null asks the model for the first unanswered cell. If none remain, the level
            // counts as passed at once.
            SetSelected(null);
            // The first-level guide runs once per save. The flag is set and saved before
            // returning, so it does not show again on later visits to level 1.
            if (Data.Level == 1 && !UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstLevel)
            {
                UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstLevel = true;
                SetBeginnerGuid(0, true,  IdiomAnswerElementViews[0].transform.position);
                UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Save();
            }
        }

        /// <summary>
        /// 下一关
        /// </summary>
        public void NextLevel()
        {
            // This relies on Data having been cleared by the success path. With Data still set,
            // Init would keep the old board.
            Model.CurrentLevel(() =>
            {
                Level.text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, Model.Level);
                ContextEntranceUtils.StaticStartCoroutine(Init());
            });
        }

        /// <summary>
        /// 跳转关卡
        /// </summary>
        public void GotoLevelEvent()
        {
            // This is the debug-only handler for the goto-level button. Empty input shows a prompt
            // and changes nothing.
            if (string.IsNullOrEmpty(LevelInputField.text))
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入关卡等级！！！");
                return;
            }

            int by = StringUtils.ToInt(LevelInputField.text);
            // Zero and negative levels are rejected before the model is touched.
            if (by <= 0)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(string.Format("请输入有效关卡，> 0"));
                return;
            }

            // The level is saved before its data loads. Clearing Data inside the callback makes
            // Init build the new level instead of reusing the shown board.
            Model.Level = by;
            Model.SaveData();
            Model.SetIdiomDataByLevel(Model.Level, () =>
            {
                Level.text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, Model.Level);
                Data = null;
                ContextEntranceUtils.StaticStartCoroutine(Init());
            });
        }
        
        /// <summary>
        /// 重玩本关
        /// </summary>
        public void Restart()
        {
            // A confirmation box is shown first. Only its confirm action clears Data and rebuilds
            // the board.
            Singleton<UISignalManager>.Instance.OpenMessageBoxSignal.Dispatch(
                new OpenMessageBoxCommand.CommandParam(
                    MessageBoxDictType.MessageBox3,
                    () =>
                    {
                        Data = null;
                        ContextEntranceUtils.StaticStartCoroutine(Init());
                    }, null, null,
                    ManagerMediator.TextDict.GetString(TextDictType.RestartCurrentLevel)));
        }
        
        /// <summary>
        /// 提示按钮
        /// </summary>
        public void HintEvent()
        {
            // With no hints left, the buy screen opens instead, with show parameter 1.
            if (Model.HintCount <= 0)
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.IdiomBuy,
                    ShowParams = new object[] {1}
                });
                return;
            }

            // A barrier cell accepts a hint only if its word ignores barriers.
            if (Data.IsBarrier(SelectedIndex) && !SelectedIdiomWord.IdiomWord.IsIgnoreBarrier)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(
                    ManagerMediator.TextDict.GetString(TextDictType.IdiomDontUseHint));
                return;
            }


            ManagerMediator.AudioManager.PlayAudio(AudioId.Hint);
            bool isCheckIdiom = false;
            // The first unused answer tile whose word matches the selected cell's word is used.
            // For example, with two unused tiles of the same word, only the earlier one in the
            // list is taken.
            for (int i = 0; i < IdiomAnswerElementViews.Count; i++)
            {
                if (!IdiomAnswerElementViews[i].IdiomWord.IsUsed &&
                    IdiomAnswerElementViews[i].IdiomWord.Word.Equals(SelectedIdiomWord.IdiomWord.Word))
                {
                    IdiomAnswerElementViews[i].IdiomWord.Hint(true);
                    IdiomAnswerElementViews[i].SetAnswer(true);
                    isCheckIdiom = true;
                    break;
                }
            }

            if (!isCheckIdiom)
            {
                // When no free tile matches, the matching tile may sit in another unfinished cell
                // that holds it as a sign word. That tile is pulled back from that cell and placed
                // into the selected cell.
                IdiomAnswerElementView signAnswer = null;
                for (int i = 0; i < IdiomWordElementViews.Count; i++)
                {
                    if (!IdiomWordElementViews[i].IdiomWord.IsDone && IdiomWordElementViews[i].IdiomWord.IsSignWord &&
                        IdiomWordElementViews[i].IdiomWord.SignWord.Equals(SelectedIdiomWord.IdiomWord.Word) &&
                        IdiomWordElementViews[i].IdiomAnswerView != null)
                    {
                        signAnswer = IdiomWordElementViews[i].IdiomAnswerView;
                        IdiomWordElementViews[i].CancelSign(false);
                        break;
                    }
                }

                if (signAnswer != null)
                {
                    signAnswer.IdiomWord.Hint(true);
                    SelectedIdiomWord.SetAnswer(signAnswer, true);
                }

                // CheckIdiom runs only on this path. The direct path leaves any follow-up to the
                // tile's own SetAnswer.
                CheckIdiom(SelectedIndex);
            }

            // One item is deducted with id 5 once the hint is applied, and Refresh then redraws
            // the badge counts.
            Model.AddItem(5, -1);
            Refresh();
        }

        /// <summary>
        /// 解释
        /// </summary>
        public void ExplainEvent()
        {
        }

        /// <summary>
        /// 解锁按钮
        /// </summary>
        public void DeblockingEvent()
        {
            // With no unlock count left, the buy screen opens instead, with show parameter 2.
            if (Model.DeblockingCount > 0)
            {
                // Unlocking is allowed only on a barrier cell whose word does not ignore barriers.
                // Any other cell gets a prompt and costs nothing.
                if (!Data.IsBarrier(SelectedIndex) || SelectedIdiomWord.IdiomWord.IsIgnoreBarrier)
                {
                    Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(
                        ManagerMediator.TextDict.GetString(TextDictType.DontDeblockingCell));
                    return;
                }
                // One item is deducted with id 3, and the counts are redrawn before the barrier
                // clears. CheckIdiom then re-scores the idioms through the freed cell.
                Model.AddItem(3, -1);
                Refresh();
                SelectedIdiomWord.ClearBarrier();
                CheckIdiom(SelectedIndex);
                ManagerMediator.AudioManager.PlayAudio(AudioId.Hint);
            }
            else
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.IdiomBuy,
                    ShowParams = new object[] {2}
                });
            }
        }

        /// <summary>
        /// 刷新
        /// </summary>
        public void Refresh()
        {
            // Each count badge and its buy button are mutually exclusive. At zero the badge hides
            // and the buy button shows, and the text is written only when the count is positive.
            bool isOpenDeblocking = Model.DeblockingCount > 0;
            GameObjectHelper.SetActiveSilent(DeblockingBuy.gameObject, !isOpenDeblocking);
            GameObjectHelper.SetActiveSilent(DeblockingCount.transform.parent.gameObject, isOpenDeblocking);
            if (isOpenDeblocking)
            {
                DeblockingCount.SetText(Model.DeblockingCount.ToString());
            }

            bool isOpenHint = Model.HintCount > 0;
            GameObjectHelper.SetActiveSilent(HintCount.transform.parent.gameObject, isOpenHint);
            GameObjectHelper.SetActiveSilent(HintBuy.gameObject, !isOpenHint);
            if (isOpenHint)
            {
                HintCount.SetText(Model.HintCount.ToString());
            }
        }

        /// <summary>
        /// 设置当前选中成语
        /// </summary>
        /// <param name="indexs"></param>
        public void SetSelected(List<int> indexs)
        {
            // After the pass, no further selection or completion logic runs for this board.
            if (_isSuccess)
            {
                return;
            }

            // The model picks the next cell to select, given the just-checked idiom's indexes or
            // null. A return of -1 means no unanswered cell remains, and that counts as passing
            // the level.
            int selectedIndex = Model.GetNextAnswerIndex(indexs);
            bool isSuccess = selectedIndex == -1;
            if (isSuccess)
            {
                Model.StopCheckRedPackage();
                _isSuccess = true;
                // A fresh GUID gives the reveal loop its own task group name.
                ulong groupGuid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId);
                string groupName = groupGuid.ToString();
                // After 0.2 s the grid is revealed in groups sorted left-up to right-down, one
                // group every 0.03 s, with one iteration per group.
                List<List<int>> indexsList = Model.GetSortIndexsLeftUpToRightDown();
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    int index = 0;
                    ManagerMediator.TaskQueueManager.LoopAction(() =>
                    {
                        for (int i = 0; i < indexsList[index].Count; i++)
                        {
                            IdiomWordElementViews[indexsList[index][i]].SetWord(IdiomWordState.Answer);
                        }

                        index++;
                    }, () => { return 0.03f; }, true, groupName, indexsList.Count);
                }, 0.2f);
                // The model moves to the next level and loads it without a callback, while this
                // board stays on screen for the animation.
                Model.CurrentLevelIsUsedReadyRedPacket = false;
                Model.CurrentLevelRedPacketCount = 0;
                Model.Level++;
                AllSDKManager.DataReport("level", Model.Level.ToString());
                Model.CurrentLevel(null);
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.PassLevel);
                }, 0.1f);
                Model.LastLevelIsPass = true;
                GameObjectHelper.SetActiveSilent(Selected.gameObject, false);
                // Raycasts stay blocked from here until endAction runs, so the board cannot be
                // touched during the pass sequence.
                Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
                // endAction opens the success screen with the finished Data and then clears Data.
                // The next Init therefore builds the new level.
                Action endAction = () =>
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.PassLevelFirwords);
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                    {
                        UIName = UIDefine.Name.IdiomFillInTheBlankSuccess,
                        ShowParams = new object[] {Data, true}
                    });
                    Data = null;
                    Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                };

                ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        if (redTime < 0)
                        {
                            redTime = ConfigManager.AppInfoConfig.GetAppRedTime() * 1000;
                        }
                        // For example, with redTime 60000 and 70000 elapsed since the last red
                        // packet, isHaveRed is true.
                        bool isHaveRed = (ManagerMediator.SystemTimeManager.ServerTime - Model.LastGetRedPacketTime) > redTime;
                        if (!ConfigManager.AppInfoConfig.IsNextVersion() &&
                            jalrorio.RedPacketManager.Instance != null &&
                            jalrorio.RedPacketManager.Instance.isHaveRedCash &&
                            isHaveRed)
                        {
                            // When a red packet is offered, endAction is deferred until the red
                            // envelope closes. Otherwise it runs after the 1.5 s delay.
                            jalrorio.RedPacketManager.Instance.GetADHandler(true);
                            jalrorio.RedPacketManager.Instance.CloseRedEnvelopeAction = endAction;
                        }
                        else
                        {
                            endAction();
                        }
                    }
                    , 1.5f);
            }
            else
            {
                // If another cell is still unanswered, it becomes the selection.
                SelectedIndex = selectedIndex;
                SelectedIdiomWord.SetSelected();
            }
        }

        /// <summary>
        /// 检测成语
        /// </summary>
        /// <param name="index"></param>
        public void CheckIdiom(int index)
        {
            // A null list means no idiom runs through the cell in that direction. The flags below
            // default to true so a missing direction never blocks the outcome.
            List<int> horizontalIndexs = Model.GetIdiomIndexs(index, true); 
            List<int> verticalIndexs = Model.GetIdiomIndexs(index, false);
            bool horizontalIsComplete = true;
            bool horizontalIsRight = true;
            bool verticalIsComplete = true;
            bool verticalIsRight = true;
            if (horizontalIndexs != null)
            {
                IdiomState idiomState = RefreshIdiomState(horizontalIndexs, true);
                horizontalIsComplete = idiomState.IsDone;
                horizontalIsRight = idiomState.IsRight;
            }

            if (verticalIndexs != null)
            {
                IdiomState idiomState = RefreshIdiomState(verticalIndexs, false);
                verticalIsComplete = idiomState.IsDone;
                verticalIsRight = idiomState.IsRight;
            }

            // If either idiom is filled but wrong, the selection stays where it is so the player
            // can correct it.
            if ((horizontalIndexs != null && horizontalIsComplete && !horizontalIsRight) || (verticalIndexs != null && verticalIsComplete && !verticalIsRight))
            {
                return;
            }

            // The next selection prefers the horizontal idiom when it is unfinished or right, then
            // the vertical one. For example, a right horizontal and an unfinished vertical idiom
            // pass the horizontal list.
            if (horizontalIndexs != null && (!horizontalIsComplete || horizontalIsRight))
            {
                SetSelected(horizontalIndexs);
            }
            else if (verticalIndexs != null && (!verticalIsComplete || verticalIsRight))
            {
                SetSelected(verticalIndexs);
            }
            else
            {
                SetSelected(null);
            }

            // Each direction that is right adds one. A cell that completes both idioms correctly
            // adds 2 to TotalRightIdiomCount before the red packet check.
            if ((verticalIndexs != null && verticalIsRight) || (horizontalIndexs != null && horizontalIsRight))
            {
                int count = 0;
                count += (verticalIndexs != null && verticalIsRight) ? 1 : 0;
                count += (horizontalIndexs != null && horizontalIsRight) ? 1 : 0;
                Model.TotalRightIdiomCount += count;
                Model.CheckRedPackage();    //检测是否出发红包活动；
            }
        }

        /// <summary>
        /// Re-scores one idiom from its cell indexes and updates the cell views. It returns the
        /// model's state so CheckIdiom can choose the next selection.
        /// </summary>
        public IdiomState RefreshIdiomState(List<int> indexs, bool isHorizontal)
        {
            {
                IdiomState idiomState = Model.GetIdiomState(indexs);
                if (idiomState.IsRight)
                {
                    // A right idiom clears barriers on cells the model picks, passing the opposite
                    // orientation. Each freed cell is checked again through CheckIdiom, which can
                    // recurse and call SetSelected more than once.
                    List<int> clearIndexs = Model.GetClearBarrierIndexs(indexs, !isHorizontal);
                    for (int i = 0; i < clearIndexs.Count; i++)
                    {
                        IdiomWordElementViews[clearIndexs[i]].ClearBarrier();
                        CheckIdiom(clearIndexs[i]);
                    }
                }

                if (idiomState.IsDone)
                {
                    for (int i = 0; i < indexs.Count; i++)
                    {
                        // A completed but wrong idiom marks its answer cells as errors and plays
                        // the error sound. A right idiom marks every cell done.
                        if (idiomState.IsRight || Data.IsAnswer(indexs[i]))
                        {
                            if (idiomState.IsRight)
                            {
                                IdiomWordElementViews[indexs[i]].IdiomWord.Done(true);
                            }
                            else if (Data.IsAnswer(indexs[i]))
                            {
                                ManagerMediator.AudioManager.PlayAudio(AudioId.Error);
                                IdiomWordElementViews[indexs[i]].SetWord(IdiomWordState.Error);
                            }
                            else
                            {
                                IdiomWordElementViews[indexs[i]].SetWord(IdiomWordState.Exist);
                            }
                        }
                    }

                    ulong groupGuid = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId);
                    string groupName = groupGuid.ToString();
                    int index = 0;
                    // The list is sorted in place, so the caller's list is also sorted when it is
                    // passed on to SetSelected.
                    indexs.Sort();
                    if (idiomState.IsRight)
                    {
                        ManagerMediator.AudioManager.PlayAudio(AudioId.Right);
                        // The right-idiom animation switches cells to the Answer state in
                        // ascending index order, one every 0.08 s.
                        ManagerMediator.TaskQueueManager.LoopAction(() =>
                            {
                                if (idiomState.IsRight || Data.IsAnswer(indexs[index]))
                                {
                                    IdiomWordState wordState;
                                    if (idiomState.IsRight)
                                    {
                                        wordState = IdiomWordState.Answer;
                                    }
                                    else if (Data.IsAnswer(indexs[index]))
                                    {
                                        wordState = IdiomWordState.Error;
                                        ManagerMediator.AudioManager.PlayAudio(AudioId.Error);
                                    }
                                    else
                                    {
                                        wordState = IdiomWordState.Exist;
                                    }

                                    IdiomWordElementViews[indexs[index]].SetWord(wordState);
                                }

                                index++;
                            }, () => { return 0.08f; }, true, groupName,
                            indexs.Count);
                    }
                }
                return idiomState;
            }
        }

        /// <summary>
        /// 新手引导移到下一个答案：第1关引导开着时指向选中格子对应的未用答案，否则隐藏
        /// </summary>
        public void SetBeginnerGuid()
        {
            // Otherwise the guide is hidden. Because hiding clears Model.IsOpenBeginner, the guide
            // stays off until something reopens it.
            if (_isSuccess || Data == null || Data.Level != 1 || !Model.IsOpenBeginner)
            {
                SetBeginnerGuid(-1, false, Vector2.zero);
                return;
            }

            // The guide points at the first unused tile whose word matches the selected cell. If
            // no such tile exists, it hides.
            for (int i = 0; i < IdiomAnswerElementViews.Count; i++)
            {
                if (!IdiomAnswerElementViews[i].IdiomWord.IsUsed &&
                    IdiomAnswerElementViews[i].IdiomWord.Word.Equals(SelectedIdiomWord.IdiomWord.Word))
                {
                    SetBeginnerGuid(0, true, IdiomAnswerElementViews[i].transform.position);
                    return;
                }
            }

            SetBeginnerGuid(-1, false, Vector2.zero);
        }

        /// <summary>
        /// 设置新手引导
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isShow"></param>
        /// <param name="postion"></param>
        public void SetBeginnerGuid(int index, bool isShow, Vector2 postion)
        {
            // The model's guide flag always follows isShow, so any hide call also closes the
            // guide.
            Model.IsOpenBeginner = isShow;
            for (int i = 0; i < IdiomBeginnerGuidViews.Length; i++)
            {
                // At most one guide view is shown, the one at index. The second Show argument is
                // true only for index 0.
                if (i == index && isShow)
                {
                    IdiomBeginnerGuidViews[i].Show(postion, index == 0);
                }
                else
                {
                    IdiomBeginnerGuidViews[i].Hide();
                }
            }
        }

        #region Banner

        /// <summary>
        /// This requests a banner load. If it is still not ready after 3 s, DelayCall falls back to
        /// showBannerAdRect.
        /// </summary>
        private void LoadBanner()
        {
            IdiomSDKManager.loadBannerAd();
            this.StartCoroutine(DelayCall());
        }

        private IEnumerator DelayCall()
        {
            yield return new WaitForSeconds(3.0f);
            if (!IdiomSDKManager.readyBannerAd())
            {
                IdiomSDKManager.showBannerAdRect();
            }
        }

        #endregion
    }
}
