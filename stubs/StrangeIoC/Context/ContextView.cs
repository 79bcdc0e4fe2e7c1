// Stands in for StrangeIoC's ContextView: the MonoBehaviour at a context's root that holds the context; views
// below it find their context through it.
using strange.extensions.context.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class ContextView : MonoBehaviour
    {
        public IContext Context { get; set; }

        protected virtual void OnDestroy()
        {
        }
    }
}
