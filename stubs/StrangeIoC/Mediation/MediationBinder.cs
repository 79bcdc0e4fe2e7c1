// Stands in for StrangeIoC's MediationBinder: for a view that registers, injects it, then adds each bound
// mediator on the view's GameObject, injects it with the view available by its type and calls OnRegister;
// OnRemove when the view goes.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using InjectionBinderImpl = strange.extensions.injector.impl.InjectionBinder;

namespace strange.extensions.mediation.impl
{
    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();

        private readonly Dictionary<View, List<Mediator>> _mediators =
            new Dictionary<View, List<Mediator>>(ReferenceEqualityComparer.Instance);

        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        public IMediationBinding Bind<T>()
        {
            var binding = new MediationBinding();
            _bindings[typeof(T)] = binding;
            return binding;
        }

        internal void Add(View view)
        {
            var injectionBinder = (InjectionBinderImpl)InjectionBinder;
            injectionBinder.Inject(view, null);
            MediationBinding binding;
            if (!_bindings.TryGetValue(view.GetType(), out binding))
            {
                return;
            }
            var mediators = new List<Mediator>();
            _mediators[view] = mediators;
            var values = new Dictionary<Type, object> { { view.GetType(), view } };
            foreach (var mediatorType in binding.Mediators)
            {
                var mediator = (Mediator)view.gameObject.AddComponent(mediatorType);
                mediators.Add(mediator);
                injectionBinder.Inject(mediator, values);
                mediator.OnRegister();
            }
        }

        internal void Remove(View view)
        {
            List<Mediator> mediators;
            if (!_mediators.TryGetValue(view, out mediators))
            {
                return;
            }
            _mediators.Remove(view);
            foreach (var mediator in mediators)
            {
                mediator.OnRemove();
            }
        }

        private sealed class MediationBinding : IMediationBinding
        {
            public List<Type> Mediators { get; } = new List<Type>();

            public IMediationBinding To<T>()
            {
                Mediators.Add(typeof(T));
                return this;
            }
        }
    }
}
