/*
 * Holds one idiom puzzle board loaded from JSON: its placed words, which cell indices are answers
 * and barriers, and the idioms formed. Init must run after loading and before any coordinate
 * lookup. It reshuffles Answers, rebuilds the runtime-only Pos list in IdiomWords order, and
 * derives the board's scale and offset from its bounding box. Coordinate lookups go through Pos to
 * reach the same index that index lookups use.
 */
using com.bribevex.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    [Serializable]
    public class IdiomData : JsonData
    {
        /// <summary>
        /// 几字成语
        /// </summary>
        public int Level;
        
        /// <summary>
        /// 游戏成语
        /// </summary>
        public List<IdiomWord> IdiomWords = new List<IdiomWord>();
        
        /// <summary>
        /// 答案所在index
        /// </summary>
        public List<int> Answers = new List<int>();
        
        /// <summary>
        /// 障碍物所在index
        /// </summary>
        public List<int> Barriers = new List<int>();
        
        /// <summary>
        /// The runtime-only fields below are skipped by serialization; Init fills Pos, Scale and
        /// Postion.
        /// </summary>
        [NonSerialized]
        public IdiomExplainLevelData IdiomExplainLevelData;

        /// <summary>
        /// 成语组成
        /// </summary>
        public List<string> Idioms = new List<string>();
        
        [NonSerialized]
        public List<KeyValuePair<int, int>> Pos = new List<KeyValuePair<int, int>>();

        [NonSerialized]
        public Vector2 Scale;

        [NonSerialized]
        public Vector2 Postion;
        
        public void Init()
        {
            // For any level other than 1, Answers is rebuilt by repeatedly drawing a random
            // remaining entry, since Range's upper bound is exclusive. This keeps every value
            // once, in a new random order.
            if (Level != 1)
            {
                List<int> answers = new List<int>();
                while (Answers.Count > 0)
                {
                    int index = UnityEngine.Random.Range(0, Answers.Count);
                    answers.Add(Answers[index]);
                    Answers.RemoveAt(index);
                }
                Answers = answers;
            }
            
            // Clearing stops a repeated Init from appending duplicate coordinates; entry i of Pos
            // matches IdiomWords[i].
            Pos.Clear();
            
            // Seeding the bounds from the first word requires IdiomWords to be non-empty; an empty
            // list throws here.
            int xMin = IdiomWords[0].X;
            int xMax = IdiomWords[0].X;
            int yMin = IdiomWords[0].Y;
            int yMax = IdiomWords[0].Y;
            
            for (int i = 0; i < IdiomWords.Count; i++)
            {
                if (xMin > IdiomWords[i].X)
                {
                    xMin = IdiomWords[i].X;
                }
                if (xMax < IdiomWords[i].X)
                {
                    xMax = IdiomWords[i].X;
                }
                if (yMin > IdiomWords[i].Y)
                {
                    yMin = IdiomWords[i].Y;
                }
                if (yMax < IdiomWords[i].Y)
                {
                    yMax = IdiomWords[i].Y;
                }
                
                Pos.Add(new KeyValuePair<int, int>(IdiomWords[i].X, IdiomWords[i].Y));
            }
            
            // Spans are inclusive, so X values 2 through 6 give rowNumber 5.
            int rowNumber = xMax - xMin + 1;
            int columnNumber = yMax - yMin + 1;
            
            int maxCount = Math.Max(rowNumber, columnNumber);
            // The larger span picks the scale: up to 7 gives 1.3, exactly 8 gives 1.145, and 9 or
            // more gives 1.02.
            float ratio = maxCount <= 7 ? 1.3f : maxCount == 8 ? 1.145f : 1.02f;
            
            Scale = new Vector2(ratio, ratio);
            
            float x = 0;
            float y = 0;

            // Spans under 7 cells are shifted by half the unused cells at the 1.3 scale. For
            // example, rowNumber 5 gives x = 2 * (WordSize + WordInterval) * 0.5 * 1.3, and y uses
            // the same formula negated.
            if (rowNumber < 7)
            {
                x = (7 - rowNumber) * (IdiomModel.Instance.WordSize + IdiomModel.Instance.WordInterval) * 0.5f * 1.3f;
            }
            if (columnNumber < 7)
            {
                y = -(7 - columnNumber) * (IdiomModel.Instance.WordSize + IdiomModel.Instance.WordInterval) * 0.5f * 1.3f;
            }

            Postion = new Vector2(x, y);
        }

        public IdiomWord GetIdiomWord(int index)
        {
            if (index < 0 || index >= IdiomWords.Count)
            {
                LogManager.LogError("index out length: ", index);
                return null;
            }
            return IdiomWords[index];
        }

        /// <summary>
        /// Returns the word at the first matching Pos entry, or null when nothing matches, which
        /// includes the case where Init has not filled Pos.
        /// </summary>
        public IdiomWord GetIdiomWord(int x, int y)
        {
            int index = Pos.IndexOf(new KeyValuePair<int, int>(x, y));
            if (index < 0)
            {
                return null;
            }
            return GetIdiomWord(index);
        }

        /// <summary>
        /// Both checks scan their lists linearly by cell index.
        /// </summary>
        public bool IsAnswer(int index)
        {
            return Answers.Contains(index);
        }

        public bool IsBarrier(int index)
        {
            return Barriers.Contains(index);
        }
    }
}
