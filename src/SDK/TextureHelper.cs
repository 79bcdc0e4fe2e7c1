/*
 * Texture utilities built on Texture2D pixel arrays: wrapping a texture as a sprite, summing
 * same-sized textures, resampling to a new size, cutting out a rectangle and tiling rows of
 * sprites. Each method builds a new texture, fills it with SetPixels and uploads it with Apply.
 */
using com.bribevex.Common;
using System;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class TextureHelper
    {
        /// <summary>
        /// 2D纹理转sprit2D
        /// </summary>
        /// <param name="texture2D"></param>
        /// <returns></returns>
        public static Sprite ToSprite(this Texture2D texture2D)
        {
            // The sprite covers the whole texture, and Vector2.zero puts its pivot at the
            // lower-left corner.
            return Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
        }
        public static Texture2D CombineTexture2Ds(params Texture2D[] sources)
        {
            // sources[0] must be non-null because it also sets the result's size and format.
            if (sources == null || sources.Length <= 0 || null == sources[0])        //处理传入值不正确情况
            {
                LogManager.LogError("参数有误"); return null;
            }
            Color[] colors = null;
            for (int i = 0, length = sources.Length; i < length; i++)
            {
                if (null == sources[i])
                { continue; }

                var tempColors = sources[i].GetPixels();
                if (tempColors == null)
                { continue; }
                if (colors == null)
                {
                    // The first readable source's pixels become the running sum. Later sources
                    // with the same pixel count are added into it component by component, so red
                    // 0.6 plus red 0.6 gives 1.2.
                    colors = tempColors;
                }
                else if (tempColors.Length != colors.Length)
                {
                    // A source with a different pixel count is logged and left out of the sum.
                    LogManager.LogError("参数错误");
                }
                else
                {
                    for (int j = tempColors.Length - 1; j >= 0; j--)
                    {
                        colors[j] += tempColors[j];
                    }
                }
            }
            var result = new Texture2D(sources[0].width, sources[0].height, sources[0].format, false);
            result.SetPixels(colors);
            result.Apply();
            return result;
        }
        public static Texture2D ScaleTexture(this Texture2D source, int targetWidth, int targetHeight)
        {
            var result = new Texture2D(targetWidth, targetHeight, source.format, true);
            Color[] rpixels = result.GetPixels(0);
            float incX = MathUtils.SafeDivideFloat(1f, targetWidth);
            float incY = MathUtils.SafeDivideFloat(1f, targetHeight);
            for (int px = 0; px < rpixels.Length; px++)
            {
                // Pixel index px maps to column px % targetWidth and row px / targetWidth, and is
                // sampled at u = column / targetWidth, v = row / targetHeight. For a 4x4 target,
                // px = 6 samples (0.5, 0.25).
                rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor((float)MathUtils.SafeDivideInt(px, targetWidth)));
            }
            result.SetPixels(rpixels, 0);
            result.Apply();
            return result;
        }

        public static Texture2D ExtractTexture(this Texture2D source, Rect targetRect)
        {
            // The rectangle is floored to whole pixels, so x = 1.7 with width 3.9 reads columns 1
            // to 3.
            var x = Mathf.FloorToInt(targetRect.x);
            var y = Mathf.FloorToInt(targetRect.y);
            var w = Mathf.FloorToInt(targetRect.width);
            var h = Mathf.FloorToInt(targetRect.height);
            var colors = source.GetPixels(x, y, w, h);
            var target = new Texture2D(w, h);
            target.SetPixels(colors);
            target.Apply();
            return target;
        }

        public static Texture2D ExtractTextures(this Sprite[][] sources, Rect targetRect, bool isLeftHalf = true)
        {
            var w = Mathf.FloorToInt(targetRect.width);
            var h = Mathf.FloorToInt(targetRect.height);
            int tempXPos = 0, tempYPos = 0;

            // Each inner array is one row of sprites placed left to right from x = 0, and the rows
            // stack upward from y = 0.
            Texture2D combinedTexture = new Texture2D(w, h);
            for (int i = 0; i < sources.Length; i++)
            {
                if (tempYPos >= h)
                { break; }
                for (int j = 0; j < sources[i].Length; j++)
                {
                    var sprite = sources[i][j];
                    var emptyWidth = w - tempXPos;                  // 目标图的可填充宽度
                    // With isLeftHalf set, the first sprite of each row gives width / 2 columns
                    // read from its midpoint on, so a sprite at x = 10 that is 64 wide gives
                    // columns 42 to 73. Widths and heights are cut to the space left in the
                    // target.
                    var widthToUse = (int)Math.Min(emptyWidth, (isLeftHalf && j == 0) ? MathUtils.SafeDivideFloat(sprite.rect.width, 2) : sprite.rect.width);           // 本次使用的宽度
                    var emptyHeight = h - tempYPos;                 // 目标图的可填充高度
                    var heightToUse = (int)Math.Min(emptyHeight, sprite.rect.height);         // 本次使用的高度
                    var colors = sprite.texture.GetPixels(
                        (isLeftHalf && j == 0) ? (int)MathUtils.SafeDivideFloat(sprite.rect.width, 2) + (int)sprite.rect.x : (int)sprite.rect.x,
                    (int)sprite.rect.y,
                    widthToUse,
                    heightToUse);
                    combinedTexture.SetPixels(tempXPos, tempYPos, widthToUse,
                        heightToUse,
                        colors);
                    tempXPos += widthToUse;               // 可填充宽度 - 已使用的部分
                }
                tempXPos = 0;
                // The next row starts higher by the full height of this row's first sprite.
                // Filling stops once that height reaches h.
                tempYPos += (int)sources[i].First().rect.height;
            }
            combinedTexture.Apply();
            return combinedTexture;
        }

    }
}
