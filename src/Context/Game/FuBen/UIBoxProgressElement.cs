/*
 * Sets up one box entry in a progress display. Refresh points the box's click at the given
 * callback, sets its sprite and label text, and shows or hides the effect object. Each time the
 * effect is shown, its sorting-order setup runs again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.FuBen
{
    public class UIBoxProgressElement : AutoInjectUI
    {
        [AutoUIInject]
        public Image Box;
        [AutoUIInject("Box"), ]
        public EventTriggerListener Click;
        [AutoUIInject]
        public Text Count;

        [AutoUIInject("UIFX_ChouKa_BaoXiang_1")]
        public GameObject ZhaoMuJiFenEffect;

        public void Refresh(SpriteId boxSpriteId, bool isShowEffect, string showText, Action clickBox)
        {
            // The handler is assigned, not added, so each Refresh call replaces the previous click
            // callback instead of stacking a new one.
            Click.OnClickDelegate = (go, data) => { clickBox(); };
            RSpriteLoader.SetSprite(Box, boxSpriteId);
            Count.text = showText;

            ZhaoMuJiFenEffect.SetActiveSilent(isShowEffect);
            if (isShowEffect)
            {
                ZhaoMuJiFenEffect.GetComponent<SetOrderInLayerComponent>().AutoSet();
            }
        }
    }
}
