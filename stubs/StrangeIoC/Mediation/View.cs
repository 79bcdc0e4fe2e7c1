// Stands in for StrangeIoC's View: a MonoBehaviour that, when it wakes, registers with the context of the
// nearest parent ContextView that has one (injection, [PostConstruct], mediators) and unregisters when destroyed.
using strange.extensions.context.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour
    {
        private MVCSContext _context;

        protected virtual void Awake()
        {
            if (null != _context)
            {
                return;
            }
            for (var parent = transform.parent; null != parent; parent = parent.parent)
            {
                var contextView = parent.GetComponent<ContextView>();
                var context = null != contextView ? contextView.Context as MVCSContext : null;
                if (null != context)
                {
                    _context = context;
                    context.AddView(this);
                    return;
                }
            }
        }

        protected virtual void OnDestroy()
        {
            if (null != _context)
            {
                var context = _context;
                _context = null;
                context.RemoveView(this);
            }
        }
    }
}
