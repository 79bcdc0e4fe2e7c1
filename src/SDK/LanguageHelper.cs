/*
 * Fills the listed UI Text labels with localized strings by id each time the component is enabled.
 * The work is skipped when the language has not changed since the last fill. Labels and Ids are
 * matched by index.
 */
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    public class LanguageHelper : MonoBehaviour
    {
        public List<Text> Labels = new List<Text>();
        public List<int> Ids = new List<int>();
        /// <summary>
        /// Starts at the enum's invalid value, so the first Init applies unless the current
        /// language is that same value.
        /// </summary>
        LanguageType _languageType = TypeUtils.GetEnumInvalid<LanguageType>();
        void OnEnable()
        {
            Init();
        }

        void Init()
        {
            if (_languageType == LanguageManager.LanguageType)
            {
                return;
            }
            _languageType = LanguageManager.LanguageType;
            for (int i = 0; i < Labels.Count; i++)
            {
                int id = this.Ids[i];
                // When an id has no content, the label keeps its current text.
                if (!LanguageManager.IsContainsContent(id))
                {
                    continue;
                }
                if (Labels[i] == null)
                {
                    LogManager.LogError(this.transform.name, "  LanguageHelper exist null object please 手动 重置");
                    continue;
                }
                LanguageManager.SetText(Labels[i], id);
            }
        }
    }
}
