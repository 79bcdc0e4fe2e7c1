/*
 * GCBase reply type that adds only a hasRedPacket flag.
 */
namespace jalrorio
{
	public class GCLookAd : GCBase
	{
		public bool hasRedPacket;
	}
}
