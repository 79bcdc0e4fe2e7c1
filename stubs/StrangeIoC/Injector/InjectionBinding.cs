// Stands in for StrangeIoC's InjectionBinding: what one (type, name) key resolves to.
using System;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : IInjectionBinding
    {
        private readonly InjectionBinder _binder;

        internal InjectionBinding(InjectionBinder binder, Type key, object name)
        {
            _binder = binder;
            Key = key;
            Name = name;
            ConcreteType = key;
        }

        internal Type Key { get; private set; }

        internal object Name { get; private set; }

        internal Type ConcreteType { get; private set; }

        internal bool HasValue { get; private set; }

        internal object Value { get; private set; }

        internal object SingletonInstance { get; set; }

        internal bool IsSingleton { get; private set; }

        internal bool IsCrossContext { get; private set; }

        public IInjectionBinding To<T>()
        {
            ConcreteType = typeof(T);
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            Value = value;
            HasValue = true;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            IsSingleton = true;
            return this;
        }

        public IInjectionBinding CrossContext()
        {
            IsCrossContext = true;
            _binder.ShareAcrossContexts(this);
            return this;
        }
    }
}
