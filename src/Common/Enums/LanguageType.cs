/*
 * SimplifiedChinese, at 0, selects the first of those text columns.
 */
namespace com.bribevex.Common
{
    /// <summary>
    /// 语言，值为language和text_dict表里该语言文字列的序号
    /// </summary>
    public enum LanguageType
    {
        SimplifiedChinese = 0,
    }
}
