/*
 * Actor and its subclasses hold the per-model state of a scene or UI object: how it is born, where
 * its prefab comes from, and slots for the transform, helpers, audio sources, shadow loaders and
 * effects that other code fills in later. A model id constructor looks its template up through
 * ManagerMediator.DataManager, a prefab path constructor stores the path instead, and a prefab
 * pool constructor marks the actor as already instantiated. Every constructor ends in Init, which
 * creates the rotate info, empty effect collections and an alpha type of None. Because base
 * constructors run first, subclass constructors see all of this already set.
 */
namespace com.bribevex.SDK
{
    using UnityEngine;

    public class Actor : IActor
    {
        /// <summary>
        /// The prefab path and prefab pool constructors set this to -1, and Init treats -1 as
        /// having no table row, so ModelTemplate stays null for those actors.
        /// </summary>
        public int ModelId { get; set; }

        public com.bribevex.Common.TableTemplateModel ModelTemplate { get; set; }

        public string PrefabResourcePath { get; set; }

        public PrefabPool PrefabPool { get; set; }

        /// <summary>
        /// The model id and path constructors set this to false, and the pool constructor sets it
        /// to true.
        /// </summary>
        public bool IsInstantiated { get; set; }

        public Transform Transform { get; set; }

        public Vector3 BornPosition { get; set; }

        public Quaternion BornRotation { get; set; }

        public Vector3 BornScale { get; set; }

        public RotateInfo TransformRotateInfo { get; set; }

        public ModelHelper ModelHelper { get; set; }

        public com.bribevex.SDK.Curvy.SplineWalker SplineWalker { get; set; }

        public com.bribevex.SDK.Audio.AudioManager.AudioTypeSource AudioTypeSource { get; set; }

        public com.bribevex.SDK.Audio.AudioManager.AudioTypeSource AudioActionSource { get; set; }

        public RInstancePrefabLoader BaseShadowLoader { get; set; }

        public MeshRenderer BaseShadowRenderer { get; set; }

        public RInstancePrefabLoader TurretShadowLoader { get; set; }

        public MeshRenderer TurretShadowRenderer { get; set; }

        /// <summary>
        /// Init creates this list and the dictionary below empty, so neither is null right after
        /// construction unless a caller replaces it.
        /// </summary>
        public System.Collections.Generic.List<GameObject> Effects { get; set; }

        public System.Collections.Generic.Dictionary<int, EffectSegment> EffectsWithId { get; set; }

        public ModelAlphaRender.AlphaType AlphaType { get; set; }

        public float Speed { get; set; }

        public Actor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
        {
            ModelId = modelId;
            BornPosition = bornPosition;
            BornRotation = bornRotation;
            BornScale = bornScale;
            IsInstantiated = false;
            // Init must run after ModelId is assigned, because it reads ModelId to decide whether
            // to load the template.
            Init();
        }

        public Actor(string prefabPath, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
        {
            // -1 stops Init from looking up a table row, so this actor is described only by its
            // prefab path.
            ModelId = -1;
            PrefabResourcePath = prefabPath;
            BornPosition = bornPosition;
            BornRotation = bornRotation;
            BornScale = bornScale;
            IsInstantiated = false;
            Init();
        }

        public Actor(PrefabPool prefabPool, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
        {
            ModelId = -1;
            BornPosition = bornPosition;
            BornRotation = bornRotation;
            BornScale = bornScale;
            PrefabPool = prefabPool;
            // Unlike the other two constructors, this one starts the actor as instantiated, and it
            // sets neither ModelTemplate nor PrefabResourcePath.
            IsInstantiated = true;
            Init();
        }

        private void Init()
        {
            if (ModelId != -1)
            {
                // Reads the TableTemplateModel row for ModelId; this runs before any subclass
                // constructor body, so subclasses can use the template.
                ModelTemplate = ManagerMediator.DataManager.GetTableData<com.bribevex.Common.TableTemplateModel>(ModelId);
            }

            TransformRotateInfo = new RotateInfo(false);
            Effects = new System.Collections.Generic.List<GameObject>();
            EffectsWithId = new System.Collections.Generic.Dictionary<int, EffectSegment>();
            AlphaType = ModelAlphaRender.AlphaType.None;
        }
    }

    public class BulletActor : Actor
    {
        public BulletActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale)
            : base(modelId, bornPosition, bornRotation, bornScale)
        {
        }
    }

