/*
 * Runs the loading phase after ChangeSceneCommand dispatches LoadSceneSignal. A task queue starts
 * the BGM coroutine and dispatches the preload signal, then finishes once Model.IsPreloadComplete
 * holds. AfterSceneLoad then fires the step 1 and step 2 finish signals, hides the loading screen
 * and clears IsChangeScene.
 */
using com.bribevex.Common;
using com.bribevex.SDK.Audio;
using System.Collections;
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
	public class LoadSceneCommand : SceneBaseCommand
	{
		public override void Execute()
		{
			Model.LoadSceneTaskQueue = ManagerMediator.TaskQueueManager.Create().AddTaskQueue(() =>
			{
				Singleton<LogManager>.Instance.PrintWatch("加载场景");
				ContextEntranceUtils.StaticStartCoroutine(PlayBgmAudio());
				SignalManager.CommandSignalManager.PreloadSceneSignal.Dispatch();
			}, null, null, () => Model.IsPreloadComplete);
			Model.LoadSceneTaskQueue.Start(AfterSceneLoad);
		}

		private void AfterSceneLoad()
		{
			Model.LoadSceneTaskQueue = null;
			SignalManager.CommandSignalManager.OnLoadSceneFinishStep1Signal.Dispatch();
			// Hides the loading screen unless the entrance is FightTest and the scene type is
			// Combat.
			if ((ContextEntrance)ContextEntranceUtils.Entrance != ContextEntrance.FightTest || Model.Template.SceneType != SceneType.Combat
				|| Model.Template.SceneType == SceneType.Login)
				Singleton<SceneSignalManager>.Instance.CommandSignalManager.ShowOrHideSceneLoadingSignal.Dispatch(false);
			SignalManager.CommandSignalManager.OnLoadSceneFinishStep2Signal.Dispatch();
			// Clearing this flag releases the wait in ChangeSceneCommand.Execute for the next
			// change.
			Model.IsChangeScene = false;
			ContextEntranceUtils.CanShellDestory = true;
		}

		private IEnumerator PlayBgmAudio()
		{
			yield return new WaitForEndOfFrame();
			// With the default 0.05 delay, the delay check passes. Music must also be on and the
			// template's BGM id must be defined.
			if (ManagerMediator.GameRecord.System.IsMusicOn && Singleton<SceneModel>.Instance.NextLoadingCloseDelayTime <= ChangeSceneCommand.ChangeSceneCloseDelayTime
				&& TypeUtils.IsEnumDefined<AudioId>(Model.Template.NormalBgmAudioId))
				ManagerMediator.AudioManager.PlayAudio(Model.Template.NormalBgmAudioId);
			if (!ManagerMediator.GameRecord.System.IsSoundEffectOn)
				ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Short);
			ManagerMediator.AudioManager.SetMute(AudioManager.AudioSetType.Music, false);
		}
	}
}
