using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Vectors are written like the float lists, "x|y|z": a missing component is 0 and an empty
    /// cell gives the zero vector.
    /// </summary>
    public partial class TableSerializer
    {
        void Set(int lineIndex, ref Vector2 value)
        {
            float[] fs = null;
            Set(lineIndex, ref fs);
            value = new Vector2(GetComponent(fs, 0), GetComponent(fs, 1));
        }

        void Set(int lineIndex, ref Vector3 value)
        {
            float[] fs = null;
            Set(lineIndex, ref fs);
            value = new Vector3(GetComponent(fs, 0), GetComponent(fs, 1), GetComponent(fs, 2));
        }

        void Set(int lineIndex, ref Vector4 value)
        {
            float[] fs = null;
            Set(lineIndex, ref fs);
            value = new Vector4(GetComponent(fs, 0), GetComponent(fs, 1), GetComponent(fs, 2), GetComponent(fs, 3));
        }

        static float GetComponent(float[] fs, int index)
        {
            return fs != null && index < fs.Length ? fs[index] : 0f;
        }
    }
}
