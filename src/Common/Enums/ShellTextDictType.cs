/*
 * Only the loading-resource text, row 1, is keyed here.
 */
namespace com.bribevex.shell
{
    /// <summary>
    /// shell_text_dict表的行id，成员名为该行的Enum列
    /// </summary>
    public enum ShellTextDictType
    {
        LoadingResource = 1,
    }
}
