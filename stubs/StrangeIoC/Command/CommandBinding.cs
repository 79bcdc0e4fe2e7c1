// Stands in for StrangeIoC's CommandBinding: the commands one trigger runs, in order, and whether the binding
// goes away after its first run.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;

namespace strange.extensions.command.impl
{
    public class CommandBinding : ICommandBinding
    {
        internal CommandBinding(object trigger)
        {
            Trigger = trigger;
        }

        internal object Trigger { get; private set; }

        internal List<Type> Commands { get; } = new List<Type>();

        internal bool IsOnce { get; private set; }

        public ICommandBinding To<T>()
        {
            Commands.Add(typeof(T));
            return this;
        }

        public ICommandBinding Once()
        {
            IsOnce = true;
            return this;
        }
    }
}
