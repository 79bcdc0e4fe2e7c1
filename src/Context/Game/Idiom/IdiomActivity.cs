/*
 * Keeps the player's state for the two idiom puzzle modes, TiaoZhan and XiuLian, and the DianGu
 * collection kept in the role record of the game save. LoadData copies the role's saved counters
 * into fields, applies the elapsed-window rules and writes them back through SaveData. It then
 * starts fetching level data as JSON files through HttpManager, caching each parsed level in a
 * per-mode dictionary keyed by level. A caller-supplied Action runs only once CurrentIdiomData or
 * CurrentIdiomXiuLianData has been set. The grid helpers work on CurrentIdiomData's words by X/Y
 * coordinate and depend on WordMaxLengthOfSide and IdiomWordCount, so LoadData and a level load
 * must come first. Weighted random picks over the reward tables choose template ids.
 */
using System;
using System.Collections.Generic;
using com.bribevex.SDK;
using UnityEngine;
using com.bribevex.Common;

namespace com.bribevex.Context.Game.Idiom{
    public class IdiomActivity
    {
        /// <summary>
        /// Running TiaoZhan counter copied from and saved to the role record; DataLevel wraps it
        /// into the configured level range before it is used as a data key.
        /// </summary>
        public int TiaoZhanLevel;
        /// <summary>
        /// Server-time stamp marking the start of the current TiaoZhan window; LoadData tests it
        /// with IsMaxSencondTime and restamps it with ServerTime when the window has passed.
        /// </summary>
        public long PreTiaoZhanTime;
        /// <summary>
        /// A non-zero value at load time, together with a passed window, makes LoadData advance
        /// TiaoZhanLevel by one and clear this value.
        /// </summary>
        public long TiaoZhanUseTime;
        public int TiaoZhanTimes;
        public int TiaoZhanTiShiTimes;

        /// <summary>
        /// Always at least 1 after LoadData; once it is above MaxXiuLianLevelCount, play switches
        /// to RandomLevel (see XiuLianDataLevel).
        /// </summary>
        public int XiuLianLevel;
        public long PreXiuLianTime;
        public int XiuLianTimes;
        public int XiuLianUseTime;
        /// <summary>
        /// Copied from the role in LoadData but not written back by SaveData; the SetIdiomDianGu
        /// methods read, change and save the role's dictionary directly instead.
        /// </summary>
        public IdiomDianGuCollectionSerializableDictionary IdiomDianGuDictionary;

        /// <summary>
        /// Cache of TiaoZhan levels keyed by each entry's own Level field; one download can add
        /// many levels at once, since a file holds EachFileLevelCount levels.
        /// </summary>
        public Dictionary<int, IdiomData> TiaoZhanIdiomDatas = new Dictionary<int, IdiomData>();
        /// <summary>
        /// Cache of XiuLian levels, one file per level, keyed by the file's Level field.
        /// </summary>
        public Dictionary<int, IdiomXiuLianLevelData> XiuLianIdiomDatas = new Dictionary<int, IdiomXiuLianLevelData>();

        /// <summary>
        /// Assigned only when a level load was given an action, just before that action runs.
        /// </summary>
        public IdiomData CurrentIdiomData;
        public IdiomXiuLianLevelData CurrentIdiomXiuLianData;

        /// <summary>
        /// Grid side length and characters per idiom, copied from IdiomModel in LoadData; every
        /// coordinate bound in the grid helpers comes from these two values.
        /// </summary>
        public int WordMaxLengthOfSide;
        public int IdiomWordCount;

        public long TiaoZhanUseTimeXianShi;//两次体力间的总消耗时间(用于计算是否提示点睛)
        public bool IsActivityBackOpen = true;//活动返回后是否已经打开
        public int XiuLianTotal = 150;

        //ID
        public const int IdiomDianGuWordItemId = 7;

        /// <summary>
        /// Maps the running level onto 1..MaxTiaoZhanLevelCount so play cycles through the levels.
        /// With a count of 100: TiaoZhanLevel 0 gives 1, 99 gives 100, 100 gives 1 again, 250 gives
        /// 51.
        /// </summary>
        public int DataLevel {
            get {
                return TiaoZhanLevel % (ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxTiaoZhanLevelCount) + 1; //关卡数量
            }
        }

        /// <summary>
        /// Below or at the configured maximum this is the real XiuLian level; past it the saved
        /// RandomLevel is played instead.
        /// </summary>
        public int XiuLianDataLevel {
            get {
                if (IsMaxXiuLianLevel) {
                    return RandomLevel;
                }
                return XiuLianLevel;
            }
        }

        /// <summary>
        /// Saved as XiuLianRandomLevel and forced to at least 1 in LoadData; replaced by
        /// GetRandomLevel.
        /// </summary>
        public int RandomLevel;

