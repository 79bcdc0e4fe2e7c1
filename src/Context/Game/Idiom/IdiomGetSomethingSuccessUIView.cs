/*
 * Fills the reward panel from its ShowParams each time it is shown. Slot 0 is the template id,
 * slot 1 the amount, slot 2 a source id that defaults to -1, and slot 3 an optional word. Id 6
 * with a source shows the XianYou head and body from a TableTemplateGodFriends row. Id 7 with a
 * word shows that word. Anything else shows the icon, name and amount of a TableTemplateItem row.
 * Unless a word was given, the reward is then added to the model and the get sound plays.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.UIDefine;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGetSomethingSuccessUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Ok", 0, false)] public SDK.UI.EventTriggerListener Ok;
        [AutoUIInject("Panel/Icon", 0, false)] public Image Icon;
        [AutoUIInject("Panel/Value", 0, false)] public Text Value;

        [AutoUIInject("Panel/Title/Value", 0, false)]
        public Text Title;

        [AutoUIInject("Panel/XunXianTitle", 0, false)]
        public Image XunXianTitle;

        [AutoUIInject("Panel/XianYou", 0, false)]
        public GameObject XianYou;

        [AutoUIInject("Panel/XianYou/Head", 0, false)]
        public Image Head;

        [AutoUIInject("Panel/XianYou/Body", 0, false)]
        public Image Body;

        [AutoUIInject("Panel/Word", 0, false)] public GameObject Word;
        [AutoUIInject("Panel/Word/Value", 0, false)] public Text WordText;

        /// <summary>
        /// This is recomputed from slot 2 on every show, so a previous companion result never
        /// carries over into an ordinary reward.
        /// </summary>
        public bool IsXunXian;

        //ShowParams
        //0 int 显示的物品ID
        //1 float 数量
        //2 可选int 有这个参数表示这个东西是寻仙得到的
        //从第3个参数开始可选
        //3 游戏猜字玩法只是显示一个字有这个参数
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            //显示的物品ID
            int templateItemTypeId = ShowParams.GetParam<int>(0, -1);

            //影响数量
            float addItemCount = ShowParams.GetParam<float>(1, -1);

            //是否寻仙得到的
            int getThroughXunTypeId = ShowParams.GetParam<int>(2, -1);
            // Slot 3 has no default, so a missing word gives null and hasWordString is false.
            string wordString = ShowParams.GetParam<string>(3);

            // A third parameter of zero or more marks a companion-search result (zero when the
            // search gave no companion); the default of -1 means an ordinary reward.
            IsXunXian = getThroughXunTypeId >= 0;

            //已寻仙和获得字用的都是这个面板

            //已寻仙标志
            SDK.GameObjectHelper.SetActiveSilent(XunXianTitle.gameObject, IsXunXian);

            //寻仙得到的是仙友,
            bool isXianYou = templateItemTypeId == 6;

            //常规奖励是物品
            bool isItem = templateItemTypeId != 6 && templateItemTypeId != 7;

            //信获得字
            bool isWord = templateItemTypeId == 7;
            // This flag drives two separate choices: it selects the word branch below, and it
            // suppresses AddItem at the end.
            bool hasWordString = !string.IsNullOrEmpty(wordString);

            //寻仙得到的是仙友就显示仙友,
            SDK.GameObjectHelper.SetActiveSilent(XianYou, isXianYou);
            // Example: id 7 activates Word and hides Icon and Value. Id 6 shows XianYou and also
            // hides Icon and Value. Any other id shows only Icon and Value.
            SDK.GameObjectHelper.SetActiveSilent(Word, isWord);
            SDK.GameObjectHelper.SetActiveSilent(Icon.gameObject, isItem);
            SDK.GameObjectHelper.SetActiveSilent(Value.gameObject, isItem);

            if (IsXunXian)
            {
                // The title sprite is set only for search results. Otherwise XunXianTitle was
                // hidden above, so its old sprite does not matter.
                SDK.RSpriteLoader.SetSprite(XunXianTitle, isXianYou ? SpriteId.Text_Xinxian : SpriteId.Text_Xinde);
            }

            //是否寻仙
            if (IsXunXian && isXianYou)
            {
                //模板
                TableTemplateGodFriends template = ManagerMediator.DataManager.GetTableData<TableTemplateGodFriends>(getThroughXunTypeId);
                if (null == template)
                {
                    // A missing companion row returns early, skipping the title text, AddItem and
                    // the get sound.
                    return;
                }

                // The same template Type and RenWu load both sprites, and the trailing string
                // selects the body part.
                Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(Body, template.Type, template.RenWu, "Body");
                Singleton<IdiomModel>.Instance.SetIdiomXianYouIcon(Head, template.Type, template.RenWu, "Head");
                Title.text = ManagerMediator.TextDict.GetString(TextDictType.JieJiaoXianYou, template.RenWuName);
                // The companion's display name is reported to the channel SDK whenever this branch
                // shows it.
                ChannelSDK.AllSDKManager.FriendReport("XianYou", template.RenWuName);
            }
            else if (isWord && hasWordString)
            {
                SDK.RSpriteLoader.SetSprite(Icon, SpriteId.Panel_JieShi_TianZiGe);
                Title.text = ManagerMediator.TextDict.GetString(TextDictType.HuoDe, wordString);
                WordText.text = wordString;
            }
            else
            {
                //常规物品
                //模板
                TableTemplateItem template = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(templateItemTypeId);
                // This branch is reached by every case not taken above, including id 6 without a
                // slot-2 source and id 7 without a word.
                if (null == template)
                {
                    // As with the companion branch, a missing item row returns before anything is
                    // added or the sound plays.
                    return;
                }

                //图片
                SDK.RSpriteLoader.SetSprite(Icon, template.BigSpriteId);
                //功能名称
                Title.text = ManagerMediator.TextDict.GetString(TextDictType.HuoDe, template.Name);
                //数量

                LanguageManager.SetText(Value, ManagerMediator.TextDict.GetString(TextDictType.Multiply, addItemCount));
            }

            // With a word in slot 3 the model is left unchanged. Otherwise AddItem receives the
            // id, the amount (-1 if slot 1 is missing) and the source id (-1 for ordinary
            // rewards).
            if (!hasWordString)
            {
                //添加物品
                Model.AddItem(templateItemTypeId, addItemCount, getThroughXunTypeId);
            }

            //播放获得物品音效
            ManagerMediator.AudioManager.PlayAudio(AudioId.ItemGet);
        }
    }
}
