using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Sets sprites on images from the sprite table: a row names the atlas and, through its
    /// SpriteIndex, the sprite within it. One live loader per Image, so setting a new sprite
    /// releases the previous one.
    /// </summary>
    public static class RSpriteLoader
    {
        private static readonly Dictionary<Image, RAssetFileLoader<Sprite>> _loaded = new Dictionary<Image, RAssetFileLoader<Sprite>>();

        /// <summary>
        /// Returns false when the id has no row in the sprite table.
        /// </summary>
        public static bool SetSprite(this Image image, SpriteId spriteId, bool isSetNativeSize = false, Action completeAction = null)
        {
            if (null == image)
            {
                LogManager.LogError("image == null");
                return false;
            }
            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateSprite>((int)spriteId))
            {
                LogManager.LogError("Invalid sprite id ", spriteId);
                return false;
            }

            var template = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId);
            ReleaseSprite(image);
            _loaded.Add(image, RAssetFileLoader<Sprite>.Load(template.AtlasResourcePath, (isOk, sprite) =>
            {
                if (!isOk || null == sprite)
                {
                    return;
                }
                image.sprite = sprite;
                if (isSetNativeSize)
                {
                    image.SetNativeSize();
                }
                if (null != completeAction)
                {
                    completeAction();
                }
            }, ResourceManager.DefaultLoaderMode, template.SpriteIndex));
            return true;
        }

        /// <summary>
        /// Returns false when no row of the sprite table has this sprite name.
        /// </summary>
        public static bool SetSprite(this Image image, string spriteName, bool isSetNativeSize = false, Action completeAction = null)
        {
            int spriteId;
            if (string.IsNullOrEmpty(spriteName) || !TableTemplateSprite.SpriteNameIds.TryGetValue(spriteName, out spriteId))
            {
                LogManager.LogWarning("Not found sprite ", spriteName);
                return false;
            }
            return SetSprite(image, (SpriteId)spriteId, isSetNativeSize, completeAction);
        }

        public static void ReleaseAllSprites(Transform transform)
        {
            foreach (var image in transform.GetComponentsInChildren<Image>(true))
            {
                ReleaseSprite(image);
            }
        }

        public static void ReleaseSprite(Image image)
        {
            RAssetFileLoader<Sprite> loader;
            if (!_loaded.TryGetValue(image, out loader))
            {
                return;
            }
            image.sprite = null;
            loader.Release();
            _loaded.Remove(image);
        }
    }
}
