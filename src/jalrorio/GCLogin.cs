/*
 * GCBase reply type that adds id, hasRedPacket, sumCash, maxPassedID and surplusTurntableNum.
 */
namespace jalrorio
{
	public class GCLogin : GCBase
	{
		public int id;
		public bool hasRedPacket;
		public float sumCash;
		public int maxPassedID;
		public	int surplusTurntableNum;
	}
}
