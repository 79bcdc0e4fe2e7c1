/*
 * Fills one cell of the god-friend catalogue from a template id, and a -1 id hides the cell. The
 * type's first cell shows the type title. Each cell shows open or locked, and an open entry shows
 * either the owned figure or its silhouette icon. The title cell and the rest of that type's first
 * row sit at DownPos, and later rows sit at UpPos. Clicking an open entry opens the info screen
 * with the template and whether it is owned.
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
    public class IdiomXianYouTuJianElementView : AutoInjectUI
    {
        [AutoUIInject]
        public GameObject Title;

        [AutoUIInject("Title/Value")]
        public Text LeiXing;

        [AutoUIInject("Content/Bg")]
        public EventTriggerListener ClickSelect;

        [AutoUIInject("Content/WeiKaiFang")]
        public GameObject WeiKaiFang;

        [AutoUIInject("Content/KaiFang")]
        public GameObject KaiFang;

        [AutoUIInject("Content/KaiFang/Name/Value")]
        public Text Name;

        [AutoUIInject("Content/KaiFang/NoXianYou")]
        public Image NoXianYou;

        [AutoUIInject("Content/KaiFang/HaveXianYou")]
        public GameObject HaveXianYou;
        [AutoUIInject("Content/KaiFang/HaveXianYou/Body")]
        public Image Body;
        [AutoUIInject("Content/KaiFang/HaveXianYou/Head")]
        public Image Head;

        [AutoUIInject]
        public RectTransform UpPos;
        [AutoUIInject]
        public RectTransform DownPos;
        [AutoUIInject]
        public RectTransform Content;

        /// <summary>
        /// templateId等于-1，相当于初始化
        /// </summary>
        public void Refresh(int templateId, Dictionary<string, int> showTitleIndexDic, int maxPerLine, int index)
        {
            if (templateId == -1)
            {
                GameObjectHelper.SetActiveSilent(gameObject, false);
                return;
            }
            var template = ManagerMediator.DataManager.GetTableData<TableTemplateGodFriends>(templateId);
            GameObjectHelper.SetActiveSilent(gameObject, true);

            // Every template type must be a key in the dictionary, or the lookup throws. The value
            // is the index of that type's titled cell.
            int titleIndex = showTitleIndexDic[template.Type];
            bool isTitle = titleIndex == index;
            GameObjectHelper.SetActiveSilent(Title, isTitle);
            if (isTitle)
            {
                LeiXing.text = template.TypeName;
            }

            var isKaiFang = Singleton<IdiomModel>.Instance.IsKaiFangIdiomXianYou(template.Type, template.RenWu);
            GameObjectHelper.SetActiveSilent(KaiFang, isKaiFang);
            GameObjectHelper.SetActiveSilent(WeiKaiFang, !isKaiFang);
            bool isHave = false;

            if (isKaiFang)
            {
                Name.text = template.RenWuName;
                isHave = Singleton<IdiomModel>.Instance.GodFriends.Contains(template.TemplateId);
                GameObjectHelper.SetActiveSilent(NoXianYou.gameObject, !isHave);
                GameObjectHelper.SetActiveSilent(HaveXianYou.gameObject, isHave);
                if (isHave)
                {
                    Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(Body, template.Type, template.RenWu, "Body");
                    Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(Head, template.Type, template.RenWu, "Head");
                }
                else
                {
                    Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(NoXianYou, template.Type, template.RenWu, "JianYing");
                }
            }

            // Example: title index 8 with 4 per line puts cells 8 to 11 at DownPos and cells 12
            // onward at UpPos.
            Content.anchoredPosition = isTitle || index < titleIndex + maxPerLine ? DownPos.anchoredPosition : UpPos.anchoredPosition;

            // isKaiFang and isHave are captured at this refresh, and the click uses them until the
            // cell refreshes again.
            ClickSelect.OnClickDelegate = (GameObject go, UnityEngine.EventSystems.PointerEventData data) =>
            {
                if (!isKaiFang)
                {
                    return;
                }
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { 
                    UIName = UIDefine.Name.IdiomXianYouInfo,
                    ShowParams = new object[] { template, isHave}});
            };
        }
    }

}
