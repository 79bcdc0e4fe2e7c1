/*
 * Maps role rows and builds static lookups over all loaded roles: by type, by level for HuaXiao
 * roles, and by finish level. ProcessingData reads every template through DataManager, so it must
 * run after the role table is loaded, and the lookups stay empty until then.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Context.Game.Idiom;

namespace com.bribevex.Common {
	public class TableTemplateRole : TableTemplateBase {
		public readonly static Dictionary<IdiomYangChengType, List<TableTemplateRole>> RoleTemplates = new Dictionary<IdiomYangChengType, List<TableTemplateRole>>();
		public readonly static Dictionary<int, TableTemplateRole> RoleLevelTemplates = new Dictionary<int, TableTemplateRole>();
		public readonly static Dictionary<int, TableTemplateRole> RoleFinishLevelTemplates = new Dictionary<int, TableTemplateRole>();
		
		public int FinishLevel;
		public IdiomYangChengType Type;
		public int Level;
		public int NameId;
		public int DescId;
		public string ChangJingBg;

		public TableTemplateRole(int lineIndex)
			: base(lineIndex) {
		}
		
		public string Name {
			get{ return LanguageManager.ToContent(NameId); }
		}
		public string Desc {
			get{ return LanguageManager.ToContent(DescId); }
		}
		
		public override void MapData(ITableSerializer s) {
			base.MapData(s);

			s.Parse(LineIndex, ref FinishLevel);
			s.Parse(LineIndex, ref this.Type, TypeUtils.GetEnumInvalid<IdiomYangChengType>());
			s.Parse(LineIndex, ref Level);
			// The column before the name id and the column before the description id are skipped
			// unread.
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref NameId);
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref DescId);
			s.Parse(LineIndex, ref ChangJingBg);
		}

		public override void PostImportData() {
		}

		public static void ProcessingData() {
			// Clearing first lets the lookups be rebuilt without duplicating list entries.
			RoleTemplates.Clear();
			RoleLevelTemplates.Clear();
			RoleFinishLevelTemplates.Clear();
			
			ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateRole>(template=>{
				if (!RoleTemplates.ContainsKey(template.Type)) {
					RoleTemplates.Add(template.Type, new List<TableTemplateRole>());
				}
				RoleTemplates[template.Type].Add(template);

				// Only HuaXiao roles are indexed by Level, and the first per level wins: two
				// HuaXiao rows at level 3 keep the earlier one.
				if (template.Type == IdiomYangChengType.HuaXiao) {
					if (!RoleLevelTemplates.ContainsKey(template.Level)) {
						RoleLevelTemplates.Add(template.Level, template);
					}
				}					
				
				// A FinishLevel of 0 leaves the role out of the finish-level lookup.
				if (template.FinishLevel != 0) {
					if (!RoleFinishLevelTemplates.ContainsKey(template.FinishLevel)) {
						RoleFinishLevelTemplates.Add(template.FinishLevel, template);
					}
				}
			});
	     }
	}
}
