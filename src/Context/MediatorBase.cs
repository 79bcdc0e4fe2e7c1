/*
 * Mediator base that injects the context root GameObject and the shared managers, matching
 * CommandBase minus its DataManager shortcut.
 */
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Context
{
	public abstract class MediatorBase : Mediator, IContextInjectInterface
	{
		/// <summary>
		/// Strange binds ContextKeys.CONTEXT_VIEW to the GameObject that hosts the context.
		/// </summary>
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView { get; set; }
		
		[Inject]
		public CommonManager CommonManager { get; set; }

		[Inject]
		public UnitySDKManager UnitySDKManager { get; set; }
		
		[Inject]
		public UISignalManager UISignalManager { get; set; }
		
		[Inject]
		public UIModel UIModel { get; set; }
	}
}
