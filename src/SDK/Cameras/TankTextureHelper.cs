/*
 * Sets _MainTex on one renderer's material, and ignores the call when the renderer or the texture
 * is null.
 */
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class TankTextureHelper : MonoBehaviour
    {

        private const string MainTexName = "_MainTex";      //坦克默认主贴图属性名称

        /// <summary>
        /// 替换贴图
        /// </summary>
        /// <param name="baseRenderer">替换的render</param>
        /// <param name="texture">替换后的贴图</param>
        public void ChangeMainTexture(Renderer baseRenderer, Texture texture)
        {
            if(null == texture || null == baseRenderer){
                return;
            }
            // Renderer.material gives this renderer its own material instance, so other renderers
            // that share the material keep their texture.
            baseRenderer.material.SetTexture(MainTexName, texture);
        }
    }
}
