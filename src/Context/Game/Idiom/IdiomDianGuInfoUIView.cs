/*
 * Detail panel for one idiom. It takes the template and the calling IdiomDianGuUIView as
 * ShowParams 0 and 1, then redraws the four characters, pinyin, icons and counts from the saved
 * entry and fills the explanation texts. GetReward chooses the item and count, opens the success
 * panel and updates the saved entry through Model.IdiomActivity. It then redraws and re-inits the
 * list view, so both panels show the new counts. The first time a collected entry is shown,
 * CollectedEffect plays and marks the entry as shown.
 */
using System.Text;
using com.bribevex.Common;
using com.bribevex.SDK;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomDianGuInfoUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public SDK.UI.EventTriggerListener Quit;
        [AutoUIInject("Panel/Icons/Icon?", 1, 4)] public Image[] Icons;
        [AutoUIInject("Panel/Icons/Icon?", 1, 4)] public SDK.Tween[] IconTweens;
        [AutoUIInject("Panel/Lines")] public SDK.Tween Lines;
        [AutoUIInject("Panel/PinYin/?", 1, 4)]
        public Text[] PinYins;
        [AutoUIInject("Panel/Words/Word?", 1, 4)]
        public Image[] WordBgs;
        [AutoUIInject("Panel/Words/Word?/Value", 1, 4)]
        public Text[] Words;
        [AutoUIInject("Panel/Words/Word?/Nums", 1, 4)]
        public GameObject[] NumBg;
        [AutoUIInject("Panel/Words/Word?/Nums/Value", 1, 4)]
        public Text[] Nums;

        [AutoUIInject("Panel/Reward")] public Image RewardBg;
        [AutoUIInject("Panel/Reward/Get")]
        public SDK.UI.EventTriggerListener GetButton;
        [AutoUIInject("Panel/Reward/First")]
        public GameObject First;
        [AutoUIInject("Panel/Reward/NotFirst")]
        public GameObject NotFirst;
        [AutoUIInject("Panel/Explain")] public Text Idiom;
        [AutoUIInject("Panel/ExplainScrollView/Viewport/Content")] public RectTransform ExplainRectTransform;
        [AutoUIInject("Panel/ExplainScrollView/Viewport/Content/Explain")] public Text Explain;
        [AutoUIInject("Panel/ExplainScrollView/Viewport/Content/Source")] public Text Source;
        [AutoUIInject("Panel/ExplainScrollView/Viewport/Content/DianGu")] public Text DianGu;
        /// <summary>
        /// Set in Refresh and read by GetReward; it is true when there is no saved entry or when
        /// the entry's IsFirstReward is set.
        /// </summary>
        private bool _isFirstReward;
        private TableTemplateDianGuWord _template;
        private IdiomDianGuUIView _view;

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _template = ShowParams.GetParam(0, (TableTemplateDianGuWord)null);
            _view = ShowParams.GetParam(1, (IdiomDianGuUIView)null);
            Refresh();
            Idiom.SetText(_template.Idiom);
            Explain.SetText(ManagerMediator.TextDict.GetString(Common.TextDictType.IdiomExplain, _template.Explain));
            Source.SetText(ManagerMediator.TextDict.GetString(Common.TextDictType.IdiomSource, _template.Source));
            DianGu.SetText(ManagerMediator.TextDict.GetString(Common.TextDictType.IdiomSource, _template.DianGu));
            ExplainRectTransform.SortChildrenPositionVertically(true, 0, 0, 0, 0, true);
        }

        void Refresh()
        {
            RoleSetting.IdiomDianGuData data = null;
            var items = Singleton<IdiomModel>.Instance.IdiomActivity.IdiomDianGuDictionary;
            bool isCollected = false;
            // Same completeness rule as the list cell: full only if an entry exists and every word
            // count is above zero.
            bool isFull = true;
            if (items.ContainsKey(_template.TemplateId))
            {
                data = items[_template.TemplateId];
                isCollected = data.IsCollected;
                for (int i = 0; i < data.WordNums.Count; i++)
                {
                    if(data.WordNums[i] <= 0)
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

            for (int i = 0; i < Icons.Length; i++)
            {
                // isNull marks a character whose count is zero or that has no entry. A collected
                // idiom still shows the real icon pieces; otherwise an isNull character gets the
                // MoRenIcon sprite, numbered 1 to 4.
                bool isNull = data == null || !(data.WordNums[i] > 0);
                RSpriteLoader.SetSprite(Icons[i], (isCollected || !isNull) ? Model.IdiomActivity.DianGuIcon(_template.Icon, i + 1) : MoRenIcon(i + 1),false,null);

                // PinYin is split on single spaces and indexed per character, so it needs at least
                // four space-separated parts; "a b c d" gives "c" at index 2.
                PinYins[i].SetText(_template.PinYin.Split(' ')[i]);
                PinYins[i].color = isNull ? Color.gray : Color.black;

                RSpriteLoader.SetSprite(WordBgs[i], isNull ? SpriteId.Icon_DianGuZiBg2_003 : SpriteId.Icon_DianGuZiBg_003,false,null);
                Words[i].SetText(_template.Idiom[i].ToString());
                Words[i].color = isNull ? Color.gray : Color.black;
                NumBg[i].SetActiveSilent(!isNull);
                if (!isNull)
                {
                    Nums[i].text = ManagerMediator.TextDict.GetString(TextDictType.Multiply, data.WordNums[i]);
                }
            }
            _isFirstReward = (data == null || data.IsFirstReward);
            GetButton.gameObject.SetActiveSilent(isFull);
            First.SetActiveSilent(_isFirstReward);
            NotFirst.SetActiveSilent(!_isFirstReward);
            // When NotFirst is shown, its x becomes -99 if the Get button is visible and -38 if
            // not, and y is kept.
            if (!_isFirstReward)
            {
                NotFirst.transform.localPosition = new Vector2(isFull ? -99 : -38, NotFirst.transform.localPosition.y);
            }
            // With no entry, or with IsFirstGet still set, a collected idiom plays
            // CollectedEffect, which records the first view. Later visits skip the effect and show
            // Lines only while the idiom is not collected.
            if (data == null || data.IsFirstGet)
            {
                if (isCollected)
                {
                    CollectedEffect();
                }
            }
            else
            {
                Lines.gameObject.SetActiveSilent(!isCollected);
            }

            RSpriteLoader.SetSprite(RewardBg,isFull ? SpriteId.Image_BeiJing2_09 :  SpriteId.Image_DuangNeKeJi_BeiJing_13,false,null);
        }
        /// <summary>
        /// Fades the four icons from alpha 1 to 0 over 0.55 s, then after a 0.55 s delay fades them
        /// back in over 0.4 s. Meanwhile Lines plays, then hides and stops itself when its stop
        /// event fires. The final call records the view so that Refresh does not replay this.
        /// </summary>
        void CollectedEffect()
        {
            for (int i = 0; i < Icons.Length; i++)
            {
                PlayAlpha(Icons[i], 1, 0, 0.55f);
            }
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                for (int i = 0; i < Icons.Length; i++)
                {
                    PlayAlpha(Icons[i],0,1, 0.4f);
                }
            }, 0.55f);
            Lines.gameObject.SetActiveSilent(true);
            Lines.PerformActing();
            Lines.OnStop.AddListener(() =>
            {
                Lines.gameObject.SetActiveSilent(false);
                Lines.KillActing();
            });
            Model.IdiomActivity.SetIdiomDianGuDictionaryFirstGet(_template);
        }

        /// <summary>
        /// Tweens only alpha, linearly from start to end over the given time, rereading the current
        /// rgb on each step.
        /// </summary>
        void PlayAlpha(Image icon, float start, float end, float time)
        {
            TweenBase.DoValueActing((value) =>
            {
                icon.color = new Vector4(icon.color.r, icon.color.g, icon.color.b, value);
            }, start, end, time, Ease.Linear);
        }

        string MoRenIcon(int index)
        {
            return $"Image_ShouJi_ZheDang{index}";
        }
        public void GetReward()
        {
            // The -1 values are overwritten on both paths. On the non-first path, a missing
            // reward-table row returns before any panel opens or the model changes.
            int itemId = -1;
            float itemCount = -1;
            if (_isFirstReward)
            {
                itemId = 4;
                itemCount = 10;
            }
            else
            {
                var templateId = Model.IdiomActivity.GetDianGuRewardTemplateId();
                var template = ManagerMediator.DataManager.GetTableData<TableTemplateDianGu>(templateId);
                if (template == null)
                    return;
                itemId = template.ItemId;
                itemCount = template.Count;
            }
            Common.Singleton<Context.UI.UISignalManager>.Instance.OpenUISignal.Dispatch(new Context.UI.OpenUICommand.CommandParam
            {
                UIName = Context.UI.UIDefine.Name.IdiomGetSomethingSuccess,
                ShowParams = new object[] { itemId, itemCount },
            });
            // The model updates come after the success panel is dispatched, and then Refresh
            // redraws from the changed entry. _view is null when the panel was opened without a
            // second ShowParam.
            Model.IdiomActivity.SetIdiomDianGuDictionaryFirstGetReward(_template);
            Model.IdiomActivity.SetIdiomDianGuDictionaryWordNum(_template);
            Refresh();
            if (_view != null)
                _view.Init();
        }
    }
}
