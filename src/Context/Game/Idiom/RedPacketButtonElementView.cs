/*
 * Drives the red-packet button pair on the idiom screens. Init wires both clicks once, and each
 * click is guarded against a missing RedPacketManager instance. Refresh decides the group's
 * visibility on every call. When the parameter asks for it, Refresh also picks GetAD or GetCash
 * from isHaveRedCash, writes the balance and may start the GetAD tween.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using jalrorio;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// Red-packet button of the idiom screens. It shows once the red-packet manager has logged in:
    /// the claim button while a packet waits, otherwise the balance button; both clicks are handed
    /// to RedPacketManager.
    /// </summary>
    public class RedPacketButtonElementView : UIElementView
    {
        [AutoUIInject("Button/GetAD")]
        public EventTriggerListener GetAD;
        [AutoUIInject("Button/GetAD")]
        public Tween GetADTween;
        [AutoUIInject("Button/GetCash")]
        public EventTriggerListener GetCash;
        [AutoUIInject("Button/GetCash/Value")]
        public Text CashNum;

        public RedPacketButtonElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Init()
        {
            GetAD.OnClickDelegate = (go, data) =>
            {
                if (RedPacketManager.Instance == null)
                {
                    return;
                }
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                RedPacketManager.Instance.GetADHandler(true);
            };
            GetCash.OnClickDelegate = (go, data) =>
            {
                if (RedPacketManager.Instance == null)
                {
                    return;
                }
                ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                RedPacketManager.Instance.GetCashHandler();
            };
        }

        public void Refresh(RedPacketButtonParameter parameter)
        {
            // The group stays hidden while IsNextVersion() is true, while there is no manager
            // instance, or before its init succeeded.
            bool isOpen = !ConfigManager.AppInfoConfig.IsNextVersion() && RedPacketManager.Instance != null && RedPacketManager.IsInitSuccess;
            // GetAD's parent is the shared "Button" node, so this shows or hides both buttons
            // together.
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, isOpen);
            // With IsRefreshButton false only the group visibility changes; the chosen button, the
            // balance and the tween stay as they were.
            if (!isOpen || !parameter.IsRefreshButton)
            {
                return;
            }

            bool isHaveRedCash = RedPacketManager.Instance.isHaveRedCash;
            GameObjectHelper.SetActiveSilent(GetAD.gameObject, isHaveRedCash);
            GameObjectHelper.SetActiveSilent(GetCash.gameObject, !isHaveRedCash);
            // The balance is shown with two decimals, so 3.5 becomes 3.50.
            LanguageManager.SetText(CashNum, RedPacketManager.Instance.GetPlayerMoney().ToString("F2"));
            // The tween runs only while a packet waits and the caller allows it.
            if (isHaveRedCash && parameter.IsCanPlayRedPacketAnimation)
            {
                GetADTween.PerformActing();
            }
        }
    }
}
