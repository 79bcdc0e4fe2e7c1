/*
 * Maps one item row to language ids and sprite names; Name and Describe look up their text through
 * LanguageManager on every read.
 */
namespace com.bribevex.Common {
	public class TableTemplateItem : TableTemplateBase {
		public int NameId;
		public int DescribeId;
		public string SpriteId;
		public string BigSpriteId;

		public TableTemplateItem(int lineIndex)
			: base(lineIndex) {
		}

		public string Name {
			get {
				return LanguageManager.ToContent(NameId);
			}
		}
		public string Describe {
			get {
				return LanguageManager.ToContent(DescribeId);
			}
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			// The column before each id is skipped unread, so it must stay in the table for the
			// ids to land correctly.
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref NameId);
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref DescribeId);
			s.Parse(LineIndex, ref SpriteId);
			s.Parse(LineIndex, ref BigSpriteId);
		}

		public override void PostImportData() {
		}
	}
}
