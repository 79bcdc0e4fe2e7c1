/*
 * Reads item, count and weight columns per row; PostImportData adds each row's Weight to the
 * static WeightTotal, which this class never resets.
 */
namespace com.bribevex.Common {
	public class TableTemplateDianGu : TableTemplateBase {
		public int ItemId;
		public float Count;
		public int Weight;
		public static int WeightTotal;

		public TableTemplateDianGu(int lineIndex)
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
