using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK
{
    public static class VectorHelper
    {
        /// <summary>
        /// Decimal places kept by ToLimitedPrecisionDecimal.
        /// </summary>
        private const int LimitedPrecision = 2;

        public static bool IsEqual(this Vector2 a, Vector2 b)
        {
            return a.x.IsEqual(b.x) && a.y.IsEqual(b.y);
        }

        public static bool IsEqual(this Vector3 a, Vector3 b)
        {
            return a.x.IsEqual(b.x) && a.y.IsEqual(b.y) && a.z.IsEqual(b.z);
        }

        public static Vector3 ToLimitedPrecisionDecimal(this Vector3 value)
        {
            return value.HoldPrecision(LimitedPrecision);
        }

        /// <summary>
        /// Each axis that is not zero in frozenAxis takes its value from frozenValue; the others
        /// keep the vector's own.
        /// </summary>
        public static Vector3 Frozen(this Vector3 value, Vector3 frozenAxis, Vector3 frozenValue)
        {
            return new Vector3(
                frozenAxis.x.IsEqual(0) ? value.x : frozenValue.x,
                frozenAxis.y.IsEqual(0) ? value.y : frozenValue.y,
                frozenAxis.z.IsEqual(0) ? value.z : frozenValue.z);
        }
    }
}
