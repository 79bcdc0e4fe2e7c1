// Stands in for StrangeIoC's Mediator: the MonoBehaviour added next to a view, injected (the view by its type)
// and told when it is registered and removed.
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
