namespace com.bribevex.Common
{
    /// <summary>
    /// effect表的行id，成员名为该行的枚举名
    /// </summary>
    public enum EffectId
    {
    }
}