        /// <summary>
        /// Strictly greater: with a maximum of 150, level 150 is still a regular level and 151
        /// switches to random levels.
        /// </summary>
        public bool IsMaxXiuLianLevel {
            get {
                return XiuLianLevel > ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxXiuLianLevelCount;
            }
        }

        public void LoadData()
        {
            WordMaxLengthOfSide = IdiomModel.Instance.WordMaxLengthOfSide;
            IdiomWordCount = IdiomModel.Instance.IdiomWordCount;
            RoleSetting roleSetting = UnitySDKManager.Instance.GameRecord.Role;
            TiaoZhanLevel = roleSetting.TiaoZhanLevel;
            PreTiaoZhanTime = roleSetting.PreTiaoZhanTime;
            TiaoZhanUseTime = roleSetting.TiaoZhanUseTime;
            TiaoZhanTimes = roleSetting.TiaoZhanTimes;
            TiaoZhanTiShiTimes = roleSetting.TiaoZhanTiShiTimes;

            // A fresh record stores 0, and Max lifts it to 1 so level lookups and
            // IsMaxXiuLianLevel start from the first level.
            XiuLianLevel = Mathf.Max(1, roleSetting.XiuLianLevel);
            PreXiuLianTime = roleSetting.PreXiuLianTime;
            XiuLianTimes = roleSetting.XiuLianTimes;
            XiuLianUseTime = roleSetting.XiuLianUseTime;
            IdiomDianGuDictionary = roleSetting.IdiomDianGuDictionary;
            RandomLevel = Math.Max(1, roleSetting.XiuLianRandomLevel);

            // This check must run before the block below, because that block overwrites
            // PreTiaoZhanTime with ServerTime and the window test would then see a fresh stamp.
            // The level only advances if a run had recorded time and a stamp existed.
            if (TiaoZhanUseTime != 0 && PreTiaoZhanTime != 0 && ManagerMediator.SystemTimeManager.IsMaxSencondTime(PreTiaoZhanTime)) {
                TiaoZhanUseTime = 0;
                TiaoZhanLevel++;
            }

            // A passed window clears the per-window attempt and hint counts and starts a new
            // window; a zero stamp is passed straight to IsMaxSencondTime here.
            if (ManagerMediator.SystemTimeManager.IsMaxSencondTime(PreTiaoZhanTime)) {
                TiaoZhanTiShiTimes = 0;
                TiaoZhanTimes = 0;
                PreTiaoZhanTime = ManagerMediator.SystemTimeManager.ServerTime;
            }

            // Same rule as the TiaoZhan block above, in the same order, applied to the XiuLian
            // counters.
            if (XiuLianUseTime != 0 && PreXiuLianTime != 0 && ManagerMediator.SystemTimeManager.IsMaxSencondTime(PreXiuLianTime)) {
                XiuLianUseTime = 0;
                XiuLianLevel++;
            }

            if (ManagerMediator.SystemTimeManager.IsMaxSencondTime(PreXiuLianTime)) {
                XiuLianTimes = 0;
                PreXiuLianTime = ManagerMediator.SystemTimeManager.ServerTime;
            }
            // Persists the adjusted counters before any download starts, so the reset is saved
            // even if a later fetch fails.
            SaveData();

            // Preloads without an action, so these calls only fill the caches and do not set the
            // current level data.
            PreloadIdiomData(DataLevel);
            PreloadIdiomXiuLianData(XiuLianDataLevel);
        }

        /// <summary>
        /// Copies every counter field, RandomLevel included, into the role record and saves the
        /// whole game record; the DianGu dictionary is not written here.
        /// </summary>
        public void SaveData()
        {
            UnitySDKManager.Instance.GameRecord.Role.TiaoZhanLevel = TiaoZhanLevel;
            UnitySDKManager.Instance.GameRecord.Role.PreTiaoZhanTime = PreTiaoZhanTime;
            UnitySDKManager.Instance.GameRecord.Role.TiaoZhanUseTime = TiaoZhanUseTime;
            UnitySDKManager.Instance.GameRecord.Role.TiaoZhanTiShiTimes = TiaoZhanTiShiTimes;
            UnitySDKManager.Instance.GameRecord.Role.TiaoZhanTimes = TiaoZhanTimes;

            UnitySDKManager.Instance.GameRecord.Role.XiuLianLevel = XiuLianLevel;
            UnitySDKManager.Instance.GameRecord.Role.PreXiuLianTime = PreXiuLianTime;
            UnitySDKManager.Instance.GameRecord.Role.XiuLianTimes = XiuLianTimes;
            UnitySDKManager.Instance.GameRecord.Role.XiuLianUseTime = XiuLianUseTime;
            UnitySDKManager.Instance.GameRecord.Role.XiuLianRandomLevel = RandomLevel;

            UnitySDKManager.Instance.GameRecord.Save();
        }

