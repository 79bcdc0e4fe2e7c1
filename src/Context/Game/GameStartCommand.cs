/*
 * Start-up command for the game context, run as a coroutine. It shares the CommonManager and
 * UnitySDKManager instances across contexts, starts the UI context, then the GuangBo, Idiom,
 * Login, Player and Scene sub-contexts under the context view. A frame later it initialises every
 * registered model and hooks UI ticks, model ticks and GuangBo playback to GameRoot events.
 * InitLoginAsync follows: it may upload logs, waits for channel data, applies the sound setting
 * and hands control to LoginModel.GotoLogin.
 */
using System;
using System.Collections;
using com.bribevex.Context.UI;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using IFix;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using com.bribevex.Context.Game.Scene;
using com.bribevex.Context.Game.Player;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.GuangBo;

namespace com.bribevex.Context.Game
{
    public class GameStartCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public override void Execute()
        {
            ContextEntranceUtils.StaticStartCoroutine(InitContextAsync());
        }

        IEnumerator InitContextAsync()
        {
            // Execute returns at this yield; the bindings and contexts below are set up on the
            // next frame.
            yield return null;
            
            // Binding the already initialised instances with CrossContext lets the sub-contexts
            // started below inject these same objects.
            InjectionBinder.Bind<CommonManager>().ToValue(Singleton<CommonManager>.Instance)
                .ToSingleton().CrossContext();
            InjectionBinder.Bind<com.bribevex.SDK.UnitySDKManager>().ToValue(UnitySingletonPersistent<com.bribevex.SDK.UnitySDKManager>.Instance)
                .ToSingleton().CrossContext();
            
            // The UI context starts first, with no parent transform and no model.
            ContextUtils.StartContext<UIRoot>(null, null);
            ContextUtils.StartContext<GuangBoRoot>(ContextView.transform, Singleton<GuangBoModel>.Instance);
            ContextUtils.StartContext<IdiomRoot>(ContextView.transform, Singleton<IdiomModel>.Instance);
            ContextUtils.StartContext<LoginRoot>(ContextView.transform, Singleton<LoginModel>.Instance);
            ContextUtils.StartContext<PlayerRoot>(ContextView.transform, Singleton<PlayerModel>.Instance);
            ContextUtils.StartContext<SceneRoot>(ContextView.transform, Singleton<SceneModel>.Instance);
            
            yield return null;
            
            // A model whose Init throws skips its OnLoadData; the exception is logged and the loop
            // moves to the next model, so one failure does not stop start-up.
            foreach (var model in ContextUtils.AllModelSingletons)
            {
                try
                {
                    model.Init();
                    model.OnLoadData();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            GameRoot.Instance.UpdateEvent += Singleton<UIModel>.Instance.Tick;
            GameRoot.Instance.UpdateEvent += ContextUtils.TickModel;
            GameRoot.Instance.WhenAppInactive += Singleton<GuangBoModel>.Instance.StopGuangBo;
            GameRoot.Instance.WhenAppActive += Singleton<GuangBoModel>.Instance.PlayGuangBo;

            // Login set-up runs in the same coroutine, only after the context set-up above.
            yield return InitLoginAsync();
        }

        IEnumerator InitLoginAsync()
        {
            LogManager.Log("InitLoginAsync");
            // The data log entry and upload happen only when the saved system record enables log
            // uploads.
            if (ManagerMediator.GameRecord.System.IsUploadLogFiles)
            {
                LogManager.LogDataInfo(LogManager.DaDianDefine.InitAfterHotUpdate_1);
                Singleton<CommonManager>.Instance.HttpManager.UploadLogFiles();
            }
            LogManager.Log("InitLoginAsync::UploadLogFiles end");
            // GotoLogin waits for this channel SDK enumerator to finish; if it never completes,
            // login never starts.
            yield return ChannelSDKInterfaceGlobal.FeiDouGetData();
            LogManager.Log("getdata success");
            if (!ManagerMediator.GameRecord.System.IsSoundEffectOn)
            {
                // With sound effects off, short-type audio is stopped before entering login.
                ManagerMediator.AudioManager.StopAudio(SDK.Audio.AudioManager.AudioSetType.Short, null);
            }
            yield return null;
            Singleton<LoginModel>.Instance.GotoLogin();
        }
    }
}
