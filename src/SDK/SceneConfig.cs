/*
 * Serializable scene configuration. It holds render and lightmap settings, prefab instance data
 * keyed by instance id, baked lightmap data keyed by prefab resource path, one sub-config per
 * SceneConfigType and a list of CombatJianZu entries. A lookup goes from a SceneConfigType to its
 * sub-config, then through Instances[prefabType][index] to an instance id, then to
 * PrefabInstanceData. LoadConfigAsync uses all of it in order: it applies the scene settings,
 * builds one prefab pool per instance entry, copies each sub-config's points into the caller's
 * DynamicSceneConfig array and rebuilds the jianZhus dictionary.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 用作反馈的json格式的场景配置数据，场景数据的获取，保存或者更新都通过这里
    /// </summary>
    [Serializable]
    public class SceneConfig : JsonData
    {
        /// <summary>
        /// Applied first in LoadConfigAsync, through LoadSceneSettingAsync.
        /// </summary>
        [SerializeField]
        private SceneSetting _sceneSetting = new SceneSetting();
        /// <summary>
        /// 一个实例只要实例化一次就行了，需要相同的实例就用这个
        /// </summary>
        [SerializeField]
        private PrefabInstanceDataSerializableDictionary _prefabInstanceDataSerializableDic = new PrefabInstanceDataSerializableDictionary();

        /// <summary>
        /// Baked lightmap data keyed by prefab resource path. LoadConfigAsync hands the entry that
        /// matches an instance's ResourcePath to its new pool, or null when there is none.
        /// </summary>
        [SerializeField]
        private PrefabLightmapDataSerializableDictionary _prefabLightmapDataSerializableDic = new PrefabLightmapDataSerializableDictionary();
        /// <summary>
        /// 维护公共部分的预设实例，好处可以方便策划配置键值对。 注意：这里没有树木植被。
        /// </summary>
        [SerializeField]
        private SceneSubConfig _sceneSubConfigPublic = new SceneSubConfig();
        /// <summary>
        /// 维护登录场景部分的预设实例
        /// </summary>
        [SerializeField]
        private SceneSubConfig _sceneSubConfigLogin = new SceneSubConfig();
        /// <summary>
        /// 维护大厅场景部分的预设实例
        /// </summary>
        [SerializeField]
        private SceneSubConfig _sceneSubConfigHall = new SceneSubConfig();
        /// <summary>
        /// 维护战斗场景进攻方部分的预设实例
        /// </summary>
        [SerializeField]
        private SceneSubConfig _sceneSubConfigBattleAttacker = new SceneSubConfig();
        /// <summary>
        /// 维护战斗场景防守方部分的预设实例
        /// </summary>
        [SerializeField]
        private SceneSubConfig _sceneSubConfigBattleDefender = new SceneSubConfig();
        /// <summary>
        /// 维护JiaoFei场景部分的预设实例
        /// </summary>
        [SerializeField]
        private SceneSubConfig _sceneSubConfigJiaoFei = new SceneSubConfig();

        /// <summary>
        /// Each entry is cloned into LoadConfigAsync's jianZhus dictionary under its Index, so
        /// Index values must be distinct.
        /// </summary>
        [SerializeField] private List<CombatJianZu> _combatJianZus = new List<CombatJianZu>();
        /// <summary>
        /// 根据配置获取场景中预设实例的个数。sceneConfigType - 对应场景配置的类型，PrefabType - 预设实例的类型（sceneConfigType对应的Enum，如：ScenePublicPrefabType）
        /// </summary>
        /// <param name="sceneConfigType"></param>
        /// <param name="prefabType"></param>
        /// <returns></returns>
        public int GetPrefabInstanceCount(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
        {
            SceneSubConfig sceneSubConfig = GetSceneSubConfig(sceneConfigType);
            // An unknown config type counts as having no instances.
            if (null == sceneSubConfig) { return 0; }

            // prefabType is the first index of Instances, and values outside 0..OneDCount-1 give a
            // count of 0.
            if (prefabType < 0 || prefabType >= sceneSubConfig.Instances.OneDCount) { return 0; }

            // The result is how many index values GetPrefabInstanceId accepts for this prefab
            // type.
            return sceneSubConfig.Instances.Get2DCount(prefabType);
        }

        /// <summary>
        /// 根据配置获取场景中预设实例的id，用作从配置集中获取实例数据, 获取不到时返回-1。sceneConfigType - 对应场景配置的类型，PrefabType - 预设实例的类型（sceneConfigType对应的Enum，如：ScenePublicPrefabType）
        /// </summary>
        /// <param name="sceneConfigType"></param>
        /// <param name="prefabType"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public int GetPrefabInstanceId(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index)
        {
            SceneSubConfig sceneSubConfig = GetSceneSubConfig(sceneConfigType);
            // An unknown config type gives 0 without logging.
            if (null == sceneSubConfig) { return 0; }

            // A prefab type out of range is logged and gives 0, while an index out of range is
            // logged and gives -1; with 3 instances under a type, index 3 returns -1.
            if (prefabType < 0 || prefabType >= sceneSubConfig.Instances.OneDCount)
            {
                LogManager.LogError("场景预设错误[", sceneConfigType, "][", prefabType, "]"); return 0;
            }
            if (index < 0 || index >= sceneSubConfig.Instances.Get2DCount(prefabType))
            {
                LogManager.LogError("场景预设错误[", sceneConfigType, "][", prefabType, "][", index, "]"); return -1;
            }

            // The stored value is the instance id that keys the prefab instance dictionary.
            return sceneSubConfig.Instances.Get2DValue(prefabType, index);
        }

        /// <summary>
        /// 根据配置获取场景中预设实例的数据, 获取不到时返回null。sceneConfigType - 对应场景配置的类型，PrefabType - 预设实例的类型（sceneConfigType对应的Enum，如：ScenePublicPrefabType）
        /// </summary>
        /// <param name="sceneConfigType"></param>
        /// <param name="prefabType"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public PrefabInstanceData GetPrefabInstanceData(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index)
        {
            int instanceId = GetPrefabInstanceId(sceneConfigType, prefabType, index);

            PrefabInstanceData prefabInstanceData;
            // The failure ids 0 and -1 are looked up like any other id, so null comes back only
            // when the dictionary has no entry under the resulting id.
            return !_prefabInstanceDataSerializableDic.TryGetValue(instanceId, out prefabInstanceData) ? null : prefabInstanceData;
        }

        /// <summary>
        /// 根据配置载入场景中的所有预设实例, 并且获取各预设实例池
        /// </summary>
        public IEnumerator LoadConfigAsync(Transform parent, Dictionary<int, Pair<PrefabPool, TransformHelper.TransformData>> dict,
            DynamicSceneConfig[] sceneConfigs, Dictionary<int, BaiJianObject>  jianZhus)
        {
            // Without a caller array, a local one is made with one DynamicSceneConfig per
            // SceneConfigType value, so the point loop below has targets.
            if (null == sceneConfigs) { sceneConfigs = ContainerUtils.NewArray(TypeUtils.GetEnumCount<SceneSubConfig.SceneConfigType>(), () => new DynamicSceneConfig()); }

            // Render settings and lightmaps are applied and fully loaded before any prefab pool is
            // created.
            yield return LoadSceneSettingAsync();

            PrefabPool prefabPool;
            if (null != dict)
            {
                // dict is emptied and refilled with one entry per instance whose pool loads. When
                // dict is null no pools are built, but points and jianZhus are still filled.
                dict.Clear();
                // The serializable dictionary is walked by position, with Keys[i] being the
                // instance id for Values[i].
                for (int i = 0; i < _prefabInstanceDataSerializableDic.Keys.Count; ++i)
                {
                    //新建立对象池
                    prefabPool = ManagerMediator.ScenePreloadedPrefabPoolManager.NewPrefabPool(_prefabInstanceDataSerializableDic.Values[i].ResourcePath,
                        parent, null,
                        _prefabLightmapDataSerializableDic.ContainsKey(_prefabInstanceDataSerializableDic.Values[i].ResourcePath)
                        ? _prefabLightmapDataSerializableDic[_prefabInstanceDataSerializableDic.Values[i].ResourcePath]
                        : null);
                    // Pools are built one at a time: each is polled once per frame until it
                    // completes, and only then does the next one start.
                    while (!prefabPool.IsCompleted)
                    { yield return null; }

                    // A failed pool, or one without a base instance, is logged and skipped, so its
                    // instance id gets no entry in dict.
                    if (!prefabPool.IsSuccess || null == prefabPool.BaseInstance)
                    { LogManager.LogError("预设池生成失败", _prefabInstanceDataSerializableDic.Values[i].ResourcePath); continue; }

                    //预读特效
                    NormalEffectArrayComponent normalEffectArrayComponent = prefabPool.BaseInstance.GetComponent<NormalEffectArrayComponent>();
                    // Effects on the pool's base instance are preloaded before the pool is
                    // registered.
                    if (null != normalEffectArrayComponent)
                    { yield return normalEffectArrayComponent.PreloadAsync(); }

                    // The pool is registered with SceneModel by name, and only after it loaded
                    // successfully.
                    Singleton<SceneModel>.Instance.UsePreloadedPrefabPool(prefabPool.Name);

                    // The entry is keyed by instance id and pairs the pool with that instance's
                    // saved TransformData.
                    dict[_prefabInstanceDataSerializableDic.Keys[i]] = new Pair<PrefabPool, TransformHelper.TransformData>(prefabPool, _prefabInstanceDataSerializableDic.Values[i].TransformData);
                }
            }

            #region 存储场景分类点配置并计算点坐标运算误差, 因为先载入预设实例，这样才能准确得到实际的点坐标而不是配置得坐标，不能两者得整体进行比较
            // Index i is cast to SceneConfigType, so sceneConfigs[i] receives the points of the
            // sub-config whose enum value is i. The array must not be longer than the enum,
            // because an unmatched type gets null from GetSceneSubConfig.
            for (int i = sceneConfigs.Length - 1; i >= 0; --i)
            {
                //复制点配置并计算点坐标的运算误差
                sceneConfigs[i].Points = (GetSceneSubConfig((SceneSubConfig.SceneConfigType)i).Points.Clone() as PointDataSerializable2DArray).ToLimitedPrecisionDecimal();
            }
            #endregion

            // jianZhus is rebuilt from scratch, and Dictionary.Add throws ArgumentException if two
            // entries share an Index.
            jianZhus.Clear();
            for (int i = 0; i < _combatJianZus.Count; i++)
            {
                // Each BaiJianObject gets its own clone, so changes made through it leave the
                // configured list untouched.
                jianZhus.Add(_combatJianZus[i].Index, new BaiJianObject() { JianZhu = _combatJianZus[i].Clone() as CombatJianZu });
            }
        }

        /// <summary>
        /// Can also be called on its own to apply only the render and lightmap settings.
        /// </summary>
        public IEnumerator LoadSceneSettingAsync()
        {
            yield return _sceneSetting.LoadAsync();
        }

        private SceneSubConfig GetSceneSubConfig(SceneSubConfig.SceneConfigType sceneConfigType)
        {
            // Maps each of the six SceneConfigType values to its sub-config field. Any other value
            // gives null, which the lookup methods treat as not found.
            switch (sceneConfigType)
            {
                case SceneSubConfig.SceneConfigType.Public:
                    return _sceneSubConfigPublic;
                case SceneSubConfig.SceneConfigType.Login:
                    return _sceneSubConfigLogin;
                case SceneSubConfig.SceneConfigType.Hall:
                    return _sceneSubConfigHall;
                case SceneSubConfig.SceneConfigType.BattleAttacker:
                    return _sceneSubConfigBattleAttacker;
                case SceneSubConfig.SceneConfigType.BattleDefender:
                    return _sceneSubConfigBattleDefender;
                case SceneSubConfig.SceneConfigType.JiaoFei:
                    return _sceneSubConfigJiaoFei;
            }
            return null;
        }
    }

    /// <summary>
    /// Combat entry made only of int fields; LoadConfigAsync clones each one into jianZhus keyed by
    /// Index.
    /// </summary>
    [Serializable]
    public class CombatJianZu : ICloneable
    {
        public int Index = 0;
        public int NormalInstanceId = 0;
        public int DeadInstanceId = 0;
        public int Hp = 0;

        public object Clone()
        {
            // A shallow copy is a full copy here, because every field is an int.
            return base.MemberwiseClone();
        }
    }

    /// <summary>
    /// 用作反馈的json格式的场景配置数据，场景数据的获取，保存或者更新都通过这里，预设实例字典和场景设置是公用的
    /// </summary>
    [Serializable]
    public class SceneSubConfig
    {
        /// <summary>
        /// 每个实例都有个技术的索引号，键是索引号，值是实例数据
        /// </summary>
        [SerializeField]
        public IntSerializable2DArray Instances = new IntSerializable2DArray();
        /// <summary>
        /// 点的集合
        /// </summary>
        [SerializeField]
        public PointDataSerializable2DArray Points = new PointDataSerializable2DArray();

        /// <summary>
        /// 场景公共预设的类型，和ScenePublicConfig配置字段对应
        /// 暂时不添加和Points--PointType字段数量对应的预设类型字段
        /// </summary>
        public enum PublicPrefabType
        {
            //用于指示需要创建所有包括粒子特效的公共预设实例
            All,
            /// <summary>
            /// 地形道路
            /// </summary>
            Terrain,
            /// <summary>
            /// 主城相机
            /// </summary>
            Camera,
        }

        /// <summary>
        /// 渲染场景分类点类型，和ScenePublicConfig配置字段对应
        /// </summary>
        /// <remarks> 这类分类点没有和各分类相对应的预设实例， 因为使用相同的坦克预设分别赋予每种类型的特征，然后相同的预设实例的位置和旋转就是一个高效的辨认点类型的办法</remarks>
        public enum LoginPointType
        {
            Camera,
            Tank
        }

        /// <summary>
        /// 登录场景预设类型，和SceneLoginConfig配置字段对应
        /// </summary>
        /// <remarks>如果要增加登录场景点配置。 在这里增加字段后， 创建预设实例后，需要将其添加到CommonScene中</remarks>
        public enum LoginPrefabType
        {
            /// <summary>
            /// 专精坦克
            /// </summary>
            ZhuanJingTank,
            /// <summary>
            /// 场景相关特效
            /// </summary>
            Effect,
        }
        /// <summary>
        /// 渲染场景分类点类型，和SceneHallConfig配置字段对应
        /// </summary>
        /// <remarks> 这类分类点没有和各分类相对应的预设实例， 因为使用相同的坦克预设分别赋予每种类型的特征，然后相同的预设实例的位置和旋转就是一个高效的辨认点类型的办法</remarks>
        public enum HallPointType
        {
            Camera,
            Tank
        }

        /// <summary>
        /// 大厅场景预设类型，和SceneHallConfig配置字段对应
        /// </summary>
        /// <remarks>如果要增加大厅场景点配置。 在这里增加字段后， 创建预设实例后，需要将其添加到CommonScene中</remarks>
        public enum HallPrefabType
        {
            /// <summary>
            /// 专精坦克
            /// </summary>
            ZhuanJingTank,
            /// <summary>
            /// 场景相关特效
            /// </summary>
            Effect,
            /// <summary>
            /// 抽卡坦克
            /// </summary>
            DrawCardTank,
        }

        /// <summary>
        /// Passed as the int prefabType to the lookup methods, a member's position is its first
        /// index into Instances, so reordering the members changes which stored entries they
        /// select.
        /// </summary>
        public enum CombatPrefabType
        {
            BattleEntranceCurvy,  // 出场口的曲线
            BattleBigEntranceCurvy, // 大型出场口的曲线
            BattleBigEntranceLimit, // 大型出场口的边界
        }

        public enum CombatPointType
        {
            //双方坦克出生点
            BattleTankStand, BattleNonTankStand,
            /// <summary>
            /// hit:子弹命中处  HE_Hit高爆弹击中爆炸粒子位置
            /// </summary>
            BattlePointHit_HE_Hit,
        }

        /// <summary>
        /// 渲染场景分类点类型，和ScenePublicConfig配置字段对应
        /// </summary>
        /// <remarks> 这类分类点没有和各分类相对应的预设实例， 因为使用相同的坦克预设分别赋予每种类型的特征，然后相同的预设实例的位置和旋转就是一个高效的辨认点类型的办法</remarks>
        public enum JiaoFeiPointType
        {
            Building, TankEnd, BossEnd, CameraEnd,
        }

        public enum JiaoFeiPrefabType
        {
            BossEntranceCurvy,  // boss出场口的曲线
        }

        /// <summary>
        /// These values also act as positions: LoadConfigAsync sizes its default array with the
        /// enum count and casts each array index to this type. Reordering or adding members shifts
        /// which sub-config each slot receives.
        /// </summary>
        public enum SceneConfigType
        {
            Public,
            Login,
            Hall,
            BattleAttacker,
            BattleDefender,
            JiaoFei,
        }
    }

    /// <summary>
    /// 预设实例数据
    /// </summary>
    [Serializable]
    public class PrefabInstanceData
    {
        /// <summary>
        /// 用于键的值
        /// </summary>
        public string InstanceHierarchyPath;
        /// <summary>
        /// 预设资源路径和ManagerMediator.ResourceManager.LoadAssetAsync的第二个参数一样
        /// </summary>
        public string ResourcePath;
        /// <summary>
        /// 预设实例的效果数据
        /// </summary>
        public TransformHelper.TransformData TransformData;

        /// <summary>
        /// go must be non-null, because its transform is read here through TransformData.Save.
        /// </summary>
        public PrefabInstanceData(GameObject go, string instanceHierarchyPath, string prefabResourcePath)
        {
            InstanceHierarchyPath = instanceHierarchyPath;
            ResourcePath = prefabResourcePath;
            TransformData = new TransformHelper.TransformData().Save(go.transform);
        }
    }

    /// <summary>
    /// Position and Euler rotation of a point. Because this is a struct, Set and
    /// ToLimitedPrecisionDecimal change the value they are called on and return a copy of the
    /// result.
    /// </summary>
    [Serializable]
    public struct PointData
    {
        public Vector3 Position;
        public Vector3 Rotation;

        /// <summary>
        /// 直接根据GameObject的transform数据更新本PointData实例
        /// </summary>
        /// <param name="go"></param>
        public PointData Set(GameObject go)
        {
            // A null object leaves this point unchanged and returns a default point with zero
            // position and rotation.
            if (null == go) { return new PointData(); }
            // Set stores the world position and world Euler angles, rounded with
            // ToLimitedPrecisionDecimal, while Format and Equals below work with local values.
            Position = go.transform.position.ToLimitedPrecisionDecimal();
            Rotation = go.transform.eulerAngles.ToLimitedPrecisionDecimal();
            return this;
        }
        /// <summary>
        /// 根据本PointData类实例数据格式化点的数据
        /// </summary>
        /// <param name="go"></param>
        public void Format(GameObject go)
        {
            if (null == go) { return; }
            // The stored values are written as local position and local Euler angles, so where go
            // ends up in the world depends on its parent.
            go.transform.localPosition = Position;
            go.transform.localEulerAngles = Rotation;
        }

        /// <summary>
        /// 判断GameObject的本地坐标和本地旋转是否与本点数据相同
        /// </summary>
        /// <param name="go"></param>
        /// <returns></returns>
        public bool Equals(GameObject go)
        {
            if (null == go) { return false; }
            // This overload takes a GameObject and does not override object.Equals. A null object
            // never matches, and both vectors are compared with IsEqual.
            return go.transform.localPosition.IsEqual(Position) && go.transform.localEulerAngles.IsEqual(Rotation);
        }

        public PointData ToLimitedPrecisionDecimal()
        {
            // Rounds both vectors in place; LoadConfigAsync reaches this through the cloned point
            // arrays.
            Position = Position.ToLimitedPrecisionDecimal();
            Rotation = Rotation.ToLimitedPrecisionDecimal();
            return this;
        }
    }


    /// <summary>
    /// 场景设置，因为这些参数的设置位置比较固定，可以直接设置相应字段，而不用动态引用，比较那样的话操作要多
    /// </summary>
    [Serializable]
    public class SceneSetting
    {
        public RenderSetting RenderSettings = new RenderSetting();
        public LightmapSetting lightmapSettings = new LightmapSetting();

        public IEnumerator LoadAsync()
        {
            // Render settings are applied at once, and the coroutine then waits until all
            // lightmaps are loaded and assigned.
            RenderSettings.Load();
            yield return lightmapSettings.LoadAsync();
        }

        public void Clear()
        {
            // Clear resets only the stored values; the live UnityEngine settings stay as they are
            // until Load or LoadAsync runs again.
            RenderSettings.Clear();
            lightmapSettings.Clear();
        }

        [Serializable]
        public class RenderSetting
        {
            public Color AmbientLight;
            public float FlareFadeSpeed;
            public float FlareStrength;
            public bool Fog;
            public Color FogColor;
            public float FogDensity;
            public float FogEndDistance;
            public FogMode FogMode;
            public float FogStartDistance;
            public float HaloStrength;

            public void Clear()
            {
                // Defaults are white ambient and fog colour, fog off in Linear mode, and 0 for
                // every numeric value.
                AmbientLight = Color.white;

                FlareFadeSpeed = 0;

                FlareStrength = 0;

                Fog = false;
                FogColor = Color.white;
                FogDensity = 0;
                FogEndDistance = 0;
                FogMode = FogMode.Linear;
                FogStartDistance = 0;

                HaloStrength = 0;
            }

            public void Load()
            {
                // Each stored field is copied to the matching global UnityEngine.RenderSettings
                // property, so the values apply to the whole scene.
                UnityEngine.RenderSettings.ambientLight = AmbientLight;

                UnityEngine.RenderSettings.flareFadeSpeed = FlareFadeSpeed;

                UnityEngine.RenderSettings.flareStrength = FlareStrength;

                UnityEngine.RenderSettings.fog = Fog;
                UnityEngine.RenderSettings.fogColor = FogColor;
                UnityEngine.RenderSettings.fogDensity = FogDensity;
                UnityEngine.RenderSettings.fogEndDistance = FogEndDistance;
                UnityEngine.RenderSettings.fogMode = FogMode;
                UnityEngine.RenderSettings.fogStartDistance = FogStartDistance;

                UnityEngine.RenderSettings.haloStrength = HaloStrength;
            }
        }

        [Serializable]
        public class LightmapSetting
        {
            public LightmapData[] Lightmaps;
            public LightmapsMode LightmapsMode;

            public void Clear()
            {
                Lightmaps = null;
                LightmapsMode = LightmapsMode.NonDirectional;
            }

            public IEnumerator LoadAsync()
            {
                // The mode is applied even when no lightmaps are configured.
                LightmapSettings.lightmapsMode = LightmapsMode;

                if (null != Lightmaps && Lightmaps.Length > 0)
                {
                    //一般会很大很耗内存的
                    UnityEngine.LightmapData[] lightmaps = ContainerUtils.NewArray(Lightmaps.Length, () => new UnityEngine.LightmapData());

                    // Entries load one after another, last to first, and each keeps its slot
                    // because renderers refer to lightmaps by index. An entry with an empty
                    // Lightmap path leaves null in its slot.
                    for (int i = Lightmaps.Length - 1; i >= 0; --i)
                    {
                        yield return Lightmaps[i].LoadAsync();
                        lightmaps[i] = Lightmaps[i].LoadedLightmapData;
                    }

                    // The global array is replaced only after every entry has finished loading.
                    LightmapSettings.lightmaps = lightmaps;
                }
                else { LightmapSettings.lightmaps = null; }
            }

            /// <summary>
            /// 实际存储光照图的信息类 基于场景编辑器中选取的烘培光照贴图
            /// </summary>
            /// <remarks>因为系统标记LightmapData为不可序列化的，因此使用此类进行序列化</remarks>
            [Serializable]
            public class LightmapData
            {
                /// <summary>
                /// Resource paths of the colour and directional lightmap textures that LoadAsync
                /// loads.
                /// </summary>
                public string Lightmap;
                public string LightmapDir;

                /// <summary>
                /// Set by LoadAsync, and null when Lightmap is empty. A texture that fails to load
                /// leaves its part of this object unset.
                /// </summary>
                public UnityEngine.LightmapData LoadedLightmapData { get; private set; }

                /// <summary>
                /// The loaders are kept so that Clear can release them.
                /// </summary>
                private RTextureLightmapLoader _lightmapLightTextureLoader; //点光照光照图加载器
                private RTextureLightmapLoader _lightmapDirTextureLoader; //方向光光照图加载器

                /// <summary>
                /// 清除路径信息
                /// </summary>
                public void Clear()
                {
                    Lightmap = string.Empty;
                    LightmapDir = string.Empty;
                    AbstractResourceLoader.Release<RTextureLightmapLoader>(ref _lightmapLightTextureLoader);
                    AbstractResourceLoader.Release<RTextureLightmapLoader>(ref _lightmapDirTextureLoader);
                }

                /// <summary>
                /// 载入资源
                /// </summary>
                /// <returns></returns>
                public IEnumerator LoadAsync()
                {
                    // Without a colour lightmap path nothing loads, not even LightmapDir.
                    if (string.IsNullOrEmpty(Lightmap))
                    {
                        LoadedLightmapData = null;
                        yield break;
                    }

                    LoadedLightmapData = new UnityEngine.LightmapData();

                    if (!string.IsNullOrEmpty(Lightmap))
                    {
                        // The callback stores the texture only on success. A failure is logged,
                        // and the wait below still ends.
                        _lightmapLightTextureLoader = RSimpleResourceLoader<RTextureLightmapLoader, Texture2D>.Load(Lightmap,
                            (isOK, texture2D) =>
                            {
                                if (!isOK || null == texture2D)
                                {
                                    LogManager.LogError("加载光照图失败", Lightmap);
                                    return;
                                }
                                LoadedLightmapData.lightmapColor = texture2D;
                            });

                        // The colour map finishes loading before the directional map starts.
                        yield return AbstractResourceLoader.WaitForCompleteAsync(_lightmapLightTextureLoader);
                    }

                    // The directional map is optional and is skipped when its path is empty.
                    if (!string.IsNullOrEmpty(LightmapDir))
                    {
                        _lightmapDirTextureLoader = RSimpleResourceLoader<RTextureLightmapLoader, Texture2D>.Load(LightmapDir,
                            (isOK, texture2D) =>
                            {
                                if (!isOK || null == texture2D)
                                {
                                    LogManager.LogError("加载光照图失败", LightmapDir);
                                    return;
                                }
                                LoadedLightmapData.lightmapDir = texture2D;
                            });

                        yield return AbstractResourceLoader.WaitForCompleteAsync(_lightmapDirTextureLoader);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Baked lightmap assignment for one renderer inside a prefab. InternalPath finds the child
    /// through TransformHelper.FindByInternalChildIndexPath, LightmapIndex is a slot in
    /// LightmapSettings.lightmaps, and LightmapScaleOffset is Unity's scale x, scale y, offset x,
    /// offset y vector.
    /// </summary>
    [Serializable]
    public struct PrefabBakedLightmapData
    {
        public string InternalPath;
        public int LightmapIndex;
        public Vector4 LightmapScaleOffset;

        public PrefabBakedLightmapData Set(string internalPath, int lightmapIndex, Vector4 lightmapScaleOffset)
        {
            // Like PointData.Set, this fills the struct it is called on and returns a copy.
            this.InternalPath = internalPath;
            this.LightmapIndex = lightmapIndex;
            this.LightmapScaleOffset = lightmapScaleOffset;
            return this;
        }
    }

    [Serializable]
    public class PrefabLightmapData
    {
        [SerializeField]
        private List<PrefabBakedLightmapData> _bakedLightmapData = new List<PrefabBakedLightmapData>();

        /// <summary>
        /// Applies each stored entry to the matching renderer under a prefab instance.
        /// LoadConfigAsync passes this object to the prefab pool chosen by resource path.
        /// </summary>
        public void SetLightmapData(GameObject instance)
        {
            if (null == instance) { LogManager.LogError("Can't set lightmap data"); return; }

            Transform transform;

            Renderer renderer;
            for (int i = 0; i < _bakedLightmapData.Count; ++i)
            { 
                transform = TransformHelper.FindByInternalChildIndexPath(instance.transform, _bakedLightmapData[i].InternalPath);
                // A missing child or renderer is logged and that entry is skipped, so the
                // remaining entries still apply.
                if (null == transform) { LogManager.LogError("Can't get child ", _bakedLightmapData[i].InternalPath, " of ", instance.name); continue; }

                renderer = transform.transform.GetComponent<Renderer>();
                if (null == renderer) { LogManager.LogError(transform.name, " doesn't have a renderer component"); continue; }

                // lightmapIndex selects an entry of LightmapSettings.lightmaps, which
                // LightmapSetting.LoadAsync fills in the same index order.
                renderer.lightmapIndex = _bakedLightmapData[i].LightmapIndex;
                renderer.lightmapScaleOffset = _bakedLightmapData[i].LightmapScaleOffset;
            }
        }
    }
}
