/*
 * Reads typed field values out of one packed table, where each row is a list of indices into a
 * shared string cache. A template's MapData calls the Parse overloads in column order for a given
 * row; each call reads the cell under that row's column cursor, converts it, and then moves the
 * cursor on by one, even when the cell is empty or conversion fails. CheckRow must be called first
 * to reset the cursor and reject rows whose width differs from the first row. Empty or
 * out-of-range cells give a fixed default per type instead of throwing, and conversion errors are
 * logged with the row id taken from column 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    public partial class TableSerializer : ITableSerializer
    {
        private string _fileName;
        /// <summary>
        /// Each inner list is one row; its entries are indices into _stringCashe, not the text
        /// itself.
        /// </summary>
        private readonly List<List<ushort>> _fieldStrings;
        /// <summary>
        /// Shared lookup for cell text; many cells can point at the same entry.
        /// </summary>
        private readonly List<string> _stringCashe;
        /// <summary>
        /// One column cursor per row, so several rows can be parsed independently; index is the
        /// row, value is the next column to read.
        /// </summary>
        private int[] _currentColumns;
        public TableSerializer(string fileName,
                               List<List<ushort>> tableContent,
                               List<string> stringCashe)
        {
            _fileName = fileName;
            _fieldStrings = tableContent;
            // RowCount reads _fieldStrings, so the field has to be assigned above before the
            // cursor array is sized; a null table gives a zero-length array.
            _currentColumns = new int[RowCount];
            _stringCashe = stringCashe;

        }
        /// <summary>
        /// Zero when no table content was given.
        /// </summary>
        public int RowCount
        {
            get
            {
                return _fieldStrings != null ? _fieldStrings.Count : 0;
            }
        }

        /// <summary>
        /// The width every row must match is taken from row 0; a missing or null first row gives 0.
        /// </summary>
        private int ColumnCount
        {
            get
            {
                return _fieldStrings != null && _fieldStrings.Count > 0 && _fieldStrings[0] != null ? _fieldStrings[0].Count : 0;
            }
        }

        /// <summary>
        /// Each Parse overload forwards to the matching Set and returns this, so MapData can chain
        /// calls in column order.
        /// </summary>
        public ITableSerializer Parse(int lineIndex, ref int value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref uint value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref bool value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref long value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref ulong value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref float value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref string value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref string[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref int[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref float[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Vector2 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Vector3 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Vector4 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Color value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        /// <summary>
        /// Generic form for enum fields; defualtEnumValue is used when the cell is empty, cannot be
        /// converted, or T is not an enum.
        /// </summary>
        public ITableSerializer Parse<T>(int lineIndex, ref T value, T defualtEnumValue)
        {
            Set(lineIndex, ref value, defualtEnumValue);
            return this;
        }

        public ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue) 
        {
            Set(lineIndex, ref value, defualtEnumValue);
            return this;
        }

        /// <summary>
        /// Moves past a column without reading it, keeping later Parse calls on their own columns.
        /// </summary>
        public void SkipField(int lineIndex)
        {
            EndParseColumn(lineIndex);
        }

        /// <summary>
        /// Resets the row's cursor to column 0 and reports whether the row can be parsed; an index
        /// outside the table is logged and returns false without touching any cursor.
        /// </summary>
        public bool CheckRow(int lineIndex)
        {
            if (lineIndex < 0 || lineIndex >= _fieldStrings.Count)
            {
                LogManager.LogError("table[", _fileName, "] _fieldStrings[", lineIndex, "][", 0, "], max row count[", _fieldStrings.Count, "]");
                return false;
            }
            _currentColumns[lineIndex] = 0;
            // Example: with a first row of 5 cells, a row of 4 cells is logged and rejected, so
            // LoadTables creates no template for it.
            if (_fieldStrings[lineIndex].Count != ColumnCount)
            {
                LogManager.LogError("table[", _fileName, "] row[", lineIndex, "], column count[", _fieldStrings[lineIndex].Count, "], max column count[", ColumnCount, "]");
                EndParseColumn(lineIndex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Puts the cell text under the current cursor into subString; returns false for a cursor
        /// outside the row (logged) or for empty text (silent), and leaves the cursor itself for
        /// the caller's finally block to advance.
        /// </summary>
        private bool PreSetCheckEmpty(int lineIndex, ref string subString)
        {
            if (_currentColumns[lineIndex] < 0 || _currentColumns[lineIndex] >= ColumnCount || _currentColumns[lineIndex] >= _fieldStrings[lineIndex].Count)
            {
                LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] line[", lineIndex, "], column[", _currentColumns[lineIndex], "], max column count[", ColumnCount, "]");
                return false;
            }
            // Two lookups: the row's entry at the cursor gives a ushort index, which then picks
            // the text from the string cache.
            subString = _stringCashe[_fieldStrings[lineIndex][_currentColumns[lineIndex]]];
            if (string.IsNullOrEmpty(subString))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty cell gives -1; a value that fails to convert is logged and leaves value as the
        /// caller passed it.
        /// </summary>
        void Set(int lineIndex, ref int value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = -1;
                    return;
                }
                value = StringUtils.ToInt(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                // Advancing in finally keeps the next field on the next column whichever path this
                // call took.
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref uint value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    // An empty cell gives uint.MaxValue rather than 0.
                    value = uint.MaxValue;
                    return;
                }
                value = StringUtils.ToUInt(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref bool value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    // Unlike the numeric overloads, an empty boolean cell is logged as an error
                    // before falling back to false.
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] string:", subString);
                    value = false;
                    return;
                }
                value = StringUtils.ToBool(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref long value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    // Empty long, ulong, float and double cells all fall back to 0.
                    value = 0;
                    return;
                }
                value = StringUtils.ToLong(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref ulong value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0;
                    return;
                }
                value = StringUtils.ToULong(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref float value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0;
                    return;
                }
                value = StringUtils.ToFloat(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref double value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0;
                    return;
                }
                value = StringUtils.ToFloat(subString);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// PreSetCheckEmpty writes the cell text straight into value, so a non-empty cell needs no
        /// further step; an empty one becomes string.Empty.
        /// </summary>
        void Set(int lineIndex, ref string value)
        {
            try
            {
                if (!PreSetCheckEmpty(lineIndex, ref value))
                {
                    value = string.Empty;
                    return;
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref string[] value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    // An empty cell gives an empty array, never null.
                    value = new string[0];
                    return;
                }
                // List cells use | as separator; "a|b" gives two elements, and "a||b" keeps an
                // empty middle element.
                value = subString.Split("|".ToCharArray());
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref int[] value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new int[0];
                    return;
                }
                // Integer lists use the same | separator, converted by StringUtils.ToIntArray.
                value = StringUtils.ToIntArray(subString , "|");
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        void Set(int lineIndex, ref float[] value)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new float[0];
                    return;
                }
                // The result length equals the number of | separated pieces, so "1.5|2" gives two
                // floats, 1.5 and 2.
                string[] fs = subString.Split("|".ToCharArray());
                value = new float[fs.Length];
                for (int i = 0; i < fs.Length; i++)
                {
                    // An empty piece is logged, but conversion of that piece is still attempted.
                    if (string.IsNullOrEmpty(fs[i]))
                    {
                        LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "]");
                    }
                    value[i] = StringUtils.ToFloat(fs[i]);
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Reads the cell through the Vector3 overload and treats its three components as 0 to 255
        /// channel values; alpha is never written and keeps its earlier value.
        /// </summary>
        void Set(int lineIndex, ref Color value)
        {
            try
            {
                Vector3 v3 = Vector3.one;
                Set(lineIndex, ref v3);
                // Scales channels into the 0 to 1 range: a cell read as (255, 128, 0) becomes r 1,
                // g about 0.502, b 0.
                v3 *= (1f / 255f);
                value.r = v3.x;
                value.g = v3.y;
                value.b = v3.z;
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
        }

        /// <summary>
        /// value is set to the default before anything else, so a non-enum T, an empty cell or a
        /// failed conversion all leave the default in place.
        /// </summary>
        void Set<T>(int lineIndex, ref T value, T defualtEnumValue)
        {
            try
            {
                value = defualtEnumValue;
                if (!typeof(T).IsEnum)
                {
                    return;
                }
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    return;
                }
                value = StringUtils.ToEnum<T>(subString, defualtEnumValue);
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Parses a | separated list of enum names or values into an array of T.
        /// </summary>
        void Set<T>(int lineIndex, ref T[] value, T defualtEnumValue)
        {
            try
            {
                string subString = string.Empty;
                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new T[0];
                    return;
                }

                // For a non-enum T with a non-empty cell, the method returns without assigning, so
                // value stays as the caller passed it.
                if (!typeof(T).IsEnum)
                {
                    return;
                }

                string[] fs = subString.Split("|".ToCharArray());
                value = new T[fs.Length];
                for (int i = 0; i < fs.Length; i++)
                {
                    // Each element starts at the default, so an empty piece such as the middle of
                    // "A||B" stays at defualtEnumValue.
                    value[i] = defualtEnumValue;
                    if (string.IsNullOrEmpty(fs[i]))
                    {
                        LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "]");
                        continue;
                    }
                    value[i] = StringUtils.ToEnum<T>(fs[i], defualtEnumValue);
                }
            }
            catch (Exception e)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex], "] because of ", e);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Called once per field read or skipped; the cursor can pass the row width, after which
        /// PreSetCheckEmpty logs and refuses further reads.
        /// </summary>
        void EndParseColumn(int lineIndex)
        {
            _currentColumns[lineIndex]++;
        }

        /// <summary>
        /// The row id is the integer in column 0; an index outside the table gives -1 and is used
        /// only in log messages.
        /// </summary>
        int GetRowId(int lineIndex)
        {
            return _fieldStrings != null && lineIndex >= 0 && lineIndex < RowCount ? StringUtils.ToInt(_stringCashe[_fieldStrings[lineIndex][0]]) : -1;
        }
    }
}
