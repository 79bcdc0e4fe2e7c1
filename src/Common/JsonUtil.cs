/*
 * Wraps Unity's JsonUtility for writing and reading JsonData. ToJson rewrites every decimal number
 * in the serialized text to a limited precision. ImportFromJsonFullPath returns null when the file
 * is missing or empty. ImportFromJsonContent drops comment lines and tabs before parsing into a
 * type given at runtime.
 */
using System;
using System.Text;
using UnityEngine;

namespace com.bribevex.Common
{
    public static class JsonUtil
    {
        private const string JsonJoinTypeSplitString = "#JSONTYPE#";
        /// <summary>
        /// A line whose trimmed start is a quote followed by # counts as a comment and is dropped.
        /// </summary>
        private const string JsonCommentString = "\"#";

        /// <summary>
        /// for configist only
        /// </summary>
        public static void ExportToJsonFromContent(string jsonContent, string jsonResourcePath)
        {
            // A newline goes after every comma, including commas inside string values, so the file
            // reads as one field per line.
            FileUtils.WriteAllText(PathUtils.GetAssetPathFromResourcePath(jsonResourcePath), jsonContent.Replace(",", ",\n"));
        }

        public static string ToJson(this object jsonObject, bool isFloatHighPrecision = false)
        {
            string jsonContent = JsonUtility.ToJson(jsonObject);
            // Splitting on ':' leaves each piece holding one value plus the next key. Splitting
            // again on ',' and '}' isolates the bare value; for example, the piece 1.23456,"b"
            // yields 1.23456.
            string[] inputStrObjects = jsonContent.Split(new string[] { ":" }, StringSplitOptions.None);
            for (int i = 0; i < inputStrObjects.Length; i++)
            {
                if (string.IsNullOrEmpty(inputStrObjects[i])) { continue; }
                string[] subInputStrObjects = inputStrObjects[i].Split(new[] { ",", "}" }, StringSplitOptions.None);
                foreach (string subInputStrObject in subInputStrObjects)
                {
                    // Only pieces that are numeric and contain a dot are rewritten, so integers
                    // keep their exact text.
                    if (string.IsNullOrEmpty(subInputStrObject) || !subInputStrObject.IsNumeric() || !subInputStrObject.Contains(".")) { continue; }
                    inputStrObjects[i] = inputStrObjects[i].Replace(subInputStrObject, subInputStrObject.ToLimitedPrecisionDecimalString(isFloatHighPrecision));
                }
            }
            // Rejoining with ':' restores the key/value layout that the first split removed.
            return StringUtils.LinkTextWithSplitString(":", inputStrObjects);
        }

        public static T ImportFromJsonFullPath<T>(string path) where T : JsonData
        {
            string content = FileUtils.ReadAllText(path);
            return string.IsNullOrEmpty(content) ? null : JsonUtility.FromJson<T>(content);
        }

        public static JsonData ImportFromJsonContent(string jsonFileContent, Type type)
        {
            // The split already drops blank lines. Tabs are stripped from the kept lines,
            // including any inside string values.
            string[] contentLines = jsonFileContent.Split(StringUtils.LineEndings, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder strBuilder = new StringBuilder();
            foreach (string subContentLine in contentLines)
            {
                if (string.IsNullOrEmpty(subContentLine) || subContentLine.TrimStart().StartsWith(JsonCommentString))
                {
                    continue;
                }
                strBuilder.Append(subContentLine.Replace("\t", string.Empty));
            }
            string convertToTypeJsonString = strBuilder.ToString();
            // The as cast gives null when the parsed type does not derive from JsonData.
            return JsonUtility.FromJson(convertToTypeJsonString, type) as JsonData;
        }
    }
}
