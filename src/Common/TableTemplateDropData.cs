/*
 * One drop entry of two columns inside a TableDataArray; MatterId -1 marks an empty entry, and
 * SkipField consumes both columns so skipped entries keep later columns aligned.
 */
namespace com.bribevex.Common {
	public class TableTemplateDropData : ITableDataArrayElement {
		
		public int		MatterId;
		public int		Prob;
		
		public TableTemplateDropData() {
		}

		public void MapData(ITableSerializer s, int lineIndex) {
			s.Parse(lineIndex, ref MatterId);
			s.Parse(lineIndex, ref Prob);
		}
		
		public bool Valid {
			get { return -1 != MatterId; }
		}
		
		public void SkipField(ITableSerializer s, int lineIndex) {
			s.SkipField(lineIndex);
			s.SkipField(lineIndex);
		}
	}
}
