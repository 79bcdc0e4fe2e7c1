/*
 * Base type for the GC reply classes, holding a private Message and a SetMessage method that takes
 * raw bytes.
 */
namespace jalrorio
{
	public class GCBase
	{
	  	private Message message;

		public void SetMessage(byte[] bytes)
		{
		}
	}
}
