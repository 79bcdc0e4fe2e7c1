/*
 * Maps item, count and weight per row and sums every row's Weight into the shared static
 * WeightTotal during post-import, so weights 10, 30 and 60 give 100.
 */
namespace com.bribevex.Common {
	public class TableTemplateChouXianYou : TableTemplateBase {
		public int ItemId;
		public float Count;
		public int Weight;
		public static int WeightTotal;
		 
		public TableTemplateChouXianYou(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref ItemId);
			s.Parse(LineIndex, ref Count);
			s.Parse(LineIndex, ref Weight);
		}

		public override void PostImportData() {
			WeightTotal += Weight;
		}
	}
}
