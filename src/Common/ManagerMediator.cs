/*
 * Gives every module one static place to reach the shared managers. Each property reads through to
 * the Singleton<CommonManager> or UnitySingletonPersistent<UnitySDKManager> instance on every
 * access and stores nothing itself, so callers always get whatever those singletons hold at that
 * moment. ConfigManager and TextDict take one more step, through the DataManager. SceneCameraTemp
 * is the only property with a setter, and it writes straight into UnitySDKManager.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex
{
    /// <summary>
    /// 管理器中介：各模块通过它取得CommonManager和UnitySDKManager持有的同一批管理器实例
    /// </summary>
    public static class ManagerMediator
    {
        #region CommonManager

        public static DataManager DataManager
        {
            get { return Singleton<CommonManager>.Instance.DataManager; }
        }

        public static GuidGenerator GuidGenerator
        {
            get { return Singleton<CommonManager>.Instance.GuidGenerator; }
        }

        public static SystemTimeManager SystemTimeManager
        {
            get { return Singleton<CommonManager>.Instance.SystemTimeManager; }
        }

        /// <summary>
        /// CommonManager holds the centre-server time manager as a property distinct from
        /// SystemTimeManager; the daily refresh managers below are split the same way.
        /// </summary>
        public static CentreServerSystemTimeManager CentreServerSystemTimeManager
        {
            get { return Singleton<CommonManager>.Instance.CentreServerSystemTimeManager; }
        }

        public static HttpManager HttpManager
        {
            get { return Singleton<CommonManager>.Instance.HttpManager; }
        }

        public static TaskQueueManager TaskQueueManager
        {
            get { return Singleton<CommonManager>.Instance.TaskQueueManager; }
        }

        public static DailyRefreshTimeManager DailyRefreshTimeManager
        {
            get { return Singleton<CommonManager>.Instance.DailyRefreshTimeManager; }
        }

        public static CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager
        {
            get { return Singleton<CommonManager>.Instance.CentreServerDailyRefreshTimeManager; }
        }

        /// <summary>
        /// Reached through DataManager rather than CommonManager, so it follows whichever config
        /// manager the data manager holds.
        /// </summary>
        public static ConfigManager ConfigManager
        {
            get { return DataManager.ConfigManager; }
        }

        /// <summary>
        /// Takes the same route as ConfigManager: the text dictionary belongs to DataManager.
        /// </summary>
        public static TextDict TextDict
        {
            get { return DataManager.TextDict; }
        }

        #endregion

        #region UnitySDKManager

        /// <summary>
        /// From here on, every property reads the persistent UnitySDKManager instance instead of
        /// CommonManager.
        /// </summary>
        public static Camera SceneCamera
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera; }
        }

        /// <summary>
        /// 镜头动画借用场景相机时，原场景相机暂存在这里
        /// </summary>
        public static Camera SceneCameraTemp
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCameraTemp; }
            // The mediator keeps no copy of the camera it is given, so whoever stores the original
            // scene camera here must take it back from UnitySDKManager.
            set { UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCameraTemp = value; }
        }

        public static ScreenDevice ScreenDevice
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.ScreenDevice; }
        }

        public static GameRecord GameRecord
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord; }
        }

        public static AudioManager AudioManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.AudioManager; }
        }

        public static UIDynamicEffectManager UIDynamicEffectManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.UIDynamicEffectManager; }
        }

        public static EffectManager EffectManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.EffectManager; }
        }

        public static EffectSegmentManager EffectSegmentManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.EffectSegmentManager; }
        }

        public static DynamicSceneManager DynamicSceneManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.DynamicSceneManager; }
        }

        /// <summary>
        /// Three pool managers share this one type: the general pool plus separate ones for
        /// scene-preloaded and UI-model-preloaded prefabs, so a prefab must be taken from the pool
        /// it was preloaded into.
        /// </summary>
        public static PrefabPoolManager PrefabPoolManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.PrefabPoolManager; }
        }

        public static PrefabPoolManager ScenePreloadedPrefabPoolManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.ScenePreloadedPrefabPoolManager; }
        }

        public static PrefabPoolManager UIModelPreloadedPrefabPoolManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.UIModelPreloadedPrefabPoolManager; }
        }

        public static ActorObjectManager ActorObjectManager
        {
            get { return UnitySingletonPersistent<UnitySDKManager>.Instance.ActorObjectManager; }
        }

        #endregion
    }
}
