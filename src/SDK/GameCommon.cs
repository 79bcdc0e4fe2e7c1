using UnityEngine;

namespace com.bribevex.Constant
{
    public static class GameCommon
    {
        /// <summary>
        /// The portrait layout the UI is designed for.
        /// </summary>
        public static readonly Vector2 ReferenceResolution = new Vector2(1080, 1920);
    }
}
