/*
 * A tappable candidate character in the fill-in-the-blank puzzle. Init binds it to the puzzle
 * view, the idiom data and an IdiomWord. A click hands the element to the view's selected blank
 * slot, hides it and asks the view to check the idiom. IdiomWord.IsUsed blocks repeat clicks until
 * Show clears it.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomAnswerElementView : AutoInjectUI
    {
        [AutoUIInject(true)]
        public EventTriggerListener Click;
        [AutoUIInject("Tween/Word")]
        public Text Word;
        [AutoUIInject("Tween")]
        public SDK.Tween Tween;
        private IdiomData _data;
        public IdiomWord IdiomWord;
        private IdiomFillInTheBlankUIView _view;

        protected override void OnRegister()
        {
            base.OnRegister();
            ViewEventTriggerActions.Add(Click, () =>
            {
                if (IdiomWord.IsUsed)
                return;

                ManagerMediator.AudioManager.PlayAudio(AudioId.WordSign);
                Singleton<IdiomModel>.Instance.RestartCheckRedPackageTime();
                // The beginner flag is read before SetAnswer so the guide is skipped only when
                // SetAnswer turns it on: false before and true after skips; every other pair of
                // values calls SetBeginnerGuid.
                var isOpenBeginner = Singleton<IdiomModel>.Instance.IsOpenBeginner;
                SetAnswer();
                if (isOpenBeginner || !Singleton<IdiomModel>.Instance.IsOpenBeginner)
                {
                    _view.SetBeginnerGuid();
                }
            });
        }

        public void Init(IdiomFillInTheBlankUIView view, IdiomData data, IdiomWord word)
        {
            _view = view;
            _data = data;
            IdiomWord = word;
            Word.SetText(IdiomWord.Word);
            _data.IsAnswer(IdiomWord.Index);
            // Used and hint flags are reset and the tween target's scale is set to one, so a
            // reused element starts clickable at normal size.
            IdiomWord.IsUsed = false;
            IdiomWord.IsHint = false;
            Tween.transform.localScale = Vector3.one;
        }

        //提示触发(真)
        public void SetAnswer(bool isHint = false)
        {
            _view.SelectedIdiomWord.SetAnswer(this, isHint);
            // Hide marks the word used before CheckIdiom runs, so the check sees this character as
            // placed.
            Hide();
            _view.CheckIdiom(_view.SelectedIndex);
        }

        public void Hide()
        {
            IdiomWord.IsUsed = true;
            Tween.PerformActing();
        }

        public void Show()
        {
            // Clearing IsUsed makes the element clickable again; the reverse tween plays the hide
            // animation backwards.
            IdiomWord.IsUsed = false;
            Tween.PerformReverseActing();
        }
    }
}
