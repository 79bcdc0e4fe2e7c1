/*
 * Maps one row of timed bonus windows, storing start and end times as raw strings and display text
 * as language ids that are resolved on each read.
 */
namespace com.bribevex.Common {
	public class TableTemplateChiji : TableTemplateBase {
		public string StartTime;
		public string EndTime;
		public int BonusWeight;
		public int GainTiLi;
		public int BonusTemplateId;
		public int TimeFrameNameId;
		public int NotificationContentId;

		public TableTemplateChiji(int lineIndex)
			: base(lineIndex) {
		}

		public string TimeFrameName{ get { return LanguageManager.ToContent(TimeFrameNameId); }}
		public string NotificationContent{get { return LanguageManager.ToContent(NotificationContentId); }}
		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref StartTime);
			s.Parse(LineIndex, ref EndTime);
			s.Parse(LineIndex, ref BonusWeight);
			s.Parse(LineIndex, ref GainTiLi);
			s.Parse(LineIndex, ref BonusTemplateId);
			// Each of these skipped columns comes just before an id column and is not stored;
			// removing a skip shifts every later field.
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref TimeFrameNameId);
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref NotificationContentId);
		}

		public override void PostImportData() {

		}
	}
}
