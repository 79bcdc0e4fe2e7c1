// Stands in for StrangeIoC's context api: the IContext a ContextView holds and the key the context's root
// GameObject is injected under.
namespace strange.extensions.context.api
{
    public interface IContext
    {
    }

    public enum ContextKeys
    {
        CONTEXT_VIEW,
    }
}
