/*
 * Current and maximum value pair with a ratio helper.
 */
namespace com.bribevex.Common
{
    public struct HMPData 
    {
        public long Value;
        public long MaxValue;

        /// <summary>
        /// Returns 0 unless both values are positive; 50 of 200 gives 0.25, and the ratio is not
        /// clamped above 1.
        /// </summary>
        public float GetPercent()
        {
            return MaxValue > 0 && Value > 0 ? (float)Value / (float)MaxValue : 0;
        }
        
        public void Clear()
        {
            Value = 0;
            MaxValue = 0;
        }
    }
}
