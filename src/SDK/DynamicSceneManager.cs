/*
 * Loads one scene's configuration, then spawns and despawns its prefab instances, scene camera and
 * buildings under a TerrainRoot transform, using pools keyed by prefab instance id. InitAsync
 * fills the pools, the per-SceneConfigType instance tables and the building map from the
 * SceneConfig. The Show methods then spawn asynchronously and record what they spawned, and the
 * Hide methods despawn through the same pool and drop the record. Shown instances are tracked in
 * DynamicSceneConfig.Instances, while buildings use the Instance slot of JianZhus plus
 * _jianZhuIsDead. PreloadSceneAsync sets the order: init, swap in the scene camera, spawn and
 * static-batch, then show the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Wintellect.PowerCollections;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.UI;
using com.bribevex.SDK.Cameras;

namespace com.bribevex.SDK
{
	public sealed partial class DynamicSceneManager
	{
		#region data

		/// <summary>
		/// Name of the child transform that spawned scene objects are parented under; the
		/// constructor reuses an existing child with this name or creates one.
		/// </summary>
		private const string RootName = "TerrainRoot";

		/// <summary>初始摄像机的视场角</summary>
		private float _cameraFieldOfView;
		/// <summary>
		/// Camera that was active before ShowCameraAsync swapped in the scene's own camera;
		/// non-null means a swap is in effect, and HideCamera reactivates it and resets this to
		/// null.
		/// </summary>
		private Camera _oldSceneCamera;
		/// <summary>
		/// Null until InitAsync loads it; the guarded query and show methods return 0, null or
		/// default while it is null.
		/// </summary>
		private SceneConfig _sceneConfig;
		/// <summary>
		/// One DynamicSceneConfig per SceneConfigType value, indexed by casting the enum to int;
		/// each holds the Instances table (prefab instance id to shown GameObject) and the Points
		/// table for that type.
		/// </summary>
		private readonly DynamicSceneConfig[] _dynamicSceneConfigs;
		/// <summary>编号对应的显示出来的物件，外部可以随意改变，一定要保持数量不超配置的数量</summary>
		public Dictionary<int, BaiJianObject> JianZhus;
		/// <summary>所有摆件实例ID表</summary>
		private readonly List<int> _allJianZhuPrefabInstanceIds;
		/// <summary>所有主线摆件预设</summary>
		private readonly Dictionary<int, GameObject> _allJianZhuPrefabs;
		/// <summary>
		/// Prefab instance id to its pool and stored transform (Position, Euler Rotation, Scale),
		/// filled by SceneConfig.LoadConfigAsync and emptied by Clear; shows and hides look their
		/// id up here first and log an error when it is missing.
		/// </summary>
		private readonly Dictionary<int, Pair<PrefabPool, TransformHelper.TransformData>> _prefabPools = new Dictionary<int, Pair<PrefabPool, TransformHelper.TransformData>>();
		/// <summary>Which variant ShowJianZuAsync spawned for each building index (true = dead).</summary>
		private readonly Dictionary<int, bool> _jianZhuIsDead = new Dictionary<int, bool>();
		#endregion

		#region ctor

		public DynamicSceneManager(Transform rootTransform)
		{
			// An existing TerrainRoot child is reused, so a rebuilt manager does not add a second
			// one; nothing is loaded until InitAsync runs.
			RootTransform = rootTransform.Find(RootName);

			if (null == RootTransform)
			{
				RootTransform = new GameObject(RootName).transform;
				RootTransform.parent = rootTransform;
			}

			// Sized by the enum count so every SceneConfigType has its own slot, which is what the
			// range checks against Length below rely on.
			_dynamicSceneConfigs = ContainerUtils.NewArray(TypeUtils.GetEnumCount<SceneSubConfig.SceneConfigType>(), () => new DynamicSceneConfig());

			JianZhus = new Dictionary<int, BaiJianObject>();
			_allJianZhuPrefabInstanceIds = new List<int>();
			_allJianZhuPrefabs = new Dictionary<int, GameObject>();
		}

		#endregion

		#region properties

		/// <summary>
		/// Set only in the constructor; ShowPrefabAsync, the static-batching spawn and
		/// ShowJianZuAsync parent their objects here, and it is the root passed to
		/// StaticBatchingUtility.Combine.
		/// </summary>
		public Transform RootTransform
		{
			get;
			private set;
		}

		#endregion

		#region logic
		/// <summary>预加载场景</summary>
		public IEnumerator PreloadSceneAsync()
		{
			// Each step waits for the previous one; InitAsync must come first because every later
			// step looks its ids up in the pools it fills.
			yield return ManagerMediator.DynamicSceneManager.InitAsync();
			yield return ShowCameraAsync();
			// 先显示所有摆件，准备进行静态合批
			yield return StaticBatchingAsync();
			// 然后显示其他实例
			yield return ShowSceneAsync();
		}

		/// <summary>
		/// 加载场景
		/// </summary>
		/// <returns>The async.</returns>
		public IEnumerator InitAsync()
		{
			// Clear despawns the previous scene and empties the pools and JianZhus first, so a
			// load that stops early below leaves no pools or buildings from the old scene.
			Clear();

			// Without a template or a config path the method ends with nothing loaded.
			if (null == SceneModel.Instance.Template)
				yield break;

			if (string.IsNullOrEmpty(SceneModel.Instance.Template.SceneConfigResourcePath))
				yield break;

			// 加载数据库
			_sceneConfig = ManagerMediator.ConfigManager.GetConfig<SceneConfig>(SceneModel.Instance.Template.SceneConfigResourcePath);
			if (null == _sceneConfig)
			{
				LogManager.LogError("Can't load database of ", SceneModel.Instance.CurrentSceneId);
				yield break;
			}

			// 加载预设
			yield return _sceneConfig.LoadConfigAsync(RootTransform, _prefabPools, _dynamicSceneConfigs, JianZhus);

			// 建立摆件实例ID表
			_allJianZhuPrefabInstanceIds.Clear();
			_allJianZhuPrefabs.Clear();
			// Each building contributes two ids, normal then dead, so StaticBatchingAsync spawns
			// both variants; for example, 3 buildings give 6 ids.
			foreach (var item in JianZhus.Values)
			{
				_allJianZhuPrefabInstanceIds.Add(item.JianZhu.NormalInstanceId);
				_allJianZhuPrefabInstanceIds.Add(item.JianZhu.DeadInstanceId);
			}
		}

		/// <summary>
		/// HideAll despawns through _prefabPools, so the pools are cleared only after every
		/// recorded instance has been returned.
		/// </summary>
		public void Clear()
		{
			HideAll();

			if (null != _prefabPools)
			{
				_prefabPools.Clear();
			}
		}

		/// <summary>
		/// HideCamera runs first and removes the camera's Public entry through HidePrefab, so the
		/// old camera is restored before the loop below despawns the remaining Public instances.
		/// </summary>
		public void HideAll()
		{
            HideCamera();
			HideAllJianZhu();

			// 先回收公共非批处理的实例
			foreach (var item in _dynamicSceneConfigs[(int)SceneSubConfig.SceneConfigType.Public].Instances)
			{
				// Public instances are despawned here and the dictionary is cleared afterwards, so
				// the reverse loop below finds nothing left to despawn for Public.
				if (_prefabPools.ContainsKey(item.Key))
				{
					_prefabPools[item.Key].First.Despawn(item.Value);
				}
			}

			_dynamicSceneConfigs[(int)SceneSubConfig.SceneConfigType.Public].Instances.Clear();

			// 回收所有批处理模型
			for (var type = _dynamicSceneConfigs.Length - 1; type >= 0; type--)
			{
				HideAllInstances((SceneSubConfig.SceneConfigType)type);
			}
		}

		/// <summary>
		/// Despawns every recorded instance of one sub-config whose pool is still known, then
		/// empties its table; an entry without a pool is dropped without a despawn.
		/// </summary>
		public void HideAllInstances(SceneSubConfig.SceneConfigType sceneConfigType)
		{
			foreach (var item in _dynamicSceneConfigs[(int)sceneConfigType].Instances)
			{
				if (_prefabPools.ContainsKey(item.Key))
				{
					_prefabPools[item.Key].First.Despawn(item.Value);
				}
			}
			_dynamicSceneConfigs[(int)sceneConfigType].Instances.Clear();
		}

		public IEnumerator ShowSceneAsync()
		{
			if (null == _sceneConfig || null == SceneModel.Instance.Template)
				yield break;

			// Combat scenes also show Public prefab type 1; indices already shown by
			// StaticBatchingAsync are skipped because ShowPrefabAsync returns early for ids
			// already in Instances.
			if (SceneModel.Instance.Template.SceneType == SceneType.Combat)
			{
				yield return ManagerMediator.DynamicSceneManager.ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType.Public, 1);
			}
			yield return ManagerMediator.DynamicSceneManager.ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType.Public, 0);

			// Buildings are shown in their normal variant one after another; a building whose
			// Instance slot is already set only logs an error.
			foreach (var item in JianZhus.Keys)
			{
				yield return ShowJianZuAsync(item, false);
			}
		}

		private IEnumerator ShowCameraAsync()
		{
			_oldSceneCamera = UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera;

			// The old camera is deactivated before the spawn starts and stays inactive if the
			// spawn fails, since the callback then never runs; HideCamera still reactivates it
			// later.
			GameObjectHelper.SetActiveSilent(_oldSceneCamera.gameObject, false);

			// Public prefab type 2, index 0 is the camera slot, the same slot that
			// GetCameraDefaultData reads and HideCamera despawns.
			yield return ShowPrefabAsync(SceneSubConfig.SceneConfigType.Public, 2, 0, cameraGo => {
				if (null == cameraGo)
				{
					LogManager.LogError("无法创建场景摄像机");
					return;
				}

				// Strips the "(Clone)" suffix; for example, "Main(Clone)" becomes "Main".
				if (cameraGo.name.EndsWith("(Clone)"))
				{
					cameraGo.name = cameraGo.name.Substring(0, cameraGo.name.Length - "(Clone)".Length);
				}

				// 附加其他持久性组件
				UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera = cameraGo.GetComponent<Camera>();
				GameObjectHelper.TouchComponent<CameraFieldOfViewLimit>(UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.gameObject);
				GameObjectHelper.TouchComponent<AudioListener>(UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.gameObject);
				UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.rect = ManagerMediator.ScreenDevice.CameraRect;

				// 战斗和登录场景背景用的全屏Canvas，而显示用的是屏幕Canvas，所以实际上这2个要分开来处理
				if (SceneModel.Instance.CurrentSceneType == SceneType.Combat || SceneModel.Instance.CurrentSceneType == SceneType.Login)
				{
					// Here the camera only serves the battle Canvas and is disabled;
					// _cameraFieldOfView is assigned only in the other branch, so the later
					// field-of-view line reapplies whatever the field already holds.
					UIModel.Instance.BattleCanvas.worldCamera = UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera;
					UIModel.Instance.BattleCanvas.worldCamera.transform.parent = null;
					UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.enabled = false;  // 记得关闭摄像机，以免浪费
					if (SceneModel.Instance.CurrentSceneType == SceneType.Login)
						GameObjectHelper.TouchComponent<CameraMonoBehaviourHelper>(UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.gameObject).SetKaiChangCamera();
				}
				else
				{
					UIModel.Instance.SceneCanvas.worldCamera = UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera;
					UIModel.Instance.SceneCanvas.worldCamera.transform.parent = null;
					// The hall value is kept in the field so HideCamera can apply it again before
					// the camera is despawned.
					_cameraFieldOfView = ManagerMediator.ConfigManager.ClientGameConfig.HallCameraAmendFieldOfView;
					UIModel.Instance.SceneCanvas.worldCamera.fieldOfView = _cameraFieldOfView;
				}

				// 设置摄像机参数
				UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.fieldOfView = _cameraFieldOfView;
                // Listeners are signalled only after the camera and Canvas are wired up.
                Singleton<SceneSignalManager>.Instance.CommandSignalManager.OnAfterShowCameraSignal.Dispatch();
			});
		}

		/// <summary>按场景调整摄像机的视角</summary>
		public TransformHelper.TransformData GetCameraDefaultData()
		{
			// Reads the camera slot from config data, so it works whether or not the camera is
			// shown; it needs a loaded _sceneConfig, and a missing entry yields a default
			// TransformData.
			var data = _sceneConfig.GetPrefabInstanceData(SceneSubConfig.SceneConfigType.Public, 2, 0);
			return data == null ? default(TransformHelper.TransformData) : data.TransformData;
		}

		#endregion

		#region prefab method

		private IEnumerator StaticBatchingAsync()
		{
			if (null == _sceneConfig)
				yield break;

			// 准备好高模场景，先加载一下
			yield return ManagerMediator.DynamicSceneManager.ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType.Public, 1);
			// 再加载场景摆件
			yield return ShowAllJianZhuForStaticBatchingAsync();
			// 批处理静态后，剔除之前预加载的实例
			StaticBatchingUtility.Combine(RootTransform.gameObject);
			// Combine runs while the Public type 1 instances and every building copy sit under
			// RootTransform; afterwards only the building copies are despawned, and the Public
			// type 1 instances stay shown and recorded.
			HideAllJianZhuForStaticBatching();
		}

		private void HideCamera()
		{
			if (null == _oldSceneCamera)
				return;

			// 回收摄像机
			UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera.fieldOfView = _cameraFieldOfView;
			// The field of view is set back first, then the camera slot is despawned and its
			// Public entry removed, and finally the saved camera is reactivated and made the SDK's
			// scene camera again.
			HidePrefab(SceneSubConfig.SceneConfigType.Public, 2, 0);
			GameObjectHelper.SetActiveSilent(_oldSceneCamera.gameObject, true);
			UnitySingletonPersistent<UnitySDKManager>.Instance.SceneCamera = _oldSceneCamera;
			_oldSceneCamera = null;
		}

		/// <summary>获取实例个数</summary>
		public int GetPrefabCount(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
		{
			// Answers from config data, not from what is shown; it returns 0 when nothing is
			// loaded or the type is out of range, which makes the ShowAll and HideAll loops do
			// nothing.
			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
				return 0;

			return _sceneConfig.GetPrefabInstanceCount(sceneConfigType, prefabType);
		}

		/// <summary>获取预加载池</summary>
		public PrefabPool GetPrefabPool(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0)
		{
			// Hands out the pool only for an instance that is configured and not currently shown;
			// a shown instance gets null and an error, so a second copy is never handed out this
			// way.
			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
				return null;

			var prefabInstanceId = _sceneConfig.GetPrefabInstanceId(sceneConfigType, prefabType, index);
			if (!_prefabPools.ContainsKey(prefabInstanceId))
			{
				LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
				return null;
			}

			// 该实例是否已经显示出来了
			if (_dynamicSceneConfigs[(int)sceneConfigType].Instances.ContainsKey(prefabInstanceId))
			{
				LogManager.LogError("已经显示出来了", sceneConfigType, "][", prefabType, "][", index, "]");
				return null;
			}

			return _prefabPools[prefabInstanceId].First;
		}

		/// <summary>通过一次性读取静态数据避免运行时的ToString的GC，已经显示出来也能取到静态数据，取到后可以自行修改动态数据</summary>
		public PrefabInstanceData GetPrefabInstanceData(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0)
		{
			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
				return null;

			return _sceneConfig.GetPrefabInstanceData(sceneConfigType, prefabType, index);
		}

		public IEnumerator ShowPrefabAsync(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0, Action<GameObject> completedAction = null)
		{
			Singleton<LogManager>.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "ShowPrefab");

			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
			{
				LogManager.LogError("invalid prefab config");
				yield break;
			}

			var prefabInstanceId = _sceneConfig.GetPrefabInstanceId(sceneConfigType, prefabType, index);
			if (!_prefabPools.ContainsKey(prefabInstanceId))
			{
				LogManager.LogError("invalid prefab instance id ", prefabInstanceId, sceneConfigType, prefabType, index);
				yield break;
			}

			// 实例已经加载
			GameObject go;
			// When the instance is already shown, the existing object goes to the callback and no
			// second spawn happens, so repeated requests for the same index are harmless.
			if (_dynamicSceneConfigs[(int)sceneConfigType].Instances.TryGetValue(prefabInstanceId, out go))
			{
				if (null != completedAction)
					completedAction(go);
				yield break;
			}

			// 现在大大改进了异步加载，所以这里的静态数据改成在加载过程中加载了（原来在加载前），也就是说，SpawnAsync完成前静态数据不可用
			yield return _prefabPools[prefabInstanceId].First.SpawnAsync(true, RootTransform, _prefabPools[prefabInstanceId].Second.Position, Quaternion.Euler(_prefabPools[prefabInstanceId].Second.Rotation), _prefabPools[prefabInstanceId].Second.Scale, localGo =>
			{
				// The record is added only in this callback, so the id is absent from Instances
				// until the spawn completes.
				if (null == localGo)
				{
					LogManager.LogError("不能实例化动态场景预设", sceneConfigType, prefabInstanceId);
					return;
				}

				// 分类处理，不同的类型可能会放置于其他管理器管理
				_dynamicSceneConfigs[(int)sceneConfigType].Instances.Add(prefabInstanceId, _prefabPools[prefabInstanceId].Second.Load(localGo.transform).gameObject);
				if (null != completedAction)
					completedAction(localGo);
			});

			Singleton<LogManager>.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "ShowPrefab");
		}

		public IEnumerator ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
		{
			var nowPrefabCount = GetPrefabCount(sceneConfigType, prefabType);
			// Indices 0 to count-1 are shown one at a time, each spawn finishing before the next
			// starts; for example, a count of 3 shows indices 0, 1 and 2.
			for (var i = 0; i < nowPrefabCount; i++)
			{
				yield return ShowPrefabAsync(sceneConfigType, prefabType, i);
			}
		}

		public IEnumerator ShowAllPrefabsAsync(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, Action<GameObject> completedAction)
		{
			var nowPrefabCount = GetPrefabCount(sceneConfigType, prefabType);
			for (var i = 0; i < nowPrefabCount; i++)
			{
				yield return ShowPrefabAsync(sceneConfigType, prefabType, i, completedAction);
			}
		}

		public IEnumerator ShowAllJianZhuForStaticBatchingAsync()
		{
			if (null == JianZhus)
				yield break;

			// 保证已经先清除过了
			HideAllJianZhuForStaticBatching();

			// 选出大楼的预设
			foreach (var prefabInstanceId in _allJianZhuPrefabInstanceIds)
			{
				if (!_prefabPools.ContainsKey(prefabInstanceId))
				{
					LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
					continue;
				}

				// 合批模式的不需要传入已经存在的子类型
				var tempId = prefabInstanceId;
				// tempId gives the callback its own copy of this iteration's id. Copies use
				// Global.s_DefaultScale instead of the stored scale and are recorded only in
				// _allJianZhuPrefabs, not in JianZhus.
				yield return _prefabPools[prefabInstanceId].First.SpawnAsync(true, RootTransform, _prefabPools[prefabInstanceId].Second.Position, Quaternion.Euler(_prefabPools[prefabInstanceId].Second.Rotation), Global.s_DefaultScale, go =>
				{
					if (null == go)
					{
						LogManager.LogError("不能实例化场景摆件预设", tempId);
						return;
					}

					// Dictionary.Add throws on a repeated id, which is why the map is emptied by
					// HideAllJianZhuForStaticBatching before the loop.
					_allJianZhuPrefabs.Add(tempId, go);
				});
			}
		}

		/// <summary>
		/// Despawns only the batching copies, skipping null entries and ids without a pool, then
		/// empties the map; buildings shown through ShowJianZuAsync are untouched.
		/// </summary>
		public void HideAllJianZhuForStaticBatching()
		{
			if (null == JianZhus)
				return;

			// 选出大楼的预设
			foreach (var item in _allJianZhuPrefabs)
			{
				if (null == item.Value)
					continue;

				if (!_prefabPools.ContainsKey(item.Key))
				{
					LogManager.LogError("invalid prefab instance id ", item.Key);
					continue;
				}

				_prefabPools[item.Key].First.Despawn(item.Value);
			}

			// 清除已经保存的预设
			_allJianZhuPrefabs.Clear();
		}

		public IEnumerator ShowJianZuAsync(int jianZhuIndex, bool isDead = false)
		{
			if (null == JianZhus)
				yield break;

			// jianZhuIndex must be a key of JianZhus, or the indexer throws KeyNotFoundException.
			var prefabInstanceId = isDead ? JianZhus[jianZhuIndex].JianZhu.DeadInstanceId : JianZhus[jianZhuIndex].JianZhu.NormalInstanceId;
			if (!_prefabPools.ContainsKey(prefabInstanceId))
			{
				LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
				yield break;
			}

			// 该实例是否已经显示出来了
			if (null != JianZhus[jianZhuIndex].Instance)
			{
				// One Instance slot serves both variants, so showing one variant while the other
				// is shown is refused until HideJianZhu empties the slot.
				LogManager.LogError("已经显示出来了[", jianZhuIndex, "]");
				yield break;
			}

			// Spawned without a parent and reparented to RootTransform in the callback, where
			// SetParent keeps the world position; the variant is recorded so HideJianZhu can match
			// it.
			yield return _prefabPools[prefabInstanceId].First.SpawnAsync(false, null, _prefabPools[prefabInstanceId].Second.Position, Quaternion.Euler(_prefabPools[prefabInstanceId].Second.Rotation), _prefabPools[prefabInstanceId].Second.Scale, go =>
			{
				if (null == go)
				{
					LogManager.LogError("不能实例化场景摆件预设", prefabInstanceId);
					return;
				}

				// 分类处理，不同的类型可能会放置于其他管理器管理
				go.transform.SetParent(RootTransform);
				JianZhus[jianZhuIndex].Instance = go;
				_jianZhuIsDead[jianZhuIndex] = isDead;
				GameObjectHelper.SetActiveSilent(go, true);
			});
		}

		public void HideAllPrefabs(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType)
		{
			var nowPrefabCount = GetPrefabCount(sceneConfigType, prefabType);
			for (var i = 0; i < nowPrefabCount; i++)
			{
				HidePrefab(sceneConfigType, prefabType, i);
			}
		}

		/// <summary>
		/// Does nothing when the id is not in the type's Instances, so hiding an unshown index is a
		/// no-op.
		/// </summary>
		public void HidePrefab(SceneSubConfig.SceneConfigType sceneConfigType, int prefabType, int index = 0)
		{
			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
				return;

			var prefabInstanceId = _sceneConfig.GetPrefabInstanceId(sceneConfigType, prefabType, index);
			if (!_prefabPools.ContainsKey(prefabInstanceId))
			{
				LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
				return;
			}

			// 该实例是否已经显示出来了
			if (!_dynamicSceneConfigs[(int)sceneConfigType].Instances.ContainsKey(prefabInstanceId))
				return;

			// 回收
			_prefabPools[prefabInstanceId].First.Despawn(_dynamicSceneConfigs[(int)sceneConfigType].Instances[prefabInstanceId]);
			// Removing the record after the despawn lets a later ShowPrefabAsync spawn this id
			// again.
			_dynamicSceneConfigs[(int)sceneConfigType].Instances.Remove(prefabInstanceId);
		}

		public void HideAllJianZhu()
		{
			// 清除所有
			foreach (var item in JianZhus.Keys)
			{
				// Both variants are tried; they share one Instance slot, and only the call matching
				// the shown variant despawns it.
				HideJianZhu(item, true);
				HideJianZhu(item, false);
			}

			// 清除数据
			JianZhus.Clear();
			// JianZhus is emptied along with the variant records, so no building can be shown or
			// hidden until InitAsync runs again.
			_jianZhuIsDead.Clear();
		}

		public void HideJianZhu(int jianZhuIndex, bool isDead)
		{
			if (null == JianZhus)
				return;

			// The pool check runs before the Instance check, so an id without a pool logs an error
			// even when nothing is shown.
			var prefabInstanceId = isDead ? JianZhus[jianZhuIndex].JianZhu.DeadInstanceId : JianZhus[jianZhuIndex].JianZhu.NormalInstanceId;
			if (!_prefabPools.ContainsKey(prefabInstanceId))
			{
				LogManager.LogError("invalid prefab instance id ", prefabInstanceId);
				return;
			}

			if (null == JianZhus[jianZhuIndex].Instance)
				return;

			bool shownDead;
			// A recorded variant that differs from isDead leaves the despawn to the other call.
			// With no record, whichever call comes first despawns through the pool it names. For
			// example, with building 3 shown dead, (3, false) returns here and (3, true) despawns
			// via DeadInstanceId.
			if (_jianZhuIsDead.TryGetValue(jianZhuIndex, out shownDead) && shownDead != isDead)
				return;

			// 回收
			_prefabPools[prefabInstanceId].First.Despawn(JianZhus[jianZhuIndex].Instance);
			_jianZhuIsDead.Remove(jianZhuIndex);
			JianZhus[jianZhuIndex].Instance = null;
		}

		#endregion

		#region point method

		/// <summary>获取点个数</summary>
		public int GetPointCount(SceneSubConfig.SceneConfigType sceneConfigType, int pointType)
		{
			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
				return 0;

			// Counts points of one type in the sub-config's Points table, or returns 0 when no
			// config is loaded or the type is out of range.
			return _dynamicSceneConfigs[(int)sceneConfigType].Points.Get2DCount(pointType);
		}

		/// <summary>获取点数据</summary>
		public PointData GetPointData(SceneSubConfig.SceneConfigType sceneConfigType, int pointType, int index = 0)
		{
			if (null == _sceneConfig || (int)sceneConfigType < 0 || (int)sceneConfigType >= _dynamicSceneConfigs.Length || null == _dynamicSceneConfigs[(int)sceneConfigType])
				return default(PointData);

			// Returns default(PointData) when no config is loaded or the type is out of range.
			return _dynamicSceneConfigs[(int)sceneConfigType].Points.Get2DValue(pointType, index);
		}

		#endregion
	}
}
