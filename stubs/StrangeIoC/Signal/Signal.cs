// Stands in for StrangeIoC's signals: typed events with 0, 1 or 2 values. Listeners run first, then the
// commands bound to the signal; a dispatch from inside a listener or command runs in full.
using System;
using System.Linq;

namespace strange.extensions.signal.impl
{
    public abstract class BaseSignal
    {
        internal event Action<BaseSignal, object[]> CommandListener;

        internal abstract Type[] GetTypes();

        protected void DispatchToCommands(params object[] args)
        {
            var listener = CommandListener;
            if (null != listener)
            {
                listener(this, args);
            }
        }

        protected static TDelegate AddUnique<TDelegate>(TDelegate listeners, TDelegate callback)
            where TDelegate : Delegate
        {
            if (null != listeners && listeners.GetInvocationList().Contains(callback))
            {
                return listeners;
            }
            return (TDelegate)Delegate.Combine(listeners, callback);
        }
    }

    public class Signal : BaseSignal
    {
        private Action _listener;

        public void AddListener(Action callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void RemoveListener(Action callback)
        {
            _listener -= callback;
        }

        public void RemoveAllListeners()
        {
            _listener = null;
        }

        public void Dispatch()
        {
            var listener = _listener;
            if (null != listener)
            {
                listener();
            }
            DispatchToCommands();
        }

        internal override Type[] GetTypes()
        {
            return Type.EmptyTypes;
        }
    }

    public class Signal<T> : BaseSignal
    {
        private Action<T> _listener;

        public void AddListener(Action<T> callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void RemoveListener(Action<T> callback)
        {
            _listener -= callback;
        }

        public void RemoveAllListeners()
        {
            _listener = null;
        }

        public void Dispatch(T type1)
        {
            var listener = _listener;
            if (null != listener)
            {
                listener(type1);
            }
            DispatchToCommands(type1);
        }

        internal override Type[] GetTypes()
        {
            return new[] { typeof(T) };
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        private Action<T, U> _listener;

        public void AddListener(Action<T, U> callback)
        {
            _listener = AddUnique(_listener, callback);
        }

        public void RemoveListener(Action<T, U> callback)
        {
            _listener -= callback;
        }

        public void RemoveAllListeners()
        {
            _listener = null;
        }

        public void Dispatch(T type1, U type2)
        {
            var listener = _listener;
            if (null != listener)
            {
                listener(type1, type2);
            }
            DispatchToCommands(type1, type2);
        }

        internal override Type[] GetTypes()
        {
            return new[] { typeof(T), typeof(U) };
        }
    }
}
