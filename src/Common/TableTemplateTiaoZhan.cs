/*
 * Reads item, count and weight per row; PostImportData adds each Weight to the static WeightTotal,
 * so weights 5 and 15 give 20.
 */
namespace com.bribevex.Common {
	public class TableTemplateTiaoZhan : TableTemplateBase {
		public int ItemId;
		public float Count;
		public int Weight;
		public static int WeightTotal;

		public TableTemplateTiaoZhan(int lineIndex)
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
