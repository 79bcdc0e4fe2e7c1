/*
 * Switches the game from its current scene to Param.SceneId in stages. Execute waits until no
 * other scene change is running, then sets Model.IsChangeScene, shows the loading screen and
 * starts UnloadOldScene as a coroutine. UnloadOldScene may push the scene being left onto
 * Model.OpenedScenes, then tears down UI, actors, effects and pools over several frames.
 * StartToLoadSceneAsync then sets the new scene id, restores or opens UI, unloads unused assets,
 * attaches Param's callbacks to the finish signals and dispatches LoadSceneSignal.
 * LoadSceneCommand clears IsChangeScene when loading ends.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using DG.Tweening;
using strange.extensions.injector.api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.bribevex.Context.Game.Scene
{
	public class ChangeSceneCommand : SceneBaseCommand
	{
		public class CommandParam : ICloneable
		{
			public SceneId SceneId = TypeUtils.GetEnumInvalid<SceneId>();

			public System.Action EndAction;

			/// <summary>
			/// When true, the scene being left is not pushed, and ShowUIsAfterChangeScene trims
			/// OpenedScenes back to the target scene instead.
			/// </summary>
			public bool IsReturnToOldScene = false;

			public UIDefine.Name UIName = TypeUtils.GetEnumInvalid<UIDefine.Name>();

			public System.Action AfterShowCameraAction;

			public object Clone()
			{
				return MemberwiseClone();
			}
		}

		/// <summary>
		/// Copied into Model.NextLoadingCloseDelayTime. LoadSceneCommand.PlayBgmAudio starts the
		/// BGM only when that delay is at or below this value.
		/// </summary>
		public static float ChangeSceneCloseDelayTime = 0.05f;

		[Inject]
		public CommandParam Param { get; set; }

		public override void Execute()
		{
			Time.timeScale = 1;
			Singleton<UIModel>.Instance.IsUIMaskShow = false;
			// A current id that is not a defined SceneId, such as the invalid default, marks this
			// as the first scene entered.
			Model.IsFirstEnterScene = !TypeUtils.IsEnumDefined<SceneId>(Model.CurrentSceneId);
			// The condition lambda ties the delayed action to IsChangeScene being false, so a new
			// change waits for the previous one to finish.
			ManagerMediator.TaskQueueManager.DelayAction(null, () =>
			{
				Model.IsChangeScene = true;
				Singleton<LogManager>.Instance.StartWatch();
				Model.NextLoadingCloseDelayTime = ChangeSceneCloseDelayTime;
				Singleton<SceneSignalManager>.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal.Dispatch(true);
				ContextEntranceUtils.StaticStartCoroutine(UnloadOldScene());
			}, () => !Model.IsChangeScene);
		}

		private IEnumerator UnloadOldScene()
		{
			Singleton<LogManager>.Instance.PrintWatch("卸载旧场景");
			yield return null;
			if (!Param.IsReturnToOldScene)
			{
				// Records the scene being left with its full-screen and popup UI names, so a later
				// return can restore them.
				Model.OpenedScenes.Add(SceneModel.OpenedSceneData.SetValue(new SceneModel.OpenedSceneData(), Model.CurrentSceneId, ContainerUtils.ToList<UIDefine.Name>(UIModel.FullScreenUINames, null), UIModel.PopupUINames));
			}
			GameObjectHelper.SetActiveSilent(UIModel.GuangBoColumn, false);
			UISignalManager.ShowOrHideSceneBackgroundSignal.Dispatch(false, TypeUtils.GetEnumInvalid<SpriteId>());
			GameObjectHelper.SetActiveSilent(UIModel.BattleCanvas.gameObject, false);
			UISignalManager.CloseAllUIBeforeChangeSceneSignal.Dispatch();
			Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
			if (ManagerMediator.UIDynamicEffectManager != null)
				ManagerMediator.UIDynamicEffectManager.Clear();
			ManagerMediator.AudioManager.UnPauseAudio(SDK.Audio.AudioManager.AudioSetType.Music);
			ManagerMediator.DynamicSceneManager.Clear();
			ManagerMediator.ActorObjectManager.Destroy();
			ManagerMediator.EffectManager.Clear();
			ManagerMediator.PrefabPoolManager.DeleteAllPrefabPools();
			// These yields spread the teardown over separate frames before cached views are
			// destroyed and before loading starts.
			yield return null;
			UIModel.DestroyAllCachedUIViews();
			yield return null;
			yield return StartToLoadSceneAsync();
		}

		private IEnumerator StartToLoadSceneAsync()
		{
			Model.IsPreloadSceneComplete = false;
			Model.IsPreloadOtherComplete = false;
			Model.CurrentSceneId = Param.SceneId;
			// MemberwiseClone is shallow, so the copy shares Param's delegates. The copy still
			// holds AfterShowCameraAction after Param's field is cleared below.
			var paramTemp = Param.Clone() as CommandParam;
			ShowUIsAfterChangeScene(paramTemp);
			// Calls DoGarbageCollect repeatedly until UnUsesLoaders is empty, before Unity unloads
			// unused assets.
			while (AbstractResourceLoader.UnUsesLoaders.Count > 0)
			{
				AbstractResourceLoader.DoGarbageCollect();
			}
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
			// Clears listeners left from an earlier change, so only this change's EndAction runs
			// on step 2.
			SignalManager.CommandSignalManager.OnLoadSceneFinishStep2Signal.RemoveAllListeners();
			if (Param.EndAction != null)
				SignalManager.CommandSignalManager.OnLoadSceneFinishStep2Signal.AddListener(Param.EndAction);
			SignalManager.CommandSignalManager.OnAfterShowCameraSignal.RemoveAllListeners();
			if (Param.AfterShowCameraAction != null)
			{
				SignalManager.CommandSignalManager.OnAfterShowCameraSignal.AddListener(Param.AfterShowCameraAction);
				Param.AfterShowCameraAction = null;
			}
			SignalManager.CommandSignalManager.LoadSceneSignal.Dispatch();
		}

		private void ShowUIsAfterChangeScene(CommandParam param)
		{
			if (param.IsReturnToOldScene)
			{
				// Example: with OpenedScenes [A,B,C] and target B, i=1 matches and
				// RemoveRange(2,1) leaves [A,B]. B then refills UIModel's full-screen and popup
				// name lists. If no entry matches, nothing is removed and the last entry is used.
				for (int i = Model.OpenedScenes.Count - 1; i >= 0; i--)
				{
					if (Model.OpenedScenes[i].SceneId != param.SceneId)
						continue;
					if (i != Model.OpenedScenes.Count - 1)
						Model.OpenedScenes.RemoveRange(i + 1, Model.OpenedScenes.Count - i - 1);
					break;
				}
				if (Model.OpenedScenes.Count > 0)
					Model.OpenedScenes[Model.OpenedScenes.Count - 1].GetValue(UIModel.FullScreenUINames, UIModel.PopupUINames);
				// An explicit UIName is opened directly. Otherwise the former UIs are reopened,
				// with HallMain passed to the signal.
				if (TypeUtils.IsEnumDefined<UIDefine.Name>(param.UIName))
					UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = param.UIName });
				else
					UISignalManager.BackOpenFormerUIsSignal.Dispatch(UIDefine.Name.HallMain);
			}
			else if (TypeUtils.IsEnumDefined<UIDefine.Name>(param.UIName))
				UISignalManager.OpenUISignal.Dispatch(
				new OpenUICommand.CommandParam() { UIName = param.UIName });
		}
	}
}
