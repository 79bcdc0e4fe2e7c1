/*
 * Extension methods that read and write a material's "_Color" shader property, either whole or
 * only its alpha channel, and do nothing or return a fixed value when the material is null.
 */
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class MaterialHelper
    {
        public const string MainColorParamName = "_Color";

        public static void SetMainColor(this Material material, Color color)
        {
            if (null == material)
            {
                return;
            }
            material.SetColor("_Color", color);
        }

        public static Color GetMainColor(this Material material)
        {
            if (null == material)
            {
                // A null material reads as opaque white here, yet GetMainColorAlpha returns 0 for
                // it.
                return Color.white;
            }
            return material.GetColor("_Color");
        }

        public static void SetMainColorAlpha(this Material material, float alpha)
        {
            if (null == material)
            {
                return;
            }
            // Alpha is changed by read-modify-write so the RGB channels are kept; for example,
            // alpha 0.5 on (1, 0, 0, 1) gives (1, 0, 0, 0.5).
            Color mainColor = material.GetMainColor();
            mainColor.a = alpha;
            material.SetMainColor(mainColor);
            material.SetColor("_Color", mainColor);
        }

        public static float GetMainColorAlpha(this Material material)
        {
            if (null == material)
            {
                return 0f;
            }
            return material.GetColor("_Color").a;
        }
    }
}
