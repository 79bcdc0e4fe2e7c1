/*
 * Turns language-table IDs into strings for the current language and writes them to UI Text
 * components. Each lookup reads the static LanguageType at call time, so SwitchLanguage only
 * affects later lookups and leaves text already assigned as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Common
{
    public static class LanguageManager
    {
        public static // 当前语言
            LanguageType LanguageType = LanguageType.SimplifiedChinese;

        /// <summary>
        /// This value is computed once, when the class is first used.
        /// </summary>
        public static // 语言数量
            int LanguageTypeCount = TypeUtils.GetEnumCount<LanguageType>();


        public static void SwitchLanguage(LanguageType languageType)
        {
            LanguageType = languageType;
        }

        /// <summary>
        /// ID有效性检测
        /// </summary>
        public static bool IsContainsContent(int id)
        {
            // Unlike ToContent, this method logs an error when the ID is missing.
            bool isOk = ManagerMediator.DataManager.IsTableContainsRow<TableTemplateLanguage>(id);
            if (!isOk)
            {
                LogManager.LogError("TableTemplateLanguage not id: ", id);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 根据ID获取语言字符串
        /// </summary>
        public static string ToContent(this int id)
        {
            // An ID of -1 means "no text" and yields an empty string without reading the table.
            if (id == -1)
            {
                return string.Empty;
            }

            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateLanguage>(id))
            {
                // A missing ID returns a visible marker instead of throwing, so ID 42 gives "Not
                // 42".
                return "Not " + id;
            }

            return ManagerMediator.DataManager.GetTableData<TableTemplateLanguage>(id).GetContent(LanguageType);
        }

        public static string[] ToContentArray(this int[] ids)
        {
            // The output is in the same order as the input, and each ID goes through ToContent, so
            // -1 and missing IDs follow the same rules.
            string[] contents = new string[ids.Length];
            for (int i = 0; i < ids.Length; i++)
                contents[i] = ids[i].ToContent();
            return contents;
        }

        public static string[] ToContentArray(this int id)
        {
            // This splits one entry that holds several values, so the content "A|B|C" becomes
            // three strings. An ID of -1 gives one empty string.
            return id.ToContent().Split('|');
        }

        public static string[] ToContentArray(this System.Collections.Generic.List<int> ids)
        {
            string[] contents = new string[ids.Count];
            for (int i = 0; i < ids.Count; i++)
                contents[i] = ids[i].ToContent();
            return contents;
        }

        public static System.Collections.Generic.List<string> ToContentList(this int[] ids)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            for (int i = 0; i < ids.Length; i++)
                list.Add(ids[i].ToContent());
            return list;
        }

        public static System.Collections.Generic.List<string> ToContentList(this System.Collections.Generic.List<int> ids)
        {
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            for (int i = 0; i < ids.Count; i++)
                list.Add(ids[i].ToContent());
            return list;
        }

        public static void SetText(this Text text, int id)
        {
            // The content passes through UITextToUnity and then StringUtils.TransformString before
            // it is assigned.
            text.text = StringUtils.TransformString(id.ToContent().UITextToUnity());
        }

        public static void SetText(this Text text, string str)
        {
            text.text = StringUtils.TransformString(str.UITextToUnity());
        }
    }
}
