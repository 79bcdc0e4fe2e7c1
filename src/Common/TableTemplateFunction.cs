/*
 * Maps a row's open level and info text after the base fields; PostImportData does nothing, so no
 * shared lookup is built.
 */
namespace com.bribevex.Common {
	public class TableTemplateFunction : TableTemplateBase {
		public int OpenLevel;
		public string Info;

		public TableTemplateFunction(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref OpenLevel);
			s.Parse(LineIndex, ref Info);
		}

		public override void PostImportData() {
		}
	}
}
