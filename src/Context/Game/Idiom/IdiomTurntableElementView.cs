/*
 * Fills the turntable's prize slots from the turntable table. Each row's TemplateId minus one
 * selects the slot. The icon comes from the linked item's BigSpriteId, and the name text shows the
 * row's count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomTurntableElementView : UIElementView
    {
        /// <summary>
        /// The slot order must match TemplateId - 1, since Init indexes these arrays by that value.
        /// </summary>
        [AutoUIInject("Matters/MatterIconView?/Icon", 0, 8)]
        public Image[] Icons;
        [AutoUIInject("Matters/MatterIconView?/Name", 0, 8)]
        public Text[] Names;

        public IdiomTurntableElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init()
        {
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>((tableRow) =>
            {
                //index
                int index = tableRow.TemplateId - 1;
                TableTemplateItem item = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(tableRow.ItemId);
                // A row whose ItemId has no item entry leaves its slot's icon and text unchanged.
                if (item == null) 
                {
                    return;
                }
                RSpriteLoader.SetSprite(Icons[index], item.BigSpriteId, true);
                LanguageManager.SetText(Names[index], tableRow.Count.ToString());
            });
        }
    }
}
