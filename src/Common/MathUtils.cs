/*
 * Shared numeric helpers: named constants, bit get and set, tolerance-based equality, int and bool
 * conversion, random picks, overflow-checked addition, zero-guarded division, clamping, rounding
 * and degree-based trigonometry. Most methods are extension methods and hold no state of their
 * own; the random pickers share UnityEngine.Random's generator. Several helpers build on each
 * other. The list, array and range pickers go through the int and float Random wrappers, and each
 * Safe add method relies on its overflow predicate. The float and double divisions and
 * IsBetweenTwo use IsEqual, and the int MinMax reuses the float overload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace com.bribevex.Common
{
    public static class MathUtils
    {
        public const short ShortInvalid = -1;

        public const int IntOne = 1;
        public const int IntInvalid = -1;
        public const int IntMinus = -1;
        public const int IntMaxValue = 2147483647;
        public const int IntZero = 0;
        public const int IntTen = 10;
        public const long IntThousand = 1000;

        /// <summary>
        /// All bits set, the same value as uint.MaxValue, so it serves as the unsigned counterpart
        /// of the -1 markers; ULongInvalid does the same for ulong.
        /// </summary>
        public const uint UIntInvalid = 4294967295;
        public const uint UIntZero = 0;

        public const long LongInvalid = -1;
        public const long LongZero = 0;

        public const ulong ULongInvalid = 18446744073709551615;
        public const ulong ULongZero = 0;

        public const float FloatOne = 1f;
        public const float FloatMinusOne = -1f;
        public const float FloatInvalid = -1f;
        public const float FloatZero = 0f;
        public const float Zero = 0f;
        public const float FloatHalf = 0.5f;
        public const float FloatOnePercent = 0.01f;
        public const float FloatOneQianPercent = 0.001f;
        public const float FloatOneWanPercent = 0.0001f;

        public const double DoubleInvalid = -1D;

        public const double DoubleZero = 0D;

        /// <summary>
        /// BoolToInt produces this pair, and IntToBool maps only True back to true.
        /// </summary>
        public const int True = 1;
        public const int False = 0;

        public const long BytesPerKb = 1024;
        public const long KbPerMb = 1024;
        /// <summary>
        /// 1024 * 1024 = 1,048,576 bytes; the reciprocal constants below are float approximations,
        /// e.g. MbPerByte is (1/1024)/1024.
        /// </summary>
        public const long BytesPerMb = BytesPerKb * KbPerMb;
        public const float KbPerByte = 1f / BytesPerKb;
        public const float MbPerKb = 1F / KbPerMb;
        public const float MbPerByte = MbPerKb / KbPerMb;

        public const float CircleDegree = 360f;
        public const float HalfCircleDegree = 180f;

        #region 系统相关

        /// <summary>
        /// Here mask is a bit index, not a bit pattern: src is shifted right by it and the lowest
        /// bit kept, e.g. src 6 (binary 110), mask 1 gives 1, mask 0 gives 0.
        /// </summary>
        public static int GetIntSomeBit(int src, int mask)
        {
            return (src >> mask) & 0x1;
        }

        /// <summary>
        /// Writes the new value back through ref and also returns it; with src 4 and mask 0, flag
        /// true gives 5 and flag false leaves 4.
        /// </summary>
        public static int SetIntSomeBit(ref int src, int mask, bool flag)
        {
            if (flag)
            {
                return src = src | (1 << mask);
            }
            else
            {
                return src = src & ~(1 << mask);
            }
        }

        public static bool IsEqual( this double sdouble, double ddouble )
        {
            // Equal only when the difference lies within ±Mathf.Epsilon, a very small tolerance,
            // so values that differ only by ordinary rounding error can still compare unequal.
            return sdouble - ddouble <= Mathf.Epsilon && sdouble - ddouble >= -Mathf.Epsilon;
        }

        public static bool IsEqual( this float sfloat, float dfloat )
        {
            return sfloat - dfloat <= Mathf.Epsilon && sfloat - dfloat >= -Mathf.Epsilon;
        }

        public static bool IntToBool( this int value )
        {
            // Only exactly 1 maps to true; 2 or -1 give false.
            return value == 1;
        }

        public static int BoolToInt( this bool value )
        {
            return value ? MathUtils.True : MathUtils.False;
        }

        public static float StringToFloat( this string value )
        {
            // Invariant culture makes "1.5" parse the same on every locale; Convert.ToSingle
            // returns 0 for a null string and throws FormatException for unparsable text.
            return Convert.ToSingle( value, CultureInfo.InvariantCulture );
        }

        /// <summary>
        /// 随机获取指定范围浮点值 不包含最大值
        /// </summary>
        public static float Random( float min, float max )
        {
            return UnityEngine.Random.Range( min, max );
        }

        /// <summary>
        /// 随机获取指定范围整数值 不包含最大值
        /// </summary>
        public static int Random( int min, int max )
        {
            return UnityEngine.Random.Range( min, max );
        }

        /// <summary>
        /// 随机获取指定列表中的一个对象 不包含最大值
        /// </summary>
        public static T Random<T>( List<T> values )
        {
            // A null or empty list yields default(T), which cannot be told apart from a stored
            // default item.
            if (values == null || values.Count <= IntZero) { return default( T ); }
            return values[Random( 0, values.Count )];
        }

        /// <summary>
        /// 随机获取指定列表中的count个对象 不包含最大值
        /// </summary>
        public static List<T> Random<T>( List<T> values, int count )
        {
            // Every guard returns the caller's own list rather than a copy, including a request
            // for more items than the list holds. On the normal path the items are picked from a
            // copy, so the caller's list is left as it is.
            if (values == null || count <= IntZero || values.Count <= IntZero || values.Count < count) { return values; }
            values = new List<T>( values );
            List<T> list = new List<T>();
            // The loop always ends because the guard ensures count does not exceed the copy's
            // size. Each pick is removed from the copy, so no item is chosen twice; e.g. 5 items
            // with count 2 draw from 5, then from 4.
            while (list.Count < count)
            {
                var randomValue = Random( 0, values.Count );
                list.Add( values[randomValue] );
                values.RemoveAt( randomValue );
            }
            return list;
        }

        public static T Random<T>( params T[] values )
        {
            if (values == null || values.Length <= IntZero) { return default( T ); }
            return values[Random( 0, values.Length )];
        }

        /// <summary>
        /// 随机获取任意集合范围内的浮点数(取值区间不重合)
        /// </summary>
        public static float Random( Vector2[] ranges )
        {
            // Each Vector2 is read as x = lower bound, y = upper bound. A range is chosen by index
            // with equal chance, whatever its width, and a null or empty array gives 0.
            if (ranges == null || ranges.Length <= IntZero) { return IntZero; }
            var index = Random( IntZero, ranges.Length );
            return Random( ranges[index].x, ranges[index].y );
        }

        #endregion

        #region 数学运算

        /// <summary>
        /// short类型是否超过最大值
        /// </summary>
        public static bool IsShortAddOverflow( this short a, short b )
        {
            // The sum is computed in int and then cast, so it wraps: 30000 + 10000 = 40000 becomes
            // -25536, which has the opposite sign to both operands.
            short c = ( short ) (a + b);
            // Overflow is only possible when both operands share a sign and the sum's sign differs
            // from them. For short the sum is cast back to short, so it wraps like the operands.
            return (((a ^ b) >= 0) & ((a ^ c) < 0));
        }

        /// <summary>
        /// short类型防止溢出的加法运算
        /// </summary>
        public static short SafeAddShort( this short a, short b )
        {
            // Any detected overflow, in either direction, yields Int16.MaxValue; otherwise the
            // plain sum is returned.
            return IsShortAddOverflow( a, b ) ? Int16.MaxValue : ( short ) ( a + b );
        }

        /// <summary>
        /// int类型是否溢出
        /// </summary>
        public static bool IsIntAddOverflow( this int a, int b )
        {
            // Addition here runs unchecked, so int.MaxValue + 1 wraps to int.MinValue, flipping
            // the sign that the test below detects.
            int c = a + b;
            return (((a ^ b) >= 0) & ((a ^ c) < 0));
        }

        /// <summary>
        /// int类型防止溢出的加法运算
        /// </summary>
        public static int SafeAddInt( this int a, int b )
        {
            return IsIntAddOverflow( a, b ) ? IntMaxValue : ( int ) ( a + b );
        }

        /// <summary>
        /// long类型是否溢出
        /// </summary>
        public static bool IsLongAddOverflow( this long a, long b )
        {
            long c = a + b;
            return (((a ^ b) >= 0) & ((a ^ c) < 0));
        }

        /// <summary>
        /// long类型防止溢出的加法运算
        /// </summary>
        public static long SafeAddLong( this long a, long b )
        {
            return IsLongAddOverflow( a, b ) ? Int64.MaxValue : a + b;
        }

        /// <summary>
        /// int防止除数为0
        /// </summary>
        public static int SafeDivideInt( this int numerator, int denominator )
        {
            // A zero denominator gives 0 instead of throwing; otherwise integer division truncates
            // toward zero, e.g. -7 / 2 = -3.
            return denominator == IntZero ? IntZero : numerator / denominator;
        }

        /// <summary>
        /// long防止除数为0
        /// </summary>
        public static long SafeDivideLong( this long numerator, long denominator )
        {
            return denominator == LongZero ? LongZero : numerator / denominator;
        }

        /// <summary>
        /// float防止除数为0
        /// </summary>
        public static float SafeDivideFloat( this float numerator, float denominator )
        {
            // The zero test uses IsEqual's tolerance, not exact equality.
            return denominator.IsEqual( FloatZero ) ? FloatZero : numerator / denominator;
        }

        /// <summary>
        /// double防止除数为0
        /// </summary>
        public static double SafeDivideDouble( this double numerator, double denominator )
        {
            return denominator.IsEqual( DoubleZero ) ? DoubleZero : numerator / denominator;
        }

        /// <summary>
        /// 将浮点数限制在两个值之间
        /// </summary>
        public static float MinMax( this float value, float left, float right )
        {
            float min, max;
            // The bounds may come in either order. With value 12, left 10 and right 0, min is 0
            // and max is 10, so the result is 10.
            if (left < right)
            {
                min = left;
                max = right;
            }
            else
            {
                min = right;
                max = left;
            }
            var num = Math.Max( value, min );
            return Math.Min( num, max );
        }

        /// <summary>
        /// 将整数限制在两个值之间
        /// </summary>
        public static long MinMax( this long value, long left, long right )
        {
            long min, max;
            if (left < right)
            {
                min = left;
                max = right;
            }
            else
            {
                min = right;
                max = left;
            }

            // Same ordering rule as the float overload, but compared directly in long, with no
            // float conversion.
            if (value < min) { value = min; }
            if (value > max) { value = max; }
            return value;
        }

        /// <summary>
        /// 将整数限制在两个值之间
        /// </summary>
        public static int MinMax( this int value, int left, int right )
        {
            // Clamps through the float overload; results are exact only while the ints fit float's
            // 24-bit mantissa (magnitude up to 16,777,216).
            return ( int ) (MathUtils.MinMax( ( float ) value, ( float ) left, ( float ) right ));
        }

        /// <summary>
        /// 小数点后保留几位
        /// </summary>
        public static float HoldPrecision( this float value, int precision )
        {
            // Math.Round uses round-half-to-even by default, so 0.125 at precision 2 becomes 0.12,
            // not 0.13. Precision outside 0..15 throws ArgumentOutOfRangeException.
            return ( float ) Math.Round( value, precision );
        }

        /// <summary>
        /// 小数点后保留几位
        /// </summary>
        public static Vector2 HoldPrecision( this Vector2 value, int precision )
        {
            // Rounds each component independently with the float overload; the Vector3 and Vector4
            // versions below do the same.
            return new Vector2( value.x.HoldPrecision( precision ), value.y.HoldPrecision( precision ) );
        }

        /// <summary>
        /// 小数点后保留几位
        /// </summary>
        public static Vector3 HoldPrecision( this Vector3 value, int precision )
        {
            return new Vector3( value.x.HoldPrecision( precision ), value.y.HoldPrecision( precision ), value.z.HoldPrecision( precision ) );
        }

        /// <summary>
        /// 小数点后保留几位
        /// </summary>
        public static Vector4 HoldPrecision( this Vector4 value, int precision )
        {
            return new Vector4( value.x.HoldPrecision( precision ), value.y.HoldPrecision( precision ), value.z.HoldPrecision( precision ), value.w.HoldPrecision( precision ) );
        }

        /// <summary>
        /// 值处于指定的两个值之间
        /// </summary>
        public static bool IsBetweenTwo( this float value, float leftValue, float rightValue )
        {
            if (value.IsEqual( leftValue ) || value.IsEqual( rightValue ))
            {
                return true;
            }
            // Endpoints are accepted by the checks above. Otherwise the value lies between the
            // bounds when it exceeds exactly one of them, in either order: value 5 with bounds 10
            // and 0 gives false XOR true = true, while 15 gives true XOR true = false.
            return (value - leftValue > IntZero) ^ (value - rightValue > IntZero);
        }

        /// <summary>
        /// 判断是否为奇数
        /// </summary>
        public static bool IsOdd( int n )
        {
            // n & 1 is 1 for odd numbers, negative ones included (-3 & 1 = 1), and
            // Convert.ToBoolean treats any nonzero int as true.
            return Convert.ToBoolean( n & 1 );
        }

        /// <summary>
        /// 浮点数进行角度正弦计算
        /// </summary>
        public static float Sin( this float value, float angle )
        {
            // The angle is in degrees and the result is scaled by value, e.g. 2f.Sin(30) gives
            // about 1; Cos below works the same way.
            var radian = System.Math.PI * angle / HalfCircleDegree;
            return ( float ) ((value) * Math.Sin( radian ));
        }

        /// <summary>
        /// 浮点数进行角度余弦计算
        /// </summary>
        public static float Cos( this float value, float angle )
        {
            var radian = System.Math.PI * angle / HalfCircleDegree;
            return ( float ) ((value) * Math.Cos( radian ));
        }

        /// <summary>
        /// 计算点到点的角度
        /// </summary>
        public static double AngleOfPoint( this Vector2 startPos, Vector2 endPos )
        {
            // Returns degrees from -180 to 180, with 0 pointing along +x and positive values
            // counterclockwise. From (0,0) to (0,1) the result is 90; identical points give 0.
            return Math.Atan2( (endPos.y - startPos.y), (endPos.x - startPos.x) ) * HalfCircleDegree / System.Math.PI;
        }

        #endregion
    }
}
