/*
 * Reads purchase rows and records in the static ItemIds the template that first sells each item.
 */
using System.Collections.Generic;

namespace com.bribevex.Common {
	public class TableTemplateItemBuy : TableTemplateBase {
		public int ItemId;
		public int Count;
		public int Price;

		public static Dictionary<int, int> ItemIds = new Dictionary<int, int>();

		public TableTemplateItemBuy(int lineIndex)
			: base(lineIndex) {
		}

		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref ItemId);
			s.Parse(LineIndex, ref Count);
			s.Parse(LineIndex, ref Price);
		}

		/// <summary>
		/// Only the first row per item is kept, so rows for item 5 with template ids 2 and then 7
		/// leave ItemIds[5] at 2.
		/// </summary>
		public override void PostImportData() {
			if (!ItemIds.ContainsKey(ItemId)) {
				ItemIds.Add(ItemId, TemplateId);
			}
		}
	}
}
