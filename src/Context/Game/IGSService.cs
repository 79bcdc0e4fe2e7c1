namespace com.bribevex.Context.Game
{
    /// <summary>
    /// The game service the module commands are injected with; GSService is bound to it.
    /// </summary>
    public interface IGSService
    {
    }
}
