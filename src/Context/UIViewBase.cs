/*
 * Abstract UI layer over ViewBase that adds no members.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context
{
	public abstract class UIViewBase : ViewBase
	{

		protected UIViewBase()
		{
			
		}
	}
}
