/*
 * Prepares for a scene switch by resetting the scene model's preload flags and then running two
 * coroutines side by side: one preloads the target scene and the other does work chosen by the
 * scene type. Each coroutine sets its own completion flag on the model, so anything waiting must
 * check both flags. The model keeps a map from pool name to a used flag, seeded as false for every
 * pool the scene prefab pool manager holds. For a combat scene, pools still marked false after
 * preloading are deleted from the manager. Private helpers load model pools, warm a spawned tank's
 * animations, effects and audio, and preload battle effects.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
    /// <summary>
    /// 场景预加载
    /// </summary>
    public class PreloadSceneCommand : SceneBaseCommand
    {
        /// <summary>
        /// Shared by the tank preloader, which passes this same id set to both animation preloading
        /// and effect-show preloading.
        /// </summary>
        private static readonly AnimationId[] _preloadAnimationIds = {AnimationId.Walk, AnimationId.Stand, AnimationId.Stop, AnimationId.Turn};

        public PreloadSceneCommand()
        {
        }

        public override void Execute()
        {
            // 清空加载信息
            Model.IsPreloadSceneComplete = false;
            Model.IsPreloadOtherComplete = false;
            Model.PreloadedPrefabPools.Clear();

            // 重建从游戏中预加载的预制对象状态
            foreach (var item in ManagerMediator.ScenePreloadedPrefabPoolManager.Prefabs)
            {
                // Every existing pool starts as not needed; a helper must mark a pool as used to
                // keep it through the combat cleanup.
                Model.PreloadedPrefabPools.Add(item.Value.Name, false);
            }

            // 预加载场景
            ContextEntranceUtils.StaticStartCoroutine(PreloadSceneAsync());

            // 预加载模型
            ContextEntranceUtils.StaticStartCoroutine(PreloadOtherAsync());
        }

        /// <summary>
        /// 预加载场景
        /// </summary>
        private IEnumerator PreloadSceneAsync()
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载场景总时间");

            // 预加载即将跳转的目标场景
            yield return ManagerMediator.DynamicSceneManager.PreloadSceneAsync();

            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载场景总时间");

            // Set only after the dynamic scene manager's preload coroutine has run to its end.
            Model.IsPreloadSceneComplete = true;
        }

        /// <summary>
        /// 预加载其他（指与场景地图无关）
        /// </summary>
        private IEnumerator PreloadOtherAsync()
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载其他总时间");

            // 预加载下一个场景可能用到的预制
            // 1 更新预加载的预制对象的ID

            switch (Model.Template.SceneType)
            {
                // These types do no extra preloading, and neither does any value not listed, so
                // the flag is set at once.
                case SceneType.Game:
                case SceneType.SceneLoader:
                    break;
                case SceneType.Login:
                    yield return PreloadLoginAsync();
                    break;
                case SceneType.Hall:
                    yield return PreloadHallAsync();
                    break;
                case SceneType.Combat:
                    // The combat cleanup below runs only after this preload finishes, so a pool
                    // marked used during it is kept.
                    yield return PreloadCombatAsync();

                    // 2 删除无用的预加载的预制对象
                    foreach (var item in Model.PreloadedPrefabPools)
                    {
                        // A true entry means the pool was used for this scene, so it stays.
                        if (item.Value)
                        {
                            continue;
                        }
                        // Deletion acts on the manager's pools, not on the model map that the loop
                        // is iterating.
                        ManagerMediator.ScenePreloadedPrefabPoolManager.DeletePrefabPool(item.Key);
                    }
                    break;
            }

            LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "=====》场景预加载其他总时间");

            // Reached for every scene type, including those that skip all preloading.
            Model.IsPreloadOtherComplete = true;
        }

        /// <summary>
        /// 预加载登录界面
        /// </summary>
        private IEnumerator PreloadLoginAsync()
        {
            yield break;
        }

        /// <summary>
        /// 预加载大厅界面
        /// </summary>
        private IEnumerator PreloadHallAsync()
        {
            yield break;
        }

        /// <summary>
        /// 预加载战斗界面
        /// </summary>
        private IEnumerator PreloadCombatAsync()
        {
            yield break;
        }

        /// <summary>
        /// 预加载模型资源以及模型相关特效
        /// 这一步只是加载了模型资源，目前只对subMesh的材质进行初始化，其他尚未加载，故称为“加载模型资源”
        /// </summary>
        private IEnumerator PreloadModelAsync(int modelId)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAsync");

            var modelTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            // An unknown model id loads nothing.
            if (null != modelTemplate)
            {
                // An existing pool for the resource path ends the method early, without reloading
                // and without marking the pool as used.
                if (null != ManagerMediator.ScenePreloadedPrefabPoolManager.GetPrefabPool(modelTemplate.ModelResourcePath))
                {
                    yield break;
                }

                // The pool is marked as used only after the load has finished, so a combat cleanup
                // does not delete it.
                yield return ManagerMediator.ScenePreloadedPrefabPoolManager.PreloadAsync(modelTemplate.ModelResourcePath);

                // 更新预加载预制池状态
                Model.UsePreloadedPrefabPool(modelTemplate.ModelResourcePath);

                LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAsync");
            }
        }

        private IEnumerator PreloadTankModelAsync(int modelId)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadTankModelAsync");

            var modelTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            if (null != modelTemplate)
            {
                if (null != ManagerMediator.ScenePreloadedPrefabPoolManager.GetPrefabPool(modelTemplate.ModelResourcePath))
                {
                    yield break;
                }

                // 1 预加载模型
                var modelPrefabPool = ManagerMediator.ScenePreloadedPrefabPoolManager.NewPrefabPool(modelTemplate.ModelResourcePath);
                GameObject modelGo = null;
                // The callback stores the spawned instance; if it stays null, the spawn failed.
                yield return modelPrefabPool.SpawnAsync(true, null, go => modelGo = go);
                if (null == modelGo)
                {
                    LogManager.LogError("Fail to spawn from prefab pool ", modelTemplate.ModelResourcePath);
                    // On failure nothing is despawned, because there is no instance to return.
                    yield break;
                }

                // 2 预加载模型动作和特效
                var animations = modelGo.GetComponentsInChildren<UDFAnimation>();
                // For each animation component, battle animations load first, then the fixed id
                // set, then the effects shown for those ids.
                for (int i = 0; i < animations.Length; i++)
                {
                    var animation = animations[i];

                    // 预载战斗中的动作
                    yield return animation.PreloadBattleAnimationsAsync();

                    yield return animation.PreloadAsync(_preloadAnimationIds);

                    yield return animation.PreloadEffectShowAsync(_preloadAnimationIds);
                }

                yield return PreloadModelAudioAsync(modelId);

                // Waits one frame before the effects are hidden again.
                yield return null;

                // 3 释放特效（预载爆炸粒子特效）
                var destroyAnimations = modelGo.GetComponentsInChildren<UDFAnimation>();
                for (int i = 0; i < destroyAnimations.Length; i++)
                {
                    var animation = destroyAnimations[i];
                    animation.PreloadEffectHide();
                }

                // 4 释放模型
                modelPrefabPool.Despawn(modelGo);

                LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadTankModelAsync");
            }
        }

        /// <summary>
        /// Starts a load for every clip a model's audio row references and does not wait for any of
        /// them, so the coroutine ends in the same frame.
        /// </summary>
        private IEnumerator PreloadModelAudioAsync(int modelId)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAudioAsync");

            var tank = ManagerMediator.DataManager.GetTableData<TableTemplateModel>(modelId);
            if (null != tank)
            {
                var modelAudio = ManagerMediator.DataManager.GetTableData<TableTemplateModelAudio>(tank.ModelAudioId);
                if (null != modelAudio)
                {
                    // Each audio type ordinal from 0 to count minus 1 is cast back to the enum;
                    // for example, three types give i = 0, 1, 2.
                    for (int i = 0; i < TypeUtils.GetEnumCount<TableTemplateModelAudio.AudioType>(); i++)
                    {
                        var id = modelAudio.GetAudioId((TableTemplateModelAudio.AudioType)i);
                        // Ids that their enum does not define are skipped, so no table lookup is
                        // made for them.
                        if (TypeUtils.IsEnumDefined(id))
                        {
                            var audioTemplate = ManagerMediator.DataManager.GetTableData<TableTemplateAudio>((int)id);
                            if (null != audioTemplate)
                            {
                                // Passing a null callback starts the load without any code being
                                // notified when the clip is ready.
                                RSimpleResourceLoader<RAudioClipLoader, AudioClip>.Load(audioTemplate.ResourcePath, null);
                            }
                        }
                    }

                    LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadModelAudioAsync");
                }
            }

            yield break;
        }

        /// <summary>
        /// 预加载对象特效
        /// </summary>
        private IEnumerator PreloadBattleEffectAsync(TableTemplateEffect template)
        {
            LogManager.Instance.StartSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadBattleEffectAsync");

            // Only ids strictly between 0 and 19999 that have a non-empty effect path are
            // preloaded; ids 0 and 19999 are both skipped.
            if (template.TemplateId > 0 && template.TemplateId < 19999 && !string.IsNullOrEmpty(template.EffectDatabaseValue.EffectResourcePath))
            {
                yield return ManagerMediator.EffectManager.PreloadAsync(template.EffectDatabaseValue.EffectResourcePath);

                LogManager.Instance.PrintSingleStepWatch(LogManager.StopWatchType.PreloadSceneSingleDetail, "PreloadBattleEffectAsync");
            }
        }
    }
}
