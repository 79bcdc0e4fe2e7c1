/*
 * Toggles the scene canvas on or off and, only when showing it, sets the scene background sprite
 * from the injected id.
 */
using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    public class ShowOrHideSceneBackgroundCommand : UIBaseCommand
    {
        /// <summary>
        ///     场景背景Id
        /// </summary>
        [CanBeNull]
        [Inject]
        public SpriteId SceneBackSpriteId { get; set; }

        /// <summary>
        ///     展示或隐藏
        /// </summary>
        [CanBeNull]
        [Inject]
        public bool ShowOrHide { get; set; }

        public override void Execute()
        {
            UIModel.SceneCanvas.gameObject.SetActiveSilent(ShowOrHide);
            // Hiding returns before SetBackground, so the previously set background is left as it
            // was.
            if (!ShowOrHide) {
                return;
            }
            UIModel.SceneBackgroundElementView.SetBackground(SceneBackSpriteId);
        }
    }
}
