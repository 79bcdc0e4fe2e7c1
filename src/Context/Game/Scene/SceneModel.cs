/*
 * Holds scene-switching state shared across the scene context. This covers the current scene id
 * with its template row, the loading task queue, the two preload completion flags, the list of
 * opened scenes with their UI names, and the names of preloaded prefab pools. Setting
 * CurrentSceneId also looks up the template, and CurrentSceneType follows from it. OpenedSceneData
 * copies full-screen and popup UI names into a snapshot and back out into caller-supplied
 * containers.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneModel : Singleton<SceneModel>, IModelSingleton
    {
        /// <summary>
        /// 点击加载界面关闭按钮之后的延迟
        /// </summary>
        public float NextLoadingCloseDelayTime;

        /// <summary>
        /// 加载界面是否需要滚动条的值不变
        /// 使用中需要注意：如果不清除的话，所有切换都会受影响
        /// 目前只是由需要限制这个的地方负责清除
        /// </summary>
        public bool NextIsNotResetScrollValue;

        /// <summary>
        /// 当前场景ID
        /// </summary>
        private SceneId _currentSceneId;

        /// <summary>
        /// 场景列表
        /// 屏蔽ui或解除屏蔽需要记录该记录以确定目标ui是否显示
        /// </summary>
        public readonly List<OpenedSceneData> OpenedScenes = new List<OpenedSceneData>();

        /// <summary>
        /// 用来标记预加载过的资源池
        /// </summary>
        public readonly Dictionary<string, bool> PreloadedPrefabPools = new Dictionary<string, bool>();

        #region public properties...
        /// <summary>
        /// 当前场景Id
        /// </summary>
        public SceneId CurrentSceneId
        {
            get => _currentSceneId;
            set
            {
                _currentSceneId = value;
                // The template is looked up again on every set. CurrentSceneType reads it and
                // falls back to the invalid enum value while it is null.
                Template = ManagerMediator.DataManager.GetTableData<TableTemplateScene>((int)_currentSceneId);
            }
        }

        /// <summary>
        /// 当前场景类型
        /// </summary>
        public SceneType CurrentSceneType => Template != null ? Template.SceneType : TypeUtils.GetEnumInvalid<SceneType>();

        /// <summary>
        /// 是否正在切换场景
        /// </summary>
        public bool IsChangeScene { set; get; }


        /// <summary>
        /// 当前场景模板信息
        /// </summary>
        public TableTemplateScene Template { get; private set; }

        /// <summary>
        /// 加载场景时的任务队列
        /// </summary>
        public TaskQueue LoadSceneTaskQueue { set; get; }

        /// <summary>
        /// 是否加载完场景
        /// 进入场景的时候需要加载场景资源和公共资源
        /// 两个任务有一个完成但另外一个没有完成的时候，先加载场景资源
        /// </summary>
        public bool IsPreloadSceneComplete { set; get; }

        /// <summary>
        /// 是否加载完其他公共资源
        /// </summary>
        public bool IsPreloadOtherComplete { set; get; }

        /// <summary>
        /// 是否加载完预加载的资源
        /// </summary>
        public bool IsPreloadComplete => IsPreloadSceneComplete && IsPreloadOtherComplete;

        /// <summary>
        /// 当前场景是否刚刚进入到游戏中（场景跳转只算1次）
        /// </summary>
        public bool IsFirstEnterScene { get; set; }
        #endregion
        #region public methods...
        public void Init()
        {
            // Writes the backing field directly and bypasses the setter, so no template lookup
            // runs and Template keeps its previous value.
            _currentSceneId = TypeUtils.GetEnumInvalid<SceneId>();
        }

        public void Clear()
        {
        }

        public void OnLoadData()
        {
        }

        public void OnHumanLoginBefore()
        {
        }

        public void OnHumanLogin()
        {
        }

        public void OnHumanLoginAfter()
        {
        }

        /// <summary>
        /// 进入大厅场景后的回调方法
        /// </summary>
        public void AfterEnterHallScene()
        {
        }

        public void Tick(float deltaTimeInSecond)
        {
        }

        /// <summary>
        /// 使用预加载的资源池
        /// </summary>
        /// <param name="prefabPoolName"></param>
        public void UsePreloadedPrefabPool(string prefabPoolName)
        {
            // Whether the key exists or not, the pool ends up marked true. This behaves like an
            // indexer assignment.
            if (PreloadedPrefabPools.ContainsKey(prefabPoolName))
            {
                PreloadedPrefabPools[prefabPoolName] = true;
                return;
            }

            PreloadedPrefabPools.Add(prefabPoolName, true);
        }

        public class OpenedSceneData
        {
            public readonly Dictionary<UIDefine.Name, List<UIDefine.Name>> PopupUINames = new Dictionary<UIDefine.Name, List<UIDefine.Name>>();
            /// <summary>
            /// Holds the invalid id until SetValue assigns a real one.
            /// </summary>
            public SceneId SceneId = TypeUtils.GetEnumInvalid<SceneId>();
            public List<UIDefine.Name> FullScreenUINames;

            public static OpenedSceneData SetValue(OpenedSceneData openedSceneData, SceneId sceneId, List<UIDefine.Name> fullScreenUINames,
                Dictionary<UIDefine.Name, List<UIDefine.Name>> popupUINames)
            {
                // A null snapshot returns null without reading the other arguments.
                if (openedSceneData == null) return null;

                openedSceneData.SceneId = sceneId;
                openedSceneData.FullScreenUINames = ContainerUtils.ToList(fullScreenUINames);
                // PopupUINames is added to and never cleared, so calling SetValue twice on one
                // object with a repeated key makes Dictionary.Add throw.
                foreach (var kv in popupUINames)
                    openedSceneData.PopupUINames.Add(kv.Key, ContainerUtils.ToList(kv.Value));
                return openedSceneData;
            }

            public void GetValue(List<UIDefine.Name> fullScreenUINames,
                Dictionary<UIDefine.Name, List<UIDefine.Name>> popupUINames)
            {
                // Appends into the caller's containers. FullScreenUINames must have been set by
                // SetValue, since it is null before that. popupUINames must not already hold these
                // keys, because Dictionary.Add throws on duplicates.
                foreach (var fullScreenUIName in FullScreenUINames)
                    fullScreenUINames.Add(fullScreenUIName);
                foreach (var kv in PopupUINames)
                    popupUINames.Add(kv.Key, ContainerUtils.ToList(kv.Value));
            }
        }
        #endregion
    }
}
