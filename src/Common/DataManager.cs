/*
 * Loads packed table data into memory and answers lookups on it by table type, row id or row
 * position. RegisterAsync is a coroutine. It reads the downloaded update table file when one
 * exists, then the public, client and language table files. Each file goes through an asynchronous
 * loader callback that unpacks the bytes into _loadedDatas via TableLoader, and the coroutine
 * waits on IsRegisterComplete between files. It ends with ConfigManager.ReInit and the tables'
 * post-import step. Every query goes through GetTable, which returns a table as an id-to-row
 * dictionary or null, and position-based queries share one cached id list taken from the most
 * recently asked table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DataPacker;
using com.bribevex.SDK;
using Wintellect.PowerCollections;

namespace com.bribevex.Common
{
    /// <summary>
    /// 数据管理器
    /// </summary>
    public sealed class DataManager
    {
        public TextDict TextDict { get; private set; }
        public ConfigManager ConfigManager { get; private set; }

        /// <summary>
        /// 读表完成并卸载文件
        /// </summary>
        public bool IsRegisterComplete { get; set; }

        // 从表格数据文件实例出来的数据
        private readonly IDictionary<Type, IDictionary<int, IData>> _loadedDatas = new Dictionary<Type, IDictionary<int, IData>>(TableLoader.AllTableNames.Count);

        // 临时的表ids
        private Pair<Type, List<int>> _tempTemplateIds = new Pair<Type, List<int>>(null, new List<int>());

        public DataManager()
        {
            TextDict = new TextDict();
            ConfigManager = new ConfigManager();
        }

        /// <summary>
        /// Must run as a coroutine, and queries should wait until it has finished: _loadedDatas is
        /// emptied first and then refilled one file at a time, so tables are missing or partial in
        /// between.
        /// </summary>
        public IEnumerator RegisterAsync()
        {
            // Yields once before touching any data, so the first step only hands control back to
            // the caller.
            yield return null;

            Singleton<LogManager>.Instance.PrintWatch("ConfigManager.ReInit");
            // Drops tables from an earlier registration so a re-run starts from an empty store.
            _loadedDatas.Clear();

            // 优先读取下载的数据
            if (File.Exists(PathUtils.UpdateTableDataPath))
            {
                // The downloaded file is read from disk by full path, while the three files below
                // go through LoadToMemory with resource paths.
                SDK.RTextAssetLoader.LoadToBytesAnyPath(PathUtils.UpdateTableDataPath, (isOK, obj) =>
                {
                    // A failed read logs and sets the flag true, so the wait loop below ends at
                    // once and loading moves on to the next file.
                    if (!isOK || null == obj)
                    {
                        LogManager.LogError("读取表格文件失败", PathUtils.UpdateTableDataPath);
                        IsRegisterComplete = true;
                        return;
                    }
                    var tableUnPacker = new TableUnPacker(obj);
                    Singleton<LogManager>.Instance.PrintWatch("UnpackUpdateTable");
                    // On success the flag is set false before unpacking, so the wait loop keeps
                    // yielding until IsRegisterComplete is set true again.
                    IsRegisterComplete = false;

                    // Every file unpacks into the same _loadedDatas store.
                    TableLoader.LoadTables(tableUnPacker, _loadedDatas);
                    Singleton<LogManager>.Instance.PrintWatch("LoadUpdateTables");
                });

                // Checks once per frame; the flag is the only signal this coroutine has that the
                // callback's work is over.
                while (!IsRegisterComplete)
                {
                    yield return null;
                }
            }

            SDK.RTextAssetLoader.LoadToMemory(PathUtils.PublicTableFileResourcePath, false, (isOK, obj) =>
            {
                if (!isOK || null == obj)
                {
                    LogManager.LogError("读取表格文件失败", PathUtils.PublicTableFileResourcePath);
                    IsRegisterComplete = true;
                    return;
                }
                var tableUnPacker = new TableUnPacker(obj);
                Singleton<LogManager>.Instance.PrintWatch("UnpackPublicTable");
                IsRegisterComplete = false;

                TableLoader.LoadTables(tableUnPacker, _loadedDatas);
                Singleton<LogManager>.Instance.PrintWatch("LoadPublicTables");
            });

            while (!IsRegisterComplete)
            {
                yield return null;
            }

            SDK.RTextAssetLoader.LoadToMemory(PathUtils.ClientTableFileResourcePath, false, (isOK, obj) =>
            {
                if (!isOK || null == obj)
                {
                    LogManager.LogError("读取表格文件失败", PathUtils.ClientTableFileResourcePath);
                    IsRegisterComplete = true;
                    return;
                }
                var tableUnPacker = new TableUnPacker(obj);
                Singleton<LogManager>.Instance.PrintWatch("UnpackClientTable");
                IsRegisterComplete = false;

                TableLoader.LoadTables(tableUnPacker, _loadedDatas);
                Singleton<LogManager>.Instance.PrintWatch("LoadClientTables");
            });

            while (!IsRegisterComplete)
            {
                yield return null;
            }

            SDK.RTextAssetLoader.LoadToMemory(PathUtils.LanguageTableFileResourcePath, false, (isOK, obj) =>
            {
                if (!isOK || null == obj)
                {
                    LogManager.LogError("读取表格文件失败", PathUtils.LanguageTableFileResourcePath);
                    IsRegisterComplete = true;
                    return;
                }
                var tableUnPacker = new TableUnPacker(obj);
                Singleton<LogManager>.Instance.PrintWatch("UnpackLanguageTable");
                IsRegisterComplete = false;

                TableLoader.LoadTables(tableUnPacker, _loadedDatas);
                Singleton<LogManager>.Instance.PrintWatch("LoadLanguageTables");
            });

            while (!IsRegisterComplete)
            {
                yield return null;
            }

            // ConfigManager.ReInit runs only after all four table files have been handled.
            yield return null;

            // re init
            ConfigManager.ReInit();

            // When this coroutine is driven by Unity's StartCoroutine, yielding the enumerator
            // from AllTablePostImportData runs it as a nested coroutine, so RegisterAsync finishes
            // only after it does.
            yield return null;

            // call post init
            yield return TableLoader.AllTablePostImportData(_loadedDatas);

            yield break;
        }

        #region ViaType

        /// <summary>
        /// 获取表格行数
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public int GetTableRowCount<T>() where T : ITableTemplateBase
        {
            var t = GetTable<T>();

            // A missing table gives 0, the same as an empty one; GetTable has already logged the
            // miss.
            return t != null ? t.Count : default(int);
        }

        public int GetTableRowCount(Type tableType)
        {
            var t = GetTable(tableType);

            return t != null ? t.Count : default(int);
        }

        /// <summary>
        /// 获取表格中所有行的id集合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public ICollection<int> GetTableIds<T>() where T : ITableTemplateBase
        {
            var t = GetTable<T>();

            // Null when the table is not loaded, so callers must check before enumerating.
            return t != null ? t.Keys : null;
        }

        public ICollection<int> GetTableIds(Type tableType)
        {
            var t = GetTable(tableType);

            return t != null ? t.Keys : null;
        }

        /// <summary>
        /// 遍历表格中的每个模板
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">遍历每行后执行的动作</param>
        /// <param name="checkStop">若返回true则停止遍历</param>
        public void TableTemplatesForeach<T>(Action<T> action, Func<T, bool> checkStop = null) where T : TableTemplateBase
        {
            var t = GetTable<T>();

            if (null == t)
            {
                return;
            }

            // Visits rows in the table's value enumeration order. checkStop is tested before
            // action, so the row that stops the loop is never passed to action.
            foreach (var tableCell in t.Values)
            {
                // Rows of another type are logged and skipped; they neither stop the loop nor
                // reach action.
                var templateBase = tableCell as T;
                if (null == templateBase)
                {
                    LogManager.LogError(typeof(T), "表格定义错误");
                    continue;
                }

                if (null != checkStop && true == checkStop(templateBase))
                {
                    break;
                }
                if (null != action)
                {
                    action(templateBase);
                }
            }
        }

        /// <summary>
        /// 异步遍历表格中的每个模板
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action">遍历每行后执行的动作,包含动作是否继续执行的逻辑</param>
        /// <param name="checkStop">若返回true则停止遍历</param>
        /// <returns></returns>
        public IEnumerator TableTemplatesForeachAsync<T>(Func<T, IEnumerator> action, Func<T, bool> checkStop = null) where T : TableTemplateBase
        {
            // Each action's coroutine is started and not awaited. With no yield inside the loop,
            // this enumerator finishes in a single step while those coroutines may still be
            // running, and checkStop cannot see their results.
            var t = GetTable<T>();

            if (null == t)
            {
                yield break;
            }

            foreach (var tableCell in t.Values)
            {
                var templateBase = tableCell as T;
                if (null == templateBase)
                {
                    LogManager.LogError(typeof(T), "表格定义错误");
                    continue;
                }

                if (null != checkStop && true == checkStop(templateBase))
                {
                    break;
                }
                // The coroutine is started through ContextEntranceUtils so it can run even though
                // DataManager is not a MonoBehaviour.
                if (null != action)
                {
                    // 加入没有mono的类
                    ContextEntranceUtils.StaticStartCoroutine(action(templateBase));
                }
            }
        }

        /// <summary>
        /// Non-generic form for callers that hold only a Type; rows are checked against
        /// ITableTemplateBase instead of a concrete class.
        /// </summary>
        public void TableTemplatesForeach(Type tableType, Action<ITableTemplateBase> action, Func<ITableTemplateBase, bool> checkStop = null)
        {
            var t = GetTable(tableType);

            if (null == t)
            {
                return;
            }

            foreach (var tableCell in t.Values)
            {
                var templateBase = tableCell as ITableTemplateBase;
                if (null == templateBase)
                {
                    LogManager.LogError(tableType, "表格定义错误");
                    continue;
                }

                if (null != checkStop && true == checkStop(templateBase))
                {
                    break;
                }
                if (null != action)
                {
                    action(templateBase);
                }
            }
        }

        public T GetTableDataByLine<T>(int lineIndex) where T : TableTemplateBase
        {
            var t = GetTable<T>();

            if (null == t)
            {
                LogManager.LogError("表格", typeof(T), "中找不到第", lineIndex, "行");
                return null;
            }

            // 产生临时的tableIds
            var tableIds = GenerateTempTemplateIds(typeof(T));
            // Rejects negative and past-end indexes; for a three-row table the valid lines are 0
            // to 2.
            if (null == tableIds || lineIndex < 0 || lineIndex >= tableIds.Count)
            {
                LogManager.LogError("表格", typeof(T), "中找不到第", lineIndex, "行");
                return null;
            }

            return t[tableIds[lineIndex]] as T;
        }

        public TableTemplateBase GetTableDataByLine(Type type, int lineIndex)
        {
            var t = GetTable(type);

            if (null == t)
            {
                LogManager.LogError("表格", type, "中找不到第", lineIndex, "行");
                return null;
            }

            // 产生临时的tableIds
            var tableIds = GenerateTempTemplateIds(type);
            if (null == tableIds || lineIndex < 0 || lineIndex >= tableIds.Count)
            {
                LogManager.LogError("表格", type, "中找不到第", lineIndex, "行");
                return null;
            }

            return t[tableIds[lineIndex]] as TableTemplateBase;
        }

        /// <summary>
        /// Returns the one shared cached list. It is rebuilt only when a different table type is
        /// requested, so asking for the same type again reuses the list without reading that
        /// table's keys.
        /// </summary>
        public List<int> GenerateTempTemplateIds(Type tableType)
        {
            var t = GetTable(tableType);

            if (null == t)
            {
                LogManager.LogError("表格", tableType, "找不到");
                return null;
            }

            // 最新的内存保存
            if (tableType != _tempTemplateIds.First)
            {
                // Clear followed by AddRange reuses the same list object, so a list returned
                // earlier changes its contents when another type is requested.
                _tempTemplateIds.First = tableType;
                _tempTemplateIds.Second.Clear();
                _tempTemplateIds.Second.AddRange(t.Keys);
            }
            return _tempTemplateIds.Second;
        }

        /// <summary>
        /// 获取表格中某一行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public T GetTableData<T>(int id) where T : TableTemplateBase
        {
            var t = GetTable<T>();

            if (null != t && t.ContainsKey(id))
            {
                return t[id] as T;
            }
            LogManager.LogError("表格", typeof (T), "中找不到Id", id);
            return null;
        }

        public ITableTemplateBase GetTableData(Type tableType, int id)
        {
            var t = GetTable(tableType);

            if (null != t && t.ContainsKey(id))
            {
                return t[id] as ITableTemplateBase;
            }
            LogManager.LogError("表格", tableType, "中找不到Id", id);
            return null;
        }

        public int GetTableLine<T>(int id) where T : TableTemplateBase
        {
            var t = GetTable<T>();

            // -1 signals a missing table or id to the neighbour lookups below.
            if (null == t || !t.ContainsKey(id))
            {
                return -1;
            }

            var lineIndex = 0;

            // Counting happens in checkStop because it runs before the null action: each
            // non-matching row adds one, and the matching row stops the loop. For rows 101, 205,
            // 300 and id 300 the result is 2.
            TableTemplatesForeach<T>(null, (template) =>
            {
                if (template.TemplateId == id)
                {
                    return true;
                }

                ++lineIndex;
                return false;
            }); // end foreach

            return lineIndex;
        }

        public T GetPreTableData<T>(int id) where T : TableTemplateBase
        {
            var lineIndex = GetTableLine<T>(id);

            if (lineIndex <= 0 || lineIndex >= GetTableRowCount<T>())
            {
                LogManager.LogError("表格", typeof(T), "中找不到Id", id);
                return null;
            }

            return GetTableDataByLine<T>(lineIndex - 1);
        }

        public T GetPostTableData<T>(int id) where T : TableTemplateBase
        {
            var lineIndex = GetTableLine<T>(id);

            if (lineIndex < 0 || lineIndex >= GetTableRowCount<T>() - 1)
            {
                return null;
            }

            return GetTableDataByLine<T>(lineIndex + 1);
        }

        public List<T> GetTablePreDatas<T>(int id) where T : TableTemplateBase
        {
            var lineIndex = GetTableLine<T>(id);

            if (lineIndex < 0 || lineIndex >= GetTableRowCount<T>())
            {
                LogManager.LogError("表格", typeof(T), "中找不到Id", id);
                return null;
            }

            var list = new List<T>();

            // Each row is fetched by position, so the cached id list for T is built on the first
            // call and reused for the rest.
            for (var i = 0; i <= lineIndex; i++)
            {
                list.Add(GetTableDataByLine<T>(i));
            }

            return list;
        }

        /// <summary>
        /// 获取0行数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetTableFirstData<T>() where T : TableTemplateBase
        {
            // An empty or missing table logs an error and returns null.
            return GetTableDataByLine<T>(0);
        }

        /// <summary>
        /// 获取最后一行数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetTableLastData<T>() where T : TableTemplateBase
        {
            // With 0 rows the index is -1, which GetTableDataByLine rejects, and the method
            // returns null.
            return GetTableDataByLine<T>(GetTableRowCount<T>() - 1);
        }

        /// <summary>
        /// 检查表格中是否存在某个id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsTableContainsRow<T>(int id) where T : ITableTemplateBase
        {
            var t = GetTable<T>();

            if (null != t)
            {
                return t.ContainsKey(id);
            }

            // A missing table is logged both here and inside GetTable.
            LogManager.LogError("表格没有加载", typeof (T));
            return false;
        }

        // ReSharper disable once MemberCanBePrivate.Global
        public IDictionary<int, IData> GetTable<T>() where T : ITableTemplateBase
        {
            // typeof(T) is used as the exact key into _loadedDatas.
            var t = typeof(T);
            return GetTable(t);
        }

        /// <summary>
        /// 从表格类型获取表格行为列表
        /// </summary>
        /// <param name="tableType"></param>
        public IDictionary<int, IData> GetTable(Type tableType)
        {
            IDictionary<int, IData> datas;
            // 已经存在，直接返回
            if (!_loadedDatas.TryGetValue(tableType, out datas))
            {
                // On a miss, datas stays null and is returned; every query above treats that null
                // as a missing table.
                LogManager.LogError("找不到表格", tableType);
            }

            return datas;
        }

        /// <summary>
        /// 根据条件查找id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="match"></param>
        /// <returns></returns>
        public IList<int> FindTableIds<T>(Predicate<T> match) where T : TableTemplateBase
        {
            // Matching ids are returned in iteration order; a missing table gives an empty list.
            List<int> foundIds = new List<int>(); 
            TableTemplatesForeach<T>(template =>
            {
                if (match(template))
                {
                    foundIds.Add(template.TemplateId);
                }
            });

            return foundIds;
        }

        /// <summary>
        /// 查找满足条件的第一个ID
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="match"></param>
        /// <returns></returns>
        public int FindFirstTableId<T>(Predicate<T> match) where T : TableTemplateBase
        {
            // -1 also means no match was found. Because checkStop runs before action, the loop
            // stops on the row after a match, so the first match is never overwritten.
            int firstId = -1;
            TableTemplatesForeach<T>(template =>
            {
                if (match(template))
                {
                    firstId = template.TemplateId;
                }
            }
            , template => firstId != -1);

            return firstId;
        }

        /// <summary>
        /// 获取通过PreKey排序后的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<List<int>> GetOrderedIdsByPreKey<T>() where T: TableTemplateBase, IPreOrdered<int>
        {
            
            //建立后继辅助字典
            Dictionary<int, int> dictionaryHelper = new Dictionary<int, int>() { };
            // Builds chains of ids linked by Pre. A row whose Pre is a key of the table is
            // recorded as that Pre's successor, and a row whose Pre is not a key starts a new
            // chain.
            var table = GetTable<T>();
            var heads = new List<int>();
            TableTemplatesForeach<T>(template =>
            {
                var preKeyTemplate = template;
                if (preKeyTemplate == null)
                {
                    return;
                }
                if (table.ContainsKey(preKeyTemplate.Pre))
                {
                    // Only one successor is kept for each Pre; a later row with the same Pre is
                    // logged and left out of every chain.
                    if (dictionaryHelper.ContainsKey(preKeyTemplate.Pre))
                    {
                        LogManager.LogError("dictionaryHelper exit key : ", preKeyTemplate.Pre);
                        return;
                    }
                    dictionaryHelper.Add(preKeyTemplate.Pre, preKeyTemplate.Current);
                }
                else
                {
                    heads.Add(preKeyTemplate.Current);
                }
            });

            // Returns null when no row starts a chain, which includes an empty or missing table.
            if (heads.Count <= 0)
            {
                return null;
            }
            List<List<int>> orderedIds = new List<List<int>>();
            // Walks each head through the successor map. Rows 1 (Pre 0, no row 0), 2 (Pre 1) and 3
            // (Pre 2) give heads [1] and the map {1→2, 2→3}, so the result is [[1, 2, 3]].
            foreach (var head in heads)
            {
                List<int> list = new List<int>();
                orderedIds.Add(list);
                int current = head;
                list.Add(current);
                int next;
                while (dictionaryHelper.TryGetValue(current, out next))
                {
                    list.Add(next);
                    current = next;
                }
            }

            return orderedIds;
        } 
        #endregion
    }
}
