/*
 * Counts how often each effect resource path is reported, through one shared instance, and logs a
 * summary. Stats finds an entry by exact path or creates one with a count of 1. Print sorts the
 * entries by count, highest first, then writes one line per entry plus a total, and Clear drops
 * all entries.
 */
using com.bribevex.Common;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace com.bribevex.SDK
{
    public class EffectStats : Singleton<EffectStats>
    {
        readonly List<SingleEffect> _singleEffects = new List<SingleEffect>();

        public void Stats(string resourcePath)
        {
            // Linear search by exact path.
            SingleEffect lookedUp = _singleEffects.Find(delegate (SingleEffect obj)
            {
                return obj.EffectName.Equals(resourcePath);
            });
            if (lookedUp != null)
            {
                lookedUp.AddCount();
            }
            else
            {
                lookedUp = new SingleEffect(resourcePath, 1);
                _singleEffects.Add(lookedUp);
            }
        }

        public void Print()
        {
            _singleEffects.Sort(CompareFun);
            string str = "EffectStats:\n";
            int total = 0;
            for (int i = 0; i < _singleEffects.Count; i++)
            {
                // Time is the span from the first report to the latest, divided by the count. An
                // effect first seen at 10 s and reported again at 14 s and 16 s gives Count 3 and
                // Time (16 - 10) / 3 = 2.
                str += ("Name:" + _singleEffects[i].EffectName + ",Count:" + _singleEffects[i].EffectCount +
                    ",Time:" + ((_singleEffects[i].LastTime - _singleEffects[i].EffectTime) / _singleEffects[i].EffectCount) + ";\n");
                total += _singleEffects[i].EffectCount;
            }
            str += ("All:" + total + ", Num:" + _singleEffects.Count + "\n");
            LogManager.Log(str);
        }

        /// <summary>
        /// Orders by count, highest first, with null entries placed last; equal counts compare as
        /// 0.
        /// </summary>
        int CompareFun(SingleEffect se1, SingleEffect se2)
        {
            if(se1 == null && se2 == null)
            {
                return 0;
            }
            if(se1 == null)
            {
                return 1;
            }
            if (se2 == null)
            {
                return -1;
            }
            if(se1.EffectCount < se2.EffectCount)
            {
                return 1;
            }
            else if(se1.EffectCount > se2.EffectCount)
            {
                return -1;
            }
            return 0;
        }

        public void Clear()
        {
            _singleEffects.Clear();
        }

        class SingleEffect
        {
            public readonly string EffectName;
            public int EffectCount;
            /// <summary>
            /// Unscaled time of the first report; LastTime is updated only by later reports through
            /// AddCount.
            /// </summary>
            public readonly float EffectTime;
            public float LastTime;
            public SingleEffect(string name, int count)
            {
                this.EffectName = name;
                this.EffectCount = count;
                this.EffectTime = Time.unscaledTime;
            }

            public void AddCount()
            {
                this.EffectCount += 1;
                this.LastTime = Time.unscaledTime;
            }
        }
    }
}
