/*
 * Holds one integer column as an element of a TableDataArray, where -1 marks an empty slot that
 * ends or skips the group.
 */
namespace com.bribevex.Common {
	public class IntDataArrayElement : ITableDataArrayElement {

		public int Param;
		public IntDataArrayElement() {
		}

		public void MapData(ITableSerializer s, int lineIndex) {
			s.Parse(lineIndex, ref Param);
		}

		public void SkipField(ITableSerializer s, int lineIndex) {
			s.SkipField(lineIndex);
		}

		public bool Valid {
			get { return -1 != Param; }
		}
	}
}
