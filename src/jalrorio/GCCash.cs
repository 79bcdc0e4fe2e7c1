/*
 * GCBase reply type that adds redMoney, sumCash, hasRedPacket and isIndulge.
 */
namespace jalrorio
{
	public class GCCash : GCBase
	{
	  public float redMoney;
	  public float sumCash;
	  public bool hasRedPacket;
	  public bool isIndulge;
	}
}
