/*
 * Formats the VIP level into one of two sprite-name patterns and parses it to a SpriteId, with
 * TypeUtils' invalid value as the fallback. It then hands that SpriteId to RSpriteLoader for the
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Common
{
    public static class ImageUtils
    {
        public const string VipImage = "N_Image_VIP{0}";
        public const string VipNumberImage = "N_Number_VIP_{0}";

        public static void SetVipImage(this Image image, int vipLevel, bool isVipImage = true)
        {
            SDK.RSpriteLoader.SetSprite(image, string.Format(isVipImage ? VipImage : VipNumberImage, vipLevel).ToEnum(TypeUtils.GetEnumInvalid<SpriteId>()));
        }
    }
}
