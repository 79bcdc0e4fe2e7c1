/*
 * An empty serializable data class for the scene-wide configuration table, deriving from JsonData
 * and adding no fields, properties or logic of its own.
 */
using System;
using Wintellect.PowerCollections;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.Game.Scene;

namespace com.bribevex.SDK
{
	/// <summary>场景全局配置表数据</summary>
	[Serializable]
	public class GlobalSceneConfig : JsonData
	{
		#region data


		#endregion

		#region ctor

		public GlobalSceneConfig()
		{
		}

		#endregion

		#region properties


		#endregion

		#region logic


		#endregion
	}
}
