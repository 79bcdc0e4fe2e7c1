/*
 * Fills a role or home detail panel each time it is shown, from the TableTemplateRole row passed
 * as the first show parameter. The row's Type picks the visible icon group: home rows draw one
 * image, every other type draws body and head layers. All of them go through
 * Model.SetYangChengIcon, keyed by the row's Level. The name and description come straight from
 * the row, and the unlock line is built from FinishLevel.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// One role or home level (param 0 is its TableTemplateRole row): icon, name, description and
    /// the level that opens it.
    /// </summary>
    public class IdiomRoleInfoUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        [AutoUIInject("Panel/IconPlayer")]
        public GameObject IconPlayer;
        [AutoUIInject("Panel/IconPlayer/Body")]
        public Image Body;
        [AutoUIInject("Panel/IconPlayer/Head")]
        public Image Head;
        [AutoUIInject("Panel/IconHome")]
        public Image Home;
        [AutoUIInject("Panel/Name/Value")]
        public Text Name;
        [AutoUIInject("Panel/Desc")]
        public Text Desc;
        [AutoUIInject("Panel/Level")]
        public Text Level;
        private TableTemplateRole _role;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _role = ShowParams.GetParam<TableTemplateRole>(0);
            // Without a row the method stops here, so every widget keeps whatever the previous
            // show left in it.
            if (_role == null)
            {
                return;
            }

            bool isHome = _role.Type == IdiomYangChengType.HOME;
            GameObjectHelper.SetActiveSilent(IconPlayer, !isHome);
            GameObjectHelper.SetActiveSilent(Home.gameObject, isHome);
            if (isHome)
            {
                Model.SetYangChengIcon(Home, "Home", "Home", _role.Level);
            }
            else
            {
                Model.SetYangChengIcon(Body, "Player", "Body", _role.Level);
                Model.SetYangChengIcon(Head, "Player", "Head", _role.Level);
            }
            LanguageManager.SetText(Name, _role.Name);
            LanguageManager.SetText(Desc, _role.Desc);
            // A FinishLevel of 0 or less hides the unlock line, but its text is still set below
            // with that value.
            GameObjectHelper.SetActiveSilent(Level.gameObject, _role.FinishLevel > 0);
            LanguageManager.SetText(Level, ManagerMediator.TextDict.GetString(TextDictType.LevelCount, _role.FinishLevel));
        }
    }
}
