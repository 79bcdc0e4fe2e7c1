/*
 * Hall is row 1 and Login row 2 of the scene table.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// scene表的行id，成员名为该行的场景名
    /// </summary>
    public enum SceneId
    {
        Hall = 1,
        Login = 2,
    }
}