        public void PreloadIdiomData(int level)
        {
            SetIdiomDataByTiaoZhanLevel(level);
        }

        /// <summary>
        /// Before resolving the playable level it prefetches the cache key TiaoZhanLevel + 1, which
        /// equals DataLevel until the counter wraps past the level count. It then loads DataLevel
        /// and hands it to the action.
        /// </summary>
        public void CurrentLevel(Action action)
        {
            if (!TiaoZhanIdiomDatas.ContainsKey(TiaoZhanLevel + 1)) {
                PreloadIdiomData(TiaoZhanLevel + 1);
            }
            SetIdiomDataByTiaoZhanLevel(DataLevel, action);
        }

        /// <summary>
        /// On a cache hit the action runs at once, inside this call; on a miss it runs later from
        /// the download callback, or never if the file lacks the level. Either way the level's
        /// explanation file is requested afterwards.
        /// </summary>
        public void SetIdiomDataByTiaoZhanLevel(int level, Action action = null)
        {
            if (TiaoZhanIdiomDatas.ContainsKey(level)) {
                if (action != null)
                {
                    CurrentIdiomData = TiaoZhanIdiomDatas[level];
                    action();
                }
                SetIdiomExplain(level);
                return;
            }
            // Levels are grouped into numbered files starting at 1; with EachFileLevelCount 50,
            // levels 1 to 50 map to file 1 and level 51 to file 2, since (51 - 1) / 50 + 1 = 2.
            int fileIndex = (level - 1) / ManagerMediator.ConfigManager.IdiomConstantsConfig.EachFileLevelCount + 1;
            string fileName = string.Format(PathUtils.IdiomTiaoZhanCDNFilePath, fileIndex);
            // Every level in the file is initialised and cached, not just the requested one.
            // Levels already cached are logged and skipped, so a second download of the same file
            // keeps the first copies.
            ManagerMediator.HttpManager.DownloadFile(fileName, delegate(string str) {
                IdiomLevelData idiomLevelData = JsonUtility.FromJson<IdiomLevelData>(str);
                for (int i = 0; i < idiomLevelData.IdiomDatas.Count; i++) {
                    if (TiaoZhanIdiomDatas.ContainsKey(idiomLevelData.IdiomDatas[i].Level)) {
                        LogManager.LogError("IdiomDatas already exist key: ", idiomLevelData.IdiomDatas[i].Level);
                    } else {
                        idiomLevelData.IdiomDatas[i].Init();
                        TiaoZhanIdiomDatas.Add(idiomLevelData.IdiomDatas[i].Level, idiomLevelData.IdiomDatas[i]);
                    }
                }

                // If the file does not contain the requested level, an error is logged and the
                // action is never called.
                if (!TiaoZhanIdiomDatas.ContainsKey(level)) {
                    LogManager.LogError("IdiomDatas don`t Level : ", level);
                    return;
                }
                if (action != null)
                {
                    CurrentIdiomData = TiaoZhanIdiomDatas[level];
                    action();
                }
                SetIdiomExplain(level);//加载答案解析数据
            });
        }

        /// <summary>
        /// Does nothing for levels that are not cached yet or already have their explanation.
        /// Otherwise it downloads that level's own explanation file and attaches the parsed result
        /// when the download finishes.
        /// </summary>
        public void SetIdiomExplain(int level)
        {
            if (!TiaoZhanIdiomDatas.ContainsKey(level)) return;
            if (TiaoZhanIdiomDatas[level].IdiomExplainLevelData != null)
                return;

            string filename = string.Format(PathUtils.IdiomTiaoZhanExplainCDNFilePath, level);
            ManagerMediator.HttpManager.DownloadFile(filename, delegate(string str) {
                TiaoZhanIdiomDatas[level].IdiomExplainLevelData = JsonUtility.FromJson<IdiomExplainLevelData>(str);
            });
        }

