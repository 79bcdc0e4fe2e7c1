namespace LogUtility
{
    /// <summary>
    /// The same logger as com.bribevex.Common.LogManager, under the name some configs call it by.
    /// </summary>
    public class LogManager : com.bribevex.Common.LogManager
    {
    }
}
