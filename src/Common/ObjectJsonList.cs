/*
 * Concrete, serializable JSON list whose items are plain objects.
 */
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class ObjectJsonList : JsonBaseClassList<object>
    {
        public ObjectJsonList()
        {

        }
    }
}
