// Stands in for StrangeIoC's injector api: binding a type to a class, a value or a singleton, sharing a binding
// across contexts, unbinding and getting an instance.
namespace strange.extensions.injector.api
{
    public interface IInjectionBinder
    {
        IInjectionBinding Bind<T>();

        void Unbind<T>();

        T GetInstance<T>();
    }

    public interface IInjectionBinding
    {
        IInjectionBinding To<T>();

        IInjectionBinding ToValue(object value);

        IInjectionBinding ToSingleton();

        IInjectionBinding CrossContext();
    }
}
