namespace com.bribevex.Context
{
    /// <summary>
    /// Marks the commands, mediators and views whose members a context injects.
    /// </summary>
    public interface IContextInjectInterface
    {
    }
}
