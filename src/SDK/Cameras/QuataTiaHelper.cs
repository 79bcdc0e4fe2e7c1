using System.Collections;
using UnityEngine;

namespace com.bribevex.SDK.Cameras
{
    public class QuataTiaHelper : MonoBehaviour
    {
        /// <summary>
        /// 表面图路径(贴在坦克身上的)
        /// </summary>
        private const string BlendTexName = "_BlendTex";

        /// <summary>
        /// 暗部增亮[0 =不改变，正数暗部增亮，负数变暗]
        /// </summary>
        private const string IllumFactorName = "_IllumFactor";

        /// <summary>
        /// 主贴图饱和度 [0 = 灰白色，1 = 贴图原色]
        /// </summary>
        private const string MainTexSaturationAmountName = "_MainTexSaturationAmount";

        /// <summary>
        /// 表面图饱和度 [0 = 灰白色，1 = 贴图原色]
        /// </summary>
        private const string BlendSaturationAmountName = "_BlendSaturationAmount";

        /// <summary>
        /// 主贴图非挡板饱和度[0 = 灰白色，1=贴图原色]
        /// </summary>
        private const string MainTexNonDangBanSaturationAmount = "_MainTexNonDangBanSaturationAmount";

        /// <summary>
        /// 死亡时的shader关键字，打开后会贴图上色
        /// </summary>
        private const string DeadOnName = "DEAD_ON";

        /// <summary>
        /// 涂装shader关键字
        /// </summary>
        private const string QuataTiaOnName = "QUATATIA_ON";
        
        //显示贴花光效开关
        private const string ShowLightOnName = "LIGHT_ON";

        //贴花光效贴图
        private const string LightTexName = "_LightTex";

        //贴花光效强度
        private const string LightPowerName = "_LightPower";

        //贴花光效颜色
        private const string LightColorName = "_LightColor";

        //贴花闪光间隔时间
        private const string LightIntervalName = "_LightInterval";

        //贴花闪光持续时间
        private const string LightDurationName = "_LightDuration";

        //贴花X方向流动速度
        private const string LightSpeedXName = "_LightSpeedX";

        //贴花Y方向流动速度
        private const string LightSpeedYName = "_LightSpeedY";

        //贴花X方向流动偏移
        private const string LightOffSetXName = "_LightOffSetX";

        //贴花Y方向流动偏移
        private const string LightOffSetYName = "_LightOffSetY";

        /// <summary>
        /// 默认表面图
        /// </summary>
        private Texture _defaultBlendTex;

        /// <summary>
        /// 表面图加载器
        /// </summary>
        private RTextureLoader _quataTiaTextureLoader;

        /// <summary>
        /// 坦克主体图加载器
        /// </summary>
        private RTextureLoader _MainTextureLoader;

        private void OnDestroy()
        {
            AbstractResourceLoader.Release(ref _quataTiaTextureLoader);
            AbstractResourceLoader.Release(ref _MainTextureLoader);
        }

        /// <summary>
        /// 替换图贴
        /// </summary>
        /// <param name="baseRenderer">替换的render</param>
        /// <param name="texturePath">替换后的贴图</param>
        public void ChangeQuataTia(Renderer baseRenderer, string texturePath)
        {
            // The coroutine runs on a shared runner, so it keeps going even if this component is
            // disabled.
            ContextEntranceUtils.StaticStartCoroutine(ChangeQuataTiaAsyn(baseRenderer, texturePath));
        }

        public IEnumerator ChangeQuataTiaAsyn(Renderer baseRenderer, string texturePath)
        {
            if (null == baseRenderer || texturePath == null)
            {
                yield break;
            }
            // Any earlier texture loaders are released before the new load begins, so a failed load
            // leaves no old loader in place.
            AbstractResourceLoader.Release(ref _quataTiaTextureLoader);
            AbstractResourceLoader.Release(ref _MainTextureLoader);
            _MainTextureLoader = RSimpleResourceLoader<RTextureLoader, Texture>.Load(texturePath, null);
            if (_MainTextureLoader == null)
            {
                yield break;
            }
            yield return AbstractResourceLoader.WaitForCompleteAsync(_MainTextureLoader);
            // A load that failed leaves the texture unchanged.
            if (_MainTextureLoader == null || _MainTextureLoader.Asset == null)
            {
                yield break;
            }
            var _MainTexture = _MainTextureLoader.Asset;
            // The texture goes to _MainTex, not _BlendTex, even though the method is for paint
            // schemes.
            baseRenderer.material.SetTexture("_MainTex", _MainTexture);
        }

        //shader传递值
        public class ShaderData
        {
            public bool IsShowLight = false; //贴花光效key
            public bool IsDead = false;//死亡灰度开关
            public float IllumFactor = 0f;//暗部增亮
            public string QuataTiaPath;//表面图贴图
            public float MainSaturationAmount;//主贴图饱和度
            public float BlendSaturationAmount;//表面图饱和度
            public float MainNonDangBanSaturationAmount;//主贴图非挡板饱和度

            public float LightPower;//贴花光源强度
            public Color LightColor;//贴花光源色
            public float LightInterval;//光效间隔
            public float LightDuration;//光效持续
            public float LightSpeedX;//光效流动x轴速度
            public float LightSpeedY;//光效流动y轴速度
            public float LightOffSetX;//光效偏移x轴值
            public float LightOffSetY;//光效偏移y轴值

        }
    }
}
