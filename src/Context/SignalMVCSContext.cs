/*
 * MVCS context driven by signals: it installs a signal command binder, offers binding helpers, and
 * fires TStartSignal once startup finishes.
 */
using System;
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.signal.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context
{
	public abstract class SignalMVCSContext<TStartSignal> : MVCSContext
		where TStartSignal : Signal
	{
		protected SignalMVCSContext(MonoBehaviour view) 
			: base(view)
		{
			
		}
		
		public override IContext Start()
		{
			base.Start();
			// Dispatched after base.Start so the bindings made during startup exist when the
			// signal's command runs.
			InjectionBinder.GetInstance<TStartSignal>().Dispatch();
			return this;
		}
		
		protected override void AddCoreComponents()
		{
			base.AddCoreComponents();
			// The default binder is removed first so the SignalCommandBinder becomes the single
			// ICommandBinder singleton, which lets signals be bound to commands.
			InjectionBinder.Unbind<ICommandBinder>();
			InjectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
		}
		
		protected void MapBindings<TSignalManager, TModel, TStartCommand>(TSignalManager signalManager, TModel model)
			where TSignalManager : Singleton<TSignalManager>
			where TModel : Singleton<TModel>
			where TStartCommand : Command
		{
			// CrossContext exposes these instances to other contexts for injection.
			InjectionBinder.Bind<TSignalManager>().ToValue(signalManager).CrossContext();
			InjectionBinder.Bind<TModel>().ToValue(model).CrossContext();

			// Once unbinds the start command after its first run.
			CommandBinder.Bind<TStartSignal>().To<TStartCommand>().Once();
		}

		protected void BindUIView<TUIView, TUIMediator>()
			where TUIMediator : UIMediator
		{
			MediationBinder.Bind<TUIView>().To<TUIMediator>();
			UIDefine.Name name; 
			// The mediator binding above stays in place even when no UI name is found.
			if (!UIDefine.TypeNameDict.TryGetValue(typeof(TUIView), out name))
			{
				LogManager.LogError("没有找到对应", typeof(TUIView), "的UI名");
				return;
			}
			UIDefine.NameDefineDict[name] = new KeyValuePair<Type, GameObject>(typeof(TUIView), ContextView as GameObject);
		}
	}
}
