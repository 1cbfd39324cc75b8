/*
 * Gives area rankings two ways to run the same ranking operations. The methods with Area in their
 * name work on the "Region" Redis connection through the base class's key-based helpers. They key
 * each ranking with TOPKEY(subType, rankDate), and where they store a score they first pack it
 * with BuildSortValue. The overrides without Area work remotely instead. They choose a
 * play-service proxy with GetServiceProxy, pack the arguments into a DData tagged with Type and
 * BuildSubType, send it through SendArea under a MISC opcode, and read one field from the reply.
 * Subclasses choose the proxy through Service and may change the tag by overriding BuildSubType.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public abstract class AAreaRankHandler : ARankHandler, IAreaRankHandler
    {
        public override RedisProxyComponent Redis => ETModel.Redis.GetConnection("Region");

        //服务类型
        protected abstract int Service { get; }
        protected override int RankKind => 3;

        /// <summary>
        /// Each one-line Area method builds the key from subType and rankDate with TOPKEY and calls
        /// the base helper of the same name without Area, so rankDate takes part in the key of
        /// every call.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<int> CountAreaAsync(int subType, long rankDate) => CountAsync(TOPKEY(subType, rankDate));
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<bool> DeleteAreaAsync(int subType, string guid, long rankDate) => DeleteAsync(TOPKEY(subType, rankDate), guid);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<bool> DropAreaAsync(int subType, long rankDate) => DropAsync(TOPKEY(subType, rankDate));
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<int> TruncateAreaAsync(int subType, int capacity, long rankDate) => TruncateAsync(TOPKEY(subType, rankDate), capacity);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<IRankEntry> QueryAreaAsync(int subType, int rank, long rankDate, bool withMember) => QueryAsync(TOPKEY(subType, rankDate), subType, rank, withMember);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<IRankEntry> QueryAreaAsync(int subType, string guid, long rankDate, bool withMember) => QueryAsync(TOPKEY(subType, rankDate), subType, guid, withMember);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<IEnumerable<IRankEntry>> QueryAreaAsync(int subType, int from, int to, long rankDate, bool withMember) => QueryAsync(TOPKEY(subType, rankDate), subType, from, to, withMember);
        /// <summary>
        /// Score bounds are packed the same way as stored values. The lower bound uses join time 0
        /// and the upper bound uses 1, so a raw range of 100 to 200 becomes BuildSortValue(subType,
        /// 100, 0) to BuildSortValue(subType, 200, 1) before it is matched against entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<IEnumerable<IRankEntry>> QueryAreaByScoreAsync(int subType, long from, long to, long rankDate, bool withMember) => QueryByScoreAsync(TOPKEY(subType, rankDate), subType, BuildSortValue(subType, from, 0), BuildSortValue(subType, to, 1), withMember);
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<IEnumerable<IRankEntry>> QueryAreaAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember) => QueryAroundAsync(TOPKEY(subType, rankDate), subType, guid, above, below, withMember);
        /// <summary>
        /// Unlike the inserts, the increment passes the raw score to IncrementAsync without
        /// BuildSortValue, and joinTime is not used at all.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<long> TryIncrementAreaAsync(int subType, string guid, long score, long rankDate, long joinTime) => IncrementAsync(TOPKEY(subType, rankDate), guid, score);
        /// <summary>
        /// Stores the packed BuildSortValue(subType, score, joinTime), not the raw score, so raw
        /// reads through GetRawAreaAsync return packed values.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public ETTask<bool> TryInsertAreaAsync(int subType, string guid, long score, long rankDate, long joinTime) => InsertAsync(TOPKEY(subType, rankDate), guid, BuildSortValue(subType, score, joinTime));
        /// <summary>
        /// Every entry is packed with the same joinTime and all are written in one InsertAsync
        /// call; the method reports true whatever that call returns.
        /// </summary>
        public async ETTask<bool> TryInsertAreaAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime)
        {
            var map = new Dictionary<string, long>(scores.Count);
            foreach(var kv in scores)
            {
                map.Add(kv.Key, BuildSortValue(subType, kv.Value, joinTime));
            }
            await InsertAsync(TOPKEY(subType, rankDate), map);
            return true;
        }
        /// <summary>
        /// Works the same as the int overload for long scores; a new map is built because the
        /// stored values are the packed sort values, not the given scores.
        /// </summary>
        public async ETTask<bool> TryInsertAreaAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime)
        {
            var map = new Dictionary<string, long>(scores.Count);
            foreach(var kv in scores)
            {
                map.Add(kv.Key, BuildSortValue(subType, kv.Value, joinTime));
            }
            await InsertAsync(TOPKEY(subType, rankDate), map);
            return true;
        }
        /// <summary>
        /// guids[i] pairs with scores[i] and, when joinTimes is given, with joinTimes[i], so scores
        /// and joinTimes need at least guids.Count items or the indexing fails.
        /// </summary>
        public async ETTask<bool> TryInsertAreaAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes)
        {
            // A repeated guid makes Dictionary.Add throw before InsertAsync runs, so nothing is
            // written for any of the guids.
            var map = new Dictionary<string, long>(guids.Count);
            // A null joinTimes list gives every entry the same game-clock time, read once before
            // the loop.
            if(joinTimes == null)
            {
                long now = DateMgr.Game.Now;
                for(int i = 0, cnt = guids.Count; i < cnt; i++)
                {
                    map.Add(guids[i], BuildSortValue(subType, scores[i], now));
                }
            }
            else
            {
                for(int i = 0, cnt = guids.Count; i < cnt; i++)
                {
                    map.Add(guids[i], BuildSortValue(subType, scores[i], joinTimes[i]));
                }
            }
            await InsertAsync(TOPKEY(subType, rankDate), map);
            return true;
        }
        public async ETTask<int> InsertRawAreaAsync(int subType, IDictionary<string, double> scores, long rankDate)
        {
            // Null or empty input returns 0 with no Redis call. Otherwise the values are written
            // exactly as given, with no BuildSortValue, and the result of InsertAsync is cast to
            // int.
            if(scores == null || scores.Count == 0) return 0;
            return (int)await InsertAsync(TOPKEY(subType, rankDate), scores);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask<IDictionary<string, double>> GetRawAreaAsync(int subType, int fromRank, int count, long rankDate)
        {
            // count chooses the mode. A count of 0 yields null directly with no Redis call, a
            // negative count reads the whole ranking through GetAllAsync, and a positive count
            // passes fromRank and count to GetRangeAsync.
            if(count == 0) return null;
            if(count < 0) return GetAllAsync(TOPKEY(subType, rankDate));
            return GetRangeAsync(TOPKEY(subType, rankDate), fromRank, count);
        }

        protected override void Resolve(RankMember member, DData figure)
        {
            base.Resolve(member, figure);
            // After the base fills the member, the area-only dist field is copied in, defaulting
            // to 0 when the figure lacks it.
            member.Dist = figure.QueryInt("dist", 0);
        }

        /// <summary>
        /// Chooses the proxy that carries the remote calls. A Service of 0 means the caller's
        /// subType is the service type: with Service 0 and subType 5, the handler for service 5 is
        /// used. AAreaRankBaseHandler's Service of 1 picks service 1 for every subtype. The lookup
        /// reads PlayServiceComponent's Handlers table, which is keyed by service type, and yields
        /// null when no proxy serves that type.
        /// </summary>
        protected virtual IPlayServiceProxy GetServiceProxy(int subType)
        {
            int service = Service;
            if(service == 0)
            {
                service = subType;
            }
            return SingleComponent<PlayServiceComponent>.Instance.GetHandler(service);
        }

        /// <summary>
        /// By default the stype sent out is the chosen proxy's Id, not the caller's subType, so all
        /// subtypes routed to one proxy share that Id unless a subclass overrides this.
        /// </summary>
        public virtual int BuildSubType(IPlayServiceProxy handler, int subType)
        {
            return handler.Id;
        }

        /// <summary>
        /// Every remote override below follows the same steps: choose the proxy, send Type, the
        /// stype from BuildSubType and the call's own arguments, and return one reply field with a
        /// default of false, 0 or null. Here the reply's succ field decides the result.
        /// </summary>
        public override async ETTask<bool> TryInsertAsync(int subType, string guid, long score, long rankDate, long joinTime)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("guid", guid);
            args.Set("score", score);
            args.Set("date", rankDate);
            args.Set("time", joinTime);
            var data = await handler.SendArea((ushort)MISC.InsertSingle, args);
            return data.QueryBoolean("succ", false);
        }

        public override async ETTask<bool> TryInsertAsync(int subType, Dictionary<string, int> scores, long rankDate, long joinTime)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("scores", scores);
            // The up flag is false for int scores and true in the long-score overload below; both
            // send InsertMulti.
            args.Set("up", false);
            args.Set("date", rankDate);
            args.Set("time", joinTime);
            var data = await handler.SendArea((ushort)MISC.InsertMulti, args);
            return data.QueryBoolean("succ", false);
        }

        public override async ETTask<bool> TryInsertAsync(int subType, Dictionary<string, long> scores, long rankDate, long joinTime)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("scores", scores);
            args.Set("up", true);
            args.Set("date", rankDate);
            args.Set("time", joinTime);
            var data = await handler.SendArea((ushort)MISC.InsertMulti, args);
            return data.QueryBoolean("succ", false);
        }

        public override async ETTask<bool> TryInsertAsync(int subType, long rankDate, IList<string> guids, IList<int> scores, IList<int> joinTimes)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            // The lists are sent as given, so unlike TryInsertAreaAsync no default time is filled
            // in locally when joinTimes is null.
            args.Set("guids", guids);
            args.Set("scores", scores);
            args.Set("date", rankDate);
            args.Set("times", joinTimes);
            var data = await handler.SendArea((ushort)MISC.InsertArray, args);
            return data.QueryBoolean("succ", false);
        }

        public override async ETTask<long> TryIncrementAsync(int subType, string guid, long score, long rankDate, long joinTime)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("guid", guid);
            args.Set("score", score);
            args.Set("date", rankDate);
            args.Set("time", joinTime);
            var data = await handler.SendArea((ushort)MISC.Increment, args);
            // The result is the reply's score field, or 0 when it is absent; the score goes out
            // raw, just as in TryIncrementAreaAsync.
            return data.QueryLong("score", 0);
        }

        public override async ETTask<bool> DeleteAsync(int subType, string guid, long rankDate)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(4);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("guid", guid);
            args.Set("date", rankDate);
            var data = await handler.SendArea((ushort)MISC.Delete, args);
            return data.QueryBoolean("succ", false);
        }

        public override async ETTask<bool> DropAsync(int subType, long rankDate)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(3);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("date", rankDate);
            var data = await handler.SendArea((ushort)MISC.Drop, args);
            return data.QueryBoolean("succ", false);
        }

        public override async ETTask<int> CountAsync(int subType, long rankDate)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(3);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("date", rankDate);
            var data = await handler.SendArea((ushort)MISC.Count, args);
            return data.QueryInt("count", 0);
        }

        public override async ETTask<int> TruncateAsync(int subType, int capacity, long rankDate)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(4);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("date", rankDate);
            // The capacity travels under the count key, and the reply's count field, 0 if absent,
            // becomes the result.
            args.Set("count", capacity);
            var data = await handler.SendArea((ushort)MISC.Truncate, args);
            return data.QueryInt("count", 0);
        }

        public override async ETTask<int> InsertRawAsync(int subType, IDictionary<string, double> scores, long rankDate)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(4);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("date", rankDate);
            args.Set("scores", scores);
            var data = await handler.SendArea((ushort)MISC.InsertRaw, args);
            return data.QueryInt("count", 0);
        }

        public override async ETTask<IDictionary<string, double>> GetRawAsync(int subType, int fromRank, int count, long rankDate)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(5);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("date", rankDate);
            args.Set("from", fromRank);
            args.Set("count", count);
            var data = await handler.SendArea((ushort)MISC.GetRaw, args);
            // An absent datas field, or a payload of another type, gives null through the as cast.
            return data.Query("datas") as IDictionary<string, double>;
        }

        public override async ETTask<IRankEntry> QueryAsync(int subType, string guid, long rankDate, bool withMember)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(5);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("guid", guid);
            args.Set("date", rankDate);
            args.Set("member", withMember);
            var data = await handler.SendArea((ushort)MISC.QueryGuid, args);
            return data.Query("entry") as IRankEntry;
        }

        public override async ETTask<IRankEntry> QueryAsync(int subType, int rank, long rankDate, bool withMember)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(5);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("rank", rank);
            args.Set("date", rankDate);
            args.Set("member", withMember);
            var data = await handler.SendArea((ushort)MISC.QueryRank, args);
            return data.Query("entry") as IRankEntry;
        }

        public override async ETTask<IEnumerable<IRankEntry>> QueryAsync(int subType, int from, int to, long rankDate, bool withMember)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("from", from);
            args.Set("to", to);
            args.Set("date", rankDate);
            args.Set("member", withMember);
            var data = await handler.SendArea((ushort)MISC.QueryRange, args);
            return data.Query("list") as IEnumerable<IRankEntry>;
        }

        public override async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int subType, long from, long to, long rankDate, bool withMember)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            // Unlike QueryAreaByScoreAsync, the bounds are sent raw, without BuildSortValue.
            args.Set("from", from);
            args.Set("to", to);
            args.Set("date", rankDate);
            args.Set("member", withMember);
            var data = await handler.SendArea((ushort)MISC.QueryScore, args);
            return data.Query("list") as IEnumerable<IRankEntry>;
        }

        public override async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int subType, string guid, int above, int below, long rankDate, bool withMember)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(7);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("guid", guid);
            // above travels under the from key and below under the to key.
            args.Set("from", above);
            args.Set("to", below);
            args.Set("date", rankDate);
            args.Set("member", withMember);
            var data = await handler.SendArea((ushort)MISC.QueryAround, args);
            return data.Query("list") as IEnumerable<IRankEntry>;
        }

        /// <summary>
        /// Not awaited here: the reply comes back unread so the base class can pick out the fields
        /// it needs.
        /// </summary>
        protected override ETTask<DData> QueryWithMeAsync(int subType, int from, int count, long rankDate, string me)
        {
            var handler = GetServiceProxy(subType);
            var args = new DData(6);
            args.Set("type", Type);
            args.Set("stype", BuildSubType(handler, subType));
            args.Set("from", from);
            args.Set("count", count);
            args.Set("date", rankDate);
            args.Set("me", me);
            return handler.SendArea((ushort)MISC.QueryMe, args);
        }

        /// <summary>
        /// Only a strictly positive score passes, so a score of 0 is rejected; role, subType,
        /// rankDate and joinTime are ignored.
        /// </summary>
        protected override bool CheckRule(Role role, int subType, long score, long rankDate, long joinTime) => score > 0;
    }
}