        /// <summary>
        /// 如果已选择点击，则优先选择同部首 否则就按从左到右 从上到下的顺序
        /// 11 21 31 41 51
        /// 12 22 32 42 52
        /// 13 23 33 43 53
        /// 14 24 34 44 54
        /// 15 25 35 45 55
        /// </summary>
        public int GetNextAnswerIndex(List<int> indexs)
        {
            // First pass: for each clicked index in order, look for an answer cell in that cell's
            // row or column via GetFirstAnswerIndex, stopping at the first hit. If there is no
            // hit, or no clicks, the fallback scans all answers for the next cell.
            int nextIndex = -1;
            if (indexs != null) {
                for (int i = 0; i < indexs.Count; i++) {
                    IdiomWord clickWord = CurrentIdiomData.IdiomWords[indexs[i]];
                    nextIndex = GetFirstAnswerIndex(clickWord.X, clickWord.Y);
                    if (nextIndex != -1) break;
                }
            }

            if (indexs == null || nextIndex == -1) {
                // WordMaxLengthOfSide lies outside the grid, so nextX equal to it means nothing
                // has been picked yet.
                int nextX = WordMaxLengthOfSide;
                int nextY = WordMaxLengthOfSide;
                for (int i = 0; i < CurrentIdiomData.Answers.Count; i++) {
                    int answerIndex = CurrentIdiomData.Answers[i];
                    IdiomWord idiomWord = CurrentIdiomData.GetIdiomWord(answerIndex);
                    if (idiomWord == null) continue;
                    if (idiomWord.IsDone) continue;
                    // Among answers that are not done, it keeps the one with the smallest X + Y,
                    // skipping sign words, and replaces a picked sign word with any non-sign word.
                    // A candidate at (2,0) is taken first and then replaced by one at (0,1), since
                    // 1 < 2; ties keep the earlier answer. The first condition short-circuits
                    // while nothing is picked, so IdiomWords[nextIndex] is read only after a pick.
                    if (nextX == WordMaxLengthOfSide 
                        || ((idiomWord.X + idiomWord.Y) < (nextX + nextY) && !idiomWord.IsSignWord) 
                        || (CurrentIdiomData.IdiomWords[nextIndex].IsSignWord && !idiomWord.IsSignWord)) {
                        nextX = idiomWord.X;
                        nextY = idiomWord.Y;
                        nextIndex = answerIndex;
                    }
                }
            }
            // Returns -1 when every answer cell is done or cannot be resolved.
            return nextIndex;
        }

        public bool IsAllSign = false;
        /// <summary>
        /// True when each resolvable answer cell is used, including when Answers is empty.
        /// IsAllSign is cleared first and set only on a true result, so it mirrors the latest call.
        /// </summary>
        public bool IsAllFull()
        {
            IsAllSign = false;
            for (int i = 0; i < CurrentIdiomData.Answers.Count; i++) {
                int answerIndex = CurrentIdiomData.Answers[i];
                IdiomWord idiomWord = CurrentIdiomData.GetIdiomWord(answerIndex);
                if (idiomWord == null) continue;
                if (!idiomWord.IsUsed) return false;
            }
            IsAllSign = true;
            return true;
        }

        /// <summary>
        /// Checks every word on the grid, not just the answers; done words are skipped, and all the
        /// others must be right.
        /// </summary>
        public bool IsAllRight()
        {
            for (int i = 0; i < CurrentIdiomData.IdiomWords.Count; i++) {
                IdiomWord idiomWord = CurrentIdiomData.IdiomWords[i];
                if (idiomWord.IsDone) continue;
                if (!idiomWord.IsRight) return false;
            }
            return true;
        }

        public bool IsHaveBox = false;
        public bool IsGetWord = false;

        /// <summary>
        /// 获取部首答案index，优先部首
        /// </summary>
        /// <returns></returns>
        public int GetFirstAnswerIndex(int x, int y)
        {
            // Left scan: walks from x - 1 toward start and ends at the first gap. It keeps
            // overwriting, so it ends with the farthest non-sign answer in the contiguous run.
            // With IdiomWordCount 4 and x = 6, start is 1 and the scan visits 5, 4, 3, 2, 1.
            int answerIndexLeft = -1;
            if (x > 0) {
                int start = Math.Max(0, x - IdiomWordCount - 1);
                for (int i = x - 1; i >= start; i--) {
                    int index = GetIdiomWordIndexByCoordinate(i, y);
                    if (index == -1) break;
                    IdiomWord idiomWord = CurrentIdiomData.IdiomWords[index];
                    if (CurrentIdiomData.IsAnswer(index) && !idiomWord.IsSignWord) answerIndexLeft = index;
                }
            }

            // The right scan runs only when the left found nothing; it takes the nearest non-done,
            // non-sign answer. Sign words are stepped over without ending the scan, and end stops
            // at the grid edge.
            if (answerIndexLeft == -1) {
                int end = Math.Min(WordMaxLengthOfSide - 1, x + IdiomWordCount - 1);
                for (int i = x + 1; i <= end; i++) {
                    int index = GetIdiomWordIndexByCoordinate(i, y);
                    if (index == -1) break;
                    IdiomWord idiomWord = CurrentIdiomData.IdiomWords[index];
                    if (idiomWord.IsSignWord) continue;
                    if (CurrentIdiomData.IsAnswer(index) && !idiomWord.IsDone && answerIndexLeft == -1) {
                        answerIndexLeft = index;
                    }
                }
            }

            // The column is searched the same way: upward first for the farthest non-sign answer,
            // then downward for the nearest open one if nothing was found above.
            int answerIndexUp = -1;
            if (y > 0 && answerIndexUp == -1) {
                int start = Math.Max(0, y - IdiomWordCount - 1);
                for (int i = y - 1; i >= start; i--) {
                    int index = GetIdiomWordIndexByCoordinate(x, i);
                    if (index == -1) break;
                    IdiomWord idiomWord = CurrentIdiomData.IdiomWords[index];
                    if (CurrentIdiomData.IsAnswer(index) && !idiomWord.IsSignWord) answerIndexUp = index;
                }
            }

            if (answerIndexUp == -1) {
                int end = Math.Min(WordMaxLengthOfSide - 1, y + IdiomWordCount - 1);
                for (int i = y + 1; i <= end; i++) {
                    int index = GetIdiomWordIndexByCoordinate(x, i);
                    if (index == -1) break;
                    IdiomWord idiomWord = CurrentIdiomData.IdiomWords[index];
                    if (idiomWord.IsSignWord) continue;
                    if (CurrentIdiomData.IsAnswer(index) && !idiomWord.IsDone && answerIndexUp == -1) {
                        answerIndexUp = index;
                    }
                }
            }

            // When both directions found a candidate, the ternary compares the candidate word
            // indices with x and y to choose one. With a single candidate that one is returned,
            // and -1 when neither direction found one.
            if (answerIndexUp != -1 && answerIndexLeft != -1) {
                return answerIndexLeft > x || answerIndexUp < y ? answerIndexLeft : answerIndexUp;
            }
            return answerIndexLeft != -1 ? answerIndexLeft : answerIndexUp;
        }

