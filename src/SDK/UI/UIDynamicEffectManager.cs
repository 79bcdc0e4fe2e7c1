/*
 * Keeps running UI dynamic effects grouped by UIDynamicEffectName, each group holding its live
 * controllers and one PrefabPool. Open calls Create, which reads the config, picks a parent, makes
 * the pool and a controller, and starts InstantiateAsync, so the controller is returned before its
 * view exists. The spawn callback attaches the view and a LifeTimeHelper whose end calls
 * Destroy(controller). Destroy overloads, Clear and the per-controller limit in Open take effects
 * down again by despawning into the pool or destroying the object. The Get helpers read the same
 * config entries and fall back to 0, an invalid enum or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.SDK.UI
{
    public class UIDynamicEffectManager
    {
        /// <summary>
        /// Controllers are kept in open order, so index 0 is the oldest.
        /// </summary>
        private class UIDynamicEffectGroup
        {
            public readonly List<IUIDynamicEffectController> Controllers =
                new List<IUIDynamicEffectController>();

            public PrefabPool PrefabPool;
        }

        /// <summary>
        /// Filled by CreatePrefabPool and Create; a group can exist with no controllers, and its
        /// pool lives on after they are destroyed.
        /// </summary>
        private readonly Dictionary<UIDynamicEffectName, UIDynamicEffectGroup>                                  _uiDynamicEffectDict =
            new Dictionary<UIDynamicEffectName, UIDynamicEffectGroup>();

        /// <summary>
        /// Tears down every effect still registered, logging a warning for each, and then empties
        /// the map.
        /// </summary>
        public void Clear()
        {
            var groups = _uiDynamicEffectDict.Values;

            foreach (var group in groups)
            {
                if (null == group)
                {
                    continue;
                }
                // Walks each group backwards; the controller list is not changed in the loop, and
                // an exception on one controller is logged so the rest are still handled.
                for (var i = group.Controllers.Count - 1; i >= 0; i--)
                {
                    var controller = group.Controllers[i];
                    try
                    {
                        LogManager.LogWarning("如果看到这句话，就说明有动效没释放，不会有bug，但是要通知前端：", controller.Name);
                        controller.Destroy();
                        // With a pool, the view is despawned and the pool is then handed to
                        // DeletePrefabPool.
                        if (null != group.PrefabPool)
                        {
                            group.PrefabPool.Despawn(controller.View.gameObject);
                            ManagerMediator.PrefabPoolManager.DeletePrefabPool(group.PrefabPool);
                        }
                        else
                        {
                            // Without a pool, an inactive view is skipped, not destroyed.
                            if (!controller.View.gameObject.activeSelf)
                            {
                                continue;
                            }
                            controller.View.transform.SetParentSilent(null);
                            controller.View.gameObject.Destroy();
                        }

                    }
                    catch (Exception E)
                    {
                        LogManager.LogWarning("如果看到这句话，就说明有动效没释放，不会有bug，但是要通知前端：", E, controller.Name);
                    }

                }
            }
            // Drops every group and its pool reference, so the next Open rebuilds them from
            // config.
            _uiDynamicEffectDict.Clear();
        }

        /// <summary>
        /// Returns the controller at once; its View is filled later by the spawn callback, so
        /// callers must not expect it right away.
        /// </summary>
        public IUIDynamicEffectController Open(
            UIDynamicEffectName           uiDynamicEffectName,
            Transform                     parent = null,
            UnityAction<IUIDynamicEffectController> destroyEvent = null)
        {
            // Create makes sure a group exists for this name, so the indexer below finds one.
            var controller = Create(uiDynamicEffectName, parent, destroyEvent);
            if (null == controller)
            {
                LogManager.LogError("Can't create ui dynamcontroller");
                return null;
            }

            var uiDynamicEffectGroup = _uiDynamicEffectDict[uiDynamicEffectName];
            uiDynamicEffectGroup.Controllers.Add(controller);
            // SameTimeShowMaxCount of -1 means no limit. Example: with a limit of 2, a third Open
            // makes the count 3, which is more than 2, so the oldest controller is destroyed and 2
            // remain.
            if (controller.ControllerData.SameTimeShowMaxCount != -1
                && _uiDynamicEffectDict[uiDynamicEffectName].Controllers.Count > controller.ControllerData.SameTimeShowMaxCount)
            {
                Destroy(uiDynamicEffectGroup.Controllers.First());
            }
            return controller;
        }

        /// <summary>
        /// Closes every effect of one name but keeps the group and its pool for later Opens.
        /// </summary>
        public void Destroy(UIDynamicEffectName uiDynamicEffectName)
        {
            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                return;
            }
            var uiDynamicEffectGroup = _uiDynamicEffectDict[uiDynamicEffectName];
            // Errors from a controller are caught and logged so the loop goes on, and inactive
            // views without a pool are skipped.
            for (var i = 0; i < uiDynamicEffectGroup.Controllers.Count; i++)
            {
                try
                {
                    uiDynamicEffectGroup.Controllers[i].Destroy();
                    if (null != uiDynamicEffectGroup.PrefabPool)
                    {
                        uiDynamicEffectGroup.PrefabPool.Despawn(uiDynamicEffectGroup.Controllers[i].View.gameObject);
                    }
                    else
                    {
                        if (!uiDynamicEffectGroup.Controllers[i].View.gameObject.activeSelf)
                        {
                            continue;
                        }
                        uiDynamicEffectGroup.Controllers[i].View.transform.SetParentSilent(null);
                        uiDynamicEffectGroup.Controllers[i].View.gameObject.Destroy();
                    }
                }
                catch (Exception E)
                {
                    LogManager.LogWarning("如果看到这句话，就说明有逻辑Controllers被Destroy后没有remove掉,这是空指针报错 不会有bug，但是要通知前端：", E);
                }
            }

            // The list is cleared only after the loop, so indexes stay valid while iterating.
            uiDynamicEffectGroup.Controllers.Clear();
        }

        public void DestoryOverFlowPrefabs(UIDynamicEffectName uiDynamicEffectName)
        {
            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                return;
            }
        }

        /// <summary>
        /// Closes a single effect; unknown or null controllers are ignored.
        /// </summary>
        public void Destroy(IUIDynamicEffectController controller)
        {
            if (null == controller || !_uiDynamicEffectDict.ContainsKey(controller.Name))
            {
                return;
            }
            controller.Destroy();

            var uiDynamicEffectGroup = _uiDynamicEffectDict[controller.Name];
            // Removing first keeps the group's count right for the limit check in Open.
            uiDynamicEffectGroup.Controllers.Remove(controller);
            // View is null while the spawn is still loading; then nothing is despawned here, and
            // the spawn callback despawns the object itself if the controller is no longer Active.
            if (null != uiDynamicEffectGroup.PrefabPool && null != controller.View)
            {
                uiDynamicEffectGroup.PrefabPool.Despawn(controller.View.gameObject);
            }
            else if (null != controller.View)
            {
                controller.View.transform.SetParentSilent(null);
                controller.View.gameObject.Destroy();
            }
        }

        /// <summary>
        /// These lookups return 0, an invalid enum value or null when the config has no entry for
        /// the name.
        /// </summary>
        public float GetLogicTime(UIDynamicEffectName uiDynamicEffectName)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            return null == data ? 0 : data.ControllerData.LogicTime;
        }

        public float GetDelayTime(UIDynamicEffectName uiDynamicEffectName)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            return null == data ? 0 : data.ControllerData.DelayTime;
        }

        public UIDynamicEffectControllerType GetUIDynamicEffectControllerType(UIDynamicEffectName uiDynamicEffectName)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            return null == data
                       ? TypeUtils.GetEnumInvalid<UIDynamicEffectControllerType>()
                       : data.ControllerData.ControllerType;
        }

        public UIDynamicEffectControllerData GetControllerData(UIDynamicEffectName uiDynamicEffectName)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            return null == data ? null : data.ControllerData;
        }

        /// <summary>
        /// Names outside the enum are ignored; valid ones get their pool built ahead of the first
        /// Open.
        /// </summary>
        public void Preload(UIDynamicEffectName uiDynamicEffectName)
        {
            if (!TypeUtils.IsEnumDefined(uiDynamicEffectName))
            {
                return;
            }
            CreatePrefabPool(uiDynamicEffectName);
        }

        /// <summary>
        /// Waits until the end of the current frame before building the pool, and skips the enum
        /// check that Preload makes.
        /// </summary>
        public IEnumerator PreloadAsync(UIDynamicEffectName uiDynamicEffectName)
        {
            yield return new WaitForEndOfFrame();
            CreatePrefabPool(uiDynamicEffectName);
        }

        /// <summary>
        /// Idempotent: a group is added if it is missing, and a pool is made only once per name.
        /// </summary>
        private void CreatePrefabPool(UIDynamicEffectName uiDynamicEffectName)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (null == data)
            {
                LogManager.LogError("Invalid database");
                return;
            }

            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                _uiDynamicEffectDict.Add(uiDynamicEffectName, new UIDynamicEffectGroup());
            }
            if (null != _uiDynamicEffectDict[uiDynamicEffectName].PrefabPool)
            {
                return;
            }
            // The config's prefab path, the negated IsPool flag and -1 are passed straight to the
            // pool manager.
            _uiDynamicEffectDict[uiDynamicEffectName].PrefabPool = ManagerMediator.PrefabPoolManager.NewPrefabPool(data.PrefabPath, null, null, null, !data.IsPool, -1);
        }

        /// <summary>
        /// Returns null and logs on a missing config entry, missing parent, failed pool or failed
        /// controller; on success the view load is left to a coroutine.
        /// </summary>
        private IUIDynamicEffectController Create(UIDynamicEffectName uiDynamicEffectName, Transform parent, UnityAction<IUIDynamicEffectController> destroyEvent = null)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (null == data)
            {
                LogManager.LogError("Invalid database");
                return null;
            }

            // A mismatched config Id is only logged; work goes on, and InstantiateAsync later
            // looks the group up by data.Id.
            if (uiDynamicEffectName != data.Id)
            {
                LogManager.LogError("Invalid ui dynamic effect data ", uiDynamicEffectName);
            }

            // With no parent given, the effect goes under the UIModel canvas for the config's
            // sorting layer.
            var tempParent = parent ?? ContextRoot<UIRoot, UIContext>.Instance.CrossContext.InjectionBinder.GetInstance<UIModel>().GetCanvas(
                   data.SortingLayerType).transform;
            if (null == tempParent)
            {
                LogManager.LogError("Invalid parent");
                return null;
            }

            if (!_uiDynamicEffectDict.ContainsKey(uiDynamicEffectName))
            {
                _uiDynamicEffectDict.Add(uiDynamicEffectName, new UIDynamicEffectGroup());
            }

            // Builds the pool on first use when no Preload ran.
            CreatePrefabPool(uiDynamicEffectName);

            if (null == _uiDynamicEffectDict[uiDynamicEffectName].PrefabPool)
            {
                LogManager.LogError("加载预设池出错", uiDynamicEffectName);
                return null;
            }

            // The controller starts with no view; InstantiateAsync fills it in once the prefab is
            // spawned.
            var controller = UIDynamicEffectControllerFactory.New(data.ControllerData, uiDynamicEffectName, null, destroyEvent);

            if (null == controller)
            {
                LogManager.LogError("Can not get widget of ui ", uiDynamicEffectName, " of ", data.PrefabPath);
                return null;
            }

            // Runs on a shared static coroutine runner, since this manager is not a MonoBehaviour.
            ContextEntranceUtils.StaticStartCoroutine(InstantiateAsync(controller, uiDynamicEffectName, tempParent));
            return controller;
        }

        /// <summary>
        /// Spawns the prefab from the group's pool under parent and wires the result to the
        /// controller.
        /// </summary>
        private IEnumerator InstantiateAsync(UIDynamicEffectController       uiDynamicEffectController, UIDynamicEffectName uiDynamicEffectName, Transform parent)
        {
            var data = ManagerMediator.ConfigManager.UIDynamicEffectConfig.Find(uiDynamicEffectName);
            if (null == data)
            {
                LogManager.LogError("Invalid database");
                yield break;
            }

            if (null == parent)
            {
                LogManager.LogError("Invalid parent");
                yield break;
            }
            UIDynamicEffectGroup uiDynamicEffectGroup;
            // The group is looked up by the config Id, not by the name passed in.
            if (!_uiDynamicEffectDict.TryGetValue(data.Id, out uiDynamicEffectGroup))
            {
                LogManager.LogError("can't find ui dynamic effect group ", data.Id);
                yield break;
            }
            // SpawnAsync is given false and the parent; its callback does the rest once the object
            // is ready.
            yield return _uiDynamicEffectDict[data.Id].PrefabPool.SpawnAsync(false, parent, (go) =>
                {
                    // Marked complete before the null check, so a failed load still counts as
                    // finished.
                    uiDynamicEffectController.IsLoadComplete = true;
                    if (null == go)
                    {
                        LogManager.LogError("Can not instantiate ui ", data.Id, " of ", data.PrefabPath);
                        return;
                    }
                    // The controller was closed while loading, so the object goes straight back to
                    // the pool and View stays unset.
                    if (!uiDynamicEffectController.Active)
                    {
                        uiDynamicEffectGroup.PrefabPool.Despawn(go);
                        return;
                    }
                    // View becomes the object's TweenGroup from TouchComponent.
                    uiDynamicEffectController.View = go.TouchComponent<TweenGroup>();
                    var lifeTimeHelper = go.GetComponent<LifeTimeHelper>();
                    // A helper added here starts disabled; one already on the prefab keeps its own
                    // state.
                    if (null == lifeTimeHelper)
                    {
                        lifeTimeHelper = go.AddComponent<LifeTimeHelper>();
                        lifeTimeHelper.enabled = false;
                    }
                    // When the helper ends, the effect is closed through this manager, so it also
                    // leaves its group.
                    lifeTimeHelper.EndAction = ()=>
                    {
                        Destroy(uiDynamicEffectController);
                    };
                });
        }
    }
}
