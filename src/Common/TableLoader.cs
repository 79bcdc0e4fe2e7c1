/*
 * Builds the client's in-memory configuration tables from packed table data and then runs the
 * post-load processing that depends on them. s_TableDefines is the registry that links each packed
 * table name to the template type that represents one of its rows. LoadTables unpacks everything,
 * turns each registered table into a dictionary of rows keyed by template id, and stores it in the
 * caller's map under the template type. AllTablePostImportData is a coroutine meant to run
 * afterwards over that same map; it finishes every row and then rebuilds the data that other
 * managers derive from the tables.
 */
using System;
using System.Collections.Generic;
using DataPacker;
using UnityEngine;

namespace com.bribevex.Common
{
    using Wintellect.PowerCollections;
    /// <summary>
    /// Only names present in s_TableDefines are ever loaded, so a new table needs an entry there as
    /// well as its template type.
    /// </summary>
    public static class TableLoader
    {
        // 表格定义dictionary
        public static readonly IDictionary<string, Type> s_TableDefines = new Dictionary<string, Type>
        {
            { "animation", typeof(TableTemplateAnimation)},
            { "audio", typeof(TableTemplateAudio)},
            { "chat_emoji", typeof(TableTemplateChatEmoji)},
            { "client_guangbo", typeof(TableTemplateClientGuangbo)},
            { "dian_gu_word", typeof(TableTemplateDianGuWord)},
            { "effect", typeof(TableTemplateEffect)},
            { "god_friends", typeof(TableTemplateGodFriends)},
            { "loading", typeof(TableTemplateLoading)},
            { "loading_text", typeof(TableTemplateLoadingText)},
            { "message_box", typeof(TableTemplateMessageBox)},
            { "model", typeof(TableTemplateModel)},
            { "model_audio", typeof(TableTemplateModelAudio)},
            { "role", typeof(TableTemplateRole)},
            { "scene", typeof(TableTemplateScene)},
            { "sprite", typeof(TableTemplateSprite)},
            { "text_dict", typeof(TableTemplateTextDict)},
            { "voice", typeof(TableTemplateVoice)},
            { "channel", typeof(TableTemplateChannel)},
            { "chiji", typeof(TableTemplateChiji)},
            { "chou_xian_you", typeof(TableTemplateChouXianYou)},
            { "dian_gu", typeof(TableTemplateDianGu)},
            { "tiao_zhan", typeof(TableTemplateTiaoZhan)},
            { "function", typeof(TableTemplateFunction)},
            { "item", typeof(TableTemplateItem)},
            { "item_buy", typeof(TableTemplateItemBuy)},
            { "language", typeof(TableTemplateLanguage)},
            { "xiu_lian", typeof(TableTemplateXiuLian)},
            { "zhuan_pan", typeof(TableTemplateZhuanPan)},
        };

        /// <summary>
        /// Returns the live key collection of the registry, not a copy.
        /// </summary>
        public static ICollection<string> AllTableNames
        {
            get { return s_TableDefines.Keys; }
        }

        public static Type TableTemplate(string keys)
        {
           Type template = null;
            // An unregistered name is logged and yields null, so callers must check the result
            // before using it.
            if (!s_TableDefines.TryGetValue(keys, out template))
            {
                LogManager.LogError("find table error");
            }

            return template;
        }

