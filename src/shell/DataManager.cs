using System.Collections.Generic;
using com.bribevex.Common;
using DataPacker;

namespace com.bribevex.shell
{
    /// <summary>
    /// The shell's data: its configs and the shell texts, read from the shell packs before the game's
    /// tables are loaded.
    /// </summary>
    public class DataManager : Singleton<DataManager>
    {
        public ConfigManager ConfigManager { get; private set; }

        private readonly IDictionary<int, TableTemplateShellTextDict> _shellTextDict;

        public DataManager()
        {
            ConfigManager = new ConfigManager();
            ConfigManager.ReInit();
            _shellTextDict = LoadTable<TableTemplateShellTextDict>(PathUtils.ShellAllTableFileResourcePath, "shell_text_dict");
        }

        /// <summary>
        /// The text of the shell text row; null when the row is missing.
        /// </summary>
        public string GetShellTextString(ShellTextDictType textDictType)
        {
            TableTemplateShellTextDict template;
            if (!_shellTextDict.TryGetValue((int)textDictType, out template))
            {
                LogManager.LogError("找不到Shell文本", textDictType);
                return null;
            }
            return template.Text;
        }

        /// <summary>
        /// Reads one table of a table pack under Resources into rows keyed by id; an unreadable pack
        /// or a missing table gives no rows.
        /// </summary>
        public static IDictionary<int, T> LoadTable<T>(string packResourcePath, string tableName) where T : TableTemplateBase
        {
            var rows = new Dictionary<int, T>();
            var stream = RTextAssetLoader.LoadToMemory(packResourcePath);
            if (null == stream)
            {
                return rows;
            }

            var tableUnPacker = new TableUnPacker(stream);
            tableUnPacker.UnpackAll();
            int tableIndex = tableUnPacker.TableNames.IndexOf(tableName);
            if (tableIndex < 0)
            {
                LogManager.LogError("没有表格", tableName, packResourcePath);
                return rows;
            }

            var tableSerializer = new TableSerializer(tableName, tableUnPacker.TableContents[tableIndex], tableUnPacker.StringCache);
            for (int i = 0; i < tableSerializer.RowCount; i++)
            {
                if (!tableSerializer.CheckRow(i))
                {
                    continue;
                }
                var template = ReflectionUtils.New(typeof(T), i) as T;
                template.MapData(tableSerializer);
                rows[template.TemplateId] = template;
            }
            return rows;
        }
    }
}
