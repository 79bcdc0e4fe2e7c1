/*
 * Drives the result screen shown after a fill-in-the-blank idiom puzzle is solved. It runs in one
 * of two layouts, chosen by the IsMain flag. The main-level layout has a next-level button, an
 * unlock-preview slider and a one-time promotion popup. The challenge layout has an elapsed-time
 * label, a treasure box or word reward, and a Continue or Finish button. The IdiomData and the
 * mode are taken from ShowParams on first open and restored from StateKeepParam on a
 * back-navigation reopen. Going to the next level ends in showAdEnd, which closes this UI and
 * dispatches the refresh and next-level signals.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using DG.Tweening;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomFillInTheBlankSuccessUIView : IdiomBaseUIView
    {
        [AutoUIInject(nameof(Home))]
        public SDK.UI.EventTriggerListener Home;
        [AutoUIInject(nameof(NextLevel))]
        public SDK.UI.EventTriggerListener NextLevel;
        [AutoUIInject("NextLevel/Icon")]
        public Transform NextLevelIcon;
        [AutoUIInject("IdiomsScrollView")]
        public IdiomScrollView IdiomView;
        [AutoUIInject("Title/Main")]
        public GameObject TitleMain;
        [AutoUIInject("Title/TiaoZhan")]
        public GameObject TitleTiaoZhan;
        [AutoUIInject("Title/Main/Level")]
        public Text Level;
        [AutoUIInject(nameof(TiaoZhan))]
        public GameObject TiaoZhan;
        [AutoUIInject("TiaoZhan/TiaoZhanTime/Value")]
        public Text TiaoZhanTime;
        [AutoUIInject("TiaoZhan/Reward")]
        public GameObject Reward;
        [AutoUIInject("TiaoZhan/Reward/Icon")]
        public SDK.Tween RewardTween;
        [AutoUIInject("TiaoZhan/Reward/Icon")]
        public Image RewardIcon;
        [AutoUIInject("TiaoZhan/Continue")]
        public SDK.UI.EventTriggerListener Continue;
        [AutoUIInject("TiaoZhan/Finish")]
        public SDK.UI.EventTriggerListener Finish;
        [AutoUIInject(nameof(Tip))]
        public Image Tip;
        [AutoUIInject("IdiomUITitleElementView")]
        public IdiomUITitleElementView IdiomUITitleView;
        [AutoUIInject(nameof(OpenPreviewView))]
        public GameObject OpenPreviewView;
        [AutoUIInject("OpenPreviewView/Slider")]
        public Slider Slider;
        [AutoUIInject("OpenPreviewView/Hint")]
        public Text Hint;
        /// <summary>
        /// RefreshOpenPreviewView indexes elements 0 and 1 directly, so this array must hold at
        /// least two slots.
        /// </summary>
        [AutoUIInject("OpenPreviewView/NextLevel?", 1, 2)]
        public OpenPreviewLevelElementView[] OpenPreviewLevelViews;
        [AutoUIInject(nameof(Mask))]
        public GameObject Mask;
        [AutoUIInject(nameof(IdiomExplainMask))]
        public GameObject IdiomExplainMask;
        [AutoUIInject("PromotePopup")]
        public GameObject PromotePopup;
        [AutoUIInject("PromotePopup/IconPlayer/Head")]
        public Image PromotePopupIconPlayerHead;
        [AutoUIInject("PromotePopup/IconPlayer/Body")]
        public Image PromotePopupPlayerBody;
        [AutoUIInject("PromotePopup/IconHome")]
        public Image PromotePopupIconHome;
        [AutoUIInject("PromotePopup/IconTankeCard")]
        public Image PromotePopupIconTankeCard;
        [AutoUIInject("PromotePopup/Sure")]
        public SDK.UI.EventTriggerListener PromotePopupSure;
        [AutoUIInject("PromotePopup/Cancel")]
        public SDK.UI.EventTriggerListener PromotePopupCancel;
        [AutoUIInject("PromotePopup/Hint")]
        public Text PromotePopupHint;
        [AutoUIInject("IdiomExplain")]
        public IdiomExplainElementView IdiomExplainView;
        /// <summary>
        /// True selects the main-level layout and false the challenge layout; it is stored in
        /// StateKeepParam slot 1 so a reopen keeps the same mode.
        /// </summary>
        public bool IsMain;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            IdiomData data;
            // On a fresh open both parameters are copied into StateKeepParam, because the reopen
            // branch below reads only from there.
            if (!IsBackOpen)
            {
                data = ShowParams.GetParam<IdiomData>(0);
                StateKeepParam.SetParam(0, data);
                IsMain = ShowParams.GetParam<bool>(1);
                StateKeepParam.SetParam(1, IsMain);
            }
            else
            {
                data = StateKeepParam.GetParam<IdiomData>(0);
                IsMain = StateKeepParam.GetParam<bool>(1);
            }

            Refresh();

            // The overlays start hidden; in main mode, RefreshTip further down may switch
            // PromotePopup and Mask back on.
            IdiomExplainView.RectTransform.gameObject.SetActiveSilent(false);
            PromotePopup.SetActiveSilent(false);
            Mask.SetActiveSilent(false);
            IdiomExplainMask.SetActiveSilent(false);

            IdiomView.Init(this, data);

            IdiomSDKManager.hideBannerAd();
            // Only the flag is set here; the native ad is actually shown by RefreshTip when no
            // popup appears, or by ShowNative.
            if (IdiomSDKManager.readyNative())
            {
                IdiomSDKManager.isShowNative = true;
            }
            OpenPreviewView.SetActiveSilent(IsMain);
            NextLevel.gameObject.SetActiveSilent(IsMain);
            Tip.gameObject.SetActiveSilent(IsMain);
            TiaoZhan.SetActiveSilent(!IsMain);
            TitleMain.gameObject.SetActiveSilent(IsMain);
            TitleTiaoZhan.gameObject.SetActiveSilent(!IsMain);
            // The level label uses Model.Level - 1, the same value RefreshOpenPreviewView treats
            // as the current level.
            if (IsMain)
            {
                IdiomView.Transform.localPosition = new Vector2(IdiomView.Transform.localPosition.x, 272);
                RefreshTip();
                RefreshOpenPreviewView();
                Level.text = ManagerMediator.TextDict.GetString(TextDictType.LevelCount, Model.Level - 1);
            }
            else
            {
                Reward.gameObject.SetActiveSilent(false);
                // Exactly one of Continue and Finish is active: Continue while fewer than 3
                // challenge attempts are recorded, Finish from 3 on.
                Continue.gameObject.SetActiveSilent(Model.IdiomActivity.TiaoZhanTimes < 3);
                Finish.gameObject.SetActiveSilent(Model.IdiomActivity.TiaoZhanTimes >= 3);
                IdiomView.Transform.localPosition = new Vector2(IdiomView.Transform.localPosition.x, 68);
                TiaoZhanTime.text = ManagerMediator.TextDict.GetString(TextDictType.IdiomTiaoZhanTime, SystemTimeManager.GetTimeHourMinuteSecondFormat(Model.IdiomActivity.TiaoZhanUseTimeXianShi));
                // Reward stays hidden until TiaoZhanRewardEffect runs 0.5 s later and decides
                // between the box and the word reward.
                ManagerMediator.TaskQueueManager.DelayAction(() => TiaoZhanRewardEffect(), 0.5f);
            }
        }

        public void ShowNative()
        {
            if (IdiomSDKManager.readyNative())
                IdiomSDKManager.showNative();
        }

        public void Refresh()
        {
            IdiomUITitleView.Refresh(ToString());
        }

        /// <summary>
        /// Shows the promotion popup at most once per template id, because the shown id is stored
        /// in Model.PromotePopupId and saved. For example, with stored id 4 and template 5 the
        /// popup opens and 5 is saved, and a later call with template 5 takes the early return.
        /// Both early returns show a native ad instead, if one is ready.
        /// </summary>
        public void RefreshTip()
        {
            var yangChengConfig = Model.GetYangChengTemplate();
            Tip.gameObject.SetActiveSilent(yangChengConfig != null);
            if (yangChengConfig == null)
            {
                if (IdiomSDKManager.readyNative())
                    IdiomSDKManager.showNative();
                return;
            }
            if (yangChengConfig.TemplateId <= Model.PromotePopupId)
            {
                if (IdiomSDKManager.readyNative())
                    IdiomSDKManager.showNative();
                return;
            }

            Model.PromotePopupId = yangChengConfig.TemplateId;
            Model.SaveData();

            // The sprite is chosen by the integer value of Type, so that value must fall within
            // 0..2 of _tipSpriteIds.
            Tip.SetSprite(_tipSpriteIds[(int)yangChengConfig.Type]);

            PromotePopup.SetActiveSilent(true);
            Mask.SetActiveSilent(true);

            // Head and body share one parent, so toggling the parent shows or hides the whole
            // player icon.
            PromotePopupIconPlayerHead.transform.parent.gameObject.SetActiveSilent(yangChengConfig.Type == IdiomYangChengType.PLAYER);
            PromotePopupIconHome.gameObject.SetActiveSilent(yangChengConfig.Type == IdiomYangChengType.HOME);
            PromotePopupIconTankeCard.gameObject.SetActiveSilent(yangChengConfig.Type == IdiomYangChengType.TANKE_CARD);

            switch (yangChengConfig.Type)
            {
                case IdiomYangChengType.PLAYER:
                    Model.SetYangChengIcon(PromotePopupIconPlayerHead, "Player", "Head", yangChengConfig.Level);
                    Model.SetYangChengIcon(PromotePopupPlayerBody, "Player", "Body", yangChengConfig.Level);
                    PromotePopupHint.SetText(ManagerMediator.TextDict.GetString(TextDictType.BackHomeCanTiShengXiuWei));
                    break;
                case IdiomYangChengType.HOME:
                    Model.SetYangChengIcon(PromotePopupIconHome, "Home", "Home", yangChengConfig.Level);
                    PromotePopupHint.SetText(ManagerMediator.TextDict.GetString(TextDictType.BackHomeCanTiShengJingJie));
                    break;
                // No icon sprite is set for this type; only the hint text changes.
                case IdiomYangChengType.TANKE_CARD:
                    PromotePopupHint.SetText(ManagerMediator.TextDict.GetString(TextDictType.BackHomeCanXunXian));
                    break;
            }
        }

        private static TextDictType[] _yangChengTextDictTypes = new TextDictType[]
        {
            TextDictType.XiuWei,
            TextDictType.XianJing,
            TextDictType.XunXian,
        };

        /// <summary>
        /// RefreshOpenPreviewView indexes this array by the integer value of
        /// TableTemplateRole.Type, and each entry is formatted with the number of levels left.
        /// </summary>
        private static TextDictType[] _textDictTypes = new TextDictType[]
{
            TextDictType.NoEnoughTiShengXiuWei,
            TextDictType.NoEnoughTiShengJingJie,
            TextDictType.NoEnoughXunXian,
};

        private static SpriteId[] _tipSpriteIds = new SpriteId[]
        {
            SpriteId.Image_JieSuan_TiShi_JinSheng,
            SpriteId.Image_JieSuan_TiShi_TiSheng,
            SpriteId.Image_JieSuan_TiShi_XianYou,
        };

        /// <summary>
        /// One slot of the unlock preview, showing a TableTemplateRole row's FinishLevel and an
        /// icon picked by (int)Type from _spriteIds.
        /// </summary>
        public class OpenPreviewLevelElementView : UIElementView
        {
            [AutoUIInject(nameof(Icon))]
            public Image Icon;
            [AutoUIInject(nameof(Level))]
            public Text Level;
            public OpenPreviewLevelElementView(Transform elementViewTransform, SDK.UI.EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate) { }

            private static SpriteId[] _spriteIds = new SpriteId[]
            {
             SpriteId.Image_JieSuan_RenShengJi,
             SpriteId.Image_JieSuan_FangShengJi,
             SpriteId.Image_JieSuan_XunXian,
            };

            /// <summary>
            /// An id of -1 or a missing table row hides the slot, so callers can pass -1 to leave a
            /// slot empty.
            /// </summary>
            public void Init(int id)
            {
                if (id == -1)
                {
                    RectTransform.gameObject.SetActiveSilent(false);
                    return;
                }
                var config = ManagerMediator.DataManager.GetTableData<TableTemplateRole>(id);
                RectTransform.gameObject.SetActiveSilent(config != null);
                if (config == null)
                    return;
                Level.SetText(ManagerMediator.TextDict.GetString(TextDictType.LevelCount, config.FinishLevel));
                Icon.SetSprite(_spriteIds[(int)config.Type]);
            }
        }
        /// <summary>
        /// Let c = Model.Level - 1. If row TemplateId+1 exists, slot 0 shows the current template
        /// and slot 1 the next one, with the slider at clamp(c / FinishLevel * 0.6, 0.1, 0.55). For
        /// example, c=5 and FinishLevel=10 give 0.3, and c=10 gives 0.6, clamped to 0.55. If that
        /// row does not exist, slot 0 is hidden, slot 1 shows the current template, and the slider
        /// is c / FinishLevel * 0.9, so 5/10 gives 0.45.
        /// </summary>
        public void RefreshOpenPreviewView()
        {
            var templateRoleConfig = Model.GetNextLevelTemplateRole(Model.Level - 1);
            OpenPreviewView.SetActiveSilent(templateRoleConfig != null);
            if (templateRoleConfig == null)
                return;

            int nextConfigId = ManagerMediator.DataManager.IsTableContainsRow<TableTemplateRole>(templateRoleConfig.TemplateId + 1) ?
                templateRoleConfig.TemplateId + 1 : -1;
            var slidverValue = 0f;
            // The hint is formatted with the number of levels left, for example FinishLevel 10 and
            // c=5 give 5.
            var leftLevel = templateRoleConfig.FinishLevel - (Model.Level - 1);
            if (nextConfigId == -1)
            {
                OpenPreviewLevelViews[0].Init(-1);

                OpenPreviewLevelViews[1].Init(templateRoleConfig.TemplateId);
                slidverValue = MathUtils.SafeDivideFloat(Model.Level - 1, templateRoleConfig.FinishLevel) * 0.9f;
            }
            else
            {
                var nextConfig = ManagerMediator.DataManager.GetTableData<TableTemplateRole>(templateRoleConfig.TemplateId + 1);
                OpenPreviewLevelViews[0].Init(templateRoleConfig.TemplateId);
                OpenPreviewLevelViews[1].Init(nextConfig.TemplateId);
                slidverValue = Mathf.Clamp((Model.Level - 1f) / templateRoleConfig.FinishLevel * 0.60f, 0.1f, 0.55f);
            }
            Hint.SetText(ManagerMediator.TextDict.GetString(_textDictTypes[(int)templateRoleConfig.Type], leftLevel));
            Slider.value = slidverValue;
        }
        /// <summary>
        /// The checks run in this order. With no TiLi, the get-TiLi UI opens and nothing else
        /// happens. Levels up to 10 skip ads. Level 11 may request a store review instead of an ad.
        /// Otherwise an interstitial is shown if one is ready, with showAdEnd as its callback. If
        /// none is ready, a load is requested and play continues at once.
        /// </summary>
        public void NextLevelEvent()
        {
            if (Model.TiLi <= 0)
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.IdiomGetTiLi
                });
                return;
            }
            if (Model.Level <= 10)
            {
                showAdEnd();
                return;
            }
            if (Model.Level == 11 && ConfigManager.AppInfoConfig.IsNextVersion() == false && ConfigManager.AppInfoConfig.GetAppIsIOSScore())
            {
                AllSDKManager.RequestStoreReview();
                showAdEnd();
                return;
            }
            if (IdiomSDKManager.readyInterstitialAd())
            {
                IdiomSDKManager.showInterstitialAd(showAdEnd);
                return;
            }
            { Debug.Log("====没有全屏视频广告===="); IdiomSDKManager.loadInterstitialAd(null); showAdEnd(); } 
        }

        /// <summary>
        /// Raycasts stay blocked for 1.1 s while the TiLi effect moves from the title's TiLi icon
        /// to NextLevelIcon. The delayed action then unblocks input, closes this UI, and dispatches
        /// the main refresh and next-level signals. The banner is reshown only when it is allowed,
        /// words are not masked and an ad is ready.
        /// </summary>
        private void showAdEnd()
        {
            Singleton<UIModel>.Instance.UIBlockRaycastShow = true;
            Model.SetTiLi(-1);
            ManagerMediator.UIDynamicEffectManager.Open(SDK.UI.UIDynamicEffectName.ConsumeTiLi).Play((viewGameObject) =>
            {
                if (null == viewGameObject)
                    return;

            }, null, new object[] { IdiomUITitleView.TiLiIcon, NextLevelIcon });

            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                Singleton<UIModel>.Instance.UIBlockRaycastShow = false;
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                SignalManager.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
                SignalManager.ViewSignalManager.IdiomFillInTheBlankNextLevelSignal.Dispatch();
                if (IdiomSDKManager.canShowBanner && !IdiomSDKManager.canMaskWord && IdiomSDKManager.readyBannerAd())
                    IdiomSDKManager.reshowBannerAd();
            }, 1.1f);
        }

        /// <summary>
        /// Undoes the native-ad state set in InitAfterShow and requests a fresh native ad for the
        /// next showing.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            IdiomSDKManager.cleanNative();
            IdiomSDKManager.loadNative();
            IdiomSDKManager.isShowNative = false;
            LogManager.LogInfo("cleanNative called");
        }

        /// <summary>
        /// A box reward is given only when TiaoZhanUseTimeXianShi is at most 60; otherwise the word
        /// reward is given. In the box case the closed box tweens, the open sprite appears after
        /// 1.2 s, and the reward UI opens 0.2 s later, 1.4 s after this call. IsHaveBox and
        /// IsGetWord on the activity model record which reward was chosen.
        /// </summary>
        private void TiaoZhanRewardEffect()
        {
            bool isHaveReward = Model.IdiomActivity.TiaoZhanUseTimeXianShi <= 60;
            Reward.gameObject.SetActiveSilent(isHaveReward);
            Model.IdiomActivity.IsHaveBox = isHaveReward;
            Model.IdiomActivity.IsGetWord = false;
            if (isHaveReward)
            {
                RewardIcon.SetSprite(SpriteId.Image_DaBaoXiang_Guan);
                PlayRewardTween();
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    RewardIcon.SetSprite(SpriteId.Image_DaBaoXiang_Kai);
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        Reward.gameObject.SetActiveSilent(false);
                        GetTiaoZhanReward();
                    }, 0.2f);
                }, 1.2f);
            }
            else
            {
                GetWordReward();
            }
        }

        /// <summary>
        /// Plays three yoyo loops of 0.45 s each between 0.4 and 1.
        /// </summary>
        private void PlayRewardTween()
        {
            RewardTween.TweenData.Time = 0.45f;
            RewardTween.TweenData.From = new Vector2(0.4f, 0.4f);
            RewardTween.TweenData.To = Vector2.one;
            RewardTween.TweenData.LoopType = LoopType.Yoyo;
            RewardTween.TweenData.DoTweenType = Ease.OutSine;
            RewardTween.TweenData.TweenCount = 3;
            RewardTween.PerformActing();
        }

        /// <summary>
        /// If the table has no row for the reward template id, nothing opens.
        /// </summary>
        private void GetTiaoZhanReward()
        {
            int tiaoZhanRewardId = Model.IdiomActivity.GetTiaoZhanRewardTemplateId();
            var tiaoZhanRewardConfig = ManagerMediator.DataManager.GetTableData<TableTemplateTiaoZhan>(tiaoZhanRewardId);
            if (tiaoZhanRewardConfig == null)
                return;
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.IdiomGetSomethingSuccess,
                ShowParams = new object[] { tiaoZhanRewardConfig.ItemId, tiaoZhanRewardConfig.Count },
            });
        }
        /// <summary>
        /// randIndex stays -1 when there is no word config, and then null is passed as the last
        /// show parameter instead of a character. Random.Range with int arguments excludes its
        /// upper bound, so the chosen index stays below Idiom.Length.
        /// </summary>
        public void GetWordReward()
        {
            Model.IdiomActivity.IsGetWord = true;
            TableTemplateDianGuWord wordsConfig = Model.IdiomActivity.GetIdiomDianWordId();
            int randIndex = -1;
            if (wordsConfig != null)
            {
                randIndex = Random.Range(0, wordsConfig.Idiom.Length);
                Model.IdiomActivity.SetIdiomDianGuDictionary(wordsConfig, randIndex);
            }
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.IdiomGetSomethingSuccess,
                ShowParams = new object[] { 7, 1.0f, -1, randIndex == -1 ? null : wordsConfig.Idiom[randIndex].ToString() },
            });
        }
        /// <summary>
        /// When no video is ready, this only requests a load and opens nothing; the player has to
        /// press Continue again.
        /// </summary>
        public void ContinueEvent()
        {
            if (IdiomSDKManager.isVideoReady())
            {
                IdiomSDKManager.showVideo(StartTiaoZhanEvent, ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.loadVideo();
            }
        }

        public void StartTiaoZhanEvent()
        {
            AllSDKManager.RewardReport("rewardSuccess", "fillInTheBlankSuccessTiaoZhanStart");
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
            {
                UIName = UIDefine.Name.IdiomGetTiShi
            });
        }

        /// <summary>
        /// If the video fails, this result UI closes without starting the challenge.
        /// </summary>
        private void ShowVideoFail()
        {
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
        }
    }
}
