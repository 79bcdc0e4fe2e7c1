/*
 * Starts module contexts as named child GameObjects and ticks every registered model singleton.
 */
using System;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using strange.extensions.context.impl;
using Wintellect.PowerCollections;

namespace com.bribevex.Context
{
	public static class ContextUtils
	{
		public static Set<IModelSingleton> AllModelSingletons = new Set<IModelSingleton>(); 
		public static void StartContext<TRoot>(Transform parentContext, IModelSingleton model) 
			where TRoot : ContextView
		{
			string type = TypeUtils.GetTypeNameWithoutNamespace(typeof(TRoot));
			// Lookup is by short type name under EntranceRoot; an existing child holding TRoot
			// means the module already started, while a child without it is reused instead of
			// creating a new GameObject.
			Transform childContext = ContextEntranceUtils.EntranceRoot.transform.Find(type);
			TRoot component = null != childContext ? childContext.GetComponent<TRoot>() : null;
			if (null != component)
			{
				LogManager.LogError(type, "模块已经启动过");
				return;
			}
			GameObject go = null != childContext ? childContext.gameObject : new GameObject(type);
			go.AddComponent<TRoot>();
			go.transform.SetParentSilent(parentContext);
			if (null != model)
			{
				// Set ignores a model that is already registered.
				AllModelSingletons.Add(model);
			}
		}

        public static void TickModel(float deltaTimeInSecond)
        {
            foreach (IModelSingleton modelSingleton in AllModelSingletons)
            {
				// Each tick is isolated, so a throwing model is logged and the remaining models
				// still tick.
				try
				{
					modelSingleton.Tick(deltaTimeInSecond);
				}
				catch (Exception e)
				{
					LogManager.LogException(e);
				}
                
            }
        }
	}
}
