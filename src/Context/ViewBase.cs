/*
 * Strange view base that receives its context's root GameObject by injection.
 */
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace com.bribevex.Context
{
	public abstract class ViewBase : View, IContextInjectInterface
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView { get; set; }
	}
}
