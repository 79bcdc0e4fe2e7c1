/*
 * Shows a scene background split into two images. The given sprite id fills the left image and the
 * next enum value fills the right one. A half whose id is not a defined enum member is skipped.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// 用于场景中背景的显示UI
    /// </summary>
    public class SceneBackgroundElementView : AutoInjectUI
    {
        /// <summary>
        /// 背景Sprite左边部分
        /// </summary>
        [AutoUIInject]
        public Image BackgroundLeft;
        /// <summary>
        /// 背景Sprite右边部分
        /// </summary>
        [AutoUIInject]
        public Image BackgroundRight;

        /// <summary>
        /// 设置相应ID的背景Sprite
        /// </summary>
        /// <param name="spriteId"></param>
        public void SetBackground(SpriteId spriteId)
        {
            SpriteId spriteIdLeft = spriteId;
            // Example: a left id with value 40 gives 41 for the right half. So each background's
            // right half must be the enum value directly after its left half.
            SpriteId spriteIdRight = (SpriteId)((int)spriteId + 1);
            // A skipped half keeps whatever sprite the Image already showed, since SetSprite is
            // not called for it.
            if (TypeUtils.IsEnumDefined(spriteIdLeft))
                RSpriteLoader.SetSprite(BackgroundLeft, spriteIdLeft);
            if (TypeUtils.IsEnumDefined(spriteIdRight))
                RSpriteLoader.SetSprite(BackgroundRight, spriteIdRight);
        }
    }
}
