/*
 * Display state of a single grid cell.
 */
namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// 格子显示状态：空、固定字、已填、正确、错误、重置
    /// </summary>
    public enum IdiomWordState
    {
        Empty,
        Exist,
        Sign,
        Answer,
        Error,
        Reset,
    }
}
