/*
 * Serves an area-wide leaderboard and relays its results to individual game servers. Each rank
 * operation finds the rank handler registered for the board type in AreaRankComponent, lets that
 * handler derive the stored sub-type from this proxy and the caller's sub-type, and forwards the
 * call. The ServerCommand methods unpack DData arguments sent by game servers and call the
 * matching operation on AreaRankComponent.Instance. Balancing reads the whole board in pages of
 * PER_RANK_QUERY_COUNT, groups records by the app id encoded in each guid, and sends each game
 * server its share. A shared send layer checks that a server has joined this area, then calls it
 * over an inner session or posts a one-way message.
 */
using ETModel;
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    /// <summary>
    /// 大区游戏服务代理实现
    /// </summary>
    public class AreaPlayServiceProxy : APlayServiceProxy
    {
        #region 大区排行榜

        /// <summary>
        /// Page size for balancing reads. Page n (starting at 0) asks for ranks n*1600+1 through
        /// n*1600+1600, so page 0 covers 1–1600 and page 1 covers 1601–3200.
        /// </summary>
        protected const int PER_RANK_QUERY_COUNT = 1600;

        /// <summary>
        /// 尝试获取区服游戏服可推送排行榜
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="guid">玩家Guid</param>
        /// <param name="score">分数</param>
        /// <param name="rankDate">排行榜周期时间</param>
        /// <param name="joinTime">加入时间</param>
        public async override ETTask<bool> TryInsertAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // The handler is chosen by board type alone. BuildSubType then turns the caller's
            // subType into the key the handler actually stores under, using this proxy as input.
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            // An unknown type is logged and reported as false. Callers therefore get the same
            // result as when the handler rejects the insert.
            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            return await handler.TryInsertAreaAsync(handler.BuildSubType(this, subType), guid, score, rankDate, joinTime);
        }

        public async override ETTask<bool> TryInsertAsync(int type, int subType
            , Dictionary<string, int> scores
            , long rankDate = 0, long joinTime = 0)
        {
            // An empty or null batch counts as success and returns before the handler lookup. With
            // nothing to insert, an unknown type is also reported as true.
            if (scores == null || scores.Count == 0)
            {
                return true;
            }

            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            // Hands the whole dictionary to the handler in one call; this proxy does not split it
            // per player.
            return await handler.TryInsertAreaAsync(handler.BuildSubType(this, subType), 
                scores, rankDate, joinTime);
        }

        public async override ETTask<bool> TryInsertAsync(int type, int subType
            , Dictionary<string, long> scores
            , long rankDate = 0, long joinTime = 0)
        {
            // Same short-circuit as the int-score overload: an empty or null batch returns true
            // before any handler lookup.
            if (scores == null || scores.Count == 0)
            {
                return true;
            }

            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            return await handler.TryInsertAreaAsync(handler.BuildSubType(this, subType), scores, rankDate, joinTime);
        }

        public async override ETTask<bool> TryInsertAsync(int type, int subType
            , IList<string> guids
            , IList<int> scores
            , IList<int> joinTimes = null
            , long rankDate = 0)
        {
            // Only the score list is checked here. The guid and join-time lists go to the handler
            // as received, and joinTimes may be null by default.
            if (scores == null || scores.Count == 0)
            {
                return true;
            }

            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            // This handler overload takes rankDate before the three parallel lists, which is the
            // reverse of this method's parameter order.
            return await handler.TryInsertAreaAsync(handler.BuildSubType(this, subType)
                , rankDate, guids, scores, joinTimes);
        }

        public override async ETTask<long> TryIncrementAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                // A missing handler yields 0. The caller cannot tell this apart from a genuine
                // total of 0 returned by the handler.
                return 0;
            }

            return await handler.TryIncrementAreaAsync(handler.BuildSubType(this, subType), guid, score, rankDate, joinTime);
        }

        /// <summary>
        /// 删除玩家
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="guid">玩家Guid</param>
        /// <param name="rankDate">榜时间</param>
        public override async ETTask<bool> DeleteAsync(int type, int subType, string guid, long rankDate = 0)
        {
            // Delete, drop, count, truncate and the query methods below all share this
            // lookup-then-delegate pattern and its failure values: false, 0 or null.
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            return await handler.DeleteAreaAsync(handler.BuildSubType(this, subType), guid, rankDate);
        }

        /// <summary>
        /// 丢弃排序表
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="rankDate">榜时间</param>
        public override async ETTask<bool> DropAsync(int type, int subType, long rankDate = 0)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return false;
            }

            // Passes rankDate so that the handler drops the board of that period only.
            return await handler.DropAreaAsync(handler.BuildSubType(this, subType), rankDate);
        }

        /// <summary>
        /// 获取排行榜总数量
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="rankDate">榜时间</param>
        public override async ETTask<int> CountAsync(int type, int subType, long rankDate = 0)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                // A missing handler reports an empty board (0), not an error value.
                return 0;
            }

            return await handler.CountAreaAsync(handler.BuildSubType(this, subType), rankDate);
        }

        public override async ETTask<int> TruncateAsync(int type, int subType, int capacity, long rankDate = 0)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return 0;
            }

            // capacity is passed to the handler unchanged. The returned int is whatever count the
            // handler reports.
            return await handler.TruncateAsync(handler.BuildSubType(this, subType), capacity, rankDate);
        }

        /// <summary>
        /// 查找指定排名
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="guid">玩家标识</param>
        /// <param name="rankDate">榜时间</param>
        /// <param name="withMember">是否包含会员数据</param>
        public override async ETTask<IRankEntry> QueryAsync(int type, int subType, string guid, long rankDate = 0, bool withMember = false)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            // withMember is forwarded so the handler can decide whether to return a plain entry or
            // a member entry.
            var entry = await handler.QueryAreaAsync(handler.BuildSubType(this, subType), guid, rankDate, withMember);

            // Only RankMember results are completed through ResolveAsync. Plain entries and null
            // are returned as they are.
            if (entry is RankMember member)
            {
                await handler.ResolveAsync(member);
            }

            return entry;
        }

        /// <summary>
        /// 查找排名
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="rank">玩家排名（名词）</param>
        /// <param name="rankDate">榜时间</param>
        /// <param name="withMember">是否包含会员数据</param>
        public override async ETTask<IRankEntry> QueryAsync(int type, int subType, int rank, long rankDate = 0, bool withMember = false)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            // Same as the guid overload, except that the entry is located by its rank position.
            var entry = await handler.QueryAreaAsync(handler.BuildSubType(this, subType), rank, rankDate, withMember);

            if (entry is RankMember member)
            {
                await handler.ResolveAsync(member);
            }

            return entry;
        }

        /// <summary>
        /// 查询排名范围
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="from">排名起始值(包含)</param>
        /// <param name="count">数量</param>
        /// <param name="rankDate">榜时间</param>
        /// <param name="withMember">是否包含会员数据</param>
        public override async ETTask<IEnumerable<IRankEntry>> QueryRangeAsync(int type, int subType, int from, int count
            , long rankDate = 0, bool withMember = false)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            // Turns the 1-based start and length into a 0-based inclusive range for the handler.
            // For example, from=1 and count=10 give from2=0 and to=9, while from=11 and count=5
            // give 10..14.
            var from2 = from - 1;
            var to = from2 + count - 1;

            var list = await handler.QueryAreaAsync(handler.BuildSubType(this, subType), from2, to, rankDate, withMember);

            // Resolution runs only when member data was requested. If the result is not a
            // RankMember array, the `as` cast passes null to ResolveAsync.
            if (withMember && list != null)
            {
                await handler.ResolveAsync(list as RankMember[]);
            }

            return list;
        }

        /// <summary>
        /// 查询积分区间
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="from">起始积分(包含)</param>
        /// <param name="to">终止积分(包含)</param>
        /// <param name="rankDate">榜时间</param>
        /// <param name="withMember">是否包含会员数据</param>
        public override async ETTask<IEnumerable<IRankEntry>> QueryByScoreAsync(int type, int subType, long from, long to
            , long rankDate = 0, bool withMember = false)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            // from and to are inclusive score bounds and are passed through unchanged. Unlike
            // QueryRangeAsync, no index conversion is applied.
            var list = await handler.QueryAreaByScoreAsync(handler.BuildSubType(this, subType), from, to, rankDate, withMember);

            if (withMember && list != null)
            {
                await handler.ResolveAsync(list as RankMember[]);
            }

            return list;
        }

        public override async ETTask<IEnumerable<IRankEntry>> QueryAroundAsync(int type, int subType, string guid, int above, int below, long rankDate = 0, bool withMember = false)
        {
            var handler = AreaRankComponentSystem.Get(AreaRankComponent.Instance, type);

            if (handler == null)
            {
                Log.Error($"{nameof(AreaRankComponent)} can't find rank handler of type {type}");
                return null;
            }

            // above and below are passed to the handler unchanged and count entries on either side
            // of the guid's position.
            var list = await handler.QueryAreaAroundAsync(handler.BuildSubType(this, subType), guid, above, below, rankDate, withMember);

            if (withMember && list != null)
            {
                await handler.ResolveAsync(list as RankMember[]);
            }

            return list;
        }

        /// <summary>
        /// 结算排名
        /// </summary>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="rankDate">榜时间</param>
        /// <param name="time">本次结算时间</param>
        public async override ETTask BalanceRankAsync(int type, int subType, long rankDate, long time, int balanceType = 0)
        {
            // times is the page index and count is the running total of records read.
            // gameServerRecords maps each app id to its records, in rank order.
            var times = 0;
            var count = 0;
            var gameServerRecords = new Dictionary<int, List<RankRecord>>();

            while (true)
            {
                // Reads through this proxy's own record query, one page per loop, starting at rank
                // 1 for page 0.
                var records = await QueryRecordsAsync(type, subType, times * PER_RANK_QUERY_COUNT + 1,
                    PER_RANK_QUERY_COUNT, rankDate);

                if (records != null)
                {
                    count += records.Length;

                    // Each page is appended to the per-app lists. Since pages arrive in ascending
                    // rank order, every list stays sorted by rank.
                    GroupRecordsByApp(gameServerRecords, records);
                }

                // A short or null page ends the loop. If the total is an exact multiple of 1600,
                // one extra query is made and returns fewer records, which ends the loop.
                if (records == null || records.Length < PER_RANK_QUERY_COUNT)
                {
                    break;
                }

                ++times;
            }

            // Logged once, after every page has been read, so the total reflects the whole board
            // as read.
            Log.Event("大区排行结算", $"执行排行({Id}/{type}/{subType}/{balanceType})结算"
                + $"[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]"
                + $"，总人数：{count}");

            if (count > 0) //有可能出现还没查询数据就已经被清除了
            {
                // Collects one balance task per game server that appears in the records, then
                // awaits them through Run. The using block disposes the MultiTask afterwards.
                using (var task = MultiTask.Create())
                {
                    var servers = GameServerConfigCategory.Instance;

                    foreach (var kv in gameServerRecords)
                    {
                        // The group key is the app id taken from the guid. The config found for it
                        // supplies the DistId used for sending.
                        var dist = servers.Get(kv.Key);

                        if (dist == null)
                        {
                            Log.Error($"{nameof(AreaRankComponent)}.{nameof(BalanceRankAsync)}"
                                + $" of {Id}/{type}/{subType}"
                                + $" [{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}"
                                + $"-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]"
                                + $" can't find game server {kv.Key}");

                            // Records of an app with no config are skipped after logging, and the
                            // remaining servers are still balanced.
                            continue;
                        }

                        // Calls the private overload with the records already grouped, so no
                        // second read of the board is needed.
                        task.Add(BalanceRankToAsync(dist.DistId, type, subType, rankDate, time, kv.Value, balanceType));
                    }

                    await task.Run();
                }
            }
        }

        /// <summary>
        /// Shortcut for boards without a sub-type: subType is fixed at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask BalanceRankToAsync(int distId, int type, long rankDate, long time, int balanceType = 0)
        {
            return BalanceRankToAsync(distId, type, 0, rankDate, time, balanceType);
        }

        /// <summary>
        /// 结算排名
        /// </summary>
        /// <param name="distId">游戏服Id</param>
        /// <param name="type">排行榜类型</param>
        /// <param name="subType">排行榜子类型</param>
        /// <param name="rankDate">榜时间</param>
        /// <param name="time">本次结算时间</param>
        public async ETTask BalanceRankToAsync(int distId, int type, int subType, long rankDate, long time, int balanceType = 0)
        {
            //1、获取指定游戏服的记录
            var dist = GameServerConfigCategory.Instance.GetDist(distId);

            // An unknown distId is logged and nothing is sent.
            if (dist == null)
            {
                Log.Error($"{nameof(AreaRankComponent)}.{nameof(BalanceRankToAsync)}"
                    + $" not find dist({distId}) of"
                    + $" rank({Id}/{type}/{subType})");

                return;
            }

            var times = 0;
            // The config's Id is the app id that guids are compared against, so this looks up in
            // the reverse direction from BalanceRankAsync, which goes from app id to DistId.
            var appId = dist.Id;
            var records = new List<RankRecord>();

            // Reads the entire board page by page and keeps only this server's records. The cost
            // is that of a full balance, but only one server is notified.
            while (true)
            {
                var gsrecords = await QueryRecordsAsync(type, subType, times * PER_RANK_QUERY_COUNT + 1,
                    PER_RANK_QUERY_COUNT, rankDate);

                if (gsrecords != null)
                {
                    FilterRecordsByApp(records, gsrecords, appId);
                }

                if (gsrecords == null || gsrecords.Length < PER_RANK_QUERY_COUNT)
                {
                    break;
                }

                ++times;
            }

            //2、发送结算分发
            await BalanceRankToAsync(distId, type, subType, rankDate, time, records, balanceType);
        }

        /// <summary>
        /// Sends command 10018 with the board identity, the period, the settlement time and this
        /// server's ordered records. An empty list is logged as skipped and nothing is sent.
        /// </summary>
        private async ETTask BalanceRankToAsync(int distId, int type, int subType, long rankDate, long time, List<RankRecord> records, int balanceType = 0)
        {
            var count = records.Count;

            if (count == 0)
            {
                LogAreaBalance(Id, distId, type, subType, rankDate, time, balanceType, $"跳过，总人数为：{count}");
                return;
            }

            LogAreaBalance(Id, distId, type, subType, rankDate, time, balanceType, $"开始，总人数为：{count}");

            // Seven fields are set below. "list" carries the RankRecord list itself, and "bonus"
            // carries balanceType.
            var args = new DData(7);

            args.Set("id", Id);
            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("date", rankDate);
            args.Set("time", time);
            args.Set("list", records);
            args.Set("bonus", balanceType);

            // SendDist returns an error DData instead of throwing, for example when the server has
            // not joined this area, so both outcomes end in a log line.
            var data = await SendDist(distId, 10018, args);

            // The result is only logged. Nothing is retried and no error reaches the caller.
            if (ErrType.IsSuccess(data))
            {
                LogAreaBalance(Id, distId, type, subType, rankDate, time, balanceType, "成功");
            }
            else
            {
                LogAreaBalance(Id, distId, type, subType, rankDate, time, balanceType, $"失败：{data}");
            }
        }

        /// <summary>
        /// Shortcut that uses sub-type 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask BalanceDistsRankAsync(int type, long rankDate, long bonusTime, int balanceType = 0)
        {
            return BalanceDistsRankAsync(type, 0, rankDate, bonusTime, balanceType);
        }

        /// <summary>
        /// Sends command 10019 to every distId in Config.DistKeys. Unlike 10018, it carries no
        /// records, only the board identity, period, time and balanceType.
        /// </summary>
        public async ETTask BalanceDistsRankAsync(int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            using (var task = MultiTask.Create())
            {
                foreach (var distId in Config.DistKeys)
                {
                    task.Add(BalanceDistRankAsync(distId, type, subType, rankDate, bonusTime, balanceType));
                }

                await task.Run();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask BalanceDistRankAsync(int distId, int type, long rankDate, long bonusTime, int balanceType = 0)
        {
            // Shortcut that uses sub-type 0.
            return BalanceDistRankAsync(distId, type, 0, rankDate, bonusTime, balanceType);
        }

        public async ETTask BalanceDistRankAsync(int distId, int type, int subType, long rankDate, long bonusTime, int balanceType = 0)
        {
            var args = new DData(5);

            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("date", rankDate);
            args.Set("time", bonusTime);
            args.Set("bonus", balanceType);

            // Each server's result is logged on its own, so a failure on one server does not stop
            // the others in the MultiTask.
            var data = await SendDist(distId, 10019, args);

            if (ErrType.IsSuccess(data))
            {
                LogDistBalance(distId, type, subType, rankDate, bonusTime, "成功");
            }
            else
            {
                LogDistBalance(distId, type, subType, rankDate, bonusTime, $"失败：{data}");
            }
        }

        /// <summary>
        /// 尝试分发已排序记录
        /// </summary>
        public async ETTask TryInsertDistRankAsync(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // Sends one player's score to a game server with command 10020.
            var args = new DData(6);

            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("guid", guid);
            args.Set("score", score);
            args.Set("date", rankDate);
            args.Set("time", joinTime);

            // Here the target is chosen by the player's guid through the SendDist overload that
            // takes a string, not by a dist id.
            var data = await SendDist(guid, 10020, args);

            // Only failures are logged. A successful insert is silent.
            if (!ErrType.IsSuccess(data))
            {
                Log.Event("游戏服排行插入", $"排行({Id}/{type}/{subType}/{guid}/{score})插入"
                    + $"[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}"
                    + $"-{DateMgr.Game.GetTimeDesc(joinTime, "yyyyMMddHHmmss")}]失败：{data}.");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask TryInsertDistRankAsync(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // Shortcut that uses sub-type 0.
            return TryInsertDistRankAsync(type, 0, guid, score, rankDate, joinTime);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsertDistRank(int type, int subType, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            // Fire-and-forget through Coroutine. The caller does not wait, so the failure log in
            // the async method is the only trace of an error.
            TryInsertDistRankAsync(type, subType, guid, score, rankDate, joinTime).Coroutine();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsertDistRank(int type, string guid, long score, long rankDate = 0, long joinTime = 0)
        {
            TryInsertDistRankAsync(type, 0, guid, score, rankDate, joinTime).Coroutine();
        }

        public async ETTask TryInsertDistRankAsync(int type, int subType
            , Dictionary<int, Dictionary<string, int>> datas
            , long rankDate = 0, long joinTime = 0)
        {
            // An empty outer dictionary returns without creating a MultiTask.
            if (datas.Count == 0)
            {
                return;
            }

            using (var task = MultiTask.Create())
            {
                var servers = GameServerConfigCategory.Instance;

                foreach (var kv in datas)
                {
                    // Outer keys are looked up the same way as the app-id groups in
                    // BalanceRankAsync, so one config maps to one DistId target.
                    var config = servers.Get(kv.Key);

                    if (config == null)
                    {
                        Log.Error($"{nameof(AreaRankComponent)}.{nameof(TryInsertDistRankAsync)}"
                            + $" of {Id}/{type}/{subType}"
                            + $" [{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}"
                            + $"-{DateMgr.Game.GetTimeDesc(joinTime, "yyyyMMddHHmmss")}"
                            + $"] can't find game server {kv.Key}");

                        // An unknown server is logged and skipped, and the remaining servers are
                        // still sent their batches.
                        continue;
                    }

                    // Each server receives its own guid-to-score dictionary as one 10021 batch.
                    task.Add(TryInsertDistRankBatchAsync(config.DistId, type, subType, kv.Value, rankDate, joinTime));
                }

                await task.Run();
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ETTask TryInsertDistRankAsync(int type
            , Dictionary<int, Dictionary<string, int>> datas
            , long rankDate = 0, long joinTime = 0)
        {
            // Shortcut that uses sub-type 0 and returns the task for the caller to await.
            return TryInsertDistRankAsync(type, 0, datas, rankDate, joinTime);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsertDistRank(int type
            , Dictionary<int, Dictionary<string, int>> datas
            , long rankDate = 0, long joinTime = 0)
        {
            // Fire-and-forget with sub-type 0. Batch results appear only in the log.
            TryInsertDistRankAsync(type, 0, datas, rankDate, joinTime).Coroutine();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void TryInsertDistRank(int type, int subType
            , Dictionary<int, Dictionary<string, int>> datas
            , long rankDate = 0, long joinTime = 0)
        {
            // Fire-and-forget variant that keeps the caller's subType.
            TryInsertDistRankAsync(type, subType, datas, rankDate, joinTime).Coroutine();
        }

        /// <summary>
        /// 处理游戏服通知区服尝试插入指定排行榜请求
        /// </summary>
        [ServerCommand(10006)]
        public async ETTask<DData> CMD_G2AS_RANK_INSERT(DData args)
        {
            // Wire keys: "type", "stype", "guid", "score", "date" (period) and "time" (join time).
            // The reply carries the bool under "succ".
            var inserted = await AreaRankComponent.Instance.TryInsertAsync(
                args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"),
                args.QueryLong("score"), args.QueryLong("date"), args.QueryLong("time"));

            return new DData("succ", inserted);
        }

        [ServerCommand(10007)]
        public async ETTask<DData> CMD_G2AS_RANK_INSERT_BATCH(DData args)
        {
            bool inserted = true;

            // The "up" flag tells which dictionary type "scores" holds: long values when true, int
            // values otherwise. A payload of the other type turns into null through the `as` cast.
            if (args.QueryBoolean("up"))
            {
                inserted = await AreaRankComponent.Instance.TryInsertAsync(
                    args.QueryInt("type"),
                    args.QueryInt("stype"),
                    args.Query("scores") as Dictionary<string, long>,
                    args.QueryLong("date"),
                    args.QueryLong("time"));
            }
            else
            {
                inserted = await AreaRankComponent.Instance.TryInsertAsync(
                    args.QueryInt("type"),
                    args.QueryInt("stype"),
                    args.Query("scores") as Dictionary<string, int>,
                    args.QueryLong("date"),
                    args.QueryLong("time"));
            }

            return new DData("succ", inserted);
        }

        [ServerCommand(10008)]
        public async ETTask<DData> CMD_G2AS_RANK_INSERT_BATCH2(DData args)
        {
            // Three parallel lists are read from "guids", "scores" and "times". The key "date"
            // supplies the period.
            var inserted = await AreaRankComponent.Instance.TryInsertAsync(
                args.QueryInt("type"), args.QueryInt("stype"),
                args.Query("guids") as IList<string>,
                args.Query("scores") as IList<int>,
                args.Query("times") as IList<int>,
                args.QueryLong("date"));

            return new DData("succ", inserted);
        }

        /// <summary>
        /// 处理游戏服通知区服尝试自增指定排行榜请求
        /// </summary>
        [ServerCommand(10009)]
        public async ETTask<DData> CMD_G2AS_RANK_INCREMENT(DData args)
        {
            // The reply holds the value returned by the increment under "score", not a success
            // flag.
            var score = await AreaRankComponent.Instance.TryIncrementAsync(
                args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"),
                args.QueryLong("score"), args.QueryLong("date"), args.QueryLong("time"));

            return new DData("score", score);
        }

        /// <summary>
        /// 处理游戏服通知区服删除指定成员
        /// </summary>
        [ServerCommand(10010)]
        public async ETTask<DData> CMD_G2AS_RANK_DELETE(DData args)
        {
            var deleted = await AreaRankComponent.Instance.DeleteAsync(
                args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"),
                args.QueryLong("date"));

            return new DData("succ", deleted);
        }

        /// <summary>
        /// 处理游戏服通知区服丢弃排行
        /// </summary>
        [ServerCommand(10011)]
        public async ETTask<DData> CMD_G2AS_RANK_DROP(DData args)
        {
            var dropped = await AreaRankComponent.Instance.DropAsync(
                args.QueryInt("type"), args.QueryInt("stype"), args.QueryLong("date"));

            return new DData("succ", dropped);
        }

        /// <summary>
        /// 处理游戏服通知区服统计排行
        /// </summary>
        [ServerCommand(10012)]
        public async ETTask<DData> CMD_G2AS_RANK_COUNT(DData args)
        {
            var count = await AreaRankComponent.Instance.CountAsync(
                args.QueryInt("type"), args.QueryInt("stype"),
                args.QueryLong("date"));

            return new DData("count", count);
        }

        [ServerCommand(10022)]
        public async ETTask<DData> CMD_G2AS_RANK_TRUNCATE(DData args)
        {
            // The key "count" supplies the capacity to truncate to. The reply's "count" is the
            // value the truncate returns.
            var count = await AreaRankComponent.Instance.TruncateAsync(
                args.QueryInt("type"), args.QueryInt("stype"),
                args.QueryInt("count"), args.QueryLong("date"));

            return new DData("count", count);
        }

        [ServerCommand(10023)]
        public async ETTask<DData> CMD_G2AS_RANK_INSERT_RAW(DData args)
        {
            // Raw insert takes guid-to-double scores. The key "scores" must hold an
            // IDictionary<string, double>, otherwise null is passed on.
            var count = await AreaRankComponent.Instance.InsertRawAsync(
                args.QueryInt("type"), args.QueryInt("stype"),
                args.Query("scores") as IDictionary<string, double>,
                args.QueryLong("date"));

            return new DData("count", count);
        }

        [ServerCommand(10024)]
        public async ETTask<DData> CMD_G2AS_RANK_GET_RAW(DData args)
        {
            // Raw read by position: "from" and "count" are passed through as given.
            var datas = await AreaRankComponent.Instance.GetRawAsync(
                args.QueryInt("type"), args.QueryInt("stype"), 
                args.QueryInt("from"), args.QueryInt("count"),
                args.QueryLong("date"));

            return new DData("datas", datas);
        }

        /// <summary>
        /// 处理游戏服通知区服查询指定成员排名
        /// </summary>
        [ServerCommand(10013)]
        public async ETTask<DData> CMD_G2AS_RANK_QUERY(DData args)
        {
            // The key "member" selects whether member data is included.
            var entry = await AreaRankComponent.Instance.QueryAsync(
                args.QueryInt("type"), args.QueryInt("stype"), args.QueryString("guid"),
                args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("entry", entry);
        }

        /// <summary>
        /// 处理游戏服通知区服查询指定排名的成员
        /// </summary>
        [ServerCommand(10014)]
        public async ETTask<DData> CMD_G2AS_RANK_QUERY_INDEX(DData args)
        {
            // Same as the guid query, except that the entry is located by the "rank" value.
            var entry = await AreaRankComponent.Instance.QueryAsync(
                args.QueryInt("type"), args.QueryInt("stype"), args.QueryInt("rank"),
                args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("entry", entry);
        }

        /// <summary>
        /// 处理游戏服通知区服据指定排名范围成员
        /// </summary>
        [ServerCommand(10015)]
        public async ETTask<DData> CMD_G2AS_RANK_QUERY_RANGE(DData args)
        {
            // The wire sends a 0-based inclusive range, which is turned into a 1-based start and a
            // length. For example, from=0 and to=9 give from=1 and count=10, and from=5 and to=5
            // give from=6 and count=1.
            var from = args.QueryInt("from") + 1;
            var count = args.QueryInt("to") + 2 - from;
            var list = await AreaRankComponent.Instance.QueryRangeAsync(args.QueryInt("type"), args.QueryInt("stype"),
                from, count, args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("list", list);
        }

        /// <summary>
        /// 处理游戏服通知区服据指定分数范围成员
        /// </summary>
        [ServerCommand(10016)]
        public async ETTask<DData> CMD_G2AS_RANK_QUERY_RANGE_BY_SCORE(DData args)
        {
            // Score bounds are passed through as received, with no index conversion.
            var list = await AreaRankComponent.Instance.QueryByScoreAsync(args.QueryInt("type"), args.QueryInt("stype"),
                args.QueryLong("from"), args.QueryLong("to"), args.QueryLong("date"), args.QueryBoolean("member"));

            return new DData("list", list);
        }

        [ServerCommand(10025)]
        public async ETTask<DData> CMD_G2AS_RANK_QUERY_AROUND(DData args)
        {
            // The wire keys "from" and "to" fill the above and below counts around the guid.
            var list = await AreaRankComponent.Instance.QueryAroundAsync(args.QueryInt("type"), args.QueryInt("stype"),
                args.QueryString("guid"), args.QueryInt("from"), args.QueryInt("to"), args.QueryLong("date"),
                args.QueryBoolean("member"));

            return new DData("list", list);
        }

        [ServerCommand(10017)]
        public ETTask<DData> CMD_G2AS_RANK_QUERY_TOP(DData args)
        {
            // Not async: it returns the component's task directly. It uses a QueryRangeAsync
            // overload that also takes the requesting player's guid from "me", and that result is
            // the reply.
            return AreaRankComponent.Instance.QueryRangeAsync(args.QueryInt("type"), args.QueryInt("stype"),
                args.QueryInt("from"), args.QueryInt("count"), args.QueryString("me"), args.QueryLong("date"));
        }

        #endregion

        #region 以游戏服的身份发送命令

        public async override ETTask<DData> SendDist(int distId, ushort msgId, DData args)
        {
            // A server that has not joined this area gets the error "Server_Join_Area_Error" and
            // no message is sent.
            if (!Config.IsDistJoin(distId))
            {
                return ResponseUtil.CommonError("Server_Join_Area_Error");
            }

            // Placeholder {2} is the command name and {1} is the dist id, so the trace reads as
            // service, command, then target.
            Tracer.Area.Trace("Area service({0}) send command({2}) to dist {1}, with args: {3}",
                Id, distId, GetInvokerName(msgId), args);

            var config = Config.GetDist(distId);

            // args is serialized here, once per call. Send turns any failure into an error DData.
            return await Send(config.InnerIPPort, msgId, args.ToBytes());
        }

        public async override ETTask<Dictionary<int, DData>> SendDists(ushort msgId, DData args, int skip = 0)
        {
            // With no config, an empty result map is returned and nothing is sent.
            if (Config.IsNull)
            {
                return new Dictionary<int, DData>();
            }

            Tracer.Area.Trace("Area service({0}) send batch command({1}), with args: {2}",
                Id, GetInvokerName(msgId), args);

            // Serialized once, and the same byte array is shared by every per-server send.
            var data = args.ToBytes();
            var configs = Config.DistConfigs;
            // Results are keyed by DistId. Each server's task writes its own entry when its reply
            // arrives.
            var results = new Dictionary<int, DData>(configs.Count);

            //如果服务器数量多，且消息的长度大，则每次循环都转换消息会消耗大量的GC数据，暂不考虑
            using (var task = MultiTask.Create())
            {
                foreach (var config in configs)
                {
                    task.Add(SendToDistAsync(config, results, msgId, data));
                }

                await task.Run();
            }

            return results;
        }

        private async ETTask SendToDistAsync(GameServerConfig config, Dictionary<int, DData> result, 
            ushort msgId, byte[] data)
        {
            // Stores the reply, or the error DData that Send builds, under this server's DistId
            // once the call completes.
            result[config.DistId] = await Send(config.InnerIPPort, msgId, data);
        }

        public override void PostDist(int distId, ushort msgId, DData args)
        {
            // Posting to a server that has not joined is logged as an error and dropped, because
            // there is no reply to carry the error back.
            if (!Config.IsDistJoin(distId))
            {
                Log.Error($"区组{distId}尚未加入服务({Service}/{Id})，发送消息{GetInvokerName(msgId)}，参数：{args}");
                return;
            }

            Tracer.Area.Trace("Area service({0}) post message({2}) to dist {1}, with args: {3}",
                Id, distId, GetInvokerName(msgId), args);

            var config = Config.GetDist(distId);

            // One-way: nothing is awaited, so a delivery failure is not reported here.
            Post(config.InnerIPPort, msgId, args);
        }

        public override void PostDists(ushort msgId, DData args, int skip = 0)
        {
            if (Config.IsNull)
            {
                return;
            }

            Tracer.Area.Trace("Area service({0}) post batch message({1}), with args: {2}",
                Id, GetInvokerName(msgId), args);

            // The message is built once and the same instance is posted to every configured
            // server.
            var message = BuildMessage(msgId, args);
            var configs = Config.DistConfigs;

            foreach (var config in configs)
            {
                Post(config.InnerIPPort, message);
            }
        }

        /// <summary>
        /// Like PostDists, but each server is sent the message only if the selector returns true
        /// for its config.
        /// </summary>
        public void PostDists(ushort msgId, DData args, Func<GameServerConfig, bool> selector)
        {
            if (Config.IsNull)
            {
                return;
            }

            Tracer.Area.Trace("Area service({0}) post batch2 message({1}), with args: {2}",
                Id, GetInvokerName(msgId), args);

            var message = BuildMessage(msgId, args);
            var configs = Config.DistConfigs;

            foreach (var config in configs)
            {
                if (selector(config))
                {
                    Post(config.InnerIPPort, message);
                }
            }
        }

        /// <summary>
        /// The caller's state is given to the selector together with each config, so the selector
        /// does not need to capture outer variables.
        /// </summary>
        public void PostDists<T>(ushort msgId, DData args, T state, Func<T, GameServerConfig, bool> selector)
        {
            if (Config.IsNull)
            {
                return;
            }

            Tracer.Area.Trace("Area service({0}) post batch3 message({1}), with args: {2}",
                Id, GetInvokerName(msgId), args);

            var message = BuildMessage(msgId, args);
            var configs = Config.DistConfigs;

            foreach (var config in configs)
            {
                if (selector(state, config))
                {
                    Post(config.InnerIPPort, message);
                }
            }
        }

        #endregion

        #region 通用工具方法

        private async ETTask<DData> Send(System.Net.IPEndPoint innerIPPort, ushort msgId, byte[] args)
        {
            try
            {
                // The request is tagged with this service's Id, so the game server knows which
                // area service sent it.
                var response = await App.GetSession(innerIPPort).Call(new GameServiceRequest()
                {
                    Service = Id,
                    MsgId = msgId,
                    Data = args,
                });

                // Any non-zero error in the response becomes a generic "Server_Error" DData, and
                // the response body is ignored.
                if (response.Error != 0)
                {
                    return ResponseUtil.CommonError("Server_Error");
                }

                // A successful response is cast to InnerResponse and its Data bytes are
                // deserialized into the returned DData.
                return DData.FromBytes(((InnerResponse)response).Data);
            }
            catch (RpcException e)
            {
                Log.Warning($"Send {GetInvokerName(msgId)} error:\n {e}");
                // RPC error codes up to 100000 are reported as "Server_Connect_Fail" and larger
                // codes as "Server_Error". The method returns error data instead of rethrowing.
                return ResponseUtil.CommonError(e.Error <= 100000 ? "Server_Connect_Fail" : "Server_Error");
            }
            catch (Exception e)
            {
                // Any other exception is logged at error level and reported as "Server_Error", so
                // callers of Send never see these exceptions.
                Log.Error(e);
                return ResponseUtil.CommonError("Server_Error");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private GameServiceMessage BuildMessage(ushort msgId, DData args)
        {
            // Serializes args on every call. PostDists avoids repeating this by building the
            // message once per broadcast.
            return new GameServiceMessage()
            {
                Service = Id,
                MsgId = msgId,
                Data = args.ToBytes(),
            };
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Post(System.Net.IPEndPoint innerIPPort, ushort msgId, DData args)
        {
            Post(innerIPPort, BuildMessage(msgId, args));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void Post(System.Net.IPEndPoint innerIPPort, IMessage message)
        {
            // Sends through the session for the endpoint without waiting for any reply.
            App.GetSession(innerIPPort).Send(message);
        }

        #endregion

        #region 禁用以区服身份发送命令

        /// <summary>
        /// Sending as an area server is not supported for this area proxy. Both calls throw
        /// NotSupportedException.
        /// </summary>
        public override ETTask<DData> SendArea(ushort msgId, DData args) => throw new NotSupportedException();

        public override void PostArea(ushort msgId, DData args) => throw new NotSupportedException();

        #endregion

        #region 辅助

        internal static void GroupRecordsByApp(Dictionary<int, List<RankRecord>> result, RankRecord[] records)
        {
            foreach (var record in records)
            {
                // Appends each record to the list of the app id taken from its guid, creating the
                // list when needed. Input order is kept inside each list.
                CollectionHelper.Add(result, RadixHelper.AppId(record.Guid), record);
            }
        }

        internal static void FilterRecordsByApp(List<RankRecord> result, RankRecord[] records, int appId)
        {
            foreach (var record in records)
            {
                // Keeps only records whose guid carries the given app id. Matches are appended to
                // the caller's list in input order.
                if (RadixHelper.AppId(record.Guid) == appId)
                {
                    result.Add(record);
                }
            }
        }

        internal static void LogAreaBalance(int id, int distId, int type, int subType, long rankDate, long time, int balanceType, string desc)
        {
            // Both dates are formatted as yyyyMMddHHmmss. desc is appended as given, for example
            // the skipped/start/success/failure text used by the balance sender.
            Log.Event("大区排行结算", $"区服({distId})进行排行({id}/{type}/{subType}/{balanceType})结算"
                + $"[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]"
                + $"{desc}");
        }

        internal static void LogDistBalance(int distId, int type, int subType, long rankDate, long time, string desc)
        {
            // Used for 10019 results. This line has no area Id, unlike LogAreaBalance.
            Log.Event("游戏服排行结算", $"区服({distId})进行排行({type}/{subType})结算"
                + $"[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]"
                + $"{desc}");
        }

        private async ETTask TryInsertDistRankBatchAsync(int dist, int type, int subType, Dictionary<string, int> datas, long rankDate, long joinTime)
        {
            // Five fields are set below. "datas" holds this server's whole guid-to-score
            // dictionary.
            var args = new DData(5);

            args.Set("type", type);
            args.Set("stype", subType);
            args.Set("datas", datas);
            args.Set("date", rankDate);
            args.Set("time", joinTime);

            var data = await SendDist(dist, 10021, args);

            if (!ErrType.IsSuccess(data))
            {
                // A failure is logged without the reply's content, unlike the balance logs, which
                // include the error data.
                LogDistInsert(Id, dist, type, subType, rankDate, joinTime, "失败");
            }
            else
            {
                LogDistInsert(Id, dist, type, subType, rankDate, joinTime, "成功");
            }
        }

        internal static void LogDistInsert(int id, int distId, int type, int subType, long rankDate, long time, string desc)
        {
            // Formats dates the same way as the balance logs, under the event name used for
            // game-server rank inserts.
            Log.Event("游戏服排行插入", $"区服({distId})进行排行({id}/{type}/{subType})插入"
                + $"[{DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")}-{DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss")}]"
                + $"{desc}");
        }

        #endregion
    }
}