        /// <summary>
        /// Collects the idiom through a cell: the cell itself first, then neighbours leftward or
        /// upward, nearest first, then rightward or downward only while the list is still short.
        /// The list is in that order, not in grid order. A gap ends each side.
        /// </summary>
        public List<int> GetIdiomIndexs(int index, bool isHorizontal) //获取成语
        {
            IdiomWord idiomWord = CurrentIdiomData.GetIdiomWord(index);
            if (idiomWord == null) return null;

            List<int> indexList = new List<int>();
            indexList.Add(index);

            int x = idiomWord.X;
            int y = idiomWord.Y;

            if (isHorizontal) {
                if (x > 0) {
                    // The backward scan can reach IdiomWordCount + 1 cells; with 4 per idiom and x
                    // = 3 it visits 2, 1, 0, giving four entries, so the forward scan is skipped.
                    int start = Math.Max(0, x - IdiomWordCount - 1);
                    for (int i = x - 1; i >= start; i--) {
                        int newIndex = GetIdiomWordIndexByCoordinate(i, y);
                        if (newIndex == -1) break;
                        indexList.Add(newIndex);
                    }
                }

                if (indexList.Count < IdiomWordCount) {
                    int end = Math.Min(WordMaxLengthOfSide - 1, x + IdiomWordCount - 1);
                    for (int i = x + 1; i <= end; i++) {
                        int newIndex = GetIdiomWordIndexByCoordinate(i, y);
                        if (newIndex == -1) break;
                        indexList.Add(newIndex);
                    }
                }
            }
            else {
                if (y > 0) {
                    int start = Math.Max(0, y - IdiomWordCount - 1);
                    for (int i = y - 1; i >= start; i--) {
                        int newIndex = GetIdiomWordIndexByCoordinate(x, i);
                        if (newIndex == -1) break;
                        indexList.Add(newIndex);
                    }
                }

                if (indexList.Count < IdiomWordCount) {
                    int end = Math.Min(WordMaxLengthOfSide - 1, y + IdiomWordCount - 1);
                    for (int i = y + 1; i <= end; i++) {
                        int newIndex = GetIdiomWordIndexByCoordinate(x, i);
                        if (newIndex == -1) break;
                        indexList.Add(newIndex);
                    }
                }
            }
            // Any result that is not exactly one idiom long, too short or too long, gives null, as
            // does a missing starting word.
            if (indexList.Count != IdiomWordCount) return null;
            return indexList;
        }

