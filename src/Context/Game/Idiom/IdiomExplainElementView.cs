/*
 * Idiom explanation popup. Refresh resets the native ad when native ads are enabled and sets the
 * idiom text. It then shows either the explanation scroll content or a no-explanation hint,
 * depending on the data. The pinyin labels get one syllable each when exactly four are supplied
 * and are cleared otherwise.
 */
using com.bribevex.ChannelSDK;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomExplainElementView : UIElementView
    {
        [AutoUIInject("Idiom")]
        public Text Idiom;
        /// <summary>
        /// Refresh indexes this array from 0 to 3, so four labels are expected.
        /// </summary>
        [AutoUIInject("PinYin/?", 1, 4)]
        public Text[] PinYins;
        [AutoUIInject("ExplainScrollView/Viewport/Content")]
        public RectTransform ExplainRectTransform;
        [AutoUIInject("ExplainScrollView/Viewport/Content/ExplainContent")]
        public Text ExplainContent;
        [AutoUIInject("NoExplainHint")]
        public Text NoExplainHint;
        [AutoUIInject("Cancel")]
        public EventTriggerListener Cancel;

        public IdiomExplainElementView(Transform elementViewTransform,
            EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        #region Mono

        public void Refresh(string idiom, IdiomExplainData data)
        {
             // With native ads enabled, every refresh cleans the current native ad and loads a new
             // one.
             if (IdiomSDKManager.isShowNative) {
                            IdiomSDKManager.cleanNative();
                            IdiomSDKManager.loadNative();
            }
            Idiom.SetText(idiom);
            // Exactly one of these two is active: the explanation when data exists and has text,
            // otherwise the hint.
            ExplainRectTransform.gameObject.SetActiveSilent(data != null && data.IsExistExplain);
            NoExplainHint.gameObject.SetActiveSilent(data == null || !data.IsExistExplain);
            NoExplainHint.SetText(ManagerMediator.TextDict.GetString(TextDictType.IdiomNoExplainHint));
            if (data==null)
            {
                for (int i = 0; i < 4; i++)
                {
                    PinYins[i].SetText(string.Empty);
                }
            }
            else
            {
                var pinyins = data.PinYins();
                // The check reduces to Length == 4; any other count, zero included, clears all
                // four labels.
                if (pinyins.Length>0&&pinyins.Length==4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        PinYins[i].SetText(pinyins[i]);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        PinYins[i].SetText(string.Empty);
                    }
                }
               
                // Text is set and the content re-laid out only when an explanation exists.
                // Otherwise ExplainContent keeps its earlier text, but its container is hidden.
                if (data.IsExistExplain)
                {
                    ExplainContent.SetText(data.Explain);
                    ExplainRectTransform.SortChildrenPositionVertically();
                }
            }
        }

        #endregion
    }

}
