/*
 * Reads up to a fixed number of string columns into a TableDataArray and compares the loaded
 * strings with a plain array; null or empty strings count as invalid slots.
 */
using System;

namespace com.bribevex.Common {
	public class StringDataArray : TableDataArray<StringDataArrayElement> {
		public StringDataArray(int maxCount)
			: base(maxCount) {
		}
		
		/// <summary>
		/// An empty array matches any input, even null; otherwise the lengths must match and each
		/// string is compared ordinally, from last to first.
		/// </summary>
		public bool IsEqual(string[] values) {
			if (Count > 0) {
				if (values == null || Count != values.Length) {
					return false;
				}
			}			
			for (int i = Count - 1; i >= 0; i--) {
				if (String.Compare(Elements[i].Param, values[i], StringComparison.Ordinal) != 0) {
					return false;
				}
			}
			return true;
		}		
	}

	public class StringDataArrayElement : ITableDataArrayElement {

		public string Param;
		public StringDataArrayElement() {
		}

		public void MapData(ITableSerializer s, int lineIndex) {
			s.Parse(lineIndex, ref Param);
		}

		public void SkipField(ITableSerializer s, int lineIndex) {
			s.SkipField(lineIndex);
		}

		public bool Valid {
			get { return !string.IsNullOrEmpty(Param); }
		}
	}
}
