/*
 * Base for strange commands that receives the context's root GameObject and the shared managers by
 * injection, so subclasses use them without wiring.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Context
{
	public class CommandBase : Command, IContextInjectInterface
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView { get; set; }
		
		[Inject]
		public CommonManager CommonManager { get; set; }
		
		/// <summary>
		/// Reads through the injected CommonManager, so it is only usable after injection has run.
		/// </summary>
		protected DataManager DataManager
		{
			get { return CommonManager.DataManager; }
		}
		
		[Inject]
		public UnitySDKManager UnitySDKManager { get; set; }
		
		[Inject]
		public UISignalManager UISignalManager { get; set; }
		
		[Inject]
		public UIModel UIModel { get; set; }
	}
}
