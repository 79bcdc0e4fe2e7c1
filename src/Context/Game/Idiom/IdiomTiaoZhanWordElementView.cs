/*
 * Draws one cell of the challenge grid from its IdiomWord state, choosing the background sprite,
 * text colour and text, and plays a shake or scale tween. A cell is linked to the owning main view
 * and to at most one answer element whose word it shows. SetAnswer places an answer and CancelSign
 * removes it, showing that element again. A click on a cell that is not done clears any answer
 * placed in it and moves the main view's shared selection marker onto the cell. Init must run
 * before the first click, because the handler reads IdiomWord and the main view.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomTiaoZhanWordElementView : AutoInjectUI
    {
        [AutoUIInject(true)] public EventTriggerListener Click;
        [AutoUIInject("Tween")] public RectTransform TweenRectTransform;
        [AutoUIInject("Tween")] public Tween Tween;
        [AutoUIInject("Tween/BG")] public Image BG;
        [AutoUIInject("Tween/Barrier")] public Image Barrier;
        [AutoUIInject("Tween/Word")] public Text Word;
        public IdiomData Data;
        public IdiomWord IdiomWord;
        public int Index;
        private IdiomTiaoZhanMainUIView _view;

        /// <summary>
        /// The answer element whose word this cell shows, or null when nothing is placed in it.
        /// </summary>
        public IdiomTiaoZhanAnswerElementView IdiomAnswerView;

        public enum TweenType
        {
            Right,
            Error,
            Barrier
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            // If every blank is already signed, the whole board is reset first. A placed word is
            // then cancelled with its answer tile shown again, and the cell becomes selected.
            ViewEventTriggerActions.Add(Click, delegate
            {
                if (IdiomWord.IsDone) return;
                if (Singleton<IdiomModel>.Instance.IdiomActivity.IsAllSign) _view.ResetWord();
                ManagerMediator.AudioManager.PlayAudio(AudioId.Word);

                if (IdiomWord.IsSignWord)
                {
                    CancelSign(true);
                }

                SetSelected();
            });
        }

        public void Init(IdiomTiaoZhanMainUIView view, int index, IdiomData data, IdiomWord word)
        {
            _view = view;
            Index = index;
            Data = data;
            IdiomWord = word;
            Barrier.gameObject.SetActiveSilent(false);
            Reset();
        }

        public void SetWord(IdiomWordState idiomWordState, bool isTween = false, bool isHint = false)
        {
            switch (idiomWordState)
            {
                case IdiomWordState.Empty:
                    Word.enabled = false;
                    BG.SetSprite(SpriteId.Panel_ChengYu_Kong);
                    break;
                case IdiomWordState.Exist:
                    Word.enabled = true;
                    BG.SetSprite(SpriteId.Panel_ChengYu_GuDing);
                    Word.color = Color.black;
                    if (isTween)
                        PlayTween(TweenType.Error);
                    break;
                case IdiomWordState.Sign:
                    // A cell that is done keeps its look here. The break skips only the styling,
                    // so the text below is still set.
                    if (IdiomWord.IsDone) break;
                    Word.enabled = true;
                    BG.SetSprite(isHint ? SpriteId.Panel_ChengYu_TiShi : SpriteId.Panel_ChengYu_DaYi);
                    Word.color = Color.black;
                    break;
                case IdiomWordState.Answer:
                    Word.enabled = true;
                    BG.SetSprite(SpriteId.Panel_ChengYu_ZhengQue);
                    Word.color = Color.white;
                    if (isTween)
                        PlayTween(TweenType.Right);
                    break;
                case IdiomWordState.Error:
                    if (IdiomWord.IsDone) break;
                    Word.enabled = true;
                    BG.SetSprite(SpriteId.Panel_ChengYu_XuanZe);
                    Word.color = Color.red;
                    if (isTween)
                        PlayTween(TweenType.Error);
                    break;
                case IdiomWordState.Reset:
                    Word.enabled = true;
                    BG.SetSprite(SpriteId.Panel_ChengYu_DaiPanDuan);
                    Word.color = Color.black;
                    break;
            }

            // While an answer is placed, the placed word is shown, otherwise the cell's own word.
            // In the Empty case the text is set but stays disabled.
            LanguageManager.SetText(Word, IdiomWord.IsSignWord ? IdiomWord.SignWord : IdiomWord.Word);
        }

        /// <summary>
        /// Error shakes the cell from 3 units left of its current anchored position back to that
        /// position, 0.05s per leg over 5 yoyo loops. Right scales from 1 to (1.1, 1.2) and back
        /// over 2 loops of 0.1s.
        /// </summary>
        public void PlayTween(TweenType tween)
        {
            if (tween == TweenType.Error)
            {
                Tween.ActingType = ActingType.RectPosition;
                Tween.TweenData.Time = 0.05f;
                Tween.TweenData.From = TweenRectTransform.anchoredPosition - new Vector2(3, 0);
                Tween.TweenData.To = TweenRectTransform.anchoredPosition + new Vector2(0, 0);
                Tween.TweenData.TweenCount = 5;
                Tween.TweenData.LoopType = DG.Tweening.LoopType.Yoyo;
                Tween.TweenData.DoTweenType = DG.Tweening.Ease.InOutSine;
            }
            else if (tween == TweenType.Right)
            {
                Tween.ActingType = ActingType.Scale;
                Tween.TweenData.Time = 0.1f;
                Tween.TweenData.From = Vector4.one;
                Tween.TweenData.To = new Vector2(1.1f, 1.2f);
                Tween.TweenData.TweenCount = 2;
                Tween.TweenData.LoopType = DG.Tweening.LoopType.Yoyo;
                Tween.TweenData.DoTweenType = DG.Tweening.Ease.InOutSine;
            }
            else if (tween == TweenType.Barrier)
            {
            }

            Tween.PerformActing();
        }

        /// <summary>
        /// The main view owns a single Selected marker. Reparenting it under this cell and zeroing
        /// its position moves it here, and SelectedIndex records which cell holds it.
        /// </summary>
        public void SetSelected()
        {
            _view.SelectedIndex = Index;
            _view.Selected.SetParent(RectTransform.transform);
            _view.Selected.anchoredPosition = Vector3.zero;
            _view.Selected.gameObject.SetActiveSilent(true);
        }

        /// <summary>
        /// Any previous answer element is shown again before it is replaced, so overwriting a cell
        /// never leaves a tile hidden. A hint marks the word done, so it is drawn as a fixed Exist
        /// cell and later clicks on it are ignored.
        /// </summary>
        public void SetAnswer(IdiomTiaoZhanAnswerElementView idiomAnswerView, bool isHint = false)
        {
            if (IdiomAnswerView != null) IdiomAnswerView.Show();
            IdiomAnswerView = idiomAnswerView;
            if (isHint)
                IdiomWord.IsDone = true;
            IdiomWord.SignWord = IdiomAnswerView.IdiomWord.Word;
            SetWord(IdiomWord.IsDone ? IdiomWordState.Exist : IdiomWordState.Sign, false, isHint);
        }

        /// <summary>
        /// When isShow is true, IdiomAnswerView must not be null, because it is dereferenced. With
        /// false, the answer tile stays hidden.
        /// </summary>
        public void CancelSign(bool isShow)
        {
            IdiomWord.CancelSign();
            SetWord(IdiomWordState.Empty);
            if (isShow)
                IdiomAnswerView.Show();
            IdiomAnswerView = null;
        }

        /// <summary>
        /// Answer positions start empty with their text hidden, and the other positions show their
        /// fixed word. The linked answer is dropped without being shown again.
        /// </summary>
        public void Reset()
        {
            IdiomWord.Reset();
            SetWord(Data.IsAnswer(Index) ? IdiomWordState.Empty : IdiomWordState.Exist);
            Word.enabled = !Data.IsAnswer(Index);
            var isBarrier = Data.IsBarrier(Index);
            IdiomAnswerView = null;
        }
    }
}
