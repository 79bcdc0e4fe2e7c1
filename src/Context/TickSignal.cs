/*
 * Strange signal whose listeners receive one float argument on each dispatch.
 */
using strange.extensions.signal.impl;

namespace com.bribevex.Context
{
	public class TickSignal : Signal<float>
	{
		public TickSignal()
		{
			
		}
	}
}
