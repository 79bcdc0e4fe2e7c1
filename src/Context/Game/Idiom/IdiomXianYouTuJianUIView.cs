/*
 * Shows the god-friend catalogue as a multi-template scroll list. After the screen appears,
 * InitAfterShow passes the static template id list and per-type title indices to the scroll view.
 * The scroll view picks a layout template for each entry and fills each cell through
 * IdiomXianYouTuJianElementView, using the wrap content's line width.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using com.bribevex.Context.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXianYouTuJianUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        [AutoUIInject("Panel/ScrollView")]
        public XianYouTuJianScrollView ScrollView;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            var templates = TableTemplateGodFriends.GodFriendsTemplates;
            var showTitleIndexDic = TableTemplateGodFriends.GodFriendsTypeShowTitleIndexDic;
            ScrollView.Init(templates, showTitleIndexDic);
        }

        public class XianYouTuJianScrollView : UIScrollMultiElementView
        {
            private List<int> _templates;
            private Dictionary<string, int> _showTitleIndexDic;

            public XianYouTuJianScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
            {
            }

            public void Init(List<int> templates, Dictionary<string, int> showTitleIndexDic)
            {
                _templates = templates;
                _showTitleIndexDic = showTitleIndexDic;
                //默认初始化
                InitUIWrapContent();
            }

            public override string GetElementPrefabResourcePath()
            {
                return PathUtils.IdiomXianYouTuJianElementViewResourcePath;
            }

            /// <summary>
            /// -1 entries take the normal template. A real entry takes TemplateA while it lies
            /// within one line of its type's title index, which matches the cells the element view
            /// places at DownPos. Example: title index 8, 4 per line gives TemplateA to indices 8
            /// to 11.
            /// </summary>
            public override int GetElementIndexFunc(int dataIndex)
            {
                if (_templates[dataIndex] == -1)
                {
                    return (int)UIWrapContentTemplateType.NormalTemplate;
                }
                var template = ManagerMediator.DataManager.GetTableData<TableTemplateGodFriends>(_templates[dataIndex]);
                return dataIndex < _showTitleIndexDic[template.Type] + UiMultiWrapContent.MaxPerLine
                            ? (int)UIWrapContentTemplateType.TemplateA : (int)UIWrapContentTemplateType.NormalTemplate;
            }

            /// <summary>
            /// The count includes -1 entries, which take cells that the element view hides.
            /// </summary>
            public override int ElementCount()
            {
                return _templates.Count;
            }

            public override void OnInitializeElement(GameObject go, int elementIndex)
            {
                if (null == go || elementIndex < 0 || elementIndex >= ElementCount())
                {
                    return;
                }
            
                go.TouchAutoInjectUI<IdiomXianYouTuJianElementView>().Refresh(_templates[elementIndex], _showTitleIndexDic, UiMultiWrapContent.MaxPerLine, elementIndex);
            }
        }
    }
}
