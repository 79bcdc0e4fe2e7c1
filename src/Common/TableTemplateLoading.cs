/*
 * Maps a loading row's left and right icon names after the base fields; PostImportData is empty.
 */
namespace com.bribevex.Common {
	public class TableTemplateLoading : TableTemplateBase {
		public string IconLeft;
		public string IconRight;

		public TableTemplateLoading(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref IconLeft);
			s.Parse(LineIndex, ref IconRight);
		}

		public override void PostImportData() {
		}
	}
}
