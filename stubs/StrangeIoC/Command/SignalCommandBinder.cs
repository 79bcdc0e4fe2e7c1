// Stands in for StrangeIoC's SignalCommandBinder: binds signals (an instance, or a signal type that then becomes
// an injection singleton) to commands. Each dispatch injects the signal's values into new commands by their
// declared and their runtime type; a null value throws. A destroyed context's binder stops answering.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using InjectionBinderImpl = strange.extensions.injector.impl.InjectionBinder;

namespace strange.extensions.command.impl
{
    public class SignalCommandBinder : CommandBinder
    {
        private readonly HashSet<BaseSignal> _signals = new HashSet<BaseSignal>();

        public override ICommandBinding Bind<T>()
        {
            if (!((InjectionBinderImpl)InjectionBinder).HasBinding(typeof(T)))
            {
                InjectionBinder.Bind<T>().ToSingleton();
            }
            return Bind(InjectionBinder.GetInstance<T>());
        }

        public override ICommandBinding Bind(object trigger)
        {
            var signal = trigger as BaseSignal;
            if (null != signal && _signals.Add(signal))
            {
                signal.CommandListener += OnDispatch;
            }
            return base.Bind(trigger);
        }

        protected override void Unbind(object trigger)
        {
            base.Unbind(trigger);
            var signal = trigger as BaseSignal;
            if (null != signal && _signals.Remove(signal))
            {
                signal.CommandListener -= OnDispatch;
            }
        }

        private void OnDispatch(BaseSignal signal, object[] args)
        {
            var context = ((InjectionBinderImpl)InjectionBinder).Context;
            if (null != context && context.IsDestroyed)
            {
                foreach (var bound in _signals)
                {
                    bound.CommandListener -= OnDispatch;
                }
                _signals.Clear();
                return;
            }
            var types = signal.GetTypes();
            var values = new Dictionary<Type, object>();
            for (int i = 0; i < args.Length; ++i)
            {
                if (null == args[i])
                {
                    throw new InvalidOperationException(string.Format(
                        "StrangeIoC: {0} was dispatched with a null {1} (value {2}); a command cannot be injected with null",
                        signal.GetType().Name, types[i].Name, i));
                }
                // Two values of one type leave only the later one here, where StrangeIoC throws on
                // such a conflict.
                values[types[i]] = args[i];
                values[args[i].GetType()] = args[i];
            }
            ReactTo(signal, values);
        }
    }
}
