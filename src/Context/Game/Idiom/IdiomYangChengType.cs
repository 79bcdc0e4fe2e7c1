/*
 * ROLE and HuaXiao equal PLAYER (0), so they share every array entry indexed by value.
 */
namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// 养成类型：role表按成员名填写，数组按(int)Type索引，顺序不可变；ROLE、HuaXiao与PLAYER同值
    /// </summary>
    public enum IdiomYangChengType
    {
        PLAYER = 0,
        HOME = 1,
        TANKE_CARD = 2,
        ROLE = PLAYER,
        HuaXiao = PLAYER,
    }
}
