/*
 * One row in the level-complete idiom list. Refresh shows the idiom at the given index and
 * installs a click handler that fills the success view's explanation panel and shows it with its
 * mask.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomElementView : AutoInjectUI
    {
        [AutoUIInject("Idiom")]
        public Text Idiom;
        [AutoUIInject(true)]
        public EventTriggerListener Clidk;
        private IdiomData _idiomData;
        public void Refresh(IdiomFillInTheBlankSuccessUIView view, int index,IdiomData idiomData)
        {
            _idiomData = idiomData;
            // Null data logs an error and returns without changing the displayed text.
            if (_idiomData==null)
            {
                LogManager.LogError("IdiomElementView _idiomData == null");
                return;
            }
            Idiom.SetText(idiomData.Idioms[index]);
           // The handler reads the _idiomData field at click time but takes the idiom text from
           // the captured idiomData and index. When there is no explain level data the panel is
           // refreshed with null, which shows its no-explanation hint and blank pinyin.
           Clidk.OnClickDelegate = (GameObject go, PointerEventData data)=>
            {
                var idiomExplainLevelData = _idiomData.IdiomExplainLevelData;
                if (_idiomData.IdiomExplainLevelData==null)
                {
                   view.IdiomExplainView.Refresh(idiomData.Idioms[index], null);
                   view.IdiomExplainMask.SetActiveSilent(true);
                   view.IdiomExplainView.RectTransform.gameObject.SetActiveSilent(true);
                }
                else
                {
                  view.IdiomExplainView.Refresh(idiomData.Idioms[index], idiomExplainLevelData.GetIdiomExplainData(idiomData.Idioms[index]));
                  view.IdiomExplainMask.SetActiveSilent(true);
                  view.IdiomExplainView.RectTransform.gameObject.SetActiveSilent(true);
                }
            };
        }

    }
}
