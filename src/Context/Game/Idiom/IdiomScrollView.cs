/*
 * Shows a scrolling list of idioms for the fill-in-the-blank success view. Init stores the view
 * and data before building the wrapped content, since the element count is read from that data.
 * Each element gets an IdiomElementView that is refreshed with its index, the view and the data.
 */
using UnityEngine;
using com.bribevex.SDK.UI;
using com.bribevex.SDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomScrollView : UIScrollElementView
    {
        private IdiomData _idiomData;
        private IdiomFillInTheBlankSuccessUIView _view;

        public IdiomScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init(IdiomFillInTheBlankSuccessUIView view, IdiomData idiomData, int scrollbarValue = 0)
        {
            _view = view;
            _idiomData = idiomData;
            // Must come after storing _idiomData, because building the wrap content calls
            // ElementCount.
            InitUIWrapContent();
            SetScrollbarValue(scrollbarValue);
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.IdiomElementViewResourcePath;
        }

        public override int ElementCount()
        {
            return _idiomData.Idioms.Count;
        }

        public override void OnInitializeElement(GameObject go, int elementIndex)
        {
            // Adds or fetches the injected IdiomElementView on the reused element object and
            // redraws it for this index.
            AutoInjectUI.TouchAutoInjectUI<IdiomElementView>(go).Refresh(_view, elementIndex, _idiomData);
        }
    }
}
