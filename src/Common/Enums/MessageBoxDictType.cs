/*
 * The seven message box layouts are rows 1 to 7, and the values must stay aligned with them.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// message_box表的行id，成员名为该行的枚举名
    /// </summary>
    public enum MessageBoxDictType
    {
        MessageBox = 1,
        MessageBox1 = 2,
        MessageBox2 = 3,
        MessageBox3 = 4,
        MessageTextBox = 5,
        MessageBoxBuy = 6,
        MessageBoxConnection = 7,
    }
}
