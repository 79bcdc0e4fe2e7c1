/*
 * Describes idiom explanations with pinyin, meaning and source, grouped per level; each group can
 * be written to a level-numbered JSON file and searched by idiom text.
 */
using com.bribevex.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    [Serializable]
    public class IdiomExplainData : JsonData
    {
        public string Idiom;

        public string PinYin;

        public string Explain;

        public string Source;

        public bool IsExistExplain
        {
            get
            {
                return !string.IsNullOrEmpty(Explain);
            }
        }

        /// <summary>
        /// Splits on single spaces, so consecutive spaces yield empty entries; a null PinYin
        /// throws.
        /// </summary>
        public string[] PinYins()
        {
            return PinYin.Split(' ');
        }
    }

    [Serializable]
    public class IdiomExplainLevelData
    {
        public int Level;

        public List<IdiomExplainData> IdiomDatas = new List<IdiomExplainData>();

        public void ToJson()
        {
            FileUtils.WriteAllText(PathUtils.CombinePath(PathUtils.IdiomExplainFolderPath, "idiomExplain"+Level+ ".json"), JsonUtility.ToJson(this));
        }

        /// <summary>
        /// A linear search returns the first entry whose Idiom exactly equals the argument, or
        /// null.
        /// </summary>
        public IdiomExplainData GetIdiomExplainData(string idiom)
        {
            for (int i = 0; i < IdiomDatas.Count; i++)
            {
                if (IdiomDatas[i].Idiom.Equals(idiom))
                {
                    return IdiomDatas[i];
                }
            }
            return null;
        }
    }
}
