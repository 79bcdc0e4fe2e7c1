/*
 * Plain data holder adding a cash flag, remaining float amount, identifier and tip text to GCBase.
 */
using UnityEngine;

namespace jalrorio
{
	public class GCCashTrigger : GCBase
	{
		public bool isCash;
		public float surplusCash;
		public  string  uuid;
		public string  TIP;
	}
}
