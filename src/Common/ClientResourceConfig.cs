/*
 * Three switches for asset bundle loading and resource logging, with no logic.
 */
using System;

namespace com.bribevex.Common
{
    [Serializable]
    public class ClientResourceConfig : JsonData
    {
        public bool IsLoadAssetBundle;
        public bool IsEditorLoadAssetBundle;
        public bool IsShowLog;
    }
}
