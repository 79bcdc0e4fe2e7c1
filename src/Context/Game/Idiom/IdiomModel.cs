/*
 * Holds the player's progress for the idiom puzzle game and the grid logic for each level.
 * LoadData copies the saved role record into public fields, and SaveData writes them back. Level
 * data is downloaded per file block, parsed from JSON and cached in IdiomDatas. CurrentIdiomData
 * is replaced only when a caller passes a callback. The grid helpers all read CurrentIdiomData, so
 * it must be set before they are used. They use list positions in CurrentIdiomData.IdiomWords as
 * indices, map x/y cells to those positions, and find runs of IdiomWordCount cells, barriers and
 * the next answer cell. TiLi is not saved directly; it is rebuilt on load from RecoverTiLiEndTime,
 * which is a server-time deadline in milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.SDK;
using IFix;
using jalrorio;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
	public class IdiomModel : Singleton<IdiomModel>, IModelSingleton
	{
		// 游戏关卡
		public int Level;
		public int RandomLevel;
		/// <summary>
		/// Server time in milliseconds at which TiLi reaches MaxTiLiCount; 0 means it is already
		/// full and no recovery is running.
		/// </summary>
		public long RecoverTiLiEndTime;
		/// <summary>
		/// Snapshot of the TiLi value stored in the record at load time, taken before
		/// SetTiLiAndStartRecoverTime recomputes TiLi from the deadline.
		/// </summary>
		public int LastTiLi;
		public int TiLi;
		public int Gold;
		public int HintCount;
		public int DeblockingCount;
		public int TurntableCouont;
		public bool LastLevelIsPass;
		public bool FirstRedPacketIsGet;
		public long LastTimeTurntable;
		public int RemainTimesTurntable;
		public int RoleLevel;
		public int HomeLevel;
		public int XunXianTimes;
		public List<int> GodFriends;
		/// <summary>
		/// Cache of parsed level data keyed by level number. Whole file blocks are added at once,
		/// so it also holds neighbouring levels.
		/// </summary>
		public Dictionary<int, IdiomData>IdiomDatas = new Dictionary<int, IdiomData>();
		/// <summary>
		/// The level the grid helpers operate on. Preloading does not touch it; only
		/// SetIdiomDataByLevel with a non-null callback assigns it.
		/// </summary>
		public IdiomData CurrentIdiomData;
		public bool IsOpenBeginner;
		public long LastGetRedPacketTime;
		public bool CurrentLevelIsUsedReadyRedPacket;
		public int CurrentLevelRedPacketCount;
		public int TotalRightIdiomCount;
		public int PromotePopupId;
		public long LastOperationTime;
		public bool IsPopupBigRedPacket;
		public const int EveryLevelMaxRedPacketCount = 2;
		public const int XianYouItemId = 6;
		public IdiomActivity IdiomActivity;
		public bool IsMainPre;
		/// <summary>
		/// -1 is the "not read yet" sentinel for the lazy caches in MaxTiLiCount and
		/// EveryoneTiLiRecoverTime, so each config value is read once and then reused.
		/// </summary>
		private int tiliCount = -1;
		private int tiliTime = -1;
		
		public IdiomModel()
		{
		}

		public int WordMaxLengthOfSide
		{
			get
			{
				return ManagerMediator.ConfigManager.IdiomConstantsConfig.WordMaxLengthOfSide;
			}
		}
		
		public int WordSize
		{
			get
			{
				return ManagerMediator.ConfigManager.IdiomConstantsConfig.WordSize;
			}
		}
        
		public int WordInterval
		{
			get
			{
				return ManagerMediator.ConfigManager.IdiomConstantsConfig.WordInterval;
			}
		}
        
		public int IdiomWordCount
		{
			get
			{
				return ManagerMediator.ConfigManager.IdiomConstantsConfig.IdiomWordCount;
			}
		}
		
		public int MaxTiLiCount
		{
			get
			{
				if (tiliCount < 0)
				{
					tiliCount = ConfigManager.AppInfoConfig.GetAppMaxTiliCount();
				}
				return tiliCount;
			}
		}
		
		public int LookVideoGetTiLiCount
		{
			get
			{
				return ManagerMediator.ConfigManager.IdiomConstantsConfig.LookVideoGetTiLiCount;
			}
		}
		
		public int EveryoneTiLiRecoverTime
		{
			get
			{
				if (tiliTime < 0)
				{
					tiliTime = ConfigManager.AppInfoConfig.GetAppTiliTime();
				}
				return tiliTime;
			}
		}

		/// <summary>
		/// Levels beyond MaxLevelCount replay a randomly chosen earlier level, so data lookups use
		/// RandomLevel instead of Level.
		/// </summary>
		public int DataLevel
		{
			get
			{
				if (Level > ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount)
				{
					return RandomLevel;
				}

				return Level;
			}
		}
		
		/// <summary>
		/// Its value is divided by EveryoneTiLiRecoverTime in SetTiLiAndStartRecoverTime, so it is
		/// read in that same unit; one unit is subtracted from the raw remaining time.
		/// </summary>
		public long RemainRecoverTiLiTime
		{
			get
			{
				return ManagerMediator.SystemTimeManager.GetCurrentTimeToTargerTime(RecoverTiLiEndTime) - 1;
			}
		}
		
		/// <summary>
		/// Removes the time owed for every missing point except the one currently recovering.
		/// Example with MaxTiLiCount 5, TiLi 2 and 300 per point: lefttime 700 gives 700 -
		/// (5-2-1)*300 = 100 left for the next point.
		/// </summary>
		public int RemainRecoverOneTiLiTime(int lefttime)
		{
			var time = lefttime - ((MaxTiLiCount - TiLi - 1) * EveryoneTiLiRecoverTime);
			
			return time;
		}
		
		public bool IsMaxTiLi
		{
			get
			{
				return TiLi >= MaxTiLiCount;
			}
		}
		
		/// <summary>
		/// Order matters: LoadData must fill Level/RandomLevel before DataLevel is used to preload,
		/// and the daily observer resets the turntable count and persists it.
		/// </summary>
		public void Init()
		{
			IdiomActivity = new IdiomActivity();
			LoadData();
			PreloadIdiomData(DataLevel);
			
			ManagerMediator.DailyRefreshTimeManager.AddZeroObserver(() =>
			{
				RemainTimesTurntable = ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxTimesTurntableEveryDay;
				SaveData();
			});
			
			// The four clips are played between muting and unmuting the Short audio channel.
			ManagerMediator.AudioManager.SetMute(SDK.Audio.AudioManager.AudioSetType.Short, true);
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			ManagerMediator.AudioManager.PlayAudio(AudioId.Close);
			ManagerMediator.AudioManager.PlayAudio(AudioId.Word);
		    ManagerMediator.AudioManager.PlayAudio(AudioId.WordSign);
		    ManagerMediator.AudioManager.SetMute(SDK.Audio.AudioManager.AudioSetType.Short, false);
		    
		    IdiomActivity.LoadData();
		}

		public void Clear()
		{
		}

		public void OnLoadData()
		{
        }

		public void OnHumanLoginBefore()
		{
		}
		
		public void OnHumanLogin()
		{
		}

		public void OnHumanLoginAfter()
		{
		}

		public void AfterEnterHallScene()
		{
		}
		
		public void Tick(float deltaTimeInSecond)
		{
		}
		
		public void LoadData()
		{
			// RoleId is set to 1 before Role is read, so the record is read for role 1.
			ManagerMediator.GameRecord.RoleId = 1;
			RoleSetting role = UnitySDKManager.Instance.GameRecord.Role;
			TiLi = role.TiLi;
			LastTiLi = TiLi;
			Gold = role.Gold;
			HintCount = role.HintCount;
			DeblockingCount = role.DeblockingCount;
			// Clamps guard against an empty or zeroed record: Level, RoleLevel and HomeLevel start
			// at 1, RandomLevel at 2, and XunXianTimes is at least 0.
			Level = Math.Max(1, role.Level);
			RandomLevel = Math.Max(2, role.RandomLevel);
			RecoverTiLiEndTime = role.RecoverTiLiEndTime;
			LastLevelIsPass = role.LastLevelIsPass;
			RoleLevel = Math.Max(1, role.RoleLevel);
			HomeLevel = Math.Max(1, role.HomeLevel);
			XunXianTimes = Math.Max(0, role.XunXianTimes);
			GodFriends = role.GodFriends;
			FirstRedPacketIsGet = role.FirstRedPacketIsGet;
			LastTimeTurntable = role.LastTimeTurntable;
            PromotePopupId = role.PromotePopupId;
            // This replaces the stored TiLi in every branch with a value derived from
            // RecoverTiLiEndTime, so the deadline is the real source of TiLi across sessions.
            SetTiLiAndStartRecoverTime();
			
			InitTurntableTimes();
		}

		/// <summary>
		/// TiLi, TotalRightIdiomCount and the red packet fields are not written here.
		/// LastTimeTurntable is saved as the current server time rather than the field value.
		/// </summary>
		public void SaveData()
		{
			UnitySDKManager.Instance.GameRecord.Role.Gold = Gold;
			UnitySDKManager.Instance.GameRecord.Role.HintCount = HintCount;
			UnitySDKManager.Instance.GameRecord.Role.DeblockingCount = DeblockingCount;
			UnitySDKManager.Instance.GameRecord.Role.Level = Level;
			UnitySDKManager.Instance.GameRecord.Role.RandomLevel = RandomLevel;
			UnitySDKManager.Instance.GameRecord.Role.RecoverTiLiEndTime = RecoverTiLiEndTime;
			UnitySDKManager.Instance.GameRecord.Role.LastLevelIsPass = LastLevelIsPass;
			UnitySDKManager.Instance.GameRecord.Role.RoleLevel = RoleLevel;
			UnitySDKManager.Instance.GameRecord.Role.HomeLevel = HomeLevel;
			UnitySDKManager.Instance.GameRecord.Role.XunXianTimes = XunXianTimes;
			UnitySDKManager.Instance.GameRecord.Role.GodFriends = GodFriends;
			UnitySDKManager.Instance.GameRecord.Role.FirstRedPacketIsGet = FirstRedPacketIsGet;
			UnitySDKManager.Instance.GameRecord.Role.LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
			UnitySDKManager.Instance.GameRecord.Role.RemainTimesTurntable = RemainTimesTurntable;
            UnitySDKManager.Instance.GameRecord.Role.PromotePopupId = PromotePopupId;
			UnitySDKManager.Instance.GameRecord.Save();
		}
		
		/// <summary>
		/// On a new day the remaining spins go back to the daily maximum; otherwise the saved count
		/// is restored. The timestamp is then moved to now.
		/// </summary>
		public void InitTurntableTimes()
		{
			if (!ManagerMediator.SystemTimeManager.IsToday(LastTimeTurntable))
			{
				RemainTimesTurntable = ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxTimesTurntableEveryDay;
			}
			else
			{
				RemainTimesTurntable = UnitySDKManager.Instance.GameRecord.Role.RemainTimesTurntable;
			}
			LastTimeTurntable = ManagerMediator.SystemTimeManager.ServerTime;
		}

		/// <summary>
		/// A negative change is ignored unless LastLevelIsPass is true, and the first accepted
		/// spend clears that flag. Gains are capped at MaxTiLiCount. The deadline is shifted by
		/// changeCount points and clamped to now plus the time for all missing points. Example with
		/// max 5, 300 s per point, TiLi 2 and deadline now+900000: a change of -1 gives TiLi 1 and
		/// a deadline of now+1200000, which equals the clamp. A change of +1 gives TiLi 3 and
		/// now+600000.
		/// </summary>
		public void SetTiLi(int changeCount)
		{
			if (LastLevelIsPass == false && changeCount < 0)
			{
				return;
			}
			
			int tempTiLi = TiLi;
			TiLi = Math.Min(TiLi + changeCount, MaxTiLiCount);
			
			if (changeCount < 0)
			{
				LastLevelIsPass = false;
			}

			if (TiLi >= MaxTiLiCount)
			{
				RecoverTiLiEndTime = 0;
			}
			else
			{
				if (RecoverTiLiEndTime > 0)
				{
					long recoverTiLiEndTime = RecoverTiLiEndTime - changeCount * EveryoneTiLiRecoverTime * 1000L;
					long maxEndTime = ManagerMediator.SystemTimeManager.ServerTime + (MaxTiLiCount - TiLi) * EveryoneTiLiRecoverTime * 1000L;
					
					if (recoverTiLiEndTime > maxEndTime)
					{
						recoverTiLiEndTime = maxEndTime;
					}
					
					RecoverTiLiEndTime = recoverTiLiEndTime;
				}
				else
				{
					// With no running deadline, recovery starts fresh from now for every missing
					// point.
					RecoverTiLiEndTime = ManagerMediator.SystemTimeManager.ServerTime + (MaxTiLiCount - TiLi) * EveryoneTiLiRecoverTime * 1000L;
				}
			}
			
			Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
			Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.Dispatch();
			
			SaveData();
		}

		public void SetTiLiAndStartRecoverTime()
		{
			// A deadline at most 1000 ms away, or in the past (including 0), counts as already
			// recovered.
			var tiliFinished = (RecoverTiLiEndTime - ManagerMediator.SystemTimeManager.ServerTime) <= 1000;

			if (tiliFinished)
			{
				TiLi = MaxTiLiCount;
				RecoverTiLiEndTime = 0;
			}
			else
			{
				float remainTime = RemainRecoverTiLiTime;
				// Each started interval counts as one missing point. Example with 300 per point:
				// 650 remaining gives ceil(2.17) = 3, so TiLi = MaxTiLiCount - 3.
				int recoverCount = (int)Math.Ceiling(remainTime / EveryoneTiLiRecoverTime);
				
				TiLi = MaxTiLiCount - recoverCount;

				if (TiLi >= MaxTiLiCount)
				{
					TiLi = MaxTiLiCount;
					RecoverTiLiEndTime = 0;
				}
			}
		}

		/// <summary>
		/// The callback runs with CurrentIdiomData set once the data is available, which may happen
		/// after a download finishes. Past MaxLevelCount, a null callback also draws a new
		/// RandomLevel after the request. The new one is then saved and preloaded. Inside the
		/// range, the next level is preloaded first so it is ready when Level advances.
		/// </summary>
		public void CurrentLevel(Action action)
		{
			if (Level > ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount)
			{
				SetIdiomDataByLevel(DataLevel, action);

				if (action == null)
				{
					RandomLevel = GetRandomLevel();
				}
                SaveData();
                
				if (!IdiomDatas.ContainsKey(RandomLevel))
				{
					PreloadIdiomData(RandomLevel);
				}
			}
			else
			{
				if (!IdiomDatas.ContainsKey(Level + 1))
				{
					PreloadIdiomData(Level + 1);
				}

				SetIdiomDataByLevel(DataLevel, action);
                SaveData();
			}
		}

		/// <summary>
		/// UnityEngine.Random.Range with ints excludes the upper bound, so the result lies in
		/// 100..MaxLevelCount-1 and is drawn again until it differs from the current RandomLevel.
		/// </summary>
		public int GetRandomLevel()
		{
			int temp = UnityEngine.Random.Range(100, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount);
			while (temp == RandomLevel)
			{
				temp = UnityEngine.Random.Range(100, ManagerMediator.ConfigManager.IdiomConstantsConfig.MaxLevelCount);
			}

			RandomLevel = temp;
			return RandomLevel;
		}
		
		/// <summary>
		/// Loads and caches a level without changing CurrentIdiomData and without running a
		/// callback.
		/// </summary>
		public void PreloadIdiomData(int level)
		{
			SetIdiomDataByLevel(level, null);
		}

		/// <summary>
		/// On a cache hit the callback runs at once; on a miss it runs only inside the download
		/// callback, and not at all if the file lacks the level.
		/// </summary>
		public void SetIdiomDataByLevel(int level, Action action)
		{
			if (IdiomDatas.ContainsKey(level))
			{
				if (action != null)
				{
					CurrentIdiomData = IdiomDatas[level];
					action();
				}

				SetIdiomExplain(level);
				return;
			}
			
			// Levels are grouped into files of EachFileLevelCount. With 50 per file, level 50 maps
			// to file 1 and level 51 to (50/50)+1 = 2.
			int fileLevel = (level - 1) / ManagerMediator.ConfigManager.IdiomConstantsConfig.EachFileLevelCount + 1;
			string file = string.Format(PathUtils.IdiomCDNFilePath, fileLevel);

			ManagerMediator.HttpManager.DownloadFile(file, (str) =>
			{
				IdiomLevelData datas = JsonUtility.FromJson<IdiomLevelData>(str);
				
				for (int i = 0; i < datas.IdiomDatas.Count; i++)
				{
					// Levels already cached are logged and skipped, so an existing entry is never
					// replaced or re-initialised.
					if (IdiomDatas.ContainsKey(datas.IdiomDatas[i].Level))
					{
						LogManager.LogError("IdiomDatas already exist key: ", datas.IdiomDatas[i].Level);
					}
					else
					{
						datas.IdiomDatas[i].Init();
						IdiomDatas.Add(datas.IdiomDatas[i].Level, datas.IdiomDatas[i]);
					}
				}
				
				if (!IdiomDatas.ContainsKey(level))
				{
					LogManager.LogError("IdiomDatas don`t Level : ", level);
					return;
				}

				if (action != null)
				{
					CurrentIdiomData = IdiomDatas[level];
					action();
				}

				SetIdiomExplain(level);
			});
		}

		/// <summary>
		/// Downloads the explanation data only for a cached level that has none yet; the result is
		/// attached to that level's entry when the download returns.
		/// </summary>
		public void SetIdiomExplain(int level)
		{
			if (!IdiomDatas.ContainsKey(level))
			{
				return;
			}

			if (IdiomDatas[level].IdiomExplainLevelData != null)
			{
				return;
			}
			
			string file = string.Format(PathUtils.IdiomExplainCDNFilePath, level);

			ManagerMediator.HttpManager.DownloadFile(file, (str) => 
			{
			   IdiomDatas[level].IdiomExplainLevelData = JsonUtility.FromJson<IdiomExplainLevelData>(str);
			});
		}
		
		/// <summary>
		/// Row-major index on a square grid. With WordMaxLengthOfSide 8, (3,2) gives 3 + 2*8 = 19.
		/// </summary>
		public int CoordinateToIndex(int x, int y)
		{
			return x + y * WordMaxLengthOfSide;
		}
		
		/// <summary>
		/// Inverse of CoordinateToIndex, using the answer grid's side length when isAnswar is set.
		/// Example: index 19 on a side of 8 gives x 3, y 2.
		/// </summary>
		public void SetIdiomWordPosition(RectTransform go, int index, bool isAnswar)
		{
			int x, y;
			if (isAnswar)
			{
				x = index % ManagerMediator.ConfigManager.IdiomConstantsConfig.AnswarMaxLengthOfSide;
				y = index / ManagerMediator.ConfigManager.IdiomConstantsConfig.AnswarMaxLengthOfSide;
			}
			else
			{
				x = index % WordMaxLengthOfSide;
				y = index / WordMaxLengthOfSide;
			}
			SetIdiomWordPosition(go, x, y, isAnswar);
		}
		
		/// <summary>
		/// Cells are spaced by size plus interval; y is negated so rows go downward in local UI
		/// space.
		/// </summary>
		public void SetIdiomWordPosition(RectTransform go, int x, int y, bool isAnswar)
		{
			if (isAnswar)
			{
				int width = ManagerMediator.ConfigManager.IdiomConstantsConfig.AnswarSize + ManagerMediator.ConfigManager.IdiomConstantsConfig.AnswarInterval;
				go.localPosition = new Vector3(x * width, -y * width);
			}
			else
			{
				go.localPosition = new Vector3(x * (WordSize + WordInterval), -y * (WordSize + WordInterval));
			}
		}

		/// <summary>
		/// Builds the run through a cell along one axis. The list holds the cell itself, then its
		/// neighbours to the left (or above) moving outward, then those to the right (or below).
		/// Each side stops at the first empty cell. Indices are positions in
		/// CurrentIdiomData.IdiomWords. Only a run of exactly IdiomWordCount cells is returned; any
		/// other length, or an unknown start cell, gives null.
		/// </summary>
		public List<int> GetIdiomIndexs(int index, bool isHorizontal)
		{
			IdiomWord word = CurrentIdiomData.GetIdiomWord(index);
			
			if (word == null)
			{
				return null;
			}
			
			List<int> answer = new List<int>();
			answer.Add(index);
			
			int x = word.X;
			int y = word.Y;
			if (isHorizontal)
			{
				if (x > 0)
				{
					int min = Math.Max(0, x - IdiomWordCount - 1);
					for (int i = x - 1; i >= min; i--)
					{
						int temp = GetIdiomWordIndexByCoordinate(i, y);
						
						if (temp == -1)
						{
							break;
						}
						
						answer.Add(temp);
					}
				}

				// The forward side is scanned only while the run is still short of a full idiom.
				if (answer.Count < IdiomWordCount)
				{
					int max = Math.Min(WordMaxLengthOfSide -1, x + IdiomWordCount - 1);
					for (int i = x + 1; i <= max; i++)
					{
						int temp = GetIdiomWordIndexByCoordinate(i, y);
						
						if (temp == -1)
						{
							break;
						}
						
						answer.Add(temp);
					}
				}
			}
			else
			{
				if (y > 0)
				{
					int min = Math.Max(0, y - IdiomWordCount - 1);
					for (int i = y - 1; i >= min; i--)
					{
						int temp = GetIdiomWordIndexByCoordinate(x, i);
						
						if (temp == -1)
						{
							break;
						}
						
						answer.Add(temp);
					}
				}
				
				if (answer.Count < IdiomWordCount)
				{
					int max = Math.Min(WordMaxLengthOfSide -1, y + IdiomWordCount - 1);
					for (int i = y + 1; i <= max; i++)
					{
						int temp = GetIdiomWordIndexByCoordinate(x, i);
						
						if (temp == -1)
						{
							break;
						}
						
						answer.Add(temp);
					}
				}
			}

			if (answer.Count != IdiomWordCount)
			{
				return null;
			}

			return answer;
		}

		/// <summary>
		/// Reports whether any still-unfinished cell in the run is an active barrier. Missing
		/// words, finished words and words marked IsIgnoreBarrier never block. A null list is
		/// logged and treated as no barrier.
		/// </summary>
		public bool IsExistBarrier(List<int> indexs)
		{
			if (indexs == null)
			{
				LogManager.LogError("indexs == null");
				return false;
			}

			for (int i = 0; i < indexs.Count; i++)
			{
				IdiomWord word = CurrentIdiomData.GetIdiomWord(indexs[i]);
				if (word == null)
				{
					continue;
				}
				
				if (word.IsDone)
				{
					continue;
				}
				
				if (CurrentIdiomData.IsBarrier(indexs[i]) && !word.IsIgnoreBarrier)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// First looks for a reachable answer cell beside each given cell in turn, via
		/// GetFirstAnswerIndex. If the list is null or none is found, it falls back to scanning
		/// every answer in the level. Returns -1 when nothing qualifies.
		/// </summary>
		public int GetNextAnswerIndex(List<int> indexs)
		{
			int temp = -1;
			if (indexs != null)
			{
				for (int i = 0; i < indexs.Count; i++)
				{
					IdiomWord word = CurrentIdiomData.IdiomWords[indexs[i]];
					temp = GetFirstAnswerIndex(word.X, word.Y);
					
					if (temp != -1)
					{
						break;
					}
				}
			}
				
			if (indexs == null || temp == -1)
			{
				int minX = WordMaxLengthOfSide;
				int minY = WordMaxLengthOfSide;
				
				for (int i = 0; i < CurrentIdiomData.Answers.Count; i++)
				{
					int index = CurrentIdiomData.Answers[i];
					IdiomWord word = CurrentIdiomData.GetIdiomWord(index);
					if (word == null)
					{
						continue;
					}
					
					if (word.IsDone)
					{
						continue;
					}

					if (CurrentIdiomData.IsBarrier(index) && !word.IsIgnoreBarrier)
					{
						continue;
					}
					
					// A missing run counts as blocked, so a cell survives only if at least one
					// full, barrier-free run passes through it.
					bool hasBarrier1 = true;
					bool hasBarrier2 = true;

					List<int> answer1 = GetIdiomIndexs(index, true);
					List<int> answer2 = GetIdiomIndexs(index, false);

					if (answer1 != null)
					{
						hasBarrier1 = IsExistBarrier(answer1);
					}
					
					if (answer2 != null)
					{
						hasBarrier2 = IsExistBarrier(answer2);
					}

					if (hasBarrier1 && hasBarrier2)
					{
						continue;
					}

					// The first surviving answer is taken outright while minX still holds the
					// sentinel. A later one replaces it only if it is not a sign word and has a
					// smaller x+y, that is, it lies nearer the top-left diagonal.
					if (minX != WordMaxLengthOfSide && !(word.X + word.Y < minX + minY && !word.IsSignWord))
					{
						continue;
					}
					
					minX = word.X;
					minY = word.Y;
					temp = index;
				}
			}
			
			return temp;
		}
		
		/// <summary>
		/// Scans the row and then the column through (x,y) for an answer cell to fill. On each axis
		/// the backward side is tried first. There, the furthest non-sign answer before a gap wins,
		/// whether or not it is done. The forward side is tried only if the backward side found
		/// nothing and hit no barrier; there, the first unfinished non-sign answer wins. A barrier
		/// on the side being scanned discards that axis's result.
		/// </summary>
		public int GetFirstAnswerIndex(int x, int y)
		{
			int horIndex = -1;
			bool hasBarrier = false;
			//先左右
			if (x > 0) 
			{
				int min = Math.Max(0, x - IdiomWordCount - 1);
				for (int i = x - 1; i >= min; i--)
				{
					int index = GetIdiomWordIndexByCoordinate(i, y);
					
					if (index == -1)
					{
						break;
					}
					
					IdiomWord word = CurrentIdiomData.IdiomWords[index];

					if (CurrentIdiomData.IsBarrier(index) && !word.IsIgnoreBarrier)
					{
						hasBarrier = true;
						break;
					}

					if (CurrentIdiomData.IsAnswer(index) && !word.IsSignWord)
					{
						horIndex = index;
					}
				}
				
				if (hasBarrier)
				{
					horIndex = -1;
				}
			}
			
			//左探索会碰到障碍物，则右边探索，直接判死，此次右探索会不会碰到障碍物,没有开始填，判断前边是否有可填字，有的话不右边探索
			if (!hasBarrier && horIndex == -1)
			{
				int max = Math.Min(WordMaxLengthOfSide - 1, x + IdiomWordCount - 1);
				for (int i = x + 1; i <= max; i++)
				{
					int index = GetIdiomWordIndexByCoordinate(i, y);
					
					if (index == -1)
					{
						break;
					}

					IdiomWord word = CurrentIdiomData.IdiomWords[index];
					if (CurrentIdiomData.IsBarrier(index) && !word.IsIgnoreBarrier)
					{
						hasBarrier = true;
						break;
					}

					if (word.IsSignWord)
					{
						continue;
					}
					
					if (CurrentIdiomData.IsAnswer(index) && !word.IsDone && horIndex == -1)
					{
						horIndex = index;
					}
				}

				if (hasBarrier)
				{
					horIndex = -1;
				}
			}
			
			int verIndex = -1;
			hasBarrier = false;
			//再上下
			if (y > 0 && verIndex == -1)
			{
				int min = Math.Max(0, y - IdiomWordCount - 1);
				for (int i = y - 1; i >= min; i--)
				{
					int index = GetIdiomWordIndexByCoordinate(x, i);
					
					if (index == -1)
					{
						break;
					}
					
					IdiomWord word = CurrentIdiomData.IdiomWords[index];
					if (CurrentIdiomData.IsBarrier(index) && !word.IsIgnoreBarrier)
					{
						hasBarrier = true;
						break;
					}
					
					if (CurrentIdiomData.IsAnswer(index) && !word.IsSignWord)
					{
						verIndex = index;
					}
				}
				
				if (hasBarrier)
				{
					verIndex = -1;
				}
			}

			if (!hasBarrier && verIndex == -1)
			{
				int max = Math.Min(WordMaxLengthOfSide - 1, y + IdiomWordCount - 1);
				for (int i = y + 1; i <= max; i++)
				{
					int index = GetIdiomWordIndexByCoordinate(x, i);
					
					if (index == -1)
					{
						break;
					}
					
					IdiomWord word = CurrentIdiomData.IdiomWords[index];
					if (CurrentIdiomData.IsBarrier(index) && !word.IsIgnoreBarrier)
					{
						hasBarrier = true;
						break;
					}
					
					if (word.IsSignWord)
					{
						continue;
					}
					
					if (CurrentIdiomData.IsAnswer(index) && !word.IsDone && verIndex == -1)
					{
						verIndex = index;
					}
				}
				
				if (hasBarrier)
				{
					verIndex = -1;
				}
			}
			
			// When both axes yield a cell, this comparison of x and y against the two results
			// picks one; otherwise the one found is returned, or -1.
			if (verIndex != -1 && horIndex != -1)
			{
				return x < horIndex || y > verIndex ? horIndex : verIndex;
			}

			return horIndex != -1 ? horIndex : verIndex;
		}

		/// <summary>
		/// Linear search over IdiomWords for the word at (x,y). It returns that word's list
		/// position, or -1 for an empty cell. Out-of-grid coordinates are logged and also return
		/// -1.
		/// </summary>
		public int GetIdiomWordIndexByCoordinate(int x, int y)
		{
			if (x < 0 || x >= WordMaxLengthOfSide || y < 0 || y >= WordMaxLengthOfSide)
			{
				LogManager.LogErrorFormat("Coordinate out rang: x:{0} y:{1}", x, y);
				return -1;
			}

			for (int i = 0; i < CurrentIdiomData.IdiomWords.Count; i++)
			{
				if (CurrentIdiomData.IdiomWords[i].X == x && CurrentIdiomData.IdiomWords[i].Y == y)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Collects every active barrier on the run through each given cell. A barrier lying on the
		/// runs of two given cells is added once per run, so the list can contain repeats. Cells
		/// without a full run are skipped.
		/// </summary>
		public List<int> GetClearBarrierIndexs(List<int> indexs, bool isHorizontal)
		{
			List<int> answer = new List<int>();
			
			for (int i = 0; i < indexs.Count; i++)
			{
				List<int> temp = GetIdiomIndexs(indexs[i], isHorizontal);
				
				if (temp == null)
				{
					continue;
				}
				
				for (int j = 0; j < temp.Count; j++)
				{
					IdiomWord word = CurrentIdiomData.GetIdiomWord(temp[j]);
					
					if (word == null)
					{
						continue;
					}
					
					if (CurrentIdiomData.IsBarrier(temp[j]) && !word.IsIgnoreBarrier)
					{
						answer.Add(temp[j]);
					}
				}
			}
			
			return answer;
		}
		
		/// <summary>
		/// Starts from a fresh IdiomState and only clears flags. An active barrier clears both
		/// flags and ends the scan. An unfinished answer cell clears IsDone unless it is a sign
		/// word, and clears IsRight when its word is not right.
		/// </summary>
		public IdiomState GetIdiomState(List<int> indexs)
		{
			IdiomState state = new IdiomState();
			
			for (int i = 0;i < indexs.Count; i++)
			{
				IdiomWord word = CurrentIdiomData.GetIdiomWord(indexs[i]);
				
				if (CurrentIdiomData.IsBarrier(indexs[i]) && !word.IsIgnoreBarrier)
				{
					state.IsDone = false;
					state.IsRight = false;
					break;
				}

				if (CurrentIdiomData.IsAnswer(indexs[i]) && !word.IsDone)
				{
					if (!word.IsSignWord)
					{
						state.IsDone = false;
					}
					
					if (!word.IsRight)
					{
						state.IsRight = false;
					}
				}
			}
			
			return state;
		}

		/// <summary>
		/// Weighted draw over the turntable table, skipping non-positive weights, returning the
		/// zero-based slot TemplateId - 1. Example with weights 10, 0, 30 and a draw of 15: the
		/// running sum is 10 and then 40, so the third row is chosen and 2 is returned. The outer
		/// loop redraws while nothing is picked or the picked row (looked up as index + 1) has no
		/// weight.
		/// </summary>
		public int GetTurntableIndex()
		{
			int index = -1;
			while (index == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateZhuanPan>(index + 1).Weight <=0)
			{
				int random = UnityEngine.Random.Range(0, TableTemplateZhuanPan.WeightTotle);
				int wight = 0;
				bool isDone = false;
				ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateZhuanPan>((tableRow) =>
				{
					if (tableRow.Weight <= 0)
					{
						return;
					}
					
					wight += tableRow.Weight;
					if (!isDone && wight > random)
					{
						index = tableRow.TemplateId - 1;
						isDone = true;
					}
				}, null);
			}
			
			return index;
		}
		/// <summary>
		/// Templates qualify when the player does not own them yet and their Head sprite exists, as
		/// checked by IsKaiFangIdiomXianYou.
		/// </summary>
		public List<int> CanChouXianYouTempalteIds()
		{
			List<int> ids = new List<int>();

			ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateGodFriends>((tableRow) =>
			{
				if (GodFriends.Contains(tableRow.TemplateId))
				{
					return;
				}

				if (!IsKaiFangIdiomXianYou(tableRow.Type, tableRow.RenWu))
				{
					return;
				}
				
				ids.Add(tableRow.TemplateId);
			}, null);
			
			return ids;
		}
		
		/// <summary>
		/// While XunXianTimes is below 3 and some companion can still be drawn, the draw returns
		/// the template whose ItemId is XianYouItemId; if several match, the last one visited is
		/// returned. Otherwise a weighted draw over positive-weight rows runs. XunXianTimes is
		/// incremented on both paths but not saved here.
		/// </summary>
		public int GetChouXianYouTemplateId()
		{
			List<int> canChouXianYouTempalteIds = CanChouXianYouTempalteIds();
			bool isCanChouXianYou = canChouXianYouTempalteIds.Count > 0;

			int id = -1;
			if (XunXianTimes < 3 && isCanChouXianYou)
			{
				XunXianTimes++;
				
				ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateChouXianYou>((tableRow) =>
				{
					if (tableRow.ItemId == XianYouItemId)
					{
						id = tableRow.TemplateId;
					}
				}, null);
				
				return id;
			}

			XunXianTimes++;
			
			int weightTotle = 0;
			ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateChouXianYou>((tableRow) =>
			{
				if (tableRow.Weight <= 0)
				{
					return;
				}

				// The companion row is dropped from the total when no companion can be drawn.
				if (tableRow.ItemId == XianYouItemId && !isCanChouXianYou)
				{
					return;
				}
			    
				weightTotle += tableRow.Weight;
			}, null);
			
			// Redraws until a row with positive weight is chosen; the running sum skips the same
			// rows as the total above, so draws and totals agree.
			while (id == -1 || ManagerMediator.DataManager.GetTableData<TableTemplateChouXianYou>(id).Weight <= 0)
			{
				int random = UnityEngine.Random.Range(0, weightTotle);
				int wight = 0;
				bool isDone = false;
				ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateChouXianYou>((tableRow) =>
				{
					if (tableRow.Weight <= 0)
					{
						return;
					}

					if (tableRow.ItemId == XianYouItemId && !isCanChouXianYou)
					{
						return;
					}
				    
					wight += tableRow.Weight;
					if (!isDone && wight > random)
					{
						id = tableRow.TemplateId;
						isDone = true;
					}
				}, null);
			}

			return id;
		}

		/// <summary>
		/// Uniform pick among the drawable companions; returns -1 (and logs) when none remain.
		/// </summary>
		public int GetGodFirendId()
		{
			List<int> canChouXianYouTempalteIds = CanChouXianYouTempalteIds();
			if (canChouXianYouTempalteIds.Count <= 0)
			{
				LogManager.LogError("canChouXianYouTempalteIds.Count <= 0");
				return -1;
			}

			int id = UnityEngine.Random.Range(0, canChouXianYouTempalteIds.Count);
			
			return canChouXianYouTempalteIds[id];
		}

		/// <summary>
		/// Item id 1 adds to Gold, 3 to DeblockingCount, 4 to TiLi through SetTiLi, 5 to HintCount,
		/// and XianYouItemId adds templateId to GodFriends once. Id 2 and unknown ids change
		/// nothing but still save and refresh. Counts are truncated, so 2.7 adds 2. For id 4 the
		/// spend rule in SetTiLi applies, and that call also saves and dispatches on its own.
		/// </summary>
		public void AddItem(int id, float count, int templateId = -1)
		{
			switch (id)
			{
				case 1:
					Gold += (int)count;
					break;
				case 2:
					break;
				case 3:
					DeblockingCount += (int)count;
					break;
				case 4:
					SetTiLi((int)count);
					break;
				case 5:
					HintCount += (int)count;
					break;
				case XianYouItemId:
					if (templateId > 0 && !GodFriends.Contains(templateId))
					{
						GodFriends.Add(templateId);
					}
					break;
			}
			
			SaveData();
			
			Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
			Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.Dispatch();
			Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomFillInTheBlankSuccessUIRefreshSignal.Dispatch();
		}

        /// <summary>
        /// Returns early when IsNextVersion is true or RedPacketManager.Instance is null. Otherwise
        /// it configures the trigger interval and cash limit, then Init, then the pack name and
        /// tips, and finally shows the red packet.
        /// </summary>
        public void RedPckageInit()
        {
            if (ConfigManager.AppInfoConfig.IsNextVersion())
            {
                return;
            }
            
            if (RedPacketManager.Instance == null)
            {
                return;
            }

            RedPacketManager.Instance.SetWaitOpenTriggerInterval(10);
            int redValue = IdiomSDKManager.GetRedValue();
            RedPacketManager.Instance.SetMaxCashLimit(redValue);

            RedPacketManager.Instance.IsOpenLog(true);
            RedPacketManager.Instance.Init(new RedPacketListenerCustom(), false, 50, 30);
			
            string redName = IdiomSDKManager.GetRedPackageName();
            LogManager.LogWarning("RedName:" + redName);
            RedPacketManager.Instance.SetFakerPackName(redName);
            
            RedPacketManager.Instance.SetGetRedPacketTips(ManagerMediator.TextDict.GetString(TextDictType.GetRedPacketCondition));
            RedPacketManager.Instance.Show();
        }

        /// <summary>
        /// Counts finished words; nothing happens once every word is done. A check fires on level 1
        /// after four finished words, or whenever TotalRightIdiomCount reaches 5, and that counter
        /// is reset when it fires.
        /// </summary>
        public void CheckRedPackage()
        {
            if (RedPacketManager.Instance == null)
            {
                return;
            }
            
            int rightCount = 0;
            for (int i = 0; i < CurrentIdiomData.IdiomWords.Count; i++)
            {
                if (CurrentIdiomData.IdiomWords[i].IsDone)
                {
                    rightCount++;
                }
            }
            
            if (CurrentIdiomData.IdiomWords.Count - rightCount <= 0)
            {
                return;
            }

            bool b = (Level == 1 && rightCount >= 4) || (TotalRightIdiomCount >= 5);
            // Level1 四个成功则下次出 下下次出
            if(b)
            {
                TotalRightIdiomCount = 0;
                RedPacketManager.Instance.CheckRedPacket();
            }
        }

        public void RestartCheckRedPackageTime()
        {
        }
        
        public void StopCheckRedPackage()
        {
        }

        public void CheckRedPackageByTime()
        {
        }

		/// <summary>
		/// Groups word positions by anti-diagonal x+y, from 0 up to 2*(side-1), so groups come out
		/// top-left to bottom-right. With side 8 there are 15 possible diagonals, and empty ones
		/// are left out.
		/// </summary>
		public List<List<int>> GetSortIndexsLeftUpToRightDown()
		{
			List<List<int>> sortIndexs = new List<List<int>>();

			int temp = 0;
			for (int i = 0; i <= (WordMaxLengthOfSide - 1) * 2; i++)
			{
				List<int> indexs = new List<int>();
				for (int j = 0; j < CurrentIdiomData.IdiomWords.Count; j++)
				{
					IdiomWord word = CurrentIdiomData.IdiomWords[j];
					if (word.X + word.Y == i)
					{
						indexs.Add(j);
						temp++;
					}
				}
			
				if (indexs.Count > 0)
				{
					sortIndexs.Add(indexs);
				}
			}

			return sortIndexs;
		}

		/// <summary>
		/// Keeps a row whose FinishLevel exceeds level. The second delegate reports true once a row
		/// has been kept; the result is the row assigned last before iteration ends, or null.
		/// </summary>
		public TableTemplateRole GetNextLevelTemplateRole(int level)
		{
			TableTemplateRole role = null;
			
			ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateRole>((tableRow) =>
			{
				if (tableRow.FinishLevel > level)
				{
					role = tableRow;
				}
			}, (tableRow) => role != null);

			return role;
		}

		public string GetYangChengIconName(string yangCheng, string buWei, int level)
		{
			return string.Format("Image_{0}_{1}_Lv{2}", yangCheng, buWei, level);
		}
		
		/// <summary>
		/// On a missing sprite it retries one level lower each time, stopping the descent at level
		/// 1. Example: level 4 fails, then 3, 2 and 1 are tried in turn.
		/// </summary>
		public void SetYangChengIcon(Image image, string yangCheng, string buWei, int level)
		{
			int resultLevel = level;
			
			bool setSuccess = RSpriteLoader.SetSprite(image, GetYangChengIconName(yangCheng, buWei, level), true, null);

			while (!setSuccess)
			{
				if (resultLevel <= 2)
				{
					resultLevel = 1;
				}
				else
				{
					resultLevel = resultLevel - 1;
				}
				
				setSuccess = RSpriteLoader.SetSprite(image, GetYangChengIconName(yangCheng, buWei, resultLevel), true, null);
			}
		}
		public void SetIdiomXianYouIcon(Image image, string type, string name, string buWei)
		{
			string resultName = string.Format("Image_{0}_{1}_{2}", type, name, buWei);
			
			RSpriteLoader.SetSprite(image, resultName, false, null);
		}

		/// <summary>
		/// A companion counts as available when a sprite named Image_{type}_{name}_Head exists in
		/// the sprite table.
		/// </summary>
		public bool IsKaiFangIdiomXianYou(string type, string name)
		{
			string resultName = string.Format("Image_{0}_{1}_Head", type, name);

			return TableTemplateSprite.IsExist(resultName);
		}
		
		/// <summary>
		/// Walks RoleFinishLevelTemplates in enumeration order, treating keys as finish levels. For
		/// each key below Level, it returns the first template whose matching counter is under the
		/// template's Level: RoleLevel for ROLE, HomeLevel for HOME, XunXianTimes for TANKE_CARD.
		/// It returns null at the first key not below Level.
		/// </summary>
		public TableTemplateRole GetYangChengTemplate()
		{
			Dictionary<int, TableTemplateRole> roles = TableTemplateRole.RoleFinishLevelTemplates;
			List<int> levels = roles.Keys.ToList();
			List<TableTemplateRole> templates = roles.Values.ToList();
			for (int i = 0; i < levels.Count; i++)
			{
				if (Level > levels[i])
				{
					TableTemplateRole table = templates[i];

					if (table.Type == IdiomYangChengType.ROLE && RoleLevel < table.Level || 
					    table.Type == IdiomYangChengType.HOME && HomeLevel < table.Level ||
					    table.Type == IdiomYangChengType.TANKE_CARD && XunXianTimes < table.Level)
					{
						return table;
					}
				}
				else
				{
					return null;
				}
			}

			return null;
		}
		
		/// <summary>
		/// Level 1 gets the first template directly. Otherwise it finds the bracket where levels[i]
		/// &lt; Level &lt;= levels[i+1] and returns templates[i+1] if its counter is still unmet.
		/// Reaching the last key returns null.
		/// </summary>
		public TableTemplateRole GetNextYangChengTemplate()
		{
			Dictionary<int, TableTemplateRole> roles = TableTemplateRole.RoleFinishLevelTemplates;
			List<int> levels = roles.Keys.ToList();
			List<TableTemplateRole> templates = roles.Values.ToList();
			if (Level == 1)
			{
				return templates[0];
			}
			
			for (int i = 0; i < levels.Count; i++)
			{
				if (i == levels.Count - 1)
				{
					return null;
				}
				
				if (Level > levels[i] && Level <= levels[i + 1])
				{
					TableTemplateRole table = templates[i + 1];

					if (table.Type == IdiomYangChengType.ROLE && RoleLevel < table.Level || 
					    table.Type == IdiomYangChengType.HOME && HomeLevel < table.Level ||
					    table.Type == IdiomYangChengType.TANKE_CARD && XunXianTimes < table.Level)
					{
						return table;
					}
				}
			}

			return null;
		}
	}
}
