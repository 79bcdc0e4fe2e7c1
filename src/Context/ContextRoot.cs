/*
 * Context view base giving each concrete root type its own static instance and a typed context.
 */
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using com.bribevex.Common;

namespace com.bribevex.Context
{
	public class ContextRoot<TRoot, TContext> : ContextView
		where TRoot : ContextRoot<TRoot, TContext>
		where TContext : MVCSContext
	{
		protected static TRoot s_Instance;
		
		public static TRoot Instance
		{ 
			get  { return s_Instance; }
		}
		
		public TContext CrossContext
		{
			// Reads from the static instance, not this, and is null if that context isn't a
			// TContext.
			get { return s_Instance.Context as TContext; }
		}
	}
}
