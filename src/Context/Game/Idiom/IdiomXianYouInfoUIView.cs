/*
 * Fills a companion detail panel each time it is shown, from a TableTemplateGodFriends row and an
 * owned flag in the first two show parameters. The flag picks one of two icon groups: owned
 * companions get body and head layers, and others get the single "JianYing" image. All of them are
 * loaded by Model.SetIdiomXianYouIcon from the row's Type and RenWu. The three texts come straight
 * from the row.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// One companion (param 0 its TableTemplateGodFriends row, param 1 whether it is owned): the
    /// portrait when owned, else its silhouette, with type, name and description.
    /// </summary>
    public class IdiomXianYouInfoUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        [AutoUIInject("Panel/HaveXianYou")]
        public GameObject HaveXianYou;
        [AutoUIInject("Panel/HaveXianYou/Body")]
        public Image Body;
        [AutoUIInject("Panel/HaveXianYou/Head")]
        public Image Head;
        [AutoUIInject("Panel/NoXianYou")]
        public Image NoXianYou;
        [AutoUIInject("Panel/LeiXing/Value")]
        public Text LeiXing;
        [AutoUIInject("Panel/Name/Value")]
        public Text Name;
        [AutoUIInject("Panel/Desc")]
        public Text Desc;
        private TableTemplateGodFriends _template;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _template = ShowParams.GetParam<TableTemplateGodFriends>(0);
            // A missing second parameter counts as not owned, so the "JianYing" image is shown.
            bool isHave = ShowParams.GetParam(1, false);
            // Without a row nothing below runs, and the widgets keep the previous show's contents.
            if (_template == null)
            {
                return;
            }

            GameObjectHelper.SetActiveSilent(HaveXianYou, isHave);
            GameObjectHelper.SetActiveSilent(NoXianYou.gameObject, !isHave);
            if (isHave)
            {
                Model.SetIdiomXianYouIcon(Body, _template.Type, _template.RenWu, "Body");
                Model.SetIdiomXianYouIcon(Head, _template.Type, _template.RenWu, "Head");
            }
            else
            {
                Model.SetIdiomXianYouIcon(NoXianYou, _template.Type, _template.RenWu, "JianYing");
            }
            LanguageManager.SetText(LeiXing, _template.TypeName);
            LanguageManager.SetText(Name, _template.RenWuName);
            LanguageManager.SetText(Desc, _template.RenWuDesc);
        }
    }
}
