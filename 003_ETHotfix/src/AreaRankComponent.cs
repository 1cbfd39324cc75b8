/*
 * Keeps a table of rank handlers keyed by integer rank type, and forwards every ranking operation
 * to the handler registered for the requested type. The Awake and Load systems both rebuild the
 * table from every subclass of AAreaRankHandler that the event system reports. Each API method
 * looks up the handler, logs an error and returns a default (false, 0 or null) when none is
 * registered, and otherwise calls the matching Area* method on the handler. Overloads without a
 * subType pass 0. The void variants start the async version with Coroutine and drop its result.
 * Query methods that return members let the handler resolve them before they are returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	/// <summary>
	/// Runs when the component is created and builds the handler table through the same path a
	/// reload uses.
	/// </summary>
	[ObjectSystem]
	public class AreaRankComponentAwakeSystem : AwakeSystem<AreaRankComponent>
	{
		public override void Awake(AreaRankComponent self)
		{
			AreaRankComponentSystem.Awake(self);
		}
	}
	
	/// <summary>
	/// Runs again on hotfix reload, so handler instances are rebuilt from the newly loaded
	/// subclasses.
	/// </summary>
	[ObjectSystem]
	public class AreaRankComponentLoadSystem : LoadSystem<AreaRankComponent>
	{
		public override void Load(AreaRankComponent self)
		{
			AreaRankComponentSystem.Load(self);
		}
	}

	public static class AreaRankComponentSystem
	{
		public static void Awake(this AreaRankComponent self)
		{
			self.Load();
		}

		public static void Load(this AreaRankComponent self)
		{
			// Clearing first is required: Dictionary.Add below throws on a key that is already
			// present, and a reload would otherwise re-add every type.
			self.Handlers.Clear();
			var subTypes = Game.EventSystem.GetSubclass(typeof (AAreaRankHandler));
			foreach(var subType in subTypes)
			{
				// Each subclass is created through its parameterless constructor. Its own Type
				// value becomes the key, so two subclasses reporting the same Type make Add throw
				// and stop the load.
				var handler = Activator.CreateInstance(subType) as IAreaRankHandler;
				self.Handlers.Add(handler.Type, handler);
			}
		}
		
#region Api

#region Utilities
		/// <summary>
		/// Returns null instead of throwing for an unregistered type. Every API method below checks
		/// for that null before using the handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static IAreaRankHandler Get(this AreaRankComponent self, int type)
		{
			return self.Handlers.TryGetValue(type, out IAreaRankHandler handler) ? handler : null;
		}
#endregion

#region TryInsert

		/// <summary>
		/// Shortcut for subType 0, the partition used by every overload that takes no subType.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			return await TryInsertAsync(self, type, 0, guid, score, rankDate, joinTime);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return false;
			}
			return await handler.TryInsertAreaAsync(subType, guid, score, rankDate, joinTime);
		}

		/// <summary>
		/// Fire-and-forget wrapper: the bool outcome is discarded, so the caller cannot learn
		/// whether the insert succeeded, and a missing handler shows only in the log.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			self.TryInsertAsync(type, guid, score, rankDate, joinTime).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			self.TryInsertAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
		}

		/// <summary>
		/// Batch insert of guid-to-score pairs. A missing handler is checked before the empty
		/// check, so an unknown type fails even when there is nothing to insert.
		/// </summary>
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return false;
			}
			// A null or empty batch counts as success and never reaches the handler.
			if (scores == null || scores.Count == 0)
			{
				return true;
			}
			return await handler.TryInsertAreaAsync(subType, scores, rankDate, joinTime);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
		{
			return await TryInsertAsync(self, type, 0, scores, rankDate, joinTime);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
		{
			self.TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
		{
			self.TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
		}

		/// <summary>
		/// Same flow as the int-score batch, but with long scores.
		/// </summary>
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return false;
			}
			if (scores == null || scores.Count == 0)
			{
				return true;
			}
			return await handler.TryInsertAreaAsync(subType, scores, rankDate, joinTime);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
		{
			return await TryInsertAsync(self, type, 0, scores, rankDate, joinTime);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
		{
			self.TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
		{
			self.TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
		}

		/// <summary>
		/// Takes parallel lists, where the same index in guids, scores and joinTimes describes one
		/// entry. The handler receives rankDate ahead of the lists, unlike the parameter order
		/// here.
		/// </summary>
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return false;
			}
			// Only scores is checked for emptiness. The other lists are passed to the handler as
			// given.
			if (scores == null || scores.Count == 0)
			{
				return true;
			}
			return await handler.TryInsertAreaAsync(subType, rankDate, guids, scores, joinTimes);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<bool> TryInsertAsync(this AreaRankComponent self, int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
		{
			return await TryInsertAsync(self, type, 0, guids, scores, joinTimes, rankDate);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
		{
			self.TryInsertAsync(type, subType, guids, scores, joinTimes, rankDate).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryInsert(this AreaRankComponent self, int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
		{
			self.TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate).Coroutine();
		}

#endregion

#region TryIncrement

		/// <summary>
		/// Returns the long produced by the handler's increment. A missing handler yields 0, which
		/// the caller cannot tell apart from a handler result of 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<long> TryIncrementAsync(this AreaRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			return await TryIncrementAsync(self, type, 0, guid, score, rankDate, joinTime);
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<long> TryIncrementAsync(this AreaRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return 0;
			}
			return await handler.TryIncrementAreaAsync(subType, guid, score, rankDate, joinTime);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryIncrement(this AreaRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			self.TryIncrementAsync(type, guid, score, rankDate, joinTime).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void TryIncrement(this AreaRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
		{
			self.TryIncrementAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
		}

#endregion

#region Delete

		/// <summary>
		/// Removes one guid from the given type, subType and rankDate. Returns false when no
		/// handler is registered, otherwise whatever the handler reports.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<bool> DeleteAsync(this AreaRankComponent self, int type, string guid, long rankDate = 0)
		{
			return await self.DeleteAsync(type, 0, guid, rankDate);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DeleteAsync(this AreaRankComponent self, int type, int subType, string guid, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return false;
			}
			return await handler.DeleteAreaAsync(subType, guid, rankDate);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Delete(this AreaRankComponent self, int type, string guid, long rankDate = 0)
		{
			self.DeleteAsync(type, guid, rankDate).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Delete(this AreaRankComponent self, int type, int subType, string guid, long rankDate = 0)
		{
			self.DeleteAsync(type, subType, guid, rankDate).Coroutine();
		}

#endregion

#region Drop

		/// <summary>
		/// Drops the whole board for a type, subType and rankDate through the handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<bool> DropAsync(this AreaRankComponent self, int type, long rankDate = 0)
		{
			return await self.DropAsync(type, 0, rankDate);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DropAsync(this AreaRankComponent self, int type, int subType, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return false;
			}
			return await handler.DropAreaAsync(subType, rankDate);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Drop(this AreaRankComponent self, int type, long rankDate = 0)
		{
			self.DropAsync(type, rankDate).Coroutine();
		}
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void Drop(this AreaRankComponent self, int type, int subType, long rankDate = 0)
		{
			self.DropAsync(type, subType, rankDate).Coroutine();
		}

#endregion

#region Count

		/// <summary>
		/// Returns 0 both for an unregistered type and for an empty board.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<int> CountAsync(this AreaRankComponent self, int type, long rankDate = 0)
		{
			return await self.CountAsync(type, 0, rankDate);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> CountAsync(this AreaRankComponent self, int type, int subType, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return 0;
			}
			return await handler.CountAreaAsync(subType, rankDate);
		}

#endregion

#region Truncate
		/// <summary>
		/// Passes capacity to the handler unchanged and returns the handler's int result, or 0 when
		/// the type is unknown.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<int> TruncateAsync(this AreaRankComponent self, int type, int capacity, long rankDate = 0)
		{
			return await self.TruncateAsync(type, 0, capacity, rankDate);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> TruncateAsync(this AreaRankComponent self, int type, int subType, int capacity, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return 0;
			}
			return await handler.TruncateAreaAsync(subType, capacity, rankDate);
		}

#endregion

#region InsertRaw

		/// <summary>
		/// Unlike the typed TryInsert batches, the raw double scores are passed on with no null or
		/// empty check, and the handler's int result is returned.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<int> InsertRawAsync(this AreaRankComponent self, int type, int subType, IDictionary<string, double> scores, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return 0;
			}
			return await handler.InsertRawAreaAsync(subType, scores, rankDate);
		}

		/// <summary>
		/// Reads raw guid-to-score pairs starting at fromRank. A null result means the type has no
		/// handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<IDictionary<string, double>> GetRawAsync(this AreaRankComponent self, int type, int subType, int fromRank, int count, long rankDate = 0)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return null;
			}
			return await handler.GetRawAreaAsync(subType, fromRank, count, rankDate);
		}

#endregion

#region Query

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<IRankEntry> QueryAsync(this AreaRankComponent self, int type, string guid, long rankDate = 0, bool withMember = false)
		{
			return await self.QueryAsync(type, 0, guid, rankDate, withMember);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this AreaRankComponent self, int type, int subType, string guid, long rankDate = 0, bool withMember = false)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return null;
			}
			// When the entry is a RankMember, ResolveAsync is awaited before the entry is
			// returned, so the handler can finish the member first. Plain records are returned as
			// they are.
			var entry = await handler.QueryAreaAsync(subType, guid, rankDate, withMember);
            if(entry is RankMember member)
                await handler.ResolveAsync(member);
			return entry;
		}
		
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<int> QueryIndexAsync(this AreaRankComponent self, int type, string guid, long rankDate = 0)
		{
			return await self.QueryIndexAsync(type, 0, guid, rankDate);
		}
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> QueryIndexAsync(this AreaRankComponent self, int type, int subType, string guid, long rankDate = 0)
		{
			// Uses withMember false, so no member resolution happens. Both an unknown type and an
			// unranked guid give 0, so 0 means "no rank".
			var entry = await self.QueryAsync(type, subType, guid, rankDate);
			return entry?.Rank ?? 0;
		}

		/// <summary>
		/// Lookup by position rather than guid. An int in the third argument with no string selects
		/// this overload, while (type, subType, guid) selects the guid version.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<IRankEntry> QueryAsync(this AreaRankComponent self, int type, int rank, long rankDate = 0, bool withMember = false)
		{
			return await self.QueryAsync(type, 0, rank, rankDate, withMember);
		}
        public static async ETTask<IRankEntry> QueryAsync(this AreaRankComponent self, int type, int subType, int rank, long rankDate = 0, bool withMember = false)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return null;
			}
			var entry = await handler.QueryAreaAsync(subType, rank, rankDate, withMember);
            if(entry is RankMember member)
		    	await handler.ResolveAsync(member);
			return entry;
		}

        /// <summary>
        /// The `as` cast gives null whenever the range result is not a RankRecord[], including when
        /// the type has no handler.
        /// </summary>
        public static async ETTask<RankRecord[]> QueryRecordsAsync(this AreaRankComponent self, int type, int from, int count, long rankDate = 0)
		{
			return (await self.QueryRangeAsync(type, 0, from, count, rankDate, false)) as RankRecord[];
		}
        public static async ETTask<RankRecord[]> QueryRecordsAsync(this AreaRankComponent self, int type, int subType, int from, int count, long rankDate = 0)
		{
			return (await self.QueryRangeAsync(type, subType, from, count, rankDate, false)) as RankRecord[];
		}

        /// <summary>
        /// Requests members, so the handler resolves them before the cast to RankMember[].
        /// </summary>
        public static async ETTask<RankMember[]> QueryMembersAsync(this AreaRankComponent self, int type, int from, int count, long rankDate = 0)
		{
			return (await self.QueryRangeAsync(type, 0, from, count, rankDate, true)) as RankMember[];
		}
        public static async ETTask<RankMember[]> QueryMembersAsync(this AreaRankComponent self, int type, int subType, int from, int count, long rankDate = 0)
		{
			return (await self.QueryRangeAsync(type, subType, from, count, rankDate, true)) as RankMember[];
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(this AreaRankComponent self, int type, int from, int count, long rankDate = 0, bool withMember = false)
		{
			return await self.QueryRangeAsync(type, 0, from, count, rankDate, withMember);
		}
        /// <summary>
        /// Here `from` is 1-based and inclusive. It is turned into a 0-based inclusive span of
        /// count entries: from 1 and count 10 becomes 0..9, and from 11 and count 10 becomes
        /// 10..19.
        /// </summary>
        public static async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(this AreaRankComponent self, int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return null;
			}
			from--;
			var to = from + count - 1;
			var list = await handler.QueryAreaAsync(subType, from, to, rankDate, withMember);
			if (withMember && list != null)
			{
				// The whole array is resolved in one call. A result that is not a RankMember[]
				// reaches ResolveAsync as null.
				await handler.ResolveAsync(list as RankMember[]);
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(this AreaRankComponent self, int type, long from, long to, long rankDate = 0, bool withMember = false)
		{
			return await self.QueryByScoreAsync(type, 0, from, to, rankDate, withMember);
		}
        /// <summary>
        /// Score bounds go to the handler unchanged, with no 1-based shift as in the rank range.
        /// </summary>
        public static async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(this AreaRankComponent self, int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return null;
			}
			var list = await handler.QueryAreaByScoreAsync(subType, from, to, rankDate, withMember);
			if (withMember && list != null)
			{
				await handler.ResolveAsync(list as RankMember[]);
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(this AreaRankComponent self, int type, string guid, int above, int below, long rankDate = 0, bool withMember = false)
		{
			return await self.QueryAroundAsync(type, 0, guid, above, below, rankDate, withMember);
		}
        /// <summary>
        /// above and below are counts of neighbours on each side of guid, passed through to the
        /// handler.
        /// </summary>
        public static async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(this AreaRankComponent self, int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
		{
			var handler = self.Get(type);
			if (handler == null)
			{
				Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
				return null;
			}
			var list = await handler.QueryAreaAroundAsync(subType, guid, above, below, rankDate, withMember);
			if (withMember && list != null)
			{
				await handler.ResolveAsync(list as RankMember[]);
			}
			return list;
		}

		/// <summary>
		/// Builds a two-key result: "list" holds the requested rank range with members, and "mine"
		/// holds the caller's entry. The caller is first looked for inside the range, which saves a
		/// query. If absent there, the caller is fetched individually. If the range itself came
		/// back null, that lookup is skipped. Whenever "me" is given but no entry was found, "mine"
		/// becomes a RankMember carrying only the Guid, so the key is always present for a
		/// non-empty me.
		/// </summary>
		private async static ETTask<DData> QueryWithMeAsync(this AreaRankComponent self, int type, int subType, int from, int count, long rankDate, string me)
		{
			var data = new DData(2);
			var records = await self.QueryRangeAsync(type, subType, from, count, rankDate, true);
			if (records != null)
			{
				data.Set("list", records);
				if (!string.IsNullOrEmpty(me))
				{
					var f = false;
					foreach (var record in records)
					{
						if (record.Guid != me) continue;
						f = true;
						data.Set("mine", record);
						break;
					}
					if (!f)
					{
						var record = await self.QueryAsync(type, subType, me, rankDate, true);
						if (record != null)
						{
							data.Set("mine", record);
						}
					}
				}
			}
			if (!string.IsNullOrEmpty(me) && !data.ContainsKey("mine"))
			{
				data.Set("mine", new RankMember{ Guid = me });
			}
			return data;
		}

		/// <summary>
		/// Public entry for the range-plus-caller query. Note that `me` comes before rankDate here,
		/// unlike in the private method.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static async ETTask<DData> QueryRangeAsync(this AreaRankComponent self, int type, int subType, int from, int count, string me, long rankDate = 0)
		{
			return await self.QueryWithMeAsync(type, subType, from, count, rankDate, me);
		}

#endregion
		
#endregion

	}
}
