/*
 * Concrete UI view type that adds nothing to UIViewBase.
 */
using strange.extensions.mediation.impl;

namespace com.bribevex.Context
{
    public class UIElementViewBase : UIViewBase
    {
		public UIElementViewBase()
		{
		}
    }
}
