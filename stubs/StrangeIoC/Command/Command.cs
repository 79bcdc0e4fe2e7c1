// Stands in for StrangeIoC's Command: made anew for each trigger, injected, then executed.
using strange.extensions.injector.api;

namespace strange.extensions.command.impl
{
    public class Command
    {
        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        public virtual void Execute()
        {
        }
    }
}
