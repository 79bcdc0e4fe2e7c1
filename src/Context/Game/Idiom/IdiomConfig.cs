/*
 * Serializable JSON data holding one Level number; its constructor and Init perform no work.
 */
using com.bribevex.Common;
using System;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// 成语游戏配置表
    /// </summary>
    [Serializable]
    public class IdiomConfig : JsonData
    {
        public int Level;
        
        public IdiomConfig()
        {
            
        }

        public void Init()
        {
            
        }
    }
}
