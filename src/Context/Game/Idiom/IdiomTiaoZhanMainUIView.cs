/*
 * Runs the TiaoZhan mode of an idiom fill-in-the-blank board. On show it resumes a saved
 * elapsed-time counter, asks the activity model for the current level, and then a coroutine lays
 * out word cells and answer tiles from pooled views or prefabs that load asynchronously. After
 * each placement, CheckIdiom reads the horizontal and vertical idiom state from the model and
 * either moves the selection through SetSelected or, once the board is full, plays the win or
 * error effect. Hints use a free count, or a rewarded video that pauses the timer once the count
 * runs out. The element views receive this view in Init and share its Data, SelectedIndex and view
 * lists.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomTiaoZhanMainUIView : IdiomBaseUIView
    {
        [AutoUIInject("Quit")]
        public EventTriggerListener Quit;
        [AutoUIInject("Time")]
        public Text Time;
        [AutoUIInject("Panel/Hint")]
        public EventTriggerListener Hint;
        [AutoUIInject("Panel/Hint/Count/Value")]
        public Text HintCount;
        [AutoUIInject("Panel/Hint/Video")]
        public GameObject HintVideo;
        [AutoUIInject("Panel/FillInTheBlankParent/FillInTheBlank")]
        public RectTransform FillInTheBlank;
        [AutoUIInject("Panel/Answars")]
        public RectTransform Answars;
        [AutoUIInject("Panel/FillInTheBlankParent/FillInTheBlank/Selected")]
        public RectTransform Selected;
        [AutoUIInject("Panel/Reset")]
        public EventTriggerListener ResetTiaoZhan;
        
        /// <summary>
        /// Index i belongs to Data.IdiomWords[i]. A slot can be null while its prefab loads.
        /// Surplus entries from a larger earlier board are hidden, not removed.
        /// </summary>
        public List<IdiomTiaoZhanWordElementView> IdiomWordElementViews = new List<IdiomTiaoZhanWordElementView>();
        /// <summary>
        /// Newly loaded tiles are appended as each load completes, so their list position follows
        /// completion order rather than answer order.
        /// </summary>
        public List<IdiomTiaoZhanAnswerElementView> IdiomAnswerElementViews = new List<IdiomTiaoZhanAnswerElementView>();
        /// <summary>
        /// Index into IdiomWordElementViews of the cell being filled. Only SetSelected assigns it,
        /// from the model's next-answer index.
        /// </summary>
        public int SelectedIndex;

        /// <summary>
        /// Logs an error and returns null, instead of throwing, when SelectedIndex is outside the
        /// list, for example while the list is still empty.
        /// </summary>
        public IdiomTiaoZhanWordElementView SelectedIdiomWord 
        {
            get
            {
                if (SelectedIndex < 0 || SelectedIndex >= IdiomWordElementViews.Count)
                {
                    LogManager.LogError("IdiomWordElementViews don`t index:", SelectedIndex);
                    return null;
                }
                return IdiomWordElementViews[SelectedIndex];
            }
        }

        /// <summary>
        /// A non-null value means a board is already laid out, so Init only shows the selection
        /// frame again. PlayRight sets it back to null after a win, so the next Init fetches the
        /// new level.
        /// </summary>
        public IdiomData Data;

        /// <summary>
        /// Set by PlayRight and cleared at the start of Init. It stops a second win or selection
        /// from running within one level.
        /// </summary>
        private bool _isSuccess;

        /// <summary>
        /// The Init coroutine starts from the CurrentLevel callback through a static runner, so the
        /// board is built only after the model has its level. The selection frame stays hidden
        /// until Init shows it or SetSelected marks a cell. The banner request here applies only
        /// when canMaskWord is false; the other case is handled in Init.
        /// </summary>
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            Refresh();
            Model.IdiomActivity.IsActivityBackOpen = false;
            InitTiaoZhanTime();
            Model.IdiomActivity.CurrentLevel(() =>
            {
                ContextEntranceUtils.StaticStartCoroutine(Init());
            });
            Model.IdiomActivity.PreTiaoZhanTime = ManagerMediator.SystemTimeManager.ServerTime;
            GameObjectHelper.SetActiveSilent(Selected.gameObject, false);
            if (!IdiomSDKManager.canMaskWord)
            {
                if (IdiomSDKManager.readyBannerAd())
                {
                    IdiomSDKManager.reshowBannerAd();
                }
                else
                {
                    IdiomSDKManager.loadBannerAd();
                }
            }
        }

        /// <summary>
        /// Stopping the counter freezes the elapsed time. The value is already saved on every tick,
        /// so the next show resumes from it.
        /// </summary>
        protected override void OnHide()
        {
            Singleton<IdiomModel>.Instance.StopCheckRedPackage();
            StopTime();
        }

        /// <summary>
        /// When Data is already set, the board is kept as it is. Otherwise Data is loaded, every
        /// word cell and answer tile is placed, and the coroutine waits for the pending loads
        /// before it selects the first cell.
        /// </summary>
        public IEnumerator Init()
        {
            _isSuccess = false;
            if (Data != null)
            {
                GameObjectHelper.SetActiveSilent(Selected.gameObject, true);
            }
            else
            {
                Data = Model.IdiomActivity.CurrentIdiomData;

                Model.IdiomActivity.IsAllSign = false;
                if (Data != null)
                {
                    FillInTheBlank.localScale = Data.Scale;
                    FillInTheBlank.anchoredPosition = Data.Postion;

                    // Word cells are placed by the word's own Index with the false flag. Answer
                    // tiles below are placed by their position in Answers with the true flag.
                    for (var i = 0; i < Data.IdiomWords.Count; i++)
                    {
                        var word = Data.IdiomWords[i];
                        var i1 = i;
                        // Views are pooled: missing ones are loaded asynchronously into a slot
                        // reserved at their word index, so list order matches word order.
                        if (i >= IdiomWordElementViews.Count)
                        {
                            IdiomWordElementViews.Add(null);
                            RInstancePrefabLoader.Load(PathUtils.IdiomWordElementViewResourcePath, true, FillInTheBlank.transform, (ok, go) =>
                            {
                                if (!ok)return;
                                var v = AutoInjectUI.TouchAutoInjectUI<IdiomTiaoZhanWordElementView>((GameObject)go);
                                IdiomWordElementViews[i1] = v;
                                Singleton<IdiomModel>.Instance.SetIdiomWordPosition(v.RectTransform,
                                    word.Index, false);
                                v.Init(this, i1, Data, word);
                            });
                        }
                        else
                        {
                            Singleton<IdiomModel>.Instance.SetIdiomWordPosition(IdiomWordElementViews[i].RectTransform, word.Index, false);
                            IdiomWordElementViews[i].Init(this, i1, Data, word);
                            GameObjectHelper.SetActiveSilent(IdiomWordElementViews[i].gameObject, true);
                        }
                    }

                    // Hides pooled cells left over from a board with more words.
                    if (IdiomWordElementViews.Count > Data.IdiomWords.Count)
                    {
                        for (var i = Data.IdiomWords.Count; i < IdiomWordElementViews.Count; i++)
                        {
                            GameObjectHelper.SetActiveSilent(IdiomWordElementViews[i].gameObject, false);
                        }
                    }

                    // Answers holds indices into IdiomWords. For example, Answers = [2, 5] makes
                    // tiles for words 2 and 5, placed at tile slots 0 and 1.
                    for (var i = 0; i < Data.Answers.Count; i++)
                    {
                        var word = Data.IdiomWords[Data.Answers[i]];
                        var i1 = i;
                        if (i >= IdiomAnswerElementViews.Count)
                        {
                            RInstancePrefabLoader.Load(PathUtils.IdiomAnswerElementViewResourcePath, true, Answars.transform, (ok, go) =>
                            {
                                if (!ok)return;
                                var v = AutoInjectUI.TouchAutoInjectUI<IdiomTiaoZhanAnswerElementView>((GameObject)go);
                                IdiomAnswerElementViews.Add(v);
                                v.Init(this, Data, word);
                                Singleton<IdiomModel>.Instance.SetIdiomWordPosition(v.RectTransform, i1, true);
                            });
                        }
                        else
                        {
                            IdiomAnswerElementViews[i].Init(this, Data, word);
                            Singleton<IdiomModel>.Instance.SetIdiomWordPosition(IdiomAnswerElementViews[i].RectTransform, i1, true);
                            GameObjectHelper.SetActiveSilent(IdiomAnswerElementViews[i].gameObject, true);
                        }
                    }

                    // On this path a banner is shown only when the board has at most 14 answer
                    // tiles.
                    if (IdiomSDKManager.canShowBanner && IdiomSDKManager.canMaskWord && Data.Answers.Count <= 14)
                    {
                        if (IdiomSDKManager.readyBannerAd())
                        {
                            IdiomSDKManager.reshowBannerAd();
                        }
                        else
                        {
                            IdiomSDKManager.loadBannerAd();
                        }
                    }
                    
                    if (IdiomAnswerElementViews.Count > Data.Answers.Count)
                    {
                        for (int i = Data.Answers.Count; i < IdiomAnswerElementViews.Count; i++)
                        {
                            GameObjectHelper.SetActiveSilent(IdiomAnswerElementViews[i].gameObject, false);
                        }
                    }

                    // Every word slot must be filled and enough tiles loaded before a cell is
                    // selected, because SetSelected and its views index these lists.
                    yield return new WaitUntil(() =>
                    {
                        return IdiomWordElementViews.Count >= Data.IdiomWords.Count && !IdiomWordElementViews.Contains(null) && IdiomAnswerElementViews.Count >= Data.Answers.Count;
                    });
                    SetSelected(null);
                }
	        }
        }

        /// <summary>
        /// Rebuilds only the words that are not yet done. Their cells and tiles go back to their
        /// starting positions and state, and finished words stay as they are.
        /// </summary>
        public void TiaoZhanRestart()
        {
            for (int i = 0; i < Data.IdiomWords.Count; i++)
            {
                var word = Data.IdiomWords[i];
                if (word.IsDone)continue;
                Singleton<IdiomModel>.Instance.SetIdiomWordPosition(IdiomWordElementViews[i].RectTransform,
                    word.Index, false);
                IdiomWordElementViews[i].Init(this, i, Data, word);
                GameObjectHelper.SetActiveSilent(IdiomWordElementViews[i].gameObject, true);
            }

            for (int i = 0; i < Data.Answers.Count; i++)
            {
                var word = Data.IdiomWords[Data.Answers[i]];
                if (word.IsDone)continue;
                IdiomAnswerElementViews[i].Init(this, Data, word);
                Singleton<IdiomModel>.Instance.SetIdiomWordPosition(IdiomAnswerElementViews[i].RectTransform, i, true);
                GameObjectHelper.SetActiveSilent(IdiomAnswerElementViews[i].gameObject, true);
            }
        }

        /// <summary>
        /// The first pass looks for an unused tile whose character matches the selected cell and
        /// places it. If none is found, the second pass takes the tile from another unfinished cell
        /// that was marked with that character and binds it to the selected cell, then re-checks
        /// the idioms. The hint count drops on every call.
        /// </summary>
        private void ToHint()
        {

            if (Model.IdiomActivity.IsAllFull())
            {
                //鉴于之前满需要,点击一次才能修改的,现在直接判断成功
                SetSelected(null);
            }
            bool isHint = false;
            // First pass: look for a free tile with the needed character.
            for (int i = 0; i < IdiomAnswerElementViews.Count; i++)
            {
                if (!IdiomAnswerElementViews[i].IdiomWord.IsUsed &&
                    IdiomAnswerElementViews[i].IdiomWord.Word.Equals(SelectedIdiomWord.IdiomWord.Word))
                {
                    IdiomAnswerElementViews[i].IdiomWord.Hint(true);
                    IdiomAnswerElementViews[i].SetAnswer(true);
                    isHint = true;
                    break;
                }
            }

            //替换判断,当没有匹配到时存在相同字情况，不管其是否使用，直接替换判断
            if (!isHint)
            {
                // Second pass: the only matching tile is already bound to some other cell.
                IdiomTiaoZhanAnswerElementView wrongAnswer = null;
                for (int i = 0; i < IdiomWordElementViews.Count; i++)
                {
                    if (!IdiomWordElementViews[i].IdiomWord.IsDone &&
                        IdiomWordElementViews[i].IdiomWord.IsSignWord &&
                        IdiomWordElementViews[i].IdiomWord.SignWord.Equals(SelectedIdiomWord.IdiomWord.Word)
                        && IdiomWordElementViews[i].IdiomAnswerView!=null)
                    {
                        wrongAnswer = IdiomWordElementViews[i].IdiomAnswerView;
                        //取消
                        IdiomWordElementViews[i].CancelSign(false);
                        break;
                    }
                }

                if (wrongAnswer != null)
                {
                    wrongAnswer.IdiomWord.Hint(true);
                    //绑定
                    SelectedIdiomWord.SetAnswer(wrongAnswer, true);
                }
                CheckIdiom(SelectedIndex);
            }
            // On the video path the count is already zero or below, so it drops further. Refresh
            // treats any value at or below zero as no free hints.
            Model.IdiomActivity.TiaoZhanTiShiTimes--;
            Model.IdiomActivity.SaveData();
            Refresh();
        }

        /// <summary>
        /// With no free hints left, a ready video pauses the timer, and both of its callbacks
        /// restart it. If no video is ready, this tap only requests a load and gives no hint.
        /// </summary>
        public void TiaoZhanHintEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Hint);
            //提示逻辑
            if (Model.IdiomActivity.TiaoZhanTiShiTimes <= 0)
            {
                if(IdiomSDKManager.isVideoReady())
                {
                    StopTime();
                    IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
                }
                else
                    IdiomSDKManager.loadVideo();
            }
            else
            {
                ToHint();
            }
        }

        /// <summary>
        /// The reward is reported first, then the timer resumes and the hint is applied.
        /// </summary>
        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "tiaoZhanHint");
            InitTiaoZhanTime();
            ToHint();
        }

        private void ShowVideoFail()
        {
            InitTiaoZhanTime();
            LogManager.LogWarning("tiaozhan hint video fail");
        }

        /// <summary>
        /// Shows either the free-hint count badge or the video icon, never both.
        /// </summary>
        public void Refresh()
        {
            bool isFreeHint = Model.IdiomActivity.TiaoZhanTiShiTimes > 0;
            GameObjectHelper.SetActiveSilent(HintCount.transform.parent.gameObject, isFreeHint);
            GameObjectHelper.SetActiveSilent(HintVideo.gameObject, !isFreeHint);
            if (isFreeHint)
            {
                LanguageManager.SetText(HintCount, Model.IdiomActivity.TiaoZhanTiShiTimes.ToString());
            }
        }
        /// <summary>
        /// The candidate cell indices, or null, go to the model. A result of -1 means no empty cell
        /// remains, which counts as a finished board and plays the win.
        /// </summary>
        public void SetSelected(List<int> indexs)
        {
            if (_isSuccess)return;
            var nextAnswerIndex = Model.IdiomActivity.GetNextAnswerIndex(indexs);
            var isEmpty = nextAnswerIndex == -1;
            if (isEmpty)
            {
                PlayRight();
            }
            else
            {
                SelectedIndex = nextAnswerIndex;
                SelectedIdiomWord.SetSelected();
            }
        }

        /// <summary>
        /// A missing line through the cell counts as done and right. If the horizontal idiom is
        /// unfinished or correct, the next cell is taken from it; otherwise from the vertical one;
        /// otherwise from anywhere. For example, a full but wrong horizontal idiom with an open
        /// vertical idiom moves the selection into the vertical one.
        /// </summary>
        public void CheckIdiom(int index)
        {
            List<int> horizontalIndexs = Model.IdiomActivity.GetIdiomIndexs(index, true);
            List<int> verticalIndexs = Model.IdiomActivity.GetIdiomIndexs(index, false);

            bool hDone = true;
            bool hRight = true;
            bool vDone = true;
			bool vRight = true;
            if (horizontalIndexs != null)
            {
                var state = RefreshIdiomState(horizontalIndexs, true);
                hDone = state.IsDone;
	            hRight = state.IsRight;
            }

            if (verticalIndexs != null)
            {
                var state = RefreshIdiomState(verticalIndexs, false);
                vDone = state.IsDone;
	            vRight = state.IsRight;
            }


            //选择下一个
            if (Model.IdiomActivity.IsAllFull())
            {
                GameObjectHelper.SetActiveSilent(Selected.gameObject, false);
                if (Model.IdiomActivity.IsAllRight())
                {
                    // The win count goes up only on this full-board path, not when SetSelected
                    // finds no empty cell.
                    Model.IdiomActivity.TiaoZhanTimes ++;
                    PlayRight();
                }
                else
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Error);
                    PlayError();
                }
                return;
            }

            if (horizontalIndexs != null
                && (!hDone || hRight))
            {
                SetSelected(horizontalIndexs);
                return;
            }
            if (verticalIndexs != null
                && (!vDone || vRight))
            {
                SetSelected(verticalIndexs);
                return;
            }
            SetSelected(null);
        }

        /// <summary>
        /// The isHorizontal argument is not used; the state comes from the model for the given
        /// indices alone.
        /// </summary>
        public IdiomState RefreshIdiomState(List<int> indexs, bool isHorizontal)
        {
            var state = Model.IdiomActivity.GetIdiomState(indexs);
            return state;
        }

        /// <summary>
        /// The "TiaoZhanTime" entry starts from the saved TiaoZhanUseTime. Each tick updates the
        /// label and saves the elapsed value, so hiding the view or watching a video resumes the
        /// count instead of restarting it.
        /// </summary>
        private void InitTiaoZhanTime()
        {
            Singleton<TimerTimeManager>.Instance.AddEveryDelegateToTimeCalc("TiaoZhanTime", Model.IdiomActivity.TiaoZhanUseTime,
                (pTime) =>
                {
                    Time.text = SystemTimeManager.GetTimeHourMinuteSecondFormat(pTime);
                    Model.IdiomActivity.TiaoZhanUseTime = pTime;
                    Model.IdiomActivity.SaveData();
                });
        }

        private void StopTime()
        {
            Singleton<TimerTimeManager>.Instance.RemoveFromTimeCalc("TiaoZhanTime");
        }
        /// <summary>
        /// The level is committed straight away: timer stopped, elapsed time copied for display,
        /// level advanced, time reset and saved. Input stays blocked while timed effects play: a
        /// sound at 0.1s, a reveal starting at 0.2s that shows one group of cells every 0.03s from
        /// the top left, and at 0.7s the success screen with the old Data, after which Data is
        /// cleared and input is unblocked.
        /// </summary>
        private void PlayRight()
        {
            //一句话闪过
            if (_isSuccess)return;
            Model.IdiomActivity.IsAllSign = false;
            _isSuccess = true;
            // A new GUID per win keeps this reveal loop's task group separate from any other.
            var groupName = ManagerMediator.GuidGenerator.GenerateGUID(ObjectType.GroupId).ToString();
            List<List<int>> indexsList = Model.IdiomActivity.GetSortIndexsLeftUpToRightDown();
            System.Action endAction = () =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.PassLevelFirwords);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                {
                    UIName = UIDefine.Name.IdiomFillInTheBlankSuccess,
                    ShowParams = new object[]{Data, false}
                });
                Data = null;
                Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
            };
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.PassLevel);
            }, 0.1f);
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                int index = 0;
                ManagerMediator.TaskQueueManager.LoopAction(() =>
                {
                    for(int i = 0;i<indexsList[index].Count;i++)
                    {
                        IdiomWordElementViews[indexsList[index][i]].SetWord(IdiomWordState.Answer);
                    }
                    index++;
                }, () => { return 0.03f; }, true, groupName, indexsList.Count);
            }, 0.2f);
            Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
            //隐藏选中
            GameObjectHelper.SetActiveSilent(Selected.gameObject, false);
            //直接胜利
            StopTime();
            Model.IdiomActivity.TiaoZhanUseTimeXianShi = Model.IdiomActivity.TiaoZhanUseTime;
            Model.IdiomActivity.CurrentLevel(null);
            Model.IdiomActivity.TiaoZhanLevel++;
            Model.IdiomActivity.TiaoZhanUseTime = 0;
            Model.IdiomActivity.SaveData();
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                endAction();
            }, 0.7f);
        }

        /// <summary>
        /// Marks every unfinished cell as an error; finished words keep their state.
        /// </summary>
        private void PlayError()
        {
            for (var i = 0; i < Data.IdiomWords.Count; i++)
            {
                if(IdiomWordElementViews[i].IdiomWord.IsDone)continue;
                IdiomWordElementViews[i].SetWord(IdiomWordState.Error);
            }
        }

        /// <summary>
        /// Clears the model's sign flag and resets every unfinished cell without effects; finished
        /// words are left unchanged.
        /// </summary>
        public void ResetWord()
        {
            Model.IdiomActivity.IsAllSign = false;
            for (var i = 0; i < Data.IdiomWords.Count; i++)
            {
                if (Data.IdiomWords[i].IsDone) continue;
                IdiomWordElementViews[i].SetWord(IdiomWordState.Reset, false);
            }
        }
    }
}
