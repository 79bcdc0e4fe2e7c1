// Stands in for StrangeIoC's mediation api: binding a view type to the mediator(s) made for each such view.
namespace strange.extensions.mediation.api
{
    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>();
    }
}
