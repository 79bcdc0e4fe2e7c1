// Stands in for StrangeIoC's (cross-context) InjectionBinder: bindings by type or (type, name), looked up in the
// context's own binder first and then in the cross-context binder shared by every context; instances are made
// by their parameterless constructor, their [Inject] properties filled and their [PostConstruct] methods run.
// A missing binding throws.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder : IInjectionBinder
    {
        private static readonly ConcurrentDictionary<Type, InjectionPoints> s_InjectionPoints =
            new ConcurrentDictionary<Type, InjectionPoints>();

        private readonly Dictionary<(Type, object), InjectionBinding> _bindings =
            new Dictionary<(Type, object), InjectionBinding>();

        private readonly InjectionBinder _crossContextBinder;

        internal InjectionBinder(MVCSContext context, InjectionBinder crossContextBinder)
        {
            Context = context;
            _crossContextBinder = crossContextBinder;
        }

        internal MVCSContext Context { get; private set; }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T), null);
        }

        internal InjectionBinding Bind(Type key, object name)
        {
            var binding = new InjectionBinding(this, key, name);
            _bindings[(key, name)] = binding;
            return binding;
        }

        public void Unbind<T>()
        {
            var key = (typeof(T), (object)null);
            InjectionBinding binding;
            if (!_bindings.TryGetValue(key, out binding))
            {
                return;
            }
            _bindings.Remove(key);
            InjectionBinding shared;
            if (binding.IsCrossContext && null != _crossContextBinder
                && _crossContextBinder._bindings.TryGetValue(key, out shared) && shared == binding)
            {
                _crossContextBinder._bindings.Remove(key);
            }
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null, null, null);
        }

        internal void ShareAcrossContexts(InjectionBinding binding)
        {
            if (null != _crossContextBinder)
            {
                _crossContextBinder._bindings[(binding.Key, binding.Name)] = binding;
            }
        }

        internal bool HasBinding(Type key)
        {
            return null != Find(key, null);
        }

        private InjectionBinding Find(Type key, object name)
        {
            InjectionBinding binding;
            if (_bindings.TryGetValue((key, name), out binding))
            {
                return binding;
            }
            return null != _crossContextBinder ? _crossContextBinder.Find(key, name) : null;
        }

        internal object GetInstance(Type key, object name, IDictionary<Type, object> extra, string neededBy)
        {
            object extraValue;
            if (null == name && null != extra && extra.TryGetValue(key, out extraValue))
            {
                return extraValue;
            }
            var binding = Find(key, name);
            if (null == binding)
            {
                // StrangeIoC itself throws its own InjectionException for a missing binding; this
                // stub throws InvalidOperationException, so code that catches the StrangeIoC
                // exception type will not catch this one.
                throw new InvalidOperationException(string.Format(
                    "StrangeIoC: no binding for {0}{1}{2}", key.FullName,
                    null == name ? string.Empty : " named " + name,
                    null == neededBy ? string.Empty : ", needed by " + neededBy));
            }
            if (binding.HasValue)
            {
                return binding.Value;
            }
            if (binding.IsSingleton && null != binding.SingletonInstance)
            {
                return binding.SingletonInstance;
            }
            if (binding.ConcreteType.IsAbstract || binding.ConcreteType.IsInterface)
            {
                throw new InvalidOperationException(string.Format(
                    "StrangeIoC: {0} is bound to {1}, which cannot be instantiated", key.FullName,
                    binding.ConcreteType.FullName));
            }
            // Instances come only from the parameterless constructor, a non-public one included
            // through the true argument; StrangeIoC itself can choose a constructor and inject its
            // parameters, which this stub never does.
            var instance = Activator.CreateInstance(binding.ConcreteType, true);
            if (binding.IsSingleton)
            {
                binding.SingletonInstance = instance;
            }
            Inject(instance, null);
            return instance;
        }

        internal void Inject(object target, IDictionary<Type, object> extra)
        {
            var points = s_InjectionPoints.GetOrAdd(target.GetType(), type => new InjectionPoints(type));
            foreach (var property in points.Properties)
            {
                var value = GetInstance(property.Key.PropertyType, property.Value, extra,
                    target.GetType().FullName + "." + property.Key.Name);
                Invoke(() => property.Key.SetValue(target, value));
            }
            foreach (var method in points.PostConstructs)
            {
                Invoke(() => method.Invoke(target, null));
            }
        }

        private static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e) when (null != e.InnerException)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private sealed class InjectionPoints
        {
            public readonly List<KeyValuePair<PropertyInfo, object>> Properties =
                new List<KeyValuePair<PropertyInfo, object>>();

            public readonly List<MethodInfo> PostConstructs = new List<MethodInfo>();

            public InjectionPoints(Type type)
            {
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    var inject = (InjectAttribute)Attribute.GetCustomAttribute(property, typeof(InjectAttribute), true);
                    if (null != inject && property.CanWrite)
                    {
                        Properties.Add(new KeyValuePair<PropertyInfo, object>(property, inject.Name));
                    }
                }
                foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (method.GetParameters().Length == 0
                        && Attribute.IsDefined(method, typeof(PostConstructAttribute), true))
                    {
                        PostConstructs.Add(method);
                    }
                }
            }
        }
    }
}
