/*
 * Dispatches ranking operations on a RankComponent to per-type handlers found by reflection, so
 * callers name a board only by an integer type plus an optional subType and rankDate. Awake fills
 * the component's Handlers table, and single-type operations look their handler up there; when the
 * type is unknown they log an error and return false, 0, null or an error DData. Most operations
 * come in two forms: an awaitable Async form, and a fire-and-forget form that discards the result.
 * Overloads without a subType pass 0. Entry range queries take a 1-based starting rank and turn it
 * into the handler's 0-based inclusive window. The CMD_ methods unpack DData request fields, call
 * the same façade, and pack the answer back into DData.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
	public static class RankComponentSystem
    {
		/// <summary>
		/// Page size BalanceRankAsync uses when it walks a board; each page is one
		/// QueryRecordsAsync call covering this many ranks.
		/// </summary>
		private const int PER_QUERY_COUNT = 800;

		/// <summary>
		/// Awake only performs the first Load, so the handler table is ready as soon as the
		/// component exists.
		/// </summary>
		public static void Awake(this RankComponent self)
		{
			Load(self);
		}

		/// <summary>
		/// Builds the type-to-handler table: one new instance of each ARankHandler subclass the
		/// event system knows, keyed by the integer the instance reports as its Type.
		/// </summary>
		public static void Load(this RankComponent self)
		{
			// Clearing first makes Load repeatable, so a second call rebuilds the table rather
			// than registering every handler again.
			self.Handlers.Clear();

			Type[] handlerTypes = Game.EventSystem.GetSubclass(typeof(ARankHandler)).ToArray();

			foreach (Type type in handlerTypes)
			{
				// Activator.CreateInstance(Type) uses the public parameterless constructor, so
				// each ARankHandler subclass needs one for this step to succeed.
				IRankHandler handler = Activator.CreateInstance(type) as IRankHandler;
				// The key comes from the instance itself, not from the class, so two subclasses
				// reporting the same Type would collide on one key here.
				self.Handlers.Add(handler.Type, handler);
			}
		}

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IRankHandler Get(this RankComponent self, int type)
        {
	        // Returns null for an unregistered type; every caller of Get in this class tests for
	        // that null before using the handler.
	        return !self.Handlers.TryGetValue(type, out IRankHandler handler) ? null : handler;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this RankComponent self, int type)
        {
	        // Reports only whether Load registered a handler for the type, without fetching it.
	        return self.Handlers.ContainsKey(type);
        }

        #region Unlock

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryUnlock(this RankComponent self, Role role, int unlock)
        {
	        // Fire-and-forget: the unlock work is started but not awaited, so the caller continues
	        // before the handlers finish.
	        TryUnlockAsync(self, role, unlock).Coroutine();
        }

        /// <summary>
        /// Only two unlock values act. 11 passes the role to each handler whose IsDistKind is set,
        /// and 12 to each handler whose IsZoneKind is set; any other value does nothing. A handler
        /// with both flags is reached by either value.
        /// </summary>
        public static async ETTask TryUnlockAsync(this RankComponent self, Role role, int unlock)
        {
	        if (unlock == 11)
	        {
		        // The per-handler unlock tasks are gathered into one MultiTask and awaited
		        // together through Run; the using block disposes the MultiTask after they
		        // complete.
		        using (MultiTask task = MultiTask.Create())
		        {
			        foreach (var pair in self.Handlers)
			        {
				        // The as-cast succeeds for entries Load created, since Load instantiates
				        // only ARankHandler subclasses.
				        ARankHandler handler = pair.Value as ARankHandler;
				        if (handler.IsDistKind)
				        {
					        task.Add(handler.TryUnlockAsync(role));
				        }
			        }

			        await task.Run();
		        }
	        }
	        else if (unlock == 12)
	        {
		        using (MultiTask task = MultiTask.Create())
		        {
			        foreach (var pair in self.Handlers)
			        {
				        ARankHandler handler = pair.Value as ARankHandler;
				        if (handler.IsZoneKind)
				        {
					        task.Add(handler.TryUnlockAsync(role));
				        }
			        }

			        await task.Run();
		        }
	        }
        }

        #endregion

        #region Insert

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> TryInsertAsync(this RankComponent self, Role role, int type, long score, long rankDate = 0, long joinTime = 0)
        {
	        // Defaults subType to 0 and forwards to the full role-based insert.
	        return self.TryInsertAsync(role, type, 0, score, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this RankComponent self, Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0)
        {
	        // With no handler the insert stops here with false, before the server achievement
	        // record is touched.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }

	        // The server-wide achievement record gets the raw type and score first. It is updated
	        // whatever the handler's insert below returns, and the role identifies the entry on
	        // both sides.
	        ServerAchieveSystem.TryInsert(SingleComponent<ServerAchieveComponent>.Instance, role, type, score);

	        // Callers see only the handler's own insert outcome.
	        return await handler.TryInsertAsync(role, subType, score, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, Role role, int type, long score, long rankDate = 0, long joinTime = 0)
        {
	        // The bool result is discarded, so callers of TryInsert cannot react to a false
	        // insert.
	        self.TryInsertAsync(role, type, 0, score, rankDate, joinTime).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, Role role, int type, int subType, long score, long rankDate = 0, long joinTime = 0)
        {
	        self.TryInsertAsync(role, type, subType, score, rankDate, joinTime).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> TryInsertAsync(this RankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        // Defaults subType to 0 for the guid-identified insert.
	        return self.TryInsertAsync(type, 0, guid, score, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this RankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        // An unknown type returns false before the achievement record is updated, as in the
	        // role overload.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }

	        // Same order as the role overload: the achievement record receives guid, type and
	        // score before the handler insert runs.
	        ServerAchieveSystem.TryInsert(SingleComponent<ServerAchieveComponent>.Instance, guid, type, score);

	        return await handler.TryInsertAsync(subType, guid, score, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        self.TryInsertAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        self.TryInsertAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
        }
        
        /// <summary>
        /// Batch insert from a string-to-int score map. Unlike the single-entry overloads, it does
        /// not update the server achievement record.
        /// </summary>
        public static async ETTask<bool> TryInsertAsync(this RankComponent self, int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }

	        // A null or empty batch counts as success, but only after the type is validated.
	        // Example: an unknown type with null scores yields false, while a known type with an
	        // empty map yields true without calling the handler.
	        if (scores == null || scores.Count == 0)
		        return true;
	        
	        return await handler.TryInsertAsync(subType, scores, rankDate, joinTime);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> TryInsertAsync(this RankComponent self, int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
	        return self.TryInsertAsync(type, 0, scores, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
	        // Fire-and-forget form of the int-map batch; its bool result is dropped.
	        self.TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
	        self.TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
        }
        
        /// <summary>
        /// Same flow as the int-map batch, but the handler receives long scores unchanged.
        /// </summary>
        public static async ETTask<bool> TryInsertAsync(this RankComponent self, int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }

	        // Same empty-batch rule: null or empty returns true only once the type has been found.
	        if (scores == null || scores.Count == 0)
		        return true;
	        
	        return await handler.TryInsertAsync(subType, scores, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> TryInsertAsync(this RankComponent self, int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
	        return self.TryInsertAsync(type, 0, scores, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
	        self.TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
	        self.TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
        }
        
        /// <summary>
        /// Batch insert from separate lists of guids, scores and optional join times, handed to the
        /// handler together.
        /// </summary>
        public static async ETTask<bool> TryInsertAsync(this RankComponent self, int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }

	        // Only scores is tested for emptiness; guids and joinTimes reach the handler as given,
	        // and joinTimes may be null.
	        if (scores == null || scores.Count == 0)
		        return true;
	        
	        // The handler's parameter order differs from this method's: there rankDate comes
	        // before the lists, while here it is the last, optional argument.
	        return await handler.TryInsertAsync(subType, rankDate, guids, scores, joinTimes);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> TryInsertAsync(this RankComponent self, int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
	        return self.TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
	        self.TryInsertAsync(type, subType, guids, scores, joinTimes, rankDate).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this RankComponent self, int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
	        self.TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate).Coroutine();
        }

        #endregion
        
        #region Increment

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<long> TryIncrementAsync(this RankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        // Defaults subType to 0 for the increment.
	        return self.TryIncrementAsync(type, 0, guid, score, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<long> TryIncrementAsync(this RankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        // An unknown type returns 0, which a caller cannot tell apart from a handler that
	        // returned 0.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return 0;
	        }
	        
	        // Returns whatever long the handler reports for the increment.
	        return await handler.TryIncrementAsync(subType, guid, score, rankDate, joinTime);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryIncrement(this RankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        // Fire-and-forget increment; the handler's returned value is discarded.
	        self.TryIncrementAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryIncrement(this RankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
	        self.TryIncrementAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
        }

        #endregion

        #region Delete

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> DeleteAsync(this RankComponent self, int type, string guid, long rankDate = 0)
        {
	        return self.DeleteAsync(type, 0, guid, rankDate);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DeleteAsync(this RankComponent self, int type, int subType, string guid, long rankDate = 0)
        {
	        // An unknown type returns false; otherwise the handler's delete result is passed
	        // through.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }
	        
	        // The guid is removed only from the board chosen by subType and rankDate.
	        return await handler.DeleteAsync(subType, guid, rankDate);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Delete(this RankComponent self, int type, string guid, long rankDate = 0)
        {
	        self.DeleteAsync(type, 0, guid, rankDate).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Delete(this RankComponent self, int type, int subType, string guid, long rankDate = 0)
        {
	        self.DeleteAsync(type, subType, guid, rankDate).Coroutine();
        }

        #endregion

        #region Drop

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<bool> DropAsync(this RankComponent self, int type, long rankDate = 0)
        {
	        return self.DropAsync(type, 0, rankDate);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DropAsync(this RankComponent self, int type, int subType, long rankDate = 0)
        {
	        // subType and rankDate go unchanged to the handler's DropAsync; an unknown type
	        // returns false.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return false;
	        }

	        return await handler.DropAsync(subType, rankDate);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Drop(this RankComponent self, int type, long rankDate = 0)
        {
	        self.DropAsync(type, 0, rankDate).Coroutine();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Drop(this RankComponent self, int type, int subType, long rankDate = 0)
        {
	        self.DropAsync(type, subType, rankDate).Coroutine();
        }

        #endregion

        #region Count

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<int> CountAsync(this RankComponent self, int type, long rankDate = 0)
        {
	        return self.CountAsync(type, 0, rankDate);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> CountAsync(this RankComponent self, int type, int subType, long rankDate = 0)
        {
	        // An unknown type returns 0, the same value a handler may report for a board it counts
	        // as empty.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return 0;
	        }

	        return await handler.CountAsync(subType, rankDate);
        }

        #endregion
        
        #region Truncate

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<int> TruncateAsync(this RankComponent self, int type, int capacity, long rankDate = 0)
        {
	        return self.TruncateAsync(type, 0, capacity, rankDate);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> TruncateAsync(this RankComponent self, int type, int subType, int capacity, long rankDate = 0)
        {
	        // capacity is forwarded to the handler, and the returned int is whatever the handler
	        // reports; an unknown type yields 0.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return 0;
	        }

	        return await handler.TruncateAsync(subType, capacity, rankDate);
        }

        #endregion
        
        #region Query Entry

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<IRankEntry> QueryAsync(this RankComponent self, int type, string guid, long rankDate = 0, bool withMember = false)
        {
	        return self.QueryAsync(type, 0, guid, rankDate, withMember);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this RankComponent self, int type, int subType, string guid, long rankDate = 0, bool withMember = false)
        {
	        // Single lookup by guid. For handlers with IsDistKind set, a RankMember result is also
	        // passed to ResolveAsync before it is returned; other results, and null, come back
	        // untouched.
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return null;
	        }

	        IRankEntry entry = await handler.QueryAsync(subType, guid, rankDate, withMember);
	        
	        if (handler.IsDistKind)
	        {
		        // The type test makes the resolve step skip null entries and entries that are not
		        // RankMember.
		        if (entry is RankMember member)
		        {
			        await handler.ResolveAsync(member);
		        }
	        }
	        
	        return entry;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<int> QueryIndexAsync(this RankComponent self, int type, string guid, long rankDate = 0)
        {
	        return self.QueryIndexAsync(type, 0, guid, rankDate);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> QueryIndexAsync(this RankComponent self, int type, int subType, string guid, long rankDate = 0)
        {
	        // Runs the guid lookup with withMember false and keeps only the rank.
	        IRankEntry entry = await self.QueryAsync(type, subType, guid, rankDate);
	        // 0 means the guid has no entry or the type is unknown, so callers cannot use 0 as a
	        // real rank.
	        return entry == null ? 0 : entry.Rank;
        }

        /// <summary>
        /// Bound instead of the guid overload whenever the second or third argument is an int
        /// rather than a string; the value then names a rank.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<IRankEntry> QueryAsync(this RankComponent self, int type, int rank, long rankDate = 0, bool withMember = false)
        {
	        return self.QueryAsync(type, 0, rank, rankDate, withMember);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this RankComponent self, int type, int subType, int rank, long rankDate = 0, bool withMember = false)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return null;
	        }
	        
	        // Same dist-kind resolution rule as the guid lookup, applied to the entry found at the
	        // given rank.
	        IRankEntry entry = await handler.QueryAsync(subType, rank, rankDate, withMember);
	        if (handler.IsDistKind)
	        {
		        if (entry is RankMember member)
		        {
			        await handler.ResolveAsync(member);
		        }
	        }
	        
	        return entry;
        }

        #endregion

        #region Query Records

        public static async ETTask<RankRecord[]> QueryRecordsAsync(this RankComponent self, int type, int from, int count, long rankDate = 0)
        {
	        // Records are the range query without member data. The as-cast yields null when the
	        // handler's sequence is not a RankRecord array, and also when the type is unknown.
	        return (await self.QueryRangeAsync(type, 0, from, count, rankDate, false)) as RankRecord[];
        }
        
        public static async ETTask<RankRecord[]> QueryRecordsAsync(this RankComponent self, int type, int subType, int from, int count, long rankDate = 0)
        {
	        return (await self.QueryRangeAsync(type, subType, from, count, rankDate, false)) as RankRecord[];
        }

        #endregion

        #region Query Members

        public static async ETTask<RankMember[]> QueryMembersAsync(this RankComponent self, int type, int from, int count, long rankDate = 0)
        {
	        // Member counterpart of QueryRecordsAsync: requests member data and casts the result
	        // to RankMember[].
	        return (await self.QueryRangeAsync(type, 0, from, count, rankDate, true)) as RankMember[];
        }

        public static async ETTask<RankMember[]> QueryMembersAsync(this RankComponent self, int type, int subType, int from, int count, long rankDate = 0)
        {
	        return (await self.QueryRangeAsync(type, subType, from, count, rankDate, true)) as RankMember[];
        }

        #endregion
        
        #region Query Range

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(this RankComponent self, int type, int from, int count, long rankDate = 0,  bool withMember = false)
        {
	        return self.QueryRangeAsync(type, 0, from, count, rankDate, withMember);
        }

        public static async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(this RankComponent self, int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return null;
	        }
	        
	        // from is a 1-based rank and count a length, while the handler takes a 0-based
	        // inclusive window. Example: from 1 with count 10 gives start 0, end 9; from 801 with
	        // count 800 gives 800 to 1599; count 0 gives end one less than start.
	        int start = from - 1;
	        int end = start + count - 1;

	        IEnumerable<IRankEntry> list = await handler.QueryAsync(subType, start, end, rankDate, withMember);
	        // Members are resolved only when they were requested, the handler is dist kind, and a
	        // list came back.
	        if (withMember && handler.IsDistKind && list != null)
	        {
		        await handler.ResolveAsync(list as RankMember[]);
	        }
	        
	        return list;
        }
        
        #endregion
        
        #region Query By Score

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(this RankComponent self, int type, long from, long to, long rankDate = 0, bool withMember = false)
        {
	        return self.QueryByScoreAsync(type, 0, from, to, rankDate, withMember);
        }
        
        public static async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(this RankComponent self, int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return null;
	        }
	        
	        // from and to are score bounds passed straight to the handler, with no rank-to-index
	        // conversion.
	        IEnumerable<IRankEntry> list = await handler.QueryByScoreAsync(subType, from, to, rankDate, withMember);
	        // Same resolution rule as the range query: members requested, dist-kind handler,
	        // non-null list.
	        if (withMember && handler.IsDistKind && list != null)
	        {
		        await handler.ResolveAsync(list as RankMember[]);
	        }
	        
	        return list;
        }

        #endregion
        
        #region Query Around

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(this RankComponent self, int type, string guid, int above, int below, long rankDate = 0, bool withMember = false)
        {
	        return self.QueryAroundAsync(type, 0, guid, above, below, rankDate, withMember);
        }
        
        public static async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(this RankComponent self, int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return null;
	        }

	        // guid, above and below go to the handler unchanged.
	        IEnumerable<IRankEntry> list = await handler.QueryAroundAsync(subType, guid, above, below, rankDate, withMember);
	        // Unlike the range and score queries, this test does not check IsDistKind. The list of
	        // any handler is resolved whenever members were requested and a list came back.
	        if (withMember && list != null)
	        {
		        await handler.ResolveAsync(list as RankMember[]);
	        }

	        return list;
        }

        #endregion

        #region Board

        /// <summary>
        /// Board queries return a finished DData built by the handler, and me is forwarded for it.
        /// An unknown type produces a CommonError with an empty message rather than null.
        /// </summary>
        public static async ETTask<DData> QueryTopAsync(this RankComponent self, int type, int subType, int count, long rankDate = 0, string me = null)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return ResponseUtil.CommonError("");
	        }

	        return await handler.QueryTopAsync(subType, count, rankDate, me);
        }

        /// <summary>
        /// This DData overload is chosen over the entry-returning QueryRangeAsync by the string me
        /// in fifth position. Here from and count go to the handler unconverted, unlike the entry
        /// version that turns from into a 0-based index.
        /// </summary>
        public static async ETTask<DData> QueryRangeAsync(this RankComponent self, int type, int subType, int from, int count, string me, long rankDate = 0)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return ResponseUtil.CommonError("");
	        }

	        return await handler.QueryRangeAsync(subType, from, count, rankDate, me);
        }

        #endregion

        /// <summary>
        /// Returns the handler's string-to-double map for count entries starting at fromRank, or
        /// null for an unknown type; fromRank is forwarded without the index conversion
        /// QueryRangeAsync applies.
        /// </summary>
        public static async ETTask<IDictionary<string, double>> GetRawAsync(this RankComponent self, int type, int subType, int fromRank, int count, long rankDate = 0)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {type}");
		        return null;
	        }

	        return await handler.GetRawAsync(subType, fromRank, count, rankDate);
        }

        #region Try Copy

        /// <summary>
        /// Both source and destination types must be registered; if either is missing, it returns 0
        /// without copying. The source handler drives the copy and receives the destination
        /// handler, so the two may be different types, or one type with another subType or
        /// rankDate.
        /// </summary>
        public static async ETTask<int> TryCopyAsync(this RankComponent self, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
        {
	        IRankHandler fromHandler = self.Get(fromType);
	        IRankHandler toHandler = self.Get(toType);
	        if (fromHandler == null || toHandler == null)
	        {
		        Log.Error($"{nameof(RankComponent)} can't find rank handler of type {fromType} or {toType}");
		        return 0;
	        }

	        return await fromHandler.CopyToAsync(fromSubType, fromRankDate, toHandler, toSubType, toRankDate, count);
        }

        #endregion
        
        #region Balance

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask BalanceRankAsync(this RankComponent self, int type, long rankDate, long time, int balanceType = 0)
        {
	        // Defaults subType to 0 for the paged settlement.
	        return self.BalanceRankAsync(type, 0, rankDate, time, balanceType);
        }

        /// <summary>
        /// Reads the stored board page by page and lets the handler settle each page, then logs how
        /// many records were processed.
        /// </summary>
        public static async ETTask BalanceRankAsync(this RankComponent self, int type, int subType, long rankDate, long time, int balanceType = 0)
        {
	        IRankHandler handler = self.Get(type);
	        if (handler == null)
	        {
		        // An unknown type is logged with the formatted rankDate and the
		        // type/subType/balanceType triple, and nothing is settled.
		        Log.Error($"结算{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}排行{type}/{subType}/{balanceType}失败0。");
		        return;
	        }

	        int times = 0;
	        int count = 0;

	        while (true)
	        {
		        // Page n starts at rank n*800+1 and spans 800 ranks: n 0 asks for ranks 1-800
		        // (indexes 0-799), n 1 for 801-1600. Each page repeats the handler lookup inside
		        // QueryRecordsAsync.
		        RankRecord[] datas = await self.QueryRecordsAsync(type, subType, times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, rankDate);
		        if (datas != null)
		        {
			        count += datas.Length;
			        // Each page is settled as soon as it is read, before the next page is fetched;
			        // a zero-length page is still handed to the handler.
			        await handler.TryBalanceAsync(subType, rankDate, time, datas, balanceType);
		        }

		        // A missing or short page ends the walk. Example: 1700 records give pages of 800,
		        // 800 and 100, and the third stops the loop with count 1700. Exactly 1600 records
		        // need a third query, which returns fewer than 800 and ends it.
		        if (datas == null || datas.Length < PER_QUERY_COUNT)
			        break;

		        times++;
	        }
	        
	        // The logged total is the number of records handed to TryBalanceAsync across all
	        // pages.
	        Log.Event("排行结算", $"执行排行({type}/{subType}/{balanceType})结算[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]，总人数：{count}");
        }

        #endregion

        #region Cmd Handler

        /// <summary>
        /// Settles a record list carried in the request under list instead of reading the local
        /// board; type, stype, date, time and bonus pick the board and settlement kind. An unknown
        /// type gets a CommonError naming IRankHandler, with no log entry.
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_RANK_BALANCE(this RankComponent self, DData args)
        {
	        IRankHandler handler = self.Get(args.QueryInt("type"));
	        if (handler == null)
	        {
		        return ResponseUtil.CommonError(nameof(IRankHandler));
	        }

	        int subType = args.QueryInt("stype");
	        long date = args.QueryLong("date");
	        long time = args.QueryLong("time");
	        int balanceType = args.QueryInt("bonus");
	        
	        await handler.TryBalanceAsync(subType, date, time, args.QueryList<RankRecord>("list"), balanceType);
	        
	        // The success log is written only after TryBalanceAsync has completed.
	        Log.Event("排行结算", $"[{DateMgr.Game.GetTimeDesc(date, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]" + $"跨服排行({handler.Type}/{subType}/{balanceType})奖励已发放。");
	        return ResponseUtil.Success;
        }

        /// <summary>
        /// Runs the local paged BalanceRankAsync with the request's fields. It answers Success even
        /// for an unknown type, because BalanceRankAsync only logs that case.
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_RANK_BALANCE_DIST(this RankComponent self, DData args)
        {
	        await self.BalanceRankAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryLong("date"), args.QueryLong("time"), args.QueryInt("bonus"));
	        
	        return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_AS2G_RANK_BALANCE(this RankComponent self, DData args)
        {
	        // Like the CS2G settlement, but the registered handler must also implement
	        // IAreaRankHandler; otherwise the as-cast yields null and the request gets the same
	        // error as an unknown type.
	        IAreaRankHandler handler = self.Get(args.QueryInt("type")) as IAreaRankHandler;
	        if (handler == null)
	        {
		        return ResponseUtil.CommonError(nameof(IRankHandler));
	        }

	        int subType = args.QueryInt("stype");
	        long date = args.QueryLong("date");
	        long time = args.QueryLong("time");
	        int balanceType = args.QueryInt("bonus");
	        
	        await handler.TryBalanceAsync(subType, date, time, args.QueryList<RankRecord>("list"), balanceType);

	        // id is read only to tag the log line.
	        int gate = args.QueryInt("id");
	        
	        Log.Event("排行结算", $"[{DateMgr.Game.GetTimeDesc(date, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]" + $"大区排行({gate}/{handler.Type}/{subType}/{balanceType})奖励已发放。");
	        return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_AS2G_RANK_BALANCE_DIST(this RankComponent self, DData args)
        {
	        // Same as the CS2G dist command: a local paged settlement that always answers Success.
	        await self.BalanceRankAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryLong("date"), args.QueryLong("time"), args.QueryInt("bonus"));
	        
	        return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_CS2G_RANK_INSERT(this RankComponent self, DData args)
        {
	        // Uses the guid insert path, so the server achievement record is updated too; the
	        // reply is Success whatever the insert returns.
	        await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("score"), args.QueryLong("date"), args.QueryLong("time"));

	        return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_CS2G_RANK_BATCH_INSERT(this RankComponent self, DData args)
        {
	        // datas must be a Dictionary<string, int>; any other object becomes null through the
	        // as-cast, which the insert treats as an empty batch. The reply is Success in every
	        // case.
	        await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.Query("datas") as Dictionary<string, int>, args.QueryLong("date"), args.QueryLong("time"));
	        
	        return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_CS2G_RANK_GET_RAW(this RankComponent self, DData args)
        {
	        // The map is null for an unknown type and is sent under datas as is.
	        IDictionary<string, double> scores = await self.GetRawAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("from"), args.QueryInt("count"), args.QueryLong("date"));

	        return new DData("datas", scores);
        }

        public static async ETTask<DData> CMD_AS2G_RANK_INSERT(this RankComponent self, DData args)
        {
	        // Same guid insert as the CS2G command, with the same unconditional Success reply.
	        await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("score"), args.QueryLong("date"), args.QueryLong("time"));

	        return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_AS2G_RANK_BATCH_INSERT(this RankComponent self, DData args)
        {
	        // Same as the CS2G batch insert, including the as-cast to Dictionary<string, int>.
	        await self.TryInsertAsync(args.QueryInt("type"), args.QueryInt("stype"), args.Query("datas") as Dictionary<string, int>, args.QueryLong("date"), args.QueryLong("time"));
	        
	        return ResponseUtil.Success;
        }

        public static ETTask<DData> CMD_RANK_QUERY_TOP(this RankComponent self, Role role, DData args)
        {
	        // The handler's DData is returned unchanged, and any error response it builds reaches
	        // the caller directly.
	        return self.QueryTopAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("count"), args.QueryLong("date"), args.QueryString("me"));
        }

        public static async ETTask<DData> CMD_RANK_QUERY_TOP1(this RankComponent self, Role role, DData args)
        {
	        // Binds to the subType overload with rank 1 and member data; entry may be null and is
	        // sent as is.
	        IRankEntry entry = await self.QueryAsync(args.QueryInt("type"), args.QueryInt("stype"), 1, args.QueryLong("date"), true);
	        
	        return new DData("entry", entry);
        }

        public static ETTask<DData> CMD_RANK_QUERY_BOARD(this RankComponent self, Role role, DData args)
        {
	        // from and count reach the handler unconverted through the DData overload.
	        return self.QueryRangeAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("from"), args.QueryInt("count"), args.QueryString("me"), args.QueryLong("date"));
        }

        public static async ETTask<DData> CMD_RANK_QUERY_INDEX(this RankComponent self, Role role, DData args)
        {
	        // A rank of 0 in the reply means the guid has no entry or the type is unknown.
	        int rank = await self.QueryIndexAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryLong("date"));

	        return new DData("rank", rank);
        }

        public static async ETTask<DData> CMD_RANK_QUERY_AROUND(this RankComponent self, Role role, DData args)
        {
	        // The request's from and to become the above and below counts, and member data is
	        // always requested.
	        IEnumerable<IRankEntry> list = await self.QueryAroundAsync(args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"), args.QueryInt("from"), args.QueryInt("to"), args.QueryLong("date"), true);

	        return new DData("list", list);
        }

        /// <summary>
        /// Returns the first-ranked member of each requested type, in request order.
        /// </summary>
        public static async ETTask<DData> CMD_RANK_QUERY_TOP1_BATCH(this RankComponent self, Role role, DData args)
        {
	        List<int> rankTypes = args.QueryIntList("list");
	        if (rankTypes == null || rankTypes.Count == 0)
	        {
		        return new DData("list", new RankMember[0]);
	        }

	        // A request naming more types than there are registered handlers is refused before any
	        // lookup.
	        if (rankTypes.Count > self.Handlers.Count)
	        {
		        return ResponseUtil.CommonError("");
	        }

	        // Only the first type decides the routing. If it is a zone rank and this server is not
	        // merging, the whole request, other types included, is forwarded to the default zone
	        // and that reply returned.
	        if (RankConfig.IsZoneRank(rankTypes[0]) && !App.GameServerConfig.IsMerging)
	        {
		        return await Api.Zone.SendDefaultZone(9014, args);
	        }
	        
	        // Each result is written by index, so every slot matches the type at the same position
	        // even though the lookups are awaited together.
	        RankMember[] list = new RankMember[rankTypes.Count];
	        using (MultiTask task = MultiTask.Create())
	        {
		        for (int i = 0; i < rankTypes.Count; i++)
		        {
			        task.Add(Logic(self, list, i, rankTypes[i]));
		        }

		        await task.Run();
	        }

	        return new DData("list", list);
        }

        public static async ETTask<DData> CMD_RANK_WORSHIP_TOP(this RankComponent self, Role role, DData args)
        {
	        // Worship is allowed only for configured types whose CanWorship flag is set.
	        RankConfig config = RankConfigCategory.Instance.Get(args.QueryInt("type"));
	        if (config == null || !config.CanWorship)
	        {
		        return ResponseUtil.CommonError("");
	        }
	        
	        // The daily record limits worship to once per config Id.
	        if (role.Daily.IsRankWorshiped(config.Id))
	        {
		        return ResponseUtil.CommonError("Rank_Worshiped_Players");
	        }

	        // The flag is set before the bonus is granted, so a repeat request the same day hits
	        // the Rank_Worshiped_Players error above.
	        role.Daily.SetRankWorship(config.Id, true);

	        // The amount comes from the config's Worship value; the first argument and reason text
	        // go to GiveBonus as given.
	        role.GiveBonus(1002, config.Worship, "排行榜点赞");

	        return ResponseUtil.Success;
        }

        /// <summary>
        /// Fills one slot of the batch result with the top entry of type, member data included; a
        /// missing or non-member entry is replaced by RankMember.Null.
        /// </summary>
        internal static async ETTask Logic(RankComponent self, RankMember[] members, int index, int type)
        {
	        // These four arguments bind to QueryAsync(type, rank, rankDate, withMember), because
	        // bool true cannot convert to the long rankDate of the subType overload. So 1 is the
	        // rank, 0 the rankDate, and subType defaults to 0.
	        IRankEntry entry = await self.QueryAsync(type, 1, 0, true);
	        members[index] = entry as RankMember ?? RankMember.Null;
        }

        #endregion
	}
}
