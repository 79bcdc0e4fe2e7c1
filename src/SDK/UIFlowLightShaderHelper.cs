/*
 * Loads a mask texture whose name is built from the main texture name, puts it into the
 * _FlowlightMaskTex slot of the Image's material, and then sets the Image to its native size.
 */
using com.bribevex.Common;
using com.bribevex.Context;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// UIFlowLightShaderHelper.cs
    /// </summary>
    public class UIFlowLightShaderHelper : MonoBehaviour
    {
        private Image _image;	//获取材质
        private const string TextureName = "_FlowlightMaskTex";
        private const string MaskEndStr = "_Mask";
        private const string ResourcePath = "EffectsUI/Textures/Other/UIFlowLightMask/";

        /// <summary>
        /// 设置流光遮罩
        /// </summary>
        public void SetFlowlightMaskTex(string mainTexName)
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }
            if (_image == null)
            {
                LogManager.LogError("_image == null:");
                return;
            }
            // The path joins ResourcePath, the given name and MaskEndStr, in that order.
            var texPath = StringUtils.LinkText(ResourcePath,mainTexName,MaskEndStr);
            // All later work happens in this callback. A failed or null load is logged and changes
            // nothing.
            RTextureLoader.Load(texPath, (isOK,texture) =>
            {
                if (isOK == false || null == texture)
                {
                    LogManager.LogError("贴图加载失败:",texPath);
                    return;
                }                
                _image.material.SetTexture(TextureName,texture);
                _image.SetNativeSize();
            });
        }
    }
}
