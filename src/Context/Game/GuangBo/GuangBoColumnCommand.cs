/*
 * Fills the scrolling broadcast bar with the dispatched text, measures the rendered width, and
 * sets the bar's tween to slide left by that width plus a fixed margin. The slide duration comes
 * from the model using the same width. When the tween stops, a listener hides the bar and kills
 * the tween.
 */
using strange.extensions.command.impl;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Login;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK;

namespace com.bribevex.Context.Game.GuangBo
{
    public class GuangBoColumnCommand : GuangBoBaseCommand
    {
        public GuangBoColumnCommand(){}

        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            // If the bar object is absent, nothing happens. If its tween or text child is missing,
            // the error is logged and the bar stays as it was.
            if (null != UIModel.GuangBoColumn)
            {
                Tween tween = UIModel.GuangBoColumn.GetComponentInChildren<Tween>(true);
                if (tween == null) 
                {
                    LogManager.LogError("tween == null");
                    return;    
                }
                Text text = UIModel.GuangBoColumn.GetComponentInChildren<Text>(true);
                if (null == text) 
                {
                    LogManager.LogError("null == text");
                    return;
                }
                text.text = Content;
                // The width is truncated to whole pixels. For example, 300.7 becomes 300, giving a
                // move length of 300 + 738 = 1038 and a time of ceil(10.38) = 11.
                int lengthInt = (int)text.preferredWidth;

                tween.TweenData.Time = Model.GuangBoCDTime(lengthInt);
                tween.TweenData.To = tween.TweenData.From - new Vector4(Model.GetMoveLength(lengthInt), 0F, 0F, 0F);
                tween.PerformActing();
                tween.OnStop.AddListener(() => 
                {
                    GameObjectHelper.SetActiveSilent(UIModel.GuangBoColumn, false);
                    tween.KillActing();
                });
                GameObjectHelper.SetActiveSilent(UIModel.GuangBoColumn, true);
            }
        }
    }
}
