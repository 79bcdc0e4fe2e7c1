/*
 * Packs an object identifier into a ulong: bits 24-31 hold a type, bits 16-23 a subtype and bits
 * 0-15 a sequence id, and all bits set marks it invalid. Each setter clears its field with a mask
 * and ORs in the new bits. Because every clear mask stops at bit 31, any setter also zeroes the
 * upper 32 bits. Equality compares the packed value, and the operators treat two nulls as equal
 * and one null as unequal.
 */
using System;

namespace com.bribevex.Common
{
    /// <summary>
    /// 全局唯一标识(暂时只支持%x1000个对象，升级成long需要升级客户端数据Log)
    /// XX|XX|XXXX
    /// 类型ID|类型下子类型ID|ID
    /// </summary>
    public sealed class GUID
    {

        #region ctors

        public GUID()
        {
            _value = GuidInvalidValue;
        }

        public GUID(ulong value)
        {
            _value = value;
        }
        public GUID(char type, char subType)
        {
            // Only the low 8 bits of each char survive the masks: type 1 and subtype 2 give
            // 0x01020000 with id zero, and type 0x1FF keeps only 0xFF.
            _value = ((type & GuidInvalidValue) << GuidTypeShift & GuidTypeID) | ((subType & GuidInvalidValue) << GuidSubtypeShift & GuidSubtypeID);
        }

        #endregion

        #region functions
        /// <summary>
        /// Sets a raw value to the all-ones invalid marker.
        /// </summary>
        public static void CleanUp(out ulong value)
        {
            value = GuidInvalidValue;
        }

        public static bool IsValid(ulong value)
        {
            return value != GuidInvalidValue;
        }

        public void SetValue(ulong invalue)
        {
            _value = invalue;
        }

        public ulong GetValue()
        {
            return _value;
        }

        public void SetType(char type)
        {
            // Example: on an all-ones value, SetType((char)2) yields 0x02FFFFFF.
            _value = (_value & GuidClearTypeID) | ((type & GuidInvalidValue) << GuidTypeShift & GuidTypeID);
        }

        public char GetType()
        {
            // Shifts bits 24-31 down into a char.
            return (char)((ulong)(_value & GuidTypeID) >> GuidTypeShift);
        }

        // char and ushort
        public void SetSubType(char subtype)
        {
            _value = (_value & GuidClearSubtypeID) | ((subtype & GuidInvalidValue) << GuidSubtypeShift & GuidSubtypeID);
        }

        public char GetSubType()
        {
            return (char)((ulong)(_value & GuidSubtypeID) >> GuidSubtypeShift);
        }

        public void SetId(ushort id)
        {
            // Keeps the id in bits 0-15; for example, SetId(5) on 0x02030009 yields 0x02030005.
            _value = (_value & GuidClearID) | (id & GuidInvalidValue & GuidValueID);
        }

        public ushort GetId()
        {
            return (ushort)(_value & GuidValueID);
        }

        public static bool operator ==(GUID lguid, GUID rguid)
        {
            // The reference check comes first, so both-null and same-instance cases return before
            // any member is accessed.
            if (object.ReferenceEquals(lguid, rguid))
            {
                return true;
            }

            if ((object)lguid == null || (object)rguid == null)
            {
                return false;
            }
            return lguid.Equals(rguid);
        }

        public static bool operator !=(GUID lguid, GUID rguid)
        {
            if ((object)lguid == (object)rguid)
            {
                return false;
            }

            if ((object)lguid == null || (object)rguid == null)
            {
                return true;
            }
            return !lguid.Equals(rguid);
        }

        public override bool Equals(System.Object obj)
        {
            return (null != obj) && _value == ((GUID)obj).GetValue();
        }

        private bool Equals(GUID other)
        {
            return _value == other._value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public static GUID StringToGUID(string str)
        {
            // An empty string yields null rather than an invalid GUID; any other text is converted
            // by StringUtils.ToULong.
            return str == string.Empty ? null : new GUID(StringUtils.ToULong(str));
        }

        public override string ToString()
        {
            // Writes the packed value as a decimal number.
            return _value.ToString();
        }

        #endregion

        #region properties
        public const ulong GuidInvalidValue = 0xFFFFFFFFFFFFFFFF;

        private const ulong GuidTypeID = 0xFF000000;	// type id
        private const ulong GuidClearTypeID = 0x00FFFFFF;	// clear type id
        private const int GuidTypeShift = 24;	//type shift

        private const ulong GuidSubtypeID = 0x00FF0000;	// subtype id
        private const ulong GuidClearSubtypeID = 0xFF00FFFF;	// clear subtype id
        private const int GuidSubtypeShift = 16;	// subtype shift

        private const ulong GuidValueID = 0x0000FFFF;	// value id
        private const ulong GuidClearID = 0xFFFF0000;  // clear id

        #endregion

        #region fields

        /// <summary>
        /// Shared instance that holds the all-ones invalid value.
        /// </summary>
        public static readonly GUID s_Invalid = new GUID();
        private ulong _value;   // value(uint64 dif platform)
        #endregion
    }
}
