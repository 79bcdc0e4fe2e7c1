/*
 * Maps sprite rows to a name and an atlas path. CalcSpriteIndex then numbers the sprites within
 * their atlas and records each name's template id for IsExist.
 */
using System.Collections.Generic;

namespace com.bribevex.Common {
	public class TableTemplateSprite : TableTemplateBase, ITableTemplateEnum {
		public int SpriteIndex { get; private set; }
		public string SpriteName;

		public string AtlasResourcePath;

		public TableTemplateSprite(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);
			s.Parse(LineIndex, ref SpriteName);
			s.Parse(LineIndex, ref AtlasResourcePath);
		}

		/// <summary>
		/// Indexes count consecutive rows that share an atlas path: paths A, A, B, A give 0, 1, 0,
		/// 0, so an atlas split by other rows restarts at 0.
		/// </summary>
		public static void CalcSpriteIndex() {
			var lastAtlasName = string.Empty;
			var lastSpriteIndex = -1;
			ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateSprite>(template => {
				// SpriteNameIds is not cleared here, so the first template id per name is kept
				// across calls.
				if (!SpriteNameIds.ContainsKey(template.SpriteName)) {
					SpriteNameIds.Add(template.SpriteName, template.TemplateId);
				}
				if (string.CompareOrdinal(template.AtlasResourcePath, lastAtlasName) == 0) {
					lastSpriteIndex += 1;
				} else {
					lastAtlasName = template.AtlasResourcePath;
					lastSpriteIndex = 0;
				}
				template.SpriteIndex = lastSpriteIndex;
			});
		}

		public static bool IsExist(string name) {
			return SpriteNameIds.ContainsKey(name);
		}
		public static Dictionary<string, int> SpriteNameIds = new Dictionary<string, int>();

		public string EnumString { get { return SpriteName; } }
		public string Comment { get { return SpriteName; } }
	}
}