        /// <summary>
        /// Out-of-grid coordinates are logged and give -1, as do empty cells. The search is linear
        /// over IdiomWords and returns the first word at that position.
        /// </summary>
        public int GetIdiomWordIndexByCoordinate(int x, int y)
        {
            if (x < 0 || x >= WordMaxLengthOfSide || y < 0 || y >= WordMaxLengthOfSide) //坐标超出范围
            {
                LogManager.LogErrorFormat("Coordinate out rang: x:{0} y:{1}", x, y);
                return -1;
            }
            for (int i = 0; i < CurrentIdiomData.IdiomWords.Count; i++) {
                if (CurrentIdiomData.IdiomWords[i].X == x && CurrentIdiomData.IdiomWords[i].Y == y)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Groups word indices by anti-diagonal X + Y from 0 up to 2 * (side - 1), top-left to
        /// bottom-right. On a 5-wide grid that is sums 0 to 8; empty diagonals are left out, and
        /// each group keeps IdiomWords order.
        /// </summary>
        public List<List<int>> GetSortIndexsLeftUpToRightDown() //排序左上角到右下
        {
            List<List<int>> sortWords = new List<List<int>>();
            int count = 0;
            for (int i = 0, max = (WordMaxLengthOfSide - 1) * 2; i <= max; i++) {
                List<int> slash = new List<int>();
                for (int j = 0; j < CurrentIdiomData.IdiomWords.Count; j++) {
                    IdiomWord idiomWord = CurrentIdiomData.IdiomWords[j];
                    if ((idiomWord.X + idiomWord.Y) == i) {
                        slash.Add(j);
                        count++;
                    }
                }
                if (slash.Count > 0) {
                    sortWords.Add(slash);
                }
            }
            return sortWords;
        }

        /// <summary>
        /// Same diagonal grouping as above, but words marked IsHint are left out, so a diagonal
        /// holding only hint words yields no group.
        /// </summary>
        public List<List<int>> GetSortNotHintIndexsLeftUpToRightDown() //排序左上角到右下
        {
            List<List<int>> sortWords = new List<List<int>>();
            int count = 0;
            for (int i = 0, max = (WordMaxLengthOfSide - 1) * 2; i <= max; i++) {
                List<int> slash = new List<int>();
                for (int j = 0; j < CurrentIdiomData.IdiomWords.Count; j++) {
                    IdiomWord idiomWord = CurrentIdiomData.IdiomWords[j];
                    if(idiomWord.IsHint)continue;
                    if ((idiomWord.X + idiomWord.Y) == i) {
                        slash.Add(j);
                        count++;
                    }
                }
                if (slash.Count > 0) {
                    sortWords.Add(slash);
                }
            }
            return sortWords;
        }

        /// <summary>
        /// Only answer cells that are not done can change the result: a non-sign cell clears IsDone
        /// and a wrong cell clears IsRight. Flags that are never cleared keep the value a new
        /// IdiomState starts with. indexs must not be null.
        /// </summary>
        public IdiomState GetIdiomState(List<int> indexs)
        {
            IdiomState state = new IdiomState();
            for (int i = 0; i < indexs.Count; i++) {
                IdiomWord idiomWord = CurrentIdiomData.GetIdiomWord(indexs[i]);
                if (CurrentIdiomData.IsAnswer(indexs[i]) && !idiomWord.IsDone) {
                    if (!idiomWord.IsSignWord) state.IsDone = false;
                    if (!idiomWord.IsRight) state.IsRight = false;
                }
            }
            return state;
        }

        /// <summary>
        /// Weighted pick: roll in [0, WeightTotal) and walk the rows in table order, summing only
        /// positive weights; the first row whose running sum exceeds the roll wins. For weights 5,
        /// 0, 3 and a total of 8, rolls 0 to 4 pick the first row and 5 to 7 the third. A roll not
        /// below the sum of positive weights picks nothing, and the loop rolls again.
        /// </summary>
        public int GetTiaoZhanRewardTemplateId()
        {
            int templateId = -1;
            int totalWeight = TableTemplateTiaoZhan.WeightTotal;
            while (templateId == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateTiaoZhan>(templateId).Weight<=0) {
                int randomNum = UnityEngine.Random.Range(0, totalWeight);
                int wight = 0;
                bool isDone = false;
                ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateTiaoZhan>(delegate(TableTemplateTiaoZhan tableRow) {
                    if (tableRow.Weight <= 0) return;
                    wight += tableRow.Weight;
                    if (!isDone && wight > randomNum) {
                        templateId = tableRow.TemplateId;
                        isDone = true;
                    }
                });
            }
            return templateId;
        }

        /// <summary>
        /// Uniform pick over the DianGu word list; the list is expected to be non-empty.
        /// </summary>
        public TableTemplateDianGuWord GetIdiomDianWordId() 
        {
            List<TableTemplateDianGuWord> list = TableTemplateDianGuWord.IdiomDianGuList;
            int index = UnityEngine.Random.Range(0, list.Count);
            return list[index];
        }

        /// <summary>
        /// Adds one to the counter at index for the template's entry, creating the entry with one
        /// zero counter per character of template.Idiom. index must be below that length. Once
        /// every counter is at least 1 the entry becomes collected and is not unset here. With four
        /// characters, [1,0,2,1] plus index 1 gives [1,1,2,1], which marks it collected.
        /// </summary>
        public void SetIdiomDianGuDictionary(TableTemplateDianGuWord template,int index)
        {
            IdiomDianGuCollectionSerializableDictionary dictionary = UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary;
            int templateId = template.TemplateId;
            if (!dictionary.ContainsKey(templateId)) {
                List<int> wordNums = new List<int>();
                for (int i = 0; i < template.Idiom.Length; i++) {
                    wordNums.Add(0);
                }
                dictionary.Add(templateId, new RoleSetting.IdiomDianGuData(wordNums, true, false, true));
            }
            dictionary[templateId].WordNums[index]++;
            if (!dictionary[templateId].IsCollected) {
                bool isCollected = true;
                List<int> nums = dictionary[templateId].WordNums;
                foreach (int item in nums) {
                    if (item <= 0) {
                        isCollected = false;
                        break;
                    }
                }
                dictionary[templateId].IsCollected = isCollected;
            }
            // Reassigns the dictionary to the role, then saves the whole game record immediately.
            UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary = dictionary;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// Clears IsFirstGet on an existing entry and saves; with no entry for the template it
        /// returns without saving.
        /// </summary>
        public void SetIdiomDianGuDictionaryFirstGet(TableTemplateDianGuWord template)
        {
            IdiomDianGuCollectionSerializableDictionary dictionary = UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary;
            int templateId = template.TemplateId;
            if (!dictionary.ContainsKey(templateId))
            {
                return;
            }
            dictionary[templateId].IsFirstGet = false;
            UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary = dictionary;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// Clears IsFirstReward on an existing entry and saves; with no entry it does nothing.
        /// </summary>
        public void SetIdiomDianGuDictionaryFirstGetReward(TableTemplateDianGuWord template)
        {
            IdiomDianGuCollectionSerializableDictionary dictionary = UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary;
            int templateId = template.TemplateId;
            if (!dictionary.ContainsKey(templateId))
            {
                return;
            }
            dictionary[templateId].IsFirstReward = false;
            UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary = dictionary;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// Lowers every counter of an existing entry by one, for example [1,1,2,1] to [0,0,1,0]. No
        /// lower bound is applied and IsCollected is left as it is.
        /// </summary>
        public void SetIdiomDianGuDictionaryWordNum(TableTemplateDianGuWord template)
        {
            IdiomDianGuCollectionSerializableDictionary dictionary = UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary;
            int templateId = template.TemplateId;
            if (!dictionary.ContainsKey(templateId))
            {
                return;
            }
            for (int i = 0; i < dictionary[templateId].WordNums.Count; i++)
            {
                dictionary[templateId].WordNums[i]--;
            }
            UnitySDKManager.Instance.GameRecord.Role.IdiomDianGuDictionary = dictionary;
            UnitySDKManager.Instance.GameRecord.Save();
        }

        /// <summary>
        /// Same weighted pick as GetTiaoZhanRewardTemplateId, over the XiuLian reward table.
        /// </summary>
        public int GetXiuLianRewardTemplateId()
        {
            int templateId = -1;
            int totalWeight = TableTemplateXiuLian.WeightTotal;
            while (templateId == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateXiuLian>(templateId).Weight <= 0)
            {
                int randomNum = UnityEngine.Random.Range(0, totalWeight);
                int wight = 0;
                bool isDone = false;
                ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateXiuLian>(delegate (TableTemplateXiuLian tableRow) {
                    if (tableRow.Weight <= 0) return;
                    wight += tableRow.Weight;
                    if (!isDone && wight > randomNum)
                    {
                        templateId = tableRow.TemplateId;
                        isDone = true;
                    }
                });
            }
            return templateId;
        }

        public void PreloadIdiomXiuLianData(int level)
        {
            SetIdiomDataByXiuLianLevel(level);
        }

        /// <summary>
        /// Past the maximum level it loads the current RandomLevel for the action. Without an
        /// action it then draws a new RandomLevel, saves it and prefetches that level. Below the
        /// maximum it prefetches XiuLianLevel + 1, loads the current level and saves. On a cache
        /// hit the action runs before SaveData.
        /// </summary>
        public void CurrentXiuLianLevel(Action action)
        {
            if (IsMaxXiuLianLevel)
            {
                SetIdiomDataByXiuLianLevel(XiuLianDataLevel, action);
                if (action == null)
                {
                    RandomLevel = GetRandomLevel();
                }
                SaveData();
                if (!XiuLianIdiomDatas.ContainsKey(RandomLevel))
                {
                    PreloadIdiomXiuLianData(RandomLevel);
                }
            }
            else
            {
                if (!XiuLianIdiomDatas.ContainsKey(XiuLianLevel + 1))
                {
                    PreloadIdiomXiuLianData(XiuLianLevel + 1);
                }
                SetIdiomDataByXiuLianLevel(XiuLianDataLevel, action);
                SaveData();
            }
        }

        /// <summary>
        /// The first draw covers 1 to MaxXiuLianLevelCount, since Range's int upper bound is
        /// exclusive. Redraws, made while the result equals the current RandomLevel, use an upper
        /// bound one lower. With a maximum of 150 and RandomLevel 7, a draw of 7 is redrawn from 1
        /// to 149. The result is stored but not saved here.
        /// </summary>
        public int GetRandomLevel()
        {
            int num = UnityEngine.Random.Range(1, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxXiuLianLevelCount + 1);
            while (num == RandomLevel)
            {
                num = UnityEngine.Random.Range(1, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxXiuLianLevelCount);
            }
            RandomLevel = num;
            return RandomLevel;
        }

        /// <summary>
        /// One file per level; on a cache hit the action, if any, runs at once. After a download
        /// each entry is initialised, and the callback reads the cache under level, so the file's
        /// Level must equal the level requested.
        /// </summary>
        public void SetIdiomDataByXiuLianLevel(int level, Action action = null)
        {
            if (XiuLianIdiomDatas.ContainsKey(level))
            {
                if (action != null)
                {
                    CurrentIdiomXiuLianData = XiuLianIdiomDatas[level];
                    action();
                }
                return;
            }
            string fileName = string.Format(PathUtils.IdiomXiuLianCDNFilePath, level);
            ManagerMediator.HttpManager.DownloadFile(fileName, delegate (string str) {
                IdiomXiuLianLevelData idiomLevelData = JsonUtility.FromJson<IdiomXiuLianLevelData>(str);
                for (int i = 0; i < idiomLevelData.IdiomDatas.Count; i++)
                {
                    idiomLevelData.IdiomDatas[i].Init();
                    // IsMaxXiuLianLevel is read when the download completes, not when it was
                    // requested. Only beyond the maximum level do entries get InitId and a sort
                    // into ascending Id order.
                    if (IsMaxXiuLianLevel)
                    {
                        idiomLevelData.IdiomDatas[i].InitId();
                    }
                }

                if (IsMaxXiuLianLevel)
                {
                    idiomLevelData.IdiomDatas.Sort((IdiomXiuLianData a, IdiomXiuLianData b) => { 
                        return a.Id.CompareTo(b.Id);
                    });
                }

                // An entry is added only if the requested level is not cached yet, so a duplicate
                // download of the same level keeps the first copy.
                if (!XiuLianIdiomDatas.ContainsKey(level))
                {
                    XiuLianIdiomDatas.Add(idiomLevelData.Level, idiomLevelData);
                }
                if (action != null) {
                    CurrentIdiomXiuLianData = XiuLianIdiomDatas[level];
                    action();
                }
            });
        }

        //XiuLian
        public string LevelGuangIcon(int level)
        {
            // Integer division puts three levels on each image tier: levels 0 to 2 give Lv1, 3 to
            // 5 give Lv2 and 6 gives Lv3.
            return string.Format("Image_XiuLian_GuangHuan_Lv{0}", level / 3 + 1);
        }
        public string LevelBodyIcon(int level)
        {
            return string.Format("Image_XiuLian_Body_Lv{0}", level / 3 + 1);
        }
        public string LevelHeadIcon(int level)
        {
            return string.Format("Image_XiuLian_Head_Lv{0}", level / 3 + 1);
        }
        public string LevelHeadBiaoQing(string biaoQing)
        {
            return string.Format("Image_XiuLian_BiaoQing_{0}", biaoQing);
        }
        /// <summary>
        /// index -1 selects the first image name format. Any other index selects the second format,
        /// with the index appended straight after the icon: icon "A" with index 2 gives
        /// "Image_ShouJi_DaTu_A2".
        /// </summary>
        public string DianGuIcon(string icon, int index= -1)
        {
            if (index == -1)
            {
                return string.Format("Image_ShouJi_XiaoTu_{0}", icon);
            }
            return string.Format("Image_ShouJi_DaTu_{0}{1}", icon, index);
        }

        /// <summary>
        /// Same weighted pick as the other reward methods, over the DianGu reward table.
        /// </summary>
        public int GetDianGuRewardTemplateId()
        {
            int templateId = -1;
            int totalWeight = TableTemplateDianGu.WeightTotal;
            while (templateId == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateDianGu>(templateId).Weight <= 0)
            {
                int randomNum = UnityEngine.Random.Range(0, totalWeight);
                int wight = 0;
                bool isDone = false;
                ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateDianGu>(delegate (TableTemplateDianGu tableRow) {
                    if (tableRow.Weight <= 0) return;
                    wight += tableRow.Weight;
                    if (!isDone && wight > randomNum)
                    {
                        templateId = tableRow.TemplateId;
                        isDone = true;
                    }
                });
            }
            return templateId;
        }
    }
}
