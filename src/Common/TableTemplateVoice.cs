/*
 * Maps a voice row: a name, an id, a skipped column, a delay, and audio ids parsed as one int
 * array field. VoiceId serves as both the enum name and the comment.
 */
namespace com.bribevex.Common {
	public class TableTemplateVoice : TableTemplateBase,ITableTemplateEnum {
		public string VoiceName;
		public string VoiceId;
		public int DelayTimes;
		public int[] AudioIds;

		public TableTemplateVoice(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref VoiceName);
			s.Parse(LineIndex, ref VoiceId);
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref DelayTimes);
			s.Parse(LineIndex, ref AudioIds);
		}

		public string EnumString { get { return VoiceId; } }
		public string Comment { get { return VoiceId; } }
	}
}
