/*
 * Drives one cell of an idiom fill-in-the-blank grid. Init binds the cell to its parent
 * IdiomFillInTheBlankUIView, its grid index, the level's IdiomData and its own IdiomWord, then
 * Reset draws the starting look. A click selects the cell by moving the parent's shared Selected
 * marker, but only when the rules in the click handler allow it. SetAnswer links an
 * IdiomAnswerElementView and shows its word as a sign; CancelSign unlinks it. SetWord maps each
 * IdiomWordState to a background sprite, text colour and optional tween. Beginner guides fire at
 * most once each, because their flags are saved in GameRecord.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using IFix;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomWordElementView : AutoInjectUI
    {
        [AutoUIInject(true)]
        public EventTriggerListener Click;

        [AutoUIInject("Tween")]
        public RectTransform TweenRectTransform;

        [AutoUIInject("Tween")]
        public Tween Tween;

        [AutoUIInject("Tween/BG")]
        public Image BG;

        [AutoUIInject("Tween/Barrier")]
        public Image Barrier;

        [AutoUIInject("Tween/Word")]
        public Text Word;

        /// <summary>
        /// Level data that is queried by Index to find out whether this cell is an answer slot or
        /// carries a barrier.
        /// </summary>
        public IdiomData Data;

        public IdiomWord IdiomWord;

        public int Index;

        /// <summary>
        /// Parent view that owns the shared Selected marker, SelectedIndex and the beginner-guide
        /// display.
        /// </summary>
        private IdiomFillInTheBlankUIView _view;

        /// <summary>
        /// Answer tile currently placed in this cell, or null when the cell holds none.
        /// </summary>
        public IdiomAnswerElementView IdiomAnswerView;

        protected override void OnRegister()
        {
            base.OnRegister();
            this.ViewEventTriggerActions.Add(this.Click, (Action)(() =>
            {
                Singleton<IdiomModel>.Instance.RestartCheckRedPackageTime();
                // Runs before any check, so every click passes -1 and false to the guide,
                // including clicks that are then ignored.
                this._view.SetBeginnerGuid(-1, false, Vector2.zero);
                // Ignored cells are non-answer cells with no barrier, non-answer cells whose
                // barrier is cleared, and any cell that is done or hinted. For example, a fixed
                // cell with an uncleared barrier passes and gets selected, but after ClearBarrier
                // sets IsIgnoreBarrier it is ignored.
                if (!this.Data.IsAnswer(this.Index) && (!this.Data.IsBarrier(this.Index) || this.Data.IsBarrier(this.Index) && this.IdiomWord.IsIgnoreBarrier) || (this.IdiomWord.IsDone || this.IdiomWord.IsHint))
                    return;
                ManagerMediator.AudioManager.PlayAudio(AudioId.Word);
                // A cell that already shows a sign word first returns its tile (CancelSign with
                // true) and goes empty before it is selected.
                if (this.IdiomWord.IsSignWord)
                    this.CancelSign(true);
                this.SetSelected();
            }));
        }

        public void Init(
          IdiomFillInTheBlankUIView view,
          int index,
          IdiomData data,
          IdiomWord word)
        {
            this._view = view;
            this.Index = index;
            this.Data = data;
            this.IdiomWord = word;
            this.Reset();
        }

        /// <summary>
        /// The final SetText runs after every branch, including the early breaks, and shows
        /// SignWord whenever a sign is present.
        /// </summary>
        public void SetWord(
          IdiomWordState idiomWordState,
          bool isTween = false,
          bool isHint = false)
        {
            switch (idiomWordState)
            {
                case IdiomWordState.Empty:
                    this.Word.enabled = false;
                    RSpriteLoader.SetSprite(this.BG, SpriteId.Panel_ChengYu_Kong);
                    break;
                case IdiomWordState.Exist:
                    this.Word.enabled = true;
                    RSpriteLoader.SetSprite(this.BG, SpriteId.Panel_ChengYu_GuDing);
                    this.Word.color = Color.black;
                    if (isTween)
                    {
                        this.PlayTween(IdiomWordElementView.TweenType.Error);
                        break;
                    }
                    break;
                case IdiomWordState.Sign:
                    // A finished word keeps its look; a late sign request changes only the text
                    // set at the end.
                    if (this.IdiomWord.IsDone)
                        break;
                    this.Word.enabled = true;
                    RSpriteLoader.SetSprite(this.BG, isHint ? SpriteId.Panel_ChengYu_YueDu2 : SpriteId.Panel_ChengYu_YueDu);
                    this.Word.color = Color.black;
                    break;
                case IdiomWordState.Answer:
                    this.Word.enabled = true;
                    RSpriteLoader.SetSprite(this.BG, SpriteId.Panel_ChengYu_ZhengQue);
                    this.Word.color = Color.white;
                    if (isTween)
                    {
                        this.PlayTween(IdiomWordElementView.TweenType.Right);
                        break;
                    }
                    break;
                case IdiomWordState.Error:
                    if (this.IdiomWord.IsDone || this.IdiomWord.IsHint)
                        break;
                    // The first error in the player's record shows guide 2 at this cell and saves
                    // the flag, so the guide appears only once.
                    if (!UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstError)
                    {
                        UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstError = true;
                        this._view.SetBeginnerGuid(2, true, (Vector2)this.transform.position);
                        UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Save();
                    }
                    this.Word.enabled = true;
                    RSpriteLoader.SetSprite(this.BG, SpriteId.Panel_ChengYu_XuanZe);
                    this.Word.color = Color.red;
                    if (isTween)
                    {
                        this.PlayTween(IdiomWordElementView.TweenType.Error);
                        break;
                    }
                    break;
            }
            LanguageManager.SetText(this.Word, this.IdiomWord.IsSignWord ? this.IdiomWord.SignWord : this.IdiomWord.Word);
        }

        /// <summary>
        /// The Right tween scales from 1 to (1.1, 1.2) over 0.1 s, with count 2 and Yoyo. Error
        /// moves from 3 units left of the current anchoredPosition back to that position in 0.05 s
        /// steps, with count 5. Barrier sets no data before PerformActing.
        /// </summary>
        public void PlayTween(IdiomWordElementView.TweenType tween)
        {
            switch (tween)
            {
                case IdiomWordElementView.TweenType.Right:
                    this.Tween.ActingType = ActingType.Scale;
                    this.Tween.TweenData.Time = 0.1f;
                    this.Tween.TweenData.From = (Vector4)Vector4.one;
                    // The Vector2-to-Vector4 conversion fills z and w with zero.
                    this.Tween.TweenData.To = (Vector4)new Vector2(1.1f, 1.2f);
                    this.Tween.TweenData.TweenCount = 2;
                    this.Tween.TweenData.LoopType = DG.Tweening.LoopType.Yoyo;
                    this.Tween.TweenData.DoTweenType = DG.Tweening.Ease.OutSine;
                    break;
                case IdiomWordElementView.TweenType.Error:
                    this.Tween.ActingType = ActingType.RectPosition;
                    this.Tween.TweenData.Time = 0.05f;
                    this.Tween.TweenData.From = (Vector4)(this.TweenRectTransform.anchoredPosition - new Vector2(3f, 0.0f));
                    this.Tween.TweenData.To = (Vector4)(this.TweenRectTransform.anchoredPosition + new Vector2(0.0f, 0.0f));
                    this.Tween.TweenData.TweenCount = 5;
                    this.Tween.TweenData.LoopType = DG.Tweening.LoopType.Yoyo;
                    this.Tween.TweenData.DoTweenType = DG.Tweening.Ease.OutSine;
                    break;
                case IdiomWordElementView.TweenType.Barrier:
                    break;
            }
            this.Tween.PerformActing();
        }

        public void SetSelected()
        {
            this._view.SelectedIndex = this.Index;
            // There is only one Selected marker; it is reparented under this cell and centred on
            // it.
            this._view.Selected.SetParent(this.RectTransform.transform);
            this._view.Selected.anchoredPosition = (Vector2)Vector3.zero;
            GameObjectHelper.SetActiveSilent(this._view.Selected.gameObject, true);
        }

        public void SetAnswer(
          IdiomAnswerElementView idiomAnswerView,
          bool isHint = false)
        {
            // The tile previously linked here is shown again before being replaced, so a cell
            // holds at most one tile.
            if ((UnityEngine.Object)this.IdiomAnswerView != (UnityEngine.Object)null)
                this.IdiomAnswerView.Show();
            this.IdiomAnswerView = idiomAnswerView;
            this.IdiomWord.SignWord = this.IdiomAnswerView.IdiomWord.Word;
            this.SetWord(IdiomWordState.Sign, false, isHint);
        }

        /// <summary>
        /// With isShow true, IdiomAnswerView must be non-null; with false, the tile stays hidden
        /// after unlinking.
        /// </summary>
        public void CancelSign(bool isShow)
        {
            this.IdiomWord.CancelSign();
            this.SetWord(IdiomWordState.Empty);
            if (isShow)
                this.IdiomAnswerView.Show();
            this.IdiomAnswerView = (IdiomAnswerElementView)null;
        }

        public void Reset()
        {
            this.IdiomWord.Reset();
            // Answer slots start empty with hidden text, and all other cells show their fixed
            // word.
            this.SetWord(this.Data.IsAnswer(this.Index) ? IdiomWordState.Empty : IdiomWordState.Exist);
            this.Word.enabled = !this.Data.IsAnswer(this.Index);
            bool flag = this.Data.IsBarrier(this.Index);
            this.Barrier.enabled = this.Data.IsBarrier(this.Index);
            this.IdiomAnswerView = (IdiomAnswerElementView)null;
            // Only the first barrier cell ever set up triggers guide 1 at its position; the saved
            // flag blocks every later one.
            if (!(flag && !UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstDeblocking))
                return;
            UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstDeblocking = true;
            this._view.SetBeginnerGuid(1, true, (Vector2)this.transform.position);
            UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Save();
        }

        public void ClearBarrier()
        {
            // Plays a smoke effect on the tween object with an empty completion callback, then
            // hides the barrier image.
            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.SmokePuff, this.Tween.transform).Play((Action<GameObject>)(viewGameObject => { }));
            this.Barrier.enabled = false;
            // After this, the click check treats the cell as having no barrier.
            this.IdiomWord.IsIgnoreBarrier = true;
        }

        public enum TweenType
        {
            Right,
            Error,
            Barrier,
        }
    }
}
