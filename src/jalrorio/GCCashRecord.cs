/*
 * Plain data holder adding a cash record's identifier, integer amount and creation time text to
 * GCBase.
 */
using UnityEngine;

namespace jalrorio
{
	public class GCCashRecord : GCBase {
		public string  uuid;
		public int cashNum;
		public string  createTime;
	}
}
