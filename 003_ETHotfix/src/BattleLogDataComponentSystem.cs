/*
 * Keeps battle log entries in a container keyed by string index and deletes those older than one
 * day. Init creates the data, starts a daily scanner and runs one cleanup at once. Load rebinds
 * the running scanner to the current CleanupExpiredLogs. Entries are added with AddLog (a deep
 * copy without "stat"), Add (the given object) or AddOrReplace. Each stores the add time that
 * cleanup compares against.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class BattleLogDataComponentLoadSystem : LoadSystem<BattleLogDataComponent>
	{
		public override void Load(BattleLogDataComponent self)
		{
			BattleLogDataSystem.Load(self);
		}
	}
	
	public static partial class BattleLogDataSystem
	{
		private const int RetentionDays = 1; // 保留1天

		public static async ETTask Init(this BattleLogDataComponent self)
		{
			self.Data = await GameplayDomain.Create<BattleLogData>();
			StartCleanupScanner(self);
			self.CleanupExpiredLogs();
		}



		public static void CleanupExpiredLogs(this BattleLogDataComponent self)
		{
			if (self.Container == null || self.Container.Count <= 0)
				return;

			var retentionDays = RetentionDays;
			// Example: with Now = 1,000,000, cutoff = 913,600, and an entry stamped at exactly
			// 913,600 is removed.
			int cutoff = DateMgr.Game.Now - retentionDays * 86400;
			List<string> remove = new List<string>();

			foreach (BattleLogDataEntity e in self.Container.Values)
			{
				// Entries with a Time of 0 or less are never removed by cleanup.
				if (e.Time > 0 && e.Time <= cutoff)
				{
					remove.Add(e.Index);
				}
			}

			// Indexes are collected first and removed afterwards, so the container is not changed
			// while its values are being enumerated.
			for (int i = 0; i < remove.Count; i++)
			{
				self.Container.Remove(remove[i]);
			}

			if (remove.Count > 0)
			{
				Log.Info($"[BattleLogData]自动清理过期记录 {remove.Count} 条，保留天数: {retentionDays}");
			}
		}

        public static void OnReplace(this BattleLogDataEntity self)
        {
        }

		public static BattleLogDataEntity AddLog(this BattleLogDataComponent self, DData log, string index = "")
		{
			if (string.IsNullOrEmpty(index))
			{
				index = IdGenerater.GenerateId().UID();
			}

			// A duplicate index is logged and the existing entry is returned unchanged. The new
			// log is dropped.
			if (self.Container.Contains(index))
			{
				Log.Error("[BattleLogData]实时战斗记录已经包含了ID[" + index + "]，请勿重复添加，如需覆盖使用 AddOrReplace ！！");
				return Get(self, index);
			}

			DData info = new DData();
			// The stored log is a deep copy with "stat" removed, so later changes to the caller's
			// DData do not reach it.
			info.CopyDeeply(log);
			info.Remove("stat");

			BattleLogDataEntity entity = self.Container.New(index) as BattleLogDataEntity;
			entity.Log = info;
			entity.Time = DateMgr.Game.Now;
			return entity;
		}
		
		public static BattleLogDataEntity Add(this BattleLogDataComponent self, DData data, string index = "")
		{
			if (string.IsNullOrEmpty(index))
			{
				index = IdGenerater.GenerateId().UID();
			}

			if (self.Container.Contains(index))
			{
				Log.Error("[BattleLogData]实时战斗记录已经包含了ID[" + index + "]，请勿重复添加，如需覆盖使用 AddOrReplace ！！");
				return Get(self, index);
			}

			BattleLogDataEntity entity = self.Container.New(index) as BattleLogDataEntity;
			// Unlike AddLog, this stores the caller's DData itself with no copy and keeps every
			// key.
			entity.Log = data;
			entity.Time = DateMgr.Game.Now;
			
			return entity;
		}

		public static BattleLogDataEntity AddOrReplace(this BattleLogDataComponent self, DData data, string index = "")
		{
			if (string.IsNullOrEmpty(index))
			{
				index = IdGenerater.GenerateId().UID();
			}

			var isReplace = self.Container.Contains(index);
			BattleLogDataEntity entity;
			if (isReplace)
			{
				entity = Get(self,index);
			}
			else
			{
				entity = self.Container.New(index) as BattleLogDataEntity;
			}
			entity.Log = data;
			// Replacing also refreshes Time, so the one-day retention starts again from the
			// replacement.
			entity.Time = DateMgr.Game.Now;
			if (isReplace)
				entity.OnReplace();
			return entity;
		}
		
		public static BattleLogDataEntity Get(this BattleLogDataComponent self, string index)
		{
			return self.Container.Query(index) as BattleLogDataEntity;
		}

		public static DData GetLog(this BattleLogDataComponent self, string index)
		{
			return (self.Container.Query(index) as BattleLogDataEntity)?.Log;
		}

		public static List<DData> GetLogs(this BattleLogDataComponent self, List<string> list)
		{
			// Null or empty input returns null, not an empty list.
			if (list == null || list.Count <= 0)
				return null;
			
			var logList = new List<DData>();
			for (int i = 0; i < list.Count; i++)
			{
				var log = self.GetLog(list[i]);
				// A missing index adds a null, so the output stays aligned position by position
				// with the input list.
				logList.Add(log);
			}
			return logList;
		}

		public static void Remove(this BattleLogDataComponent self, string index)
		{
			if (string.IsNullOrEmpty(index))
			{
				return;
			}

			self.Container.Remove(index);
		}



		private static int GetDelayToNextDaySeconds()
		{
			var now = DateMgr.Game.Now;
			var dayStart = DateMgr.Game.GetDayStartTime(now);
			// Exactly at day start the first run is put off by 60 seconds rather than 0.
			if (now == dayStart)
				return 60;

			// Example: with dayStart = 0 and now = 3600, the delay is 86,400 − 3,600 = 82,800
			// seconds.
			return dayStart + 60 * 60 * 24 - now;
		}

		/// <summary>
		/// After a hotfix reload the running cleanup calls this assembly's CleanupExpiredLogs.
		/// </summary>
		public static void Load(this BattleLogDataComponent self)
		{
			self.Scanner?.Set(self.CleanupExpiredLogs);
		}

		/// <summary>
		/// Runs the cleanup at the next day start and every day after; a running one is replaced.
		/// </summary>
		private static void StartCleanupScanner(BattleLogDataComponent self)
		{
			self.Scanner?.Dispose();
			// The delay is converted to milliseconds, and each run after the first comes 86,400
			// later.
			self.Scanner = Scanner.Delay(GetDelayToNextDaySeconds() * 1000L, 86400, self.CleanupExpiredLogs, nameof(BattleLogDataComponent));
		}
	}
}
