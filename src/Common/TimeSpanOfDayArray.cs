/*
 * Reads a row's time-of-day columns into TimeSpan elements, where an empty cell marks the element
 * invalid. The list constructor wraps elements that are already parsed and sets the limit to their
 * count.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common {
	public class TimeSpanOfDayArray : TableDataArray<TimeSpanOfDayArrayElement> {

		public TimeSpanOfDayArray(int maxCount)
			: base(maxCount) {
		}

		public TimeSpanOfDayArray(List<TimeSpanOfDayArrayElement> elements)
		: base(elements) {
		}
	}

	public class TimeSpanOfDayArrayElement : ITableDataArrayElement {
		public string TimeStr;
		public TimeSpan TimeSpan;
		
		public TimeSpanOfDayArrayElement() {
		}

		public void MapData(ITableSerializer s, int lineIndex) {
			// Cleared first because TableDataArray reuses this element after an invalid read.
			TimeStr = string.Empty;
			s.Parse(lineIndex, ref TimeStr);
			if (string.IsNullOrEmpty(TimeStr)) {
				Valid = false;
			} else {
				Valid = true;
				// Text such as 08:30 becomes 8 hours 30 minutes; malformed text throws, and
				// TableDataArray.MapData logs that and stops reading the array.
				TimeSpan = TimeSpan.Parse(TimeStr);
			}
		}
		
		public bool Valid { get; set; }

		public void SkipField(ITableSerializer s, int lineIndex) {
			s.SkipField(lineIndex);
		}
	}
}
