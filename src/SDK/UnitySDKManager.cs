/*
 * A persistent singleton that creates the engine-side managers in Awake and passes frame and
 * fixed-step ticks to those that need them. Awake takes the main camera and the input device
 * singleton, and passes this object's transform to each manager constructor that takes one. Init
 * reads the client config's datum resolution into the ScreenDevice made in Awake, so it has to run
 * after Awake. Tick goes to audio, effect segments and actor objects, while FixedTick goes only to
 * actor objects.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.Audio;

namespace com.bribevex.SDK
{
    /// <summary>
    /// UnitySDKManager
    /// unity驱动的相关管理器
    /// </summary>
    public class UnitySDKManager : UnitySingletonPersistent<UnitySDKManager>
    {
        /// <summary>
        /// Set in Awake from Camera.main, which is the first enabled camera tagged MainCamera at
        /// that moment, or null if there is none.
        /// </summary>
        public Camera SceneCamera { get; set; }

        public Camera SceneCameraTemp { get; set; }

        public Camera KaiChangCamera { get; set; }

        /// <summary>
        /// Has a public setter, so the instance taken in Awake can be replaced later.
        /// </summary>
        public InputDevice InputDevice { get; set; }

        public ScreenDevice ScreenDevice { get; private set; }

        public GameRecord GameRecord { get; private set; }

        public UIDynamicEffectManager UIDynamicEffectManager { get; private set; }

        public AudioManager AudioManager { get; private set; }

        /// <summary>
        /// 视频管理器
        /// </summary>
        public VideoManager VideoManager { get; private set; }

        public EffectManager EffectManager { get; private set; }

        /// <summary>
        /// Effect分段按照指定路径加载效果
        /// </summary>
        public EffectSegmentManager EffectSegmentManager { get; private set; }

        public DynamicSceneManager DynamicSceneManager { get; private set; }

        public PrefabPoolManager PrefabPoolManager { get; private set; }

        /// <summary>
        /// 预加载的PrefabPool管理器
        /// 避免到处new pool造成对象disable，同时方便gc操作
        /// </summary>
        public PrefabPoolManager ScenePreloadedPrefabPoolManager { get; private set; }
        public PrefabPoolManager UIModelPreloadedPrefabPoolManager { get; private set; }

        public ActorObjectManager ActorObjectManager { get; private set; }

        private void Awake()
        {

            SceneCamera = Camera.main;
            InputDevice = InputDevice.Instance;
            ScreenDevice = new ScreenDevice();
            GameRecord = new GameRecord();

            this.UIDynamicEffectManager = new UIDynamicEffectManager();
            this.AudioManager = new AudioManager(transform);
            // VideoManager comes from the shared Singleton instance, while the other managers here
            // are created new.
            this.VideoManager = Singleton<VideoManager>.Instance;
            this.EffectManager = new EffectManager(transform);
            this.EffectSegmentManager = new EffectSegmentManager();
            this.DynamicSceneManager = new DynamicSceneManager(transform);
            this.PrefabPoolManager = new PrefabPoolManager(transform);
            ScenePreloadedPrefabPoolManager = new PrefabPoolManager(transform);
            UIModelPreloadedPrefabPoolManager = new PrefabPoolManager(transform);

            this.ActorObjectManager = new ActorObjectManager(transform);

        }

        public void Init()
        {
            // ScreenDevice is created in Awake, so calling Init before Awake throws a null
            // reference.
            ScreenDevice.Load(ManagerMediator.ConfigManager.ClientConfig.DatumResolution);
        }

        /// <summary>
        /// Tick
        /// </summary>
        /// <param name="deltaTimeInSecond"></param>
        public void Tick(float deltaTimeInSecond)
        {
            // Only these three managers get frame ticks from this class, in this order.
            AudioManager.Tick(deltaTimeInSecond);

            EffectSegmentManager.Tick(deltaTimeInSecond);

            ActorObjectManager.Tick(deltaTimeInSecond);
        }

        /// <summary>
        /// FixedTick
        /// </summary>
        /// <param name="deltaTimeInSecond"></param>
        public void FixedTick(float deltaTimeInSecond)
        {
            // ActorObjectManager is the only manager that gets fixed-step ticks from this class.
            ActorObjectManager.FixedTick(deltaTimeInSecond);
        }
    }
}