        /// <summary>
        /// Fills loadedTables with one id-to-row dictionary per template type; rows arrive in table
        /// order and are keyed by their TemplateId.
        /// </summary>
        public static void LoadTables(TableUnPacker tableUnPacker, IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            LogManager.Log("Begin Load Tables");

            // A null unpacker returns before IsRegisterComplete is touched, so the flag keeps
            // whatever value it had.
            if (tableUnPacker == null)
            {
                return;
            }

            try
            {
                // TableCount, TableNames, TableContents and StringCache are read only after this
                // call, so it has to come first.
                tableUnPacker.UnpackAll();
                for (int i = 0; i < tableUnPacker.TableCount; i++)
                {
                    string file = tableUnPacker.TableNames[i];

                    if (!s_TableDefines.ContainsKey(file))
                    {
                        continue;
                    }

                    Type type = s_TableDefines[file];

                    // A type that is already present is left alone, so calling this again keeps
                    // the first loaded rows and never overwrites them.
                    if (loadedTables.ContainsKey(type))
                    {
                        continue;
                    }

                    List<List<ushort>> fields = tableUnPacker.TableContents[i];

                    // One serializer per table; it holds a column cursor for each row, which
                    // MapData advances as it reads.
                    TableSerializer tableLoader = new TableSerializer(
                        file,
                        fields,
                        tableUnPacker.StringCache);

                    // A table with zero rows is logged and skipped, and no entry is added for its
                    // type.
                    if (tableLoader.RowCount <= 0)
                    {
                        LogManager.LogError(file, ": invalid row count [", tableLoader.RowCount, "]");
                        continue;
                    }

                    // An ordered dictionary keeps rows in file order, so enumerating a table
                    // follows the order of its rows.
                    OrderedDictionary<int, IData> dict = new OrderedDictionary<int, IData>();
                    for (int j = 0, count = tableLoader.RowCount; j < count; j++)
                    {
                        if (fields == null || j < 0 || !tableLoader.CheckRow(j))
                        {
                            continue;
                        }

                        if (!s_TableDefines.ContainsKey(file))
                        {
                            LogManager.LogError("没有注册表格", file);
                            continue;
                        }
                        // The template is created by reflection with the row index j, so MapData
                        // knows which row of tableLoader to read.
                        ITableTemplateBase data = ReflectionUtils.New(s_TableDefines[file], j) as ITableTemplateBase;
                        if (data == null)
                        {
                            LogManager.LogError("没有注册表格", file);
                            continue;
                        }
                        // CheckRow has just reset this row's column cursor to 0, which MapData
                        // relies on to read the columns from the first one.
                        data.MapData(tableLoader);
                        // When two rows share an id, the earlier row wins and the later one is
                        // logged and dropped.
                        if (dict.ContainsKey(data.TemplateId))
                        {
                            LogManager.LogError("表格存在相同Id table :", file , "  Id: ", data.TemplateId);
                            continue;
                        }
                        KeyValuePair<int, IData> kv = new KeyValuePair<int, IData>(data.TemplateId, data);
                        dict.Add(kv);
                    }
                    loadedTables.Add(type, dict);
                }

                // 数据注册完成
                ManagerMediator.DataManager.IsRegisterComplete = true;

            }
            catch (Exception ex)
            {
                // The flag is set here too, so code waiting on it goes on after a failure; tables
                // added before the exception stay in loadedTables.
                ManagerMediator.DataManager.IsRegisterComplete = true;
                LogManager.LogError(ex);
            }
        }

        /// <summary>
        /// Each yield return null splits the work so that a coroutine runner spreads the steps over
        /// several frames instead of one.
        /// </summary>
        public static System.Collections.IEnumerator AllTablePostImportData(IDictionary<Type, IDictionary<int, IData>> loadedTables)
        {
            // Outside play mode the enumerator ends at once without running any step.
            if (Application.isPlaying)
            {
                foreach (var type_tables in loadedTables)
                {
                    foreach (var id_data in type_tables.Value)
                    {
                        // Every row's PostImportData runs before the derived steps below, so those
                        // steps see rows that are already finished.
                        id_data.Value.PostImportData();
                    }
                }

                ManagerMediator.TextDict.ReInit();
                // The text dictionary is rebuilt once all rows are finished, before the time
                // managers and derived data that follow.
                yield return null;


                // 刷新时间
                ManagerMediator.DailyRefreshTimeManager.OnLoadTable();
                yield return null;

                // 刷新时间
                ManagerMediator.CentreServerDailyRefreshTimeManager.OnLoadTable();
                yield return null;


                // 计算角色动作、闲置动作数据
                TableTemplateRole.ProcessingData();
                yield return null;

                // 计算神仙列表数据
                TableTemplateGodFriends.ProcessingData();
                yield return null;

                // 计算精灵图片Index
                TableTemplateSprite.CalcSpriteIndex();

                // 获取配置
                Singleton<LogManager>.Instance.DebugLogInReleaseBuild = ManagerMediator.ConfigManager.ClientConfig.DebugLogInReleaseBuild;
                yield return null;

            }
        }
    }
}
