/*
 * Data types for the idiom puzzles. IdiomWord is one placed character with grid coordinates and
 * per-play state. IdiomXiuLianData is one two-choice question, and IdiomXiuLianLevelData groups
 * questions by level and writes them as JSON. JsonUtility skips NonSerialized fields, so the
 * answer list, RightIndex and Id must be rebuilt after loading, for example by Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomState
    {
        public bool IsDone = true;
        public bool IsRight = true;
    }

    [Serializable]
    public class IdiomWord
    {
        public string Word;

        public int X;

        public int Y;

        [NonSerialized]
        public string SignWord;

        [NonSerialized] public bool IsDone;

        [NonSerialized] public bool IsIgnoreBarrier;
        [NonSerialized] public bool IsUsed;
        [NonSerialized] public bool IsHint;

        public bool IsSignWord
        {
            get
            {
                return !string.IsNullOrEmpty(SignWord);
            }
        }

        public bool IsRight
        {
            get
            {
                // Uses an exact ordinal comparison, so an empty sign or a different sign gives
                // false.
                return IsSignWord && Word.Equals(SignWord);
            }
        }

        public int Index
        {
            get
            {
                return Common.Singleton<IdiomModel>.Instance.CoordinateToIndex(X, Y);
            }
        }

        public void CancelSign()
        {
            SignWord = string.Empty;
        }

        public void Done(bool isDone)
        {
            IsDone = isDone;
        }

        public void Hint(bool isHint)
        {
            IsHint = isHint;
        }

        /// <summary>
        /// Clears the sign and the done, barrier and used flags, but leaves IsHint unchanged.
        /// </summary>
        public void Reset()
        {
            CancelSign();
            IsDone = false;
            IsIgnoreBarrier = false;
            IsUsed = false;
        }
    }

    [Serializable]
    public class IdiomXiuLianData : IdiomExplainData
    {
        public string Answer1;

        public string Answer2;
        [NonSerialized]
        public List<string> Answers = new List<string>();

        [NonSerialized] public int RightIndex;

        [NonSerialized] public int Id;

        public void Init()
        {
            Answers.Add(Answer1);
            Answers.Add(Answer2);
            RandomAnswer();
        }

        /// <summary>
        /// Moves the items out of Answers in random order into a new list, then finds Answer1
        /// there. With two answers, RightIndex ends as 0 or 1; if both answers are equal, IndexOf
        /// gives 0.
        /// </summary>
        public void RandomAnswer()
        {
            var answers = new List<string>();
            while (Answers.Count > 0)
            {
                var index = UnityEngine.Random.Range(0, Answers.Count);
                answers.Add(Answers[index]);
                Answers.RemoveAt(index);
            }
            Answers = answers;
            RightIndex = Answers.IndexOf(Answer1);
        }

        public void InitId()
        {
            // With integer arguments Random.Range excludes the upper bound, so Id is 0 to 99.
            Id = UnityEngine.Random.Range(0, 100);
        }

        public bool IsKong(int index)
        {
            return HideIndex() == index;
        }

        /// <summary>
        /// The position of Answer1 within Idiom: "b" in "abcd" gives 1. If Answer1 is absent the
        /// result is -1, and then IsKong is true only for index -1.
        /// </summary>
        public int HideIndex()
        {
            return Idiom.IndexOf(Answer1);
        }

        public bool IsRight(int index)
        {
            return index == RightIndex;
        }
    }

    [Serializable]
    public class IdiomXiuLianLevelData
    {
        public int Level;

        public List<IdiomXiuLianData> IdiomDatas = new List<IdiomXiuLianData>();

        public void ToJson()
        {
            // Level 3 writes idiomXiuLian3.json in the IdiomXiuLian folder.
            Common.FileUtils.WriteAllText(Common.PathUtils.CombinePath(Common.PathUtils.IdiomXiuLianFolderPath, "idiomXiuLian" + Level + ".json"), JsonUtility.ToJson(this));
        }

        public IdiomXiuLianData GetIdiomXiuLianData(string idiom)
        {
            for (int i = 0; i < IdiomDatas.Count; i++)
            {
                if (IdiomDatas[i].Idiom.Equals(idiom))
                    return IdiomDatas[i];
            }

            return null;
        }
    }
}
