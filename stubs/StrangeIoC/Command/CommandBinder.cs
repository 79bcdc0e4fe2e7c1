// Stands in for StrangeIoC's CommandBinder: maps a trigger to commands; reacting to a trigger makes each bound
// command anew, injects it from the context (plus the trigger's values by type) and executes it.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using InjectionBinderImpl = strange.extensions.injector.impl.InjectionBinder;

namespace strange.extensions.command.impl
{
    public class CommandBinder : ICommandBinder
    {
        private readonly Dictionary<object, CommandBinding> _bindings = new Dictionary<object, CommandBinding>();

        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        public virtual ICommandBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public virtual ICommandBinding Bind(object trigger)
        {
            CommandBinding binding;
            if (!_bindings.TryGetValue(trigger, out binding))
            {
                binding = new CommandBinding(trigger);
                _bindings.Add(trigger, binding);
            }
            return binding;
        }

        protected virtual void Unbind(object trigger)
        {
            _bindings.Remove(trigger);
        }

        protected void ReactTo(object trigger, IDictionary<Type, object> values)
        {
            CommandBinding binding;
            if (!_bindings.TryGetValue(trigger, out binding))
            {
                return;
            }
            if (binding.IsOnce)
            {
                Unbind(trigger);
            }
            var injectionBinder = (InjectionBinderImpl)InjectionBinder;
            foreach (var commandType in binding.Commands.ToArray())
            {
                var command = (Command)Activator.CreateInstance(commandType, true);
                injectionBinder.Inject(command, values);
                // Each command is executed and then dropped. There is no Retain, Release or Fail
                // as in StrangeIoC, so a bound command cannot stay open for asynchronous work.
                command.Execute();
            }
        }
    }
}
