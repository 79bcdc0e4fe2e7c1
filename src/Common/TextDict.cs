/*
 * Maps text keys to rows of the text table so UI text can be looked up by name. ReInit rebuilds
 * the map from every TableTemplateTextDict row, using the TextDictType name of each row's id as
 * the key. GetString resolves a key to its row and returns the row's text, optionally formatted
 * with parameters. ReInit must run after the tables are registered, or every lookup returns an
 * empty string.
 */
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// 文字字典类
    /// </summary>
    public class TextDict
    {
        private readonly Dictionary<string, int> _textDict;

        public TextDict()
        {
            _textDict = new Dictionary<string, int>();
        }

        public void ReInit()
        {
            _textDict.Clear();

            ManagerMediator.DataManager.TableTemplatesForeach((TableTemplateTextDict tableTemplate) =>
            {
                // An id with no TextDictType member becomes a key of its digits, so id 42 is
                // stored as "42".
                _textDict.Add(((TextDictType)tableTemplate.TemplateId).ToString(), tableTemplate.TemplateId);
            });
        }

        /// <summary>
        /// True before ReInit has run or when the text table has no rows.
        /// </summary>
        public bool UnInitOrNull()
        {
            return null == _textDict || 0 == _textDict.Count;
        }

        /// <summary>
        /// 获取文字
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [IFix.Core.IDTag(0)]
        public string GetString(string key)
        {
            // An unknown key returns an empty string instead of failing.
            if (_textDict.ContainsKey(key))
            {
                return ManagerMediator.DataManager.GetTableData<TableTemplateTextDict>(_textDict[key]).GetText();
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取文字
        /// </summary>
        /// <param name="textInfo"></param>
        /// <returns></returns>
        [IFix.Core.IDTag(1)]
        public string GetString(TextDictType textInfo)
        {
            return GetString(textInfo.ToString());
        }

        /// <summary>
        /// 获取文字
        /// </summary>
        /// <param name="textInfo"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        [IFix.Core.IDTag(2)]
        public string GetString(TextDictType textInfo, params object[] param)
        {
            var text = GetString(textInfo);

            // Null params return the raw text unformatted.
            if (null == param)
            {
                return text;
            }
            return StringUtils.FormatUIString(text, param);
        }
    }
}
