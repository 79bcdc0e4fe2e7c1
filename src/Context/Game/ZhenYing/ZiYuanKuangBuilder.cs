/*
 * Declares a persistent singleton whose Init currently does nothing.
 */
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.ZhenYing
{
    public class ZiYuanKuangBuilder : UnitySingletonPersistent<ZiYuanKuangBuilder>
    {
        public void Init()
        {
        }
    }
}