    public class MapTankActor : TankActor
    {

        public TransformHelper.TransformData UITransformData { get; private set; }

        /// <summary>
        /// The actor is born at the origin with zero rotation and the global default scale; its UI
        /// placement is carried separately in UITransformData.
        /// </summary>
        public MapTankActor(int modelId, TransformHelper.TransformData uiTransformData, TankActorQuataTiaData quataTiaData = null, bool isShowFlowLight = false)
            : base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), com.bribevex.Common.Global.s_DefaultScale, quataTiaData, isShowFlowLight)
        {
            UITransformData = uiTransformData;
        }
        
    }

    public class BaiJianObject
    {
        public const int HpChange = 1;

        public GameObject Instance;
        public CombatJianZu JianZhu;
    }
    
    /// <summary>
    /// <para>战内角色</para>
    /// </summary>
    public class SceneTankActor : TankActor
    {
        public BaiJianObject BaiJian { get; set; }

        /// <summary>
        /// 是否开启基础动画播放
        /// </summary>
        public bool IsAutoPlayAnimation { get; set; }

        public SceneTankActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale,
            ulong tankGuid, bool isAutoPlayAnimation, TankActorQuataTiaData quataTiaData = null, bool isShowFlowLight = false)
            : base(modelId, bornPosition, bornRotation, bornScale, quataTiaData, isShowFlowLight)
        {
            IsAutoPlayAnimation = isAutoPlayAnimation;
        }
    }

    public class TankActorQuataTiaData
    {
        public ulong QuataTiaId;
    }

    /// <summary>
    /// Tank角色
    /// </summary>
    public abstract class TankActor : Actor
    {
        public Transform TurretTransform { get; set; }

        public GameObject BaseGameobj { get; set; }

        public RotateInfo TurretRotateInfo { get; set; }

        public bool IsDead { get; set; }

        public bool IsShowFlowLight { get; set; }

        public static readonly Vector3 DefaultTurretLocalEulerAngle = new Vector3(0.0f, -90.0f, 0.0f);

        public TankActorQuataTiaData QuataTiaData;

        /// <summary>
        /// The base constructor runs first, so ModelTemplate is already loaded when the turret
        /// rotate info, skin data and flow light flag are set here. quataTiaData may be null.
        /// </summary>
        protected TankActor(int modelId, Vector3 bornPosition, Quaternion bornRotation, Vector3 bornScale, TankActorQuataTiaData quataTiaData = null, bool isShowFlowLight = false) :
            base(modelId, bornPosition, bornRotation, bornScale)
        {
            // The turret gets its own RotateInfo built with true, while Init builds the hull's
            // TransformRotateInfo with false.
            TurretRotateInfo = new RotateInfo(true);
            QuataTiaData = quataTiaData;
            IsShowFlowLight = isShowFlowLight;
        }
    }

    public class UI2DActor : Actor
    {
        public GameObject UIStand { get; private set; }

        /// <summary>
        /// The rotation arrives as Euler angles and is converted to a quaternion, and the scale is
        /// fixed at one; the path overload below does the same.
        /// </summary>
        public UI2DActor(int modelId, GameObject uiStand, Vector3 bornPosition, Vector3 bornRotation)
            : base(modelId, bornPosition, Quaternion.Euler(bornRotation), Vector3.one)
        {
            UIStand = uiStand;
        }

        public UI2DActor(string prefabResourcePath, GameObject uiStand, Vector3 bornPosition, Vector3 bornRotation)
            : base(prefabResourcePath, bornPosition, Quaternion.Euler(bornRotation), Vector3.one)
        {
            UIStand = uiStand;
        }
    }

    public class UI2DTankActor : TankActor
    {
        public GameObject UIStand { get; private set; }

        /// <summary>
        /// Like MapTankActor, this is born at the origin with zero rotation and the global default
        /// scale, and the UI stand object is kept alongside.
        /// </summary>
        public UI2DTankActor(int modelId, GameObject uiStand, TankActorQuataTiaData quataTiaData = null, bool isShowFlowLight = false) :
            base(modelId, Vector3.zero, Quaternion.Euler(Vector3.zero), com.bribevex.Common.Global.s_DefaultScale, quataTiaData, isShowFlowLight)
        {
            UIStand = uiStand;
        }
    }
}
