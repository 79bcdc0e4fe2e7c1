namespace com.bribevex.Context.UI
{
    /// <summary>
    /// A part of a view that AutoUIInjectFactory builds from a child transform.
    /// </summary>
    public interface IUIElementView
    {
    }

    /// <summary>
    /// An element view that fills the content of a scroll view.
    /// </summary>
    public interface IUIContentElementView
    {
    }
}
