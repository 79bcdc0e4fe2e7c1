/*
 * Maps a text key plus one column per language; Comment shows the first language column.
 */
namespace com.bribevex.Common {
	public class TableTemplateTextDict : TableTemplateBase, ITableTemplateEnum {
		public string Enum;
		public string[] Contents = new string[LanguageManager.LanguageTypeCount];
		public TableTemplateTextDict(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref Enum);
			for (int i = 0; i < Contents.Length; i++) {
				s.Parse(LineIndex, ref Contents[i]);
			}
		}
		/// <summary>
		/// The index comes from the current language setting at call time, so switching the
		/// language changes the result without reloading.
		/// </summary>
		public string GetText() {
			return Contents[(int)LanguageManager.LanguageType];
		}
		public string EnumString { get { return Enum; } }
		public string Comment { get { return Contents[0]; } }
	}
}
