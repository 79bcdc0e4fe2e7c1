/*
 * Shows the player's god friends from IdiomModel as a scrolling list of rows with two slots each,
 * and can put a speech bubble over one randomly chosen visible slot. Init must run before
 * ElementCount or OnInitializeElement, since both read the stored id list. RefreshXianYou picks a
 * slot, stores its 1-based item number in SayIndex and then calls the base Refresh. The nested
 * element view maps each row and slot to an item with the same formula and shows the bubble only
 * where the numbers match.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomXianYouScrollView : UIScrollElementView
    {
        private List<int> _godFriends;

        /// <summary>
        /// -1表示什么都不需要显示
        /// 数值为：元素下标+1 已经加上 5*列数（每行只显示3和4列）
        /// </summary>
        public int SayIndex;

        public IdiomXianYouScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {

        }
        public void Init()
        {
            _godFriends = Singleton<IdiomModel>.Instance.GodFriends;
            //默认初始化
            InitUIWrapContent();
        }

        public void RefreshXianYou()
        {
            float p = GetScrollbarValue();
            // Picks the first row to draw from: the last five rows when scrolled to the end (p ==
            // 1), otherwise a row proportional to the scroll position. Example: 7 rows and p = 0.5
            // give start floor(0.5 * 6) = 3 and end min(8, 6) = 6.
            int startIndex = p == 1 ? Mathf.Max(0, ElementCount() - 5) : Mathf.FloorToInt(p*(ElementCount() - 1));
            int endIndex = Mathf.Min(startIndex + 5, ElementCount() - 1);

            int sayIndex = Random.Range(startIndex, endIndex + 1);
            // Integer Random.Range excludes its upper bound, so the column is 0 or 1.
            int colum = Random.Range(0, 2);
            // Rows 0 to 4 hold items 1 to 5 in column 0 and items 6 to 10 in column 1; later rows
            // hold two consecutive items. Example: row 5, column 1 gives 2 * 5 + 1 + 1 = 12. A
            // number past the list end matches no slot, so no bubble shows.
            if (sayIndex < 5)
            {
                SayIndex = sayIndex + 1 + 5 * colum;
            }
            else
            {
                SayIndex = 2 * sayIndex + colum + 1;
            }
            Refresh(sayIndex);
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.IdiomXianYouElementViewResourcePath;
        }

        /// <summary>
        /// Up to 10 items fit in at most 5 rows, and larger lists use two items per row. Examples:
        /// 3 items give 3 rows, 8 give 5, and 13 give ceil(6.5) = 7. Below 5 items the modulo
        /// leaves the count unchanged.
        /// </summary>
        public override int ElementCount()
        {
            if (_godFriends.Count == 0)
            {
                return 0;
            }
            if (_godFriends.Count > 10)
            {
                return (int)Mathf.Ceil(MathUtils.SafeDivideFloat(_godFriends.Count, 2f));
            }
            return _godFriends.Count >= 5 ? 5 : _godFriends.Count % 5;
        }

        public override void OnInitializeElement(GameObject go, int elementIndex)
        {
            if (null == go || elementIndex < 0 || elementIndex >= ElementCount())
            {
                return;
            }
            go.TouchAutoInjectUI<IdiomXianYouElementView>().Refresh(_godFriends, elementIndex, this);
        }

        private class IdiomXianYouElementView : AutoInjectUI
        {
            [AutoUIInject("Element?", 1, 2)]
            public EventTriggerListener[] ClickSelects;
            [AutoUIInject("Element?/Body", 1, 2)]
            public Image[] Body;
            [AutoUIInject("Element?/Head", 1, 2)]
            public Image[] Head;
            [AutoUIInject("Element?/Yun", 1, 2)]
            public Image[] Yun;
            [AutoUIInject("Element?/QiPao", 1, 2)]
            public GameObject[] QiPao;
            [AutoUIInject("Element?/QiPao/QiPaoBg", 1, 2)]
            public RectTransform[] QiPaoBg;
            [AutoUIInject("Element?/QiPao/QiPaoBg/Value", 1, 2)]
            public Text[] Say;

            public void Refresh(List<int> templateIds, int index, IdiomXianYouScrollView view)
            {
                for (int i = 0; i < ClickSelects.Length; i++)
                {
                    // This is the same 1-based numbering that RefreshXianYou uses for SayIndex.
                    int elementIndex = 0;
                    if (index < 5)
                    {
                        elementIndex = index + 1 + 5 * i;
                    }
                    else
                    {
                        elementIndex = 2 * index + i + 1;
                    }
                    // Under ElementCount's row count slot 0 always falls inside the list, so only
                    // slot 1 can be missing. Example: 7 items, row 4 gives 5 and 10.
                    var isHas = elementIndex <= templateIds.Count;
                    GameObjectHelper.SetActiveSilent(ClickSelects[i].gameObject, isHas);
                    if (!isHas)
                    {
                        return;
                    }
                    int templateId = templateIds[elementIndex - 1];
                    var template = ManagerMediator.DataManager.GetTableData<TableTemplateGodFriends>(templateId);
                    // With SayIndex at -1, the bubbles are left untouched.
                    if (view.SayIndex != -1)
                    {
                        XianYouSay(i, elementIndex, view.SayIndex, template, templateIds.Count);
                    }

                    Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(Body[i], template.Type, template.RenWu, "Body");
                    Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(Head[i], template.Type, template.RenWu, "Head");

                    // Every slot opens the same catalogue screen, whichever friend is clicked.
                    ClickSelects[i].OnClickDelegate = (GameObject go, UnityEngine.EventSystems.PointerEventData data) =>
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomXianYouTuJian });
                    };
                }
            }

            private void XianYouSay(int i, int elementIndex, int sayIndex, TableTemplateGodFriends template, int count)
            {
                GameObjectHelper.SetActiveSilent(QiPao[i], elementIndex == sayIndex);
                if (elementIndex == sayIndex)
                {
                    // Bubble offset: +72 for item 1; -72 for item 10 and, past ten items, for the
                    // last item or, with an even count, the second-to-last. Otherwise it is 0.
                    // Example: 14 items, item 13 gives -72.
                    if (sayIndex == 1)
                    {
                        QiPaoBg[i].anchoredPosition = new Vector2(72, QiPaoBg[i].anchoredPosition.y);
                    }
                    else if ((sayIndex == 10 && sayIndex == 10)
                        || (sayIndex > 10 && (sayIndex == count || (count % 2 == 0 && sayIndex == count - 1))))
                    {
                        QiPaoBg[i].anchoredPosition = new Vector2(-72, QiPaoBg[i].anchoredPosition.y);
                    }
                    else
                    {
                        QiPaoBg[i].anchoredPosition = new Vector2(0, QiPaoBg[i].anchoredPosition.y);
                    }

                    // The second line is used only when it is picked and non-empty. The audio
                    // below uses the same random index either way.
                    int index = Random.Range(0, 2);
                    var content1 = LanguageManager.ToContent(template.SaySomemthingId[0]);
                    var content2 = LanguageManager.ToContent(template.SaySomemthingId[1]);
                    if (index == 1 && !string.IsNullOrEmpty(content2))
                    {
                        Say[i].text = content2;
                    }
                    else
                    {
                        Say[i].text = content1;
                    }

                    // The text gets its preferred height, and the background gets that height plus
                    // 20.
                    Say[i].rectTransform.sizeDelta = new Vector2(Say[i].rectTransform.sizeDelta.x, Say[i].preferredHeight);
                    QiPaoBg[i].sizeDelta = new Vector2(QiPaoBg[i].sizeDelta.x, Say[i].rectTransform.sizeDelta.y + 20);

                    if (template.SaySomemthingAudionId[index] != TypeUtils.GetEnumInvalid<AudioId>())
                    {
                        ManagerMediator.AudioManager.PlayAudio(template.SaySomemthingAudionId[index]);
                    }
                    // Hides the bubble again after a delay of 5, queued under Tag; the lambda
                    // captures slot i.
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        GameObjectHelper.SetActiveSilent(QiPao[i], false);
                    }, 5, Tag);
                }

            }
        }
    }
}
