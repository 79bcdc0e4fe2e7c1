// Stands in for StrangeIoC's command api: binding a trigger (a key or, with the signal binder, a signal) to
// the commands it runs, once or every time.
namespace strange.extensions.command.api
{
    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();

        ICommandBinding Bind(object trigger);
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();

        ICommandBinding Once();
    }
}
