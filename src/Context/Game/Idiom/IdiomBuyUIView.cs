/*
 * Purchase dialog for a single item. InitAfterShow reads an ItemBuy table id from the first show
 * parameter, looks up that row and its Item row, and fills the icon, name, description, count and
 * price. If either lookup misses, the fields are left unset. Buy spends gold and FreeGet plays a
 * rewarded video. Both end in showAdSuccess, which reports the reward, closes this dialog and
 * opens the success screen with the item id and count.
 */
using System.Collections;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    /// 道具购买
    public class IdiomBuyUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Cancel")]
        public EventTriggerListener Cancel;
        [AutoUIInject("Panel/Buy")]
        public EventTriggerListener Buy;
        [AutoUIInject("Panel/FreeGet")]
        public EventTriggerListener FreeGet;
        [AutoUIInject("Panel/Item/Icon")]
        public Image Icon;
        [AutoUIInject("Panel/Item/Name")]
        public Text Name;
        [AutoUIInject("Panel/Item/Decribe")]
        public Text Decribe;
        [AutoUIInject("Panel/Item/Count/Value")]
        public Text Count;
        [AutoUIInject("Panel/Buy/Value")]
        public Text Price;
        /// <summary>
        /// Current ItemBuy row; it stays null when the lookup fails, and BuyEvent then does
        /// nothing.
        /// </summary>
        private TableTemplateItemBuy _itemBuyTableRow;


        #region ShowedForUI
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            //物品类型ID
            var itemBuyId = ShowParams.GetParam<int>(0);
            _itemBuyTableRow = ManagerMediator.DataManager.GetTableData<TableTemplateItemBuy>(itemBuyId);

            if (_itemBuyTableRow == null)
                return;
            var itemTableRow = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(_itemBuyTableRow.ItemId);

            if (itemTableRow == null)
                return;
            RSpriteLoader.SetSprite(Icon, itemTableRow.SpriteId);
            Name.SetText(itemTableRow.Name);
            Decribe.SetText(itemTableRow.Describe);
            Count.SetText(_itemBuyTableRow.Count.ToString());
            Price.SetText(ManagerMediator.TextDict.GetString(TextDictType.BuyPrice, _itemBuyTableRow.Price));
        }

        #endregion

        #region Mono
        public void BuyEvent()
        {
            if (_itemBuyTableRow == null)
                return;

            // Only a price above the gold is refused; a price equal to the gold is accepted and
            // leaves zero. A refusal shows a prompt and changes nothing.
            if (_itemBuyTableRow.Price > Model.Gold)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.GoldNoEnough));
                return;
            }
            Model.Gold -= _itemBuyTableRow.Price;
            // The fill-in-the-blank screen is told to refresh once the gold has been deducted.
            SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.Dispatch();
            showAdSuccess();
        }

        public void FreeGetEvent()
        {
            // With no video ready the click does nothing. showAdFail is empty, so a failed video
            // also leaves the dialog open with nothing granted.
            if (IdiomSDKManager.isVideoReady())
            {
             IdiomSDKManager.showVideo(showAdEnd,showAdFail);
            }
        }
        #endregion

        private void showAdEnd()
        {
            // The success path runs half a second after the video ends, through a coroutine on
            // this view.
            StartCoroutine(DelayCall());
        }

        private IEnumerator DelayCall()
        {
            yield return new WaitForSeconds(0.5f);
            showAdSuccess();
        }

        private void showAdSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess","buyEquip");
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            // The success screen receives the item id and the count boxed as a float.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new Context.UI.OpenUICommand.CommandParam()
            {
                UIName = UIDefine.Name.IdiomGetSomethingSuccess,
                ShowParams = new object[] { _itemBuyTableRow.ItemId, (float)_itemBuyTableRow.Count }
            });
        }

        private void showAdFail()
        {
        }

    }
}
