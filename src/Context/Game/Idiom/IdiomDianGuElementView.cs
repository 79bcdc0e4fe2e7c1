/*
 * Draws one idiom cell in the IdiomDianGu list from its table template and the player's saved
 * entry for that template id. Refresh stores the template and the parent view. The click handler
 * later passes both as ShowParams to the IdiomDianGuInfo panel, so Refresh must run before the
 * cell is clicked.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomDianGuElementView : AutoInjectUI
    {
        [AutoUIInject("Words/Word?", 1, 4)]
        public Image[] WordBgs;
        [AutoUIInject("Words/Word?/Value", 1, 4)]
        public Text[] Words;
        [AutoUIInject]
        public Image JiHuo;
        [AutoUIInject]
        public GameObject Status;
        [AutoUIInject(true)]
        public EventTriggerListener Click;

        private TableTemplateDianGuWord _template;
        private RoleSetting.IdiomDianGuData _data;
        private IdiomDianGuUIView _view;

        public void Refresh(TableTemplateDianGuWord template, IdiomDianGuUIView view)
        {
            _template = template;
            _view = view;

            var data = Singleton<IdiomModel>.Instance.IdiomActivity.IdiomDianGuDictionary;
            bool isCollected = false;
            // isFull starts true and is cleared when no saved entry exists or any saved word count
            // is zero or below; counts [2,1,0,3] give false.
            bool isFull = true;

            if (data.ContainsKey(_template.TemplateId))
            {
                _data = data[_template.TemplateId];
                isCollected = _data.IsCollected;
                for (int i = 0; i < _data.WordNums.Count; i++)
                {
                    if(_data.WordNums[i] <= 0)
                    {
                        isFull = false;
                        break;
                    }
                }
            }
            else
            {
                isFull = false;
            }

            for (int i = 0; i < Words.Length; i++)
            {
                // A character is drawn lit (background on, black text) only when its saved count
                // is above zero; otherwise it is gray with no background.
                WordBgs[i].enabled = _data != null && _data.WordNums[i] > 0 ? true : false;

                Words[i].text = _template.Idiom[i].ToString();
                Words[i].color = _data != null && _data.WordNums[i] > 0 ? Color.black : Color.gray;
            }
            JiHuo.gameObject.SetActiveSilent(isCollected);
            if (isCollected)
                RSpriteLoader.SetSprite(JiHuo, Singleton<IdiomModel>.Instance.IdiomActivity.DianGuIcon(_template.Icon, -1),false,null);
            Status.SetActiveSilent(isFull);

            // The handler is assigned rather than added, so repeated Refresh calls replace it
            // instead of stacking copies.
            Click.OnClickDelegate = (go, pointerData) =>
            {
                Singleton<Context.UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new Context.UI.OpenUICommand.CommandParam
                {
                    UIName = Context.UI.UIDefine.Name.IdiomDianGuInfo,
                    ShowParams = new object[] { _template, _view},
                });
            };
        }
    }
}
