/*
 * Mediator base for UI views that routes event-trigger clicks to registered actions and tears down
 * on close or destroy. Subclasses fill both action dictionaries before calling base.OnRegister,
 * which flattens the array entries into the single-listener map that OnClick reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using UnityEngine;
using DG.Tweening;

namespace com.bribevex.Context
{
	public abstract class UIMediator : MediatorBase
	{
		protected IDictionary<EventTriggerListener, Action> ViewEventTriggerActions;
		
		protected IDictionary<EventTriggerListener[], Action<int>> ArrayViewEventTriggerActions;
		
		protected UIMediator()
		{
		}
		
		public override void OnRegister()
		{
			if (null == ArrayViewEventTriggerActions)
			{
				return;
			}
			if (null == ViewEventTriggerActions)
			{
				LogManager.LogError("ViewEventTriggerActions is null\n1、base.OnRegister() 调用在 ViewEventTriggerActions  和 ArrayViewEventTriggerActions 实例化之后\n2、如果只实例化 ArrayViewEventTriggerActions ，请也实例化ViewEventTriggerActions");
				return;
			}
			foreach (var kv in ArrayViewEventTriggerActions)
			{
				for (int i = 0; i < kv.Key.Length; ++i)
				{
					// Locals are copied so each lambda keeps its own entry and index; listeners
					// [a, b] with handler h map to h(0) and h(1).
					KeyValuePair<EventTriggerListener[], Action<int>> lDic = kv;
					int li = i;
					// Add throws if a listener is already in the map.
					ViewEventTriggerActions.Add(kv.Key[i], () => { lDic.Value(li); });
				}
			}
		}
		
		protected virtual void OnDestroy()
		{
			OnRemove();
		}
		
		public virtual void CloseUI()
		{
			OnRemove();
			GameObject.Destroy(gameObject);
		}
		
		protected virtual void OnClick(EventTriggerListener eventTriggerListener)
		{
			Action viewEventAction;
			if (!ViewEventTriggerActions.TryGetValue(eventTriggerListener, out viewEventAction))
			{
				return;
			}
			if (null != viewEventAction)
			{
				viewEventAction();
			}
		}
	}
}
