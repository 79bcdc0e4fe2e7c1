/*
 * Serializable wrapper holding a list of idiom board data for JSON.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
    [Serializable]
    public class IdiomLevelData
    {
        public List<IdiomData> IdiomDatas = new List<IdiomData>();
    }
}
