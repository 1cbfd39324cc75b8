/*
 * Routes zone leaderboard operations on a ZoneRankComponent to per-type handlers, and relays
 * leaderboard data to and from game servers. Load fills Handlers with one instance of each
 * AZoneRankHandler subclass, keyed by its Type. The local operations look up the handler with Get;
 * when none is registered they log an error and return 0, false or null. Overloads without subType
 * forward subType 0, and the void variants start the async version with Coroutine and discard its
 * result. The distribution methods build DData argument sets and send them through Api.Zone to one
 * or all game servers from App.Config.CrossServer, using MultiTask to run several sends together.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static partial class ZoneRankComponentSystem
    {
        /// <summary>
        /// Awake only delegates to Load, so a new component gets its handler table at creation.
        /// </summary>
        public static void Awake(this ZoneRankComponent self)
        {
            Load(self);
        }

        /// <summary>
        /// Builds the type-to-handler table that every lookup in this class reads. Clear runs first
        /// so a later reload replaces the entries instead of adding to them.
        /// </summary>
        public static void Load(this ZoneRankComponent self)
        {
            self.Handlers.Clear();

            // Subclasses come from the event system's type scan, so only loaded subclasses of
            // AZoneRankHandler are found; each is created through its parameterless constructor.
            Type[] types = Game.EventSystem.GetSubclass(typeof(AZoneRankHandler)).ToArray();
            for (int i = 0; i < types.Length; i++)
            {
                IZoneRankHandler handler = Activator.CreateInstance(types[i]) as IZoneRankHandler;
                // Dictionary.Add throws if two handler classes report the same Type, which stops
                // the load partway through.
                self.Handlers.Add(handler.Type, handler);
            }
        }

        /// <summary>
        /// Returns the handler registered for a rank type, or null for an unknown type; the callers
        /// below treat null as "log an error and return a default".
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IZoneRankHandler Get(this ZoneRankComponent self, int type)
        {
            if (!self.Handlers.TryGetValue(type, out IZoneRankHandler handler))
            {
                return null;
            }

            return handler;
        }

        /// <summary>
        /// Only checks registration; it neither creates nor loads a handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool Contains(this ZoneRankComponent self, int type)
        {
            return self.Handlers.ContainsKey(type);
        }

        /// <summary>
        /// Merges the boards of each source server into this zone, handler by handler. For each
        /// handler every source is awaited in turn, so no two merges overlap, and an exception from
        /// one merge ends the loop. target is used only in the log line. Handler order follows
        /// dictionary enumeration.
        /// </summary>
        public static async ETTask MergeAsync(this ZoneRankComponent self, CrossServerConfig target, IList<CrossServerConfig> sources)
        {
            Log.EventBlue($"战区 [{target.Id}] 开始执行 [排行榜] 合并操作");
            foreach (IZoneRankHandler handler in self.Handlers.Values)
            {
                foreach (CrossServerConfig source in sources)
                {
                    await handler.MergeAsync(source);
                }
            }
        }

        /// <summary>
        /// Copies the subType 0 board of a type to another server.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> TryCopyToAsync(this ZoneRankComponent self, CrossServerConfig server, int type, long rankDate)
        {
            return await self.TryCopyToAsync(server, type, 0, rankDate);
        }

        /// <summary>
        /// Gives the handler the Redis connection of the given server and returns whatever the
        /// handler's CopyToAsync returns. Returns 0 without copying when the type has no handler.
        /// </summary>
        public static async ETTask<int> TryCopyToAsync(this ZoneRankComponent self, CrossServerConfig server, int type, int subType, long rankDate)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return 0;
            }

            return await handler.CopyToAsync(server.GetRedisConnection(), subType, rankDate);
        }

        /// <summary>
        /// Single-entry insert on subType 0; the subType overload below sets the result rules.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            return await self.TryInsertAsync(type, 0, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Writes one guid and score through the handler's TryInsertZoneAsync and returns its
        /// boolean. Returns false, with an error log, when the type is unregistered. rankDate and
        /// joinTime pass through unchanged and default to 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            return await handler.TryInsertZoneAsync(subType, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Fire-and-forget: Coroutine starts the insert and the caller continues at once, so the
        /// boolean result is discarded and the caller does not wait for the write.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget single insert with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Batch insert of guid-to-score pairs with int scores. The handler check comes before the
        /// empty check. An unknown type therefore returns false even when there are no scores. A
        /// known type with a null or empty dictionary returns true without calling the handler.
        /// </summary>
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return false;
            }
            if (scores == null || scores.Count == 0)
            {
                return true;
            }

            return await handler.TryInsertZoneAsync(subType, scores, rankDate, joinTime);
        }

        /// <summary>
        /// subType 0 form of the int-score batch insert.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            return await self.TryInsertAsync(type, 0, scores, rankDate, joinTime);
        }

        /// <summary>
        /// Fire-and-forget int-score batch; the boolean is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, int subType, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget int-score batch on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, Dictionary<string, int> scores, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Same rules as the int-score batch, for long scores. The compiler chooses between the two
        /// from the dictionary's value type.
        /// </summary>
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return false;
            }
            if (scores == null || scores.Count == 0)
            {
                return true;
            }

            return await handler.TryInsertZoneAsync(subType, scores, rankDate, joinTime);
        }

        /// <summary>
        /// subType 0 form of the long-score batch insert.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
            return await self.TryInsertAsync(type, 0, scores, rankDate, joinTime);
        }

        /// <summary>
        /// Fire-and-forget long-score batch.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, int subType, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertAsync(type, subType, scores, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget long-score batch on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, Dictionary<string, long> scores, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertAsync(type, 0, scores, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Parallel-list batch insert. Only scores is tested for null or empty; guids and joinTimes
        /// go to the handler as given, with joinTimes defaulting to null. The handler receives
        /// rankDate before the lists, while the dictionary forms pass it after the scores.
        /// </summary>
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return false;
            }
            if (scores == null || scores.Count == 0)
            {
                return true;
            }

            return await handler.TryInsertZoneAsync(subType, rankDate, guids, scores, joinTimes);
        }

        /// <summary>
        /// subType 0 form of the parallel-list insert.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> TryInsertAsync(this ZoneRankComponent self, int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
            return await self.TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate);
        }

        /// <summary>
        /// Fire-and-forget parallel-list insert.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, int subType, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
            self.TryInsertAsync(type, subType, guids, scores, joinTimes, rankDate).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget parallel-list insert on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsert(this ZoneRankComponent self, int type, IList<string> guids, IList<int> scores, IList<int> joinTimes = null, long rankDate = 0)
        {
            self.TryInsertAsync(type, 0, guids, scores, joinTimes, rankDate).Coroutine();
        }

        /// <summary>
        /// Increment on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<long> TryIncrementAsync(this ZoneRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            return await self.TryIncrementAsync(type, 0, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Adds score to a member's value through TryIncrementZoneAsync and returns the long the
        /// handler yields. Returns 0 when the type has no handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<long> TryIncrementAsync(this ZoneRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return 0;
            }

            return await handler.TryIncrementZoneAsync(subType, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Fire-and-forget increment; the returned value is discarded.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryIncrement(this ZoneRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            self.TryIncrementAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget increment with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryIncrement(this ZoneRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            self.TryIncrementAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Removes one guid from the subType 0 board.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DeleteAsync(this ZoneRankComponent self, int type, string guid, long rankDate = 0)
        {
            return await self.DeleteAsync(type, 0, guid, rankDate);
        }

        /// <summary>
        /// Deletes one member through DeleteZoneAsync and returns the handler's boolean. Returns
        /// false when the type is unregistered.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DeleteAsync(this ZoneRankComponent self, int type, int subType, string guid, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            return await handler.DeleteZoneAsync(subType, guid, rankDate);
        }

        /// <summary>
        /// Fire-and-forget delete on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Delete(this ZoneRankComponent self, int type, string guid, long rankDate = 0)
        {
            self.DeleteAsync(type, 0, guid, rankDate).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget delete with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Delete(this ZoneRankComponent self, int type, int subType, string guid, long rankDate = 0)
        {
            self.DeleteAsync(type, subType, guid, rankDate).Coroutine();
        }

        /// <summary>
        /// Drops the whole subType 0 board for rankDate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DropAsync(this ZoneRankComponent self, int type, long rankDate = 0)
        {
            return await self.DropAsync(type, 0, rankDate);
        }

        /// <summary>
        /// DropZoneAsync receives only subType and rankDate, so it acts on the board as a whole
        /// rather than on single members. Returns false when there is no handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<bool> DropAsync(this ZoneRankComponent self, int type, int subType, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            return await handler.DropZoneAsync(subType, rankDate);
        }

        /// <summary>
        /// Fire-and-forget drop on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Drop(this ZoneRankComponent self, int type, long rankDate = 0)
        {
            self.DropAsync(type, 0, rankDate).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget drop with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void Drop(this ZoneRankComponent self, int type, int subType, long rankDate = 0)
        {
            self.DropAsync(type, subType, rankDate).Coroutine();
        }

        /// <summary>
        /// Counts the entries of the subType 0 board.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> CountAsync(this ZoneRankComponent self, int type, long rankDate = 0)
        {
            return await self.CountAsync(type, 0, rankDate);
        }

        /// <summary>
        /// Returns the handler's count. Because an unregistered type also yields 0, it looks the
        /// same as an empty board apart from the error log.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> CountAsync(this ZoneRankComponent self, int type, int subType, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return 0;
            }

            return await handler.CountZoneAsync(subType, rankDate);
        }

        /// <summary>
        /// Because of overload resolution, a call with three int arguments after self binds to the
        /// subType form, so the middle int becomes the subType. Pass rankDate as a long to reach
        /// this overload.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> TruncateAsync(this ZoneRankComponent self, int type, int capacity, long rankDate = 0)
        {
            return await self.TruncateAsync(type, 0, capacity, rankDate);
        }

        /// <summary>
        /// Trims the board to capacity through TruncateZoneAsync and returns the handler's int
        /// result. Returns 0 with no handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> TruncateAsync(this ZoneRankComponent self, int type, int subType, int capacity, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return 0;
            }

            return await handler.TruncateZoneAsync(subType, capacity, rankDate);
        }

        /// <summary>
        /// Inserts precomputed double scores with no conversion and no empty check, and returns the
        /// handler's count. Returns 0 with no handler. The cross-server copy methods below call the
        /// handler's InsertRawZoneAsync directly with the same kind of dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> InsertRawAsync(this ZoneRankComponent self, int type, int subType, IDictionary<string, double> scores, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return 0;
            }

            return await handler.InsertRawZoneAsync(subType, scores, rankDate);
        }

        /// <summary>
        /// Reads raw guid-to-score pairs. fromRank and count go to the handler unchanged, without
        /// the from-1 shift that QueryRangeAsync applies. Returns null with no handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IDictionary<string, double>> GetRawAsync(this ZoneRankComponent self, int type, int subType, int fromRank, int count, long rankDate = 0)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            return await handler.GetRawZoneAsync(subType, fromRank, count, rankDate);
        }

        /// <summary>
        /// Looks up a member by guid on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this ZoneRankComponent self, int type, string guid, long rankDate = 0, bool withMember = false)
        {
            return await self.QueryAsync(type, 0, guid, rankDate, withMember);
        }

        /// <summary>
        /// Fetches one entry by guid. When the handler returns a RankMember, that member goes
        /// through the handler's ResolveAsync before it is returned; other entry types are returned
        /// as they are. Returns null with no handler.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this ZoneRankComponent self, int type, int subType, string guid, long rankDate = 0, bool withMember = false)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            IRankEntry entry = await handler.QueryZoneAsync(subType, guid, rankDate, withMember);
            if (entry is RankMember member)
            {
                await handler.ResolveAsync(member);
            }

            return entry;
        }

        /// <summary>
        /// Rank of a guid on the subType 0 board.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> QueryIndexAsync(this ZoneRankComponent self, int type, string guid, long rankDate = 0)
        {
            return await self.QueryIndexAsync(type, 0, guid, rankDate);
        }

        /// <summary>
        /// Reduces the guid lookup to its Rank. Returns 0 when no handler is registered or no entry
        /// comes back. The lookup runs without member detail because withMember keeps its false
        /// default.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<int> QueryIndexAsync(this ZoneRankComponent self, int type, int subType, string guid, long rankDate = 0)
        {
            IRankEntry entry = await self.QueryAsync(type, subType, guid, rankDate);
            return entry?.Rank ?? 0;
        }

        /// <summary>
        /// Lookup by rank position on subType 0. QueryAsync(type, a, b) with three ints binds to
        /// the subType-and-rank overload, so a rankDate written as an int would be read as a rank;
        /// pass it as a long.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this ZoneRankComponent self, int type, int rank, long rankDate = 0, bool withMember = false)
        {
            return await self.QueryAsync(type, 0, rank, rankDate, withMember);
        }

        /// <summary>
        /// Selects by rank through the handler, with the same RankMember resolve step as the guid
        /// lookup. The rank is passed as given, without the from-1 shift that QueryRangeAsync
        /// applies.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IRankEntry> QueryAsync(this ZoneRankComponent self, int type, int subType, int rank, long rankDate = 0, bool withMember = false)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            IRankEntry entry = await handler.QueryZoneAsync(subType, rank, rankDate, withMember);
            if (entry is RankMember member)
            {
                await handler.ResolveAsync(member);
            }

            return entry;
        }

        /// <summary>
        /// Runs QueryRangeAsync with withMember false and keeps the result only if it is a
        /// RankRecord array; any other shape, or null, gives null. from counts from 1.
        /// </summary>
        public static async ETTask<RankRecord[]> QueryRecordsAsync(this ZoneRankComponent self, int type, int from, int count, long rankDate = 0)
        {
            if (!(await self.QueryRangeAsync(type, 0, from, count, rankDate, false) is RankRecord[] list))
            {
                return null;
            }

            return list;
        }

        /// <summary>
        /// Record page with an explicit subType, under the same null rule.
        /// </summary>
        public static async ETTask<RankRecord[]> QueryRecordsAsync(this ZoneRankComponent self, int type, int subType, int from, int count, long rankDate = 0)
        {
            if (!(await self.QueryRangeAsync(type, subType, from, count, rankDate, false) is RankRecord[] list))
            {
                return null;
            }

            return list;
        }

        /// <summary>
        /// Member page: asks for withMember true and keeps the result only if it is a RankMember
        /// array.
        /// </summary>
        public static async ETTask<RankMember[]> QueryMembersAsync(this ZoneRankComponent self, int type, int from, int count, long rankDate = 0)
        {
            if (!(await self.QueryRangeAsync(type, 0, from, count, rankDate, true) is RankMember[] list))
            {
                return null;
            }

            return list;
        }

        /// <summary>
        /// Member page with an explicit subType.
        /// </summary>
        public static async ETTask<RankMember[]> QueryMembersAsync(this ZoneRankComponent self, int type, int subType, int from, int count, long rankDate = 0)
        {
            if (!(await self.QueryRangeAsync(type, subType, from, count, rankDate, true) is RankMember[] list))
            {
                return null;
            }

            return list;
        }

        /// <summary>
        /// Four int arguments after self bind to the subType overload below, so pass rankDate as a
        /// long when using this form.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(this ZoneRankComponent self, int type, int from, int count, long rankDate = 0, bool withMember = false)
        {
            return await self.QueryRangeAsync(type, 0, from, count, rankDate, withMember);
        }

        /// <summary>
        /// Converts the 1-based from and the count into a start index and an inclusive end index.
        /// For example, from 1 with count 50 gives 0 to 49, and from 51 with count 50 gives 50 to
        /// 99. With withMember set, the result is cast to RankMember[] and resolved in one batch
        /// before it is returned.
        /// </summary>
        public static async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(this ZoneRankComponent self, int type, int subType, int from, int count, long rankDate = 0, bool withMember = false)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            var fromRank = from - 1;
            var toRank = fromRank + count - 1;
            var list = await handler.QueryZoneAsync(subType, fromRank, toRank, rankDate, withMember);
            if (withMember && list != null)
            {
                await handler.ResolveAsync(list as RankMember[]);
            }

            return list;
        }

        /// <summary>
        /// Score-range query on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(this ZoneRankComponent self, int type, long from, long to, long rankDate = 0, bool withMember = false)
        {
            return await self.QueryByScoreAsync(type, 0, from, to, rankDate, withMember);
        }

        /// <summary>
        /// Here from and to are score bounds, not ranks, and go to QueryZoneByScoreAsync unchanged.
        /// Member results are resolved as in QueryRangeAsync.
        /// </summary>
        public static async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(this ZoneRankComponent self, int type, int subType, long from, long to, long rankDate = 0, bool withMember = false)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            var list = await handler.QueryZoneByScoreAsync(subType, from, to, rankDate, withMember);
            if (withMember && list != null)
            {
                await handler.ResolveAsync(list as RankMember[]);
            }

            return list;
        }

        /// <summary>
        /// Neighbourhood query on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(this ZoneRankComponent self, int type, string guid, int above, int below, long rankDate = 0, bool withMember = false)
        {
            return await self.QueryAroundAsync(type, 0, guid, above, below, rankDate, withMember);
        }

        /// <summary>
        /// Passes guid and the above and below counts to QueryZoneAroundAsync unchanged. Member
        /// results are resolved as in QueryRangeAsync.
        /// </summary>
        public static async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(this ZoneRankComponent self, int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
        {
            IZoneRankHandler handler = self.Get(type);
            if (handler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            var list = await handler.QueryZoneAroundAsync(subType, guid, above, below, rankDate, withMember);
            if (withMember && list != null)
            {
                await handler.ResolveAsync(list as RankMember[]);
            }

            return list;
        }

        /// <summary>
        /// Builds a DData with up to two keys. "list" holds the member page from QueryRangeAsync,
        /// and "mine" holds the entry for me. That entry is taken from the page when a Guid
        /// matches; otherwise it is fetched by guid with withMember true.
        /// </summary>
        private static async ETTask<DData> QueryWithMeAsync(this ZoneRankComponent self, int type, int subType, int from, int count, long rankDate, string me)
        {
            var result = new DData(2);

            var list = await self.QueryRangeAsync(type, subType, from, count, rankDate, true);
            if (list != null)
            {
                // A null page leaves out "list" and also skips the lookup of me entirely.
                result.Set("list", list);
                if (!string.IsNullOrEmpty(me))
                {
                    var matched = false;
                    foreach (var entry in list)
                    {
                        if (entry.Guid == me)
                        {
                            matched = true;
                            result.Set("mine", entry);
                            break;
                        }
                    }

                    if (!matched)
                    {
                        // Runs only when me is not on the page, which costs one extra handler
                        // query.
                        var entry = await self.QueryAsync(type, subType, me, rankDate, true);
                        if (entry != null)
                        {
                            result.Set("mine", entry);
                        }
                    }
                }
            }

            // Whenever me is non-empty the caller finds a "mine" entry; if none was found,
            // including when the page was null, it is a RankMember that carries only Guid. With me
            // null or empty there is no "mine" key.
            if (!string.IsNullOrEmpty(me) && !result.ContainsKey("mine"))
            {
                result.Set("mine", new RankMember
                {
                    Guid = me
                });
            }

            return result;
        }

        /// <summary>
        /// Public entry for a page plus the caller's own entry. In this overload me comes before
        /// rankDate, which differs from the other range overloads.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask<DData> QueryRangeAsync(this ZoneRankComponent self, int type, int subType, int from, int count, string me, long rankDate = 0)
        {
            return await self.QueryWithMeAsync(type, subType, from, count, rankDate, me);
        }

        /// <summary>
        /// Copies count entries from one local board to another through the source handler's
        /// CopyToZoneAsync, which receives the target handler. count 0 returns 0 before any lookup.
        /// A missing source or target handler returns 0. Other counts pass through unchanged.
        /// </summary>
        public static async ETTask<int> TryCopyAsync(this ZoneRankComponent self, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            IZoneRankHandler from = self.Get(fromType);
            IZoneRankHandler to = self.Get(toType);
            if (from == null || to == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {fromType} or {toType}");
                return 0;
            }

            return await from.CopyToZoneAsync(fromSubType, fromRankDate, to, toSubType, toRankDate, count);
        }

        /// <summary>
        /// Pulls a board from one game server and writes it into a local board. The target handler
        /// is checked first, and then RankConfig.IsDistRank must accept the source type. Request
        /// 7041 carries type, stype and date, with a window that starts at 1 and spans count
        /// entries. The result is the count from InsertRawZoneAsync on the target.
        /// </summary>
        public static async ETTask<int> TryCopyDistAsync(this ZoneRankComponent self, int distId, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
        {
            IZoneRankHandler toHandler = self.Get(toType);
            if (toHandler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {fromType} or {toType}");
                return 0;
            }
            if (!RankConfig.IsDistRank(fromType))
            {
                Log.Error($"{nameof(ZoneRankComponent)}.{nameof(TryCopyDistAsync)} not support from type {fromType} to {toType}");
                return 0;
            }

            DData args = new DData(5);
            args.Set("type", fromType);
            args.Set("stype", fromSubType);
            args.Set("date", fromRankDate);
            args.Set("from", 1);
            args.Set("count", count);

            DData result = await Api.Zone.SendDist(distId, 7041, args);
            if (!ErrType.IsSuccess(result))
            {
                Log.Event("游戏服拷贝排行", $"从排行({distId}/{fromType}/{fromSubType}/{DateMgr.Game.GetTimeDesc(fromRankDate, "yyyyMMddHHmmss")})" +
                    $"拷贝至排行({toType}/{toSubType}/{DateMgr.Game.GetTimeDesc(toRankDate, "yyyyMMddHHmmss")})失败：{result}.");
                return 0;
            }

            // The reply must carry "datas" as a string-to-double dictionary. A missing entry, a
            // different type or an empty dictionary returns 0 without writing anything.
            var datas = result.Query("datas") as IDictionary<string, double>;
            if (datas == null || datas.Count == 0)
            {
                return 0;
            }

            return await toHandler.InsertRawZoneAsync(toSubType, datas, toRankDate);
        }

        /// <summary>
        /// Sends the same request as TryCopyDistAsync to every game server from GetDists at once,
        /// and writes each reply into the one target board. All sends share one args DData and one
        /// StrongBox counter. The total is read only after MultiTask.Run has awaited every task, so
        /// a server that fails still leaves the counts of the others.
        /// </summary>
        public static async ETTask<int> TryCopyDistsAsync(this ZoneRankComponent self, int fromType, int fromSubType, long fromRankDate, int toType, int toSubType, long toRankDate, int count)
        {
            IZoneRankHandler toHandler = self.Get(toType);
            if (toHandler == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)} can't find rank handler of type {fromType} or {toType}");
                return 0;
            }
            if (!RankConfig.IsDistRank(fromType))
            {
                Log.Error($"{nameof(ZoneRankComponent)}.{nameof(TryCopyDistAsync)} not support from type {fromType} to {toType}");
                return 0;
            }

            DData args = new DData(5);
            args.Set("type", fromType);
            args.Set("stype", fromSubType);
            args.Set("date", fromRankDate);
            args.Set("from", 1);
            args.Set("count", count);

            // The StrongBox lets each TryCopyDistCoreAsync add to one shared int. A plain int
            // argument would be copied into each call, and the sums would be lost.
            StrongBox<int> result = new StrongBox<int>();
            using (MultiTask task = MultiTask.Create())
            {
                foreach (var item in App.Config.CrossServer.GetDists())
                {
                    task.Add(TryCopyDistCoreAsync(item, toHandler, toSubType, toRankDate, args, result));
                }
                await task.Run();
            }
            return result.Value;
        }

        /// <summary>
        /// Per-server step of TryCopyDistsAsync: send, check the reply, insert into the shared
        /// target handler, then add the inserted count to result. A failed or empty reply logs or
        /// returns without changing result.
        /// </summary>
        internal static async ETTask TryCopyDistCoreAsync(int distId, IZoneRankHandler toHandler, int subType, long rankDate, DData args, StrongBox<int> result)
        {
            DData data = await Api.Zone.SendDist(distId, 7041, args);
            if (!ErrType.IsSuccess(data))
            {
                Log.Event("游戏服拷贝排行", $"从({distId})拷贝排行({args})至" +
                    $"排行({toHandler.Type}/{subType}/{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")})失败：{data}.");
                return;
            }

            var datas = data.Query("datas") as IDictionary<string, double>;
            if (datas == null || datas.Count == 0)
            {
                return;
            }

            int count = await toHandler.InsertRawZoneAsync(subType, datas, rankDate);
            result.Value += count;
        }

        /// <summary>
        /// subType 0 form of the zone-side settlement.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask BalanceRankAsync(this ZoneRankComponent self, int type, long rankDate, long time, int balanceType = 0)
        {
            await self.BalanceRankAsync(type, 0, rankDate, time, balanceType);
        }

        /// <summary>
        /// Page size for both settlement scans: each QueryRecordsAsync call asks for up to 1200
        /// entries.
        /// </summary>
        private const int PER_QUERY_COUNT = 1200;
        /// <summary>
        /// Settles a zone board by sending each game server only the records that belong to it.
        /// Pages are read from ranks 1, 1201, 2401 and so on, and records are grouped by app id.
        /// Reading stops at a null page or a page shorter than PER_QUERY_COUNT. 2500 entries take
        /// three reads (1200, 1200, 100); exactly 2400 needs a fourth read before the loop can
        /// stop.
        /// </summary>
        public static async ETTask BalanceRankAsync(this ZoneRankComponent self, int type, int subType, long rankDate, long time, int balanceType = 0)
        {
            int times = 0;
            int count = 0;
            Dictionary<int, List<RankRecord>> dict = new Dictionary<int, List<RankRecord>>();
            while (true)
            {
                RankRecord[] records = await self.QueryRecordsAsync(type, subType, times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, rankDate);
                if (records != null)
                {
                    count += records.Length;
                    CollectRecords(dict, records);
                }
                if (records == null || records.Length < PER_QUERY_COUNT)
                {
                    break;
                }
                times++;
            }

            Log.Event("跨服排行结算", $"执行排行({type}/{subType}/{balanceType})结算[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]，总人数：{count}");
            // The total is logged even when it is zero; with no records, no server is contacted.
            if (count > 0)
            {
                using (MultiTask task = MultiTask.Create())
                {
                    // Each group key is an app id. GetDistById maps it to a server config, whose
                    // DistId is the target of the send. Groups without a config are logged and
                    // skipped, and the remaining sends run concurrently.
                    foreach (var item in dict)
                    {
                        var config = App.Config.CrossServer.GetDistById(item.Key);
                        if (config == null)
                        {
                            Log.Error($"{nameof(ZoneRankComponent)}.{nameof(BalanceRankAsync)} of {type}/{subType} [{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}] can't find game server {item.Key}");
                            continue;
                        }
                        task.Add(self.BalanceRankAsync(config.DistId, type, subType, rankDate, time, item.Value, balanceType));
                    }
                    await task.Run();
                }
            }
        }

        /// <summary>
        /// Groups records by the app id that RadixHelper.AppId derives from each Guid;
        /// CollectionHelper.Add appends each record to the list for its key. Within a list, records
        /// keep the order in which the pages returned them.
        /// </summary>
        internal static void CollectRecords(Dictionary<int, List<RankRecord>> result, RankRecord[] records)
        {
            foreach (var item in records)
            {
                var appId = RadixHelper.AppId(item.Guid);
                CollectionHelper.Add(result, appId, item);
            }
        }

        /// <summary>
        /// subType 0 form of the single-server settlement.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask BalanceRankToAsync(this ZoneRankComponent self, int distId, int type, long rankDate, long time, int balanceType = 0)
        {
            await self.BalanceRankToAsync(distId, type, 0, rankDate, time, balanceType);
        }

        /// <summary>
        /// Settles for one game server only. GetDist resolves distId to a config, and config.Id is
        /// used as the app id to filter by. This is the reverse of BalanceRankAsync, which maps app
        /// ids to DistId. An unknown distId is logged and nothing is read. The full board is
        /// scanned with the same paging, and the filtered list, which may be empty, goes to the
        /// private sender.
        /// </summary>
        public static async ETTask BalanceRankToAsync(this ZoneRankComponent self, int distId, int type, int subType, long rankDate, long time, int balanceType = 0)
        {
            GameServerConfig config = App.Config.CrossServer.GetDist(distId);
            if (config == null)
            {
                Log.Error($"{nameof(ZoneRankComponent)}.{nameof(BalanceRankToAsync)} not find dist({distId}) of rank({type}/{subType})");
                return;
            }

            var times = 0;
            var appId = config.Id;
            var records = new List<RankRecord>();
            while (true)
            {
                RankRecord[] all = await self.QueryRecordsAsync(type, subType, times * PER_QUERY_COUNT + 1, PER_QUERY_COUNT, rankDate);
                if (all != null)
                {
                    CollectRecords(records, all, appId);
                }
                if (all == null || all.Length < PER_QUERY_COUNT)
                {
                    break;
                }
                times++;
            }
            await self.BalanceRankAsync(distId, type, subType, rankDate, time, records, balanceType);
        }

        /// <summary>
        /// Filtering counterpart of the grouping overload: it appends only records whose derived
        /// app id equals appId, keeping their page order.
        /// </summary>
        internal static void CollectRecords(List<RankRecord> result, RankRecord[] records, int appId)
        {
            foreach (var item in records)
            {
                var id = RadixHelper.AppId(item.Guid);
                if (id == appId)
                {
                    result.Add(item);
                }
            }
        }

        /// <summary>
        /// Sends one server's settlement list with request 7039 through SendDistFromZone. An empty
        /// list is logged as skipped, and nothing is sent. The arguments carry type, stype, date,
        /// time, the record list, and balanceType under the "bonus" key. The outcome is only
        /// logged, with the reply on failure; nothing is returned to the caller.
        /// </summary>
        static async ETTask BalanceRankAsync(
            this ZoneRankComponent self,
            int distId, int type, int subType,
            long rankDate, long time,
            List<RankRecord> records, int balanceType = 0)
        {
            var count = records.Count;
            if (count == 0)
            {
                LogResult(distId, type, subType, rankDate, time, balanceType, $"跳过，总人数为：{count}");
                return;
            }

            LogResult(distId, type, subType, rankDate, time, balanceType, $"开始，总人数为：{count}");

            DData args = new DData(6);
            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("date", rankDate);
            args.Set("time", time);
            args.Set("list", records);
            args.Set("bonus", balanceType);
            DData result = await Api.Zone.SendDistFromZone(distId, 7039, args);
            if (ErrType.IsSuccess(result))
            {
                LogResult(distId, type, subType, rankDate, time, balanceType, $"成功");
            }
            else
            {
                LogResult(distId, type, subType, rankDate, time, balanceType, $"失败：{result}");
            }
        }

        /// <summary>
        /// subType 0 form of the all-server settlement request.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask BalanceDistsRankAsync(this ZoneRankComponent self, int type, long rankDate, long bonusTime, int balanceType = 0)
        {
            await self.BalanceDistsRankAsync(type, 0, rankDate, bonusTime, balanceType);
        }

        /// <summary>
        /// Sends request 7040 with only the board identifiers to every game server from GetDists,
        /// concurrently. Unlike BalanceRankAsync, no record list is built or sent from the zone
        /// board.
        /// </summary>
        public static async ETTask BalanceDistsRankAsync(this ZoneRankComponent self, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            using (MultiTask task = MultiTask.Create())
            {
                foreach (int item in App.Config.CrossServer.GetDists())
                {
                    task.Add(BalanceDistRankAsync(self, item, type, subType, rankDate, bonusTime, balanceType));
                }
                await task.Run();
            }
        }

        /// <summary>
        /// subType 0 form of the single-server 7040 request.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask BalanceDistRankAsync(this ZoneRankComponent self, int distId, int type, long rankDate, long bonusTime, int balanceType = 0)
        {
            await self.BalanceDistRankAsync(distId, type, 0, rankDate, bonusTime, balanceType);
        }

        /// <summary>
        /// Builds type, stype and date, puts bonusTime under "time" and balanceType under "bonus",
        /// and sends request 7040 to one server. The outcome is logged through the LogGameResult
        /// overload that takes balanceType.
        /// </summary>
        public static async ETTask BalanceDistRankAsync(this ZoneRankComponent self, int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            DData args = new DData(5);
            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("date", rankDate);
            args.Set("time", bonusTime);
            args.Set("bonus", balanceType);

            DData result = await Api.Zone.SendDistFromZone(distId, 7040, args);
            if (ErrType.IsSuccess(result))
            {
                LogGameResult(distId, type, subType, rankDate, bonusTime, balanceType, $"成功");
            }
            else
            {
                LogGameResult(distId, type, subType, rankDate, bonusTime, balanceType, $"失败：{result}");
            }
        }

        /// <summary>
        /// Fire-and-forget score push to a game server; failures show only in the event log.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsertDist(this ZoneRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertDistAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget score push on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsertDist(this ZoneRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertDistAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// subType 0 form of the single score push.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask TryInsertDistAsync(this ZoneRankComponent self, int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            await self.TryInsertDistAsync(type, 0, guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// Sends one score with request 7037 through the SendDist overload that takes the guid, so
        /// the message is addressed by guid instead of by a dist id. A failure is logged with the
        /// board, guid, score and both times; success is silent, and nothing is returned.
        /// </summary>
        public static async ETTask TryInsertDistAsync(this ZoneRankComponent self, int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            DData args = new DData(6);
            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("guid", guid);
            args.Set("score", score);
            args.Set("date", rankDate);
            args.Set("time", joinTime);

            DData result = await Api.Zone.SendDist(guid, 7037, args);
            if (!ErrType.IsSuccess(result))
            {
                Log.Event("游戏服排行插入", $"排行({type}/{subType}/{guid}/{score})插入[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(joinTime, "yyyyMMddHHmmss")}]失败：{result}.");
            }
        }

        /// <summary>
        /// Fire-and-forget batch push on subType 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsertDist(this ZoneRankComponent self, int type, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertDistAsync(type, 0, datas, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget batch push with an explicit subType.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void TryInsertDist(this ZoneRankComponent self, int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
        {
            self.TryInsertDistAsync(type, subType, datas, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// subType 0 form of the batch push.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static async ETTask TryInsertDistAsync(this ZoneRankComponent self, int type, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
        {
            await self.TryInsertDistAsync(type, 0, datas, rankDate, joinTime);
        }

        /// <summary>
        /// Fans batches out to game servers. datas maps an app id to guid-to-score pairs and must
        /// not be null; an empty map returns without sending. Each key resolves through GetDistById
        /// to a DistId. Unknown keys are logged and skipped, and the remaining sends run
        /// concurrently under MultiTask.
        /// </summary>
        public static async ETTask TryInsertDistAsync(this ZoneRankComponent self, int type, int subType, Dictionary<int, Dictionary<string, int>> datas, long rankDate = 0, long joinTime = 0)
        {
            if (datas.Count == 0)
            {
                return;
            }

            using (MultiTask task = MultiTask.Create())
            {
                foreach (var data in datas)
                {
                    var config = App.Config.CrossServer.GetDistById(data.Key);
                    if (config == null)
                    {
                        Log.Error($"{nameof(ZoneRankComponent)}.{nameof(TryInsertDistAsync)} of {type}/{subType} [{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(joinTime, "yyyyMMddHHmmss")}] can't find game server {data.Key}");
                        continue;
                    }
                    task.Add(TryInsertDistAsync(config.DistId, type, subType, data.Value, rankDate, joinTime));
                }
                await task.Run();
            }
        }

        /// <summary>
        /// One batch for one server: request 7038 through SendDistFromZone, with the guid-to-score
        /// dictionary under "datas". The outcome goes through the insert form of LogGameResult.
        /// </summary>
        internal static async ETTask TryInsertDistAsync(int dist, int type, int subType, Dictionary<string, int> datas, long rankDate, long joinTime)
        {
            DData args = new DData(5);
            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("datas", datas);
            args.Set("date", rankDate);
            args.Set("time", joinTime);

            DData result = await Api.Zone.SendDistFromZone(dist, 7038, args);
            if (!ErrType.IsSuccess(result))
            {
                LogGameResult(dist, type, subType, rankDate, joinTime, "失败");
            }
            else
            {
                LogGameResult(dist, type, subType, rankDate, joinTime, "成功");
            }
        }

        /// <summary>
        /// Event log for pushes to game servers. rankDate and time are formatted as yyyyMMddHHmmss
        /// through DateMgr.Game.GetTimeDesc.
        /// </summary>
        internal static void LogGameResult(int distId, int type, int subType, long rankDate, long time, string desc)
        {
            Log.Event("游戏服排行插入", $"区服({distId})进行排行({type}/{subType})插入[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]{desc}");
        }

        /// <summary>
        /// Event log for settlements driven from the zone board; the line includes balanceType.
        /// </summary>
        internal static void LogResult(int distId, int type, int subType, long rankDate, long time, int balanceType, string desc)
        {
            Log.Event("跨服排行结算", $"区服({distId})进行排行({type}/{subType}/{balanceType})结算[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]{desc}");
        }

        /// <summary>
        /// Event log for settlements requested from game servers. It differs from the insert
        /// overload by the balanceType argument, and it writes under its own log category.
        /// </summary>
        internal static void LogGameResult(int distId, int type, int subType, long rankDate, long time, int balanceType, string desc)
        {
            Log.Event("游戏服排行结算", $"区服({distId})进行排行({type}/{subType}/{balanceType})结算[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]{desc}");
        }
    }
}
