using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public static partial class ZoneWildRoarComponentSystem
    {
        /// <summary>
        /// Builds the persistent event data; Ready relies on Data being set, so Init must run
        /// first.
        /// </summary>
        public static async ETModel.ETTask Init(this ETModel.ZoneWildRoarComponent self)
        {
            self.Data = await ETModel.GameplayDomain.Create<ETModel.ZoneWildRoarData>();
        }
        public static async ETModel.ETTask Unload(this ETModel.ZoneWildRoarComponent self)
        {
            self.Timer?.Dispose();
            self.Timer = null;
        }
        /// <summary>
        /// The timer has to exist before RefreshTimer can schedule against it, hence this order.
        /// </summary>
        public static void Ready(this ETModel.ZoneWildRoarComponent self)
        {
            CreateTimer(self);
            RefreshTimer(self);
        }
        public static async ETModel.ETTask MergeAsync(this ETModel.ZoneWildRoarComponent self, ETModel.CrossServerConfig target, IList<ETModel.CrossServerConfig> sources)
        {
            ETModel.Log.EventBlue($"战区 [{target.Id}] 开始执行 [荒野狂飙] 合并操作");
            // Merging only happens on the event's own day and before step 4, because after
            // settlement the legion data has already been cleared.
            if (WildRoarState.GetDay(self.Timer.State) != ETModel.DateMgr.Game.GetDayOfWeek())
            {
                ETModel.Log.EventBlue($"[荒野狂飙] 今天为非活动日，跳过合并");
                return;
            }
            if (WildRoarState.GetDayStep(self.Timer.State) >= 4)
            {
                ETModel.Log.EventBlue($"[荒野狂飙] 本轮已结算，跳过合并");
                return;
            }
            // Only the "p2" object of each source zone's data is fetched and folded into the local
            // data.
            var objectKeys = new string[] { "p2" };
            foreach (var source in sources)
            {
                var domain = await GameplaySystem.GetDomainAsync(ETModel.SingleComponent<ETModel.GameplayComponent>.Instance, source, nameof(ETModel.ZoneWildRoarData), objectKeys);
                if (domain != null)
                    self.Data.Refresh(domain, true);
                else
                    ETModel.Log.EventRed($"[荒野狂飙] 从战区 [{source.Id}] 合并数据失败");
            }
            // Merged legions may carry buffs or knockouts with their own expiry times, so the
            // timer is rescheduled afterwards.
            RefreshTimer(self);
        }
        private static async ETModel.ETTask OnTimer(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer)
        {
            // The overall state is read before dispatch and written to the profile only after the
            // handler finishes. Handlers therefore still see the previous profile state.
            int state = self.Timer.State;
            // Node state 0 does nothing, 1 opens the week, 2 is the weekly settlement, and every
            // higher value is a daily step taken from the packed overall state.
            switch (timer.State)
            {
                case 0: break;
                case 1: OnBegin(self, timer); break;
                case 2: await OnFinish(self, timer); break;
                default:
                    int day = WildRoarState.GetDay(state);
                    // The day step is decoded with LegionWarState rather than WildRoarState,
                    // unlike the day decode just above.
                    switch (LegionWarState.GetDayStep(state))
                    {
                        case 1: OnWait(self, timer, day); break;
                        case 2: await OnSignUp(self, timer, day); break;
                        case 3: await OnPlay(self, timer, day); break;
                        case 4: await OnStop(self, timer, day); break;
                    }
                    break;
            }
            self.Data.Profile.State = state;
        }
        private static void OnBegin(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer)
        {
            // The week's start time becomes the profile version, which CMD_G2CS_WILDROAR_RESET
            // sets back to 0.
            self.Data.Profile.Version = timer.StartTime;
            self.Trace($"周起点{timer.GetNodeTimeDesc()}开始新的赛程");
        }
        private static void OnWait(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始跨服等待时间");
        }
        private static async ETModel.ETTask OnSignUp(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;
            // No sign-up is done while zones are merging at this node time.
            if (Api.Zone.IsMerging(timer.GetNodeTime()))
            {
                self.Trace($"第{day}天{timer.GetNodeTimeDesc()}跳过报名");
                return;
            }
            // Asks every server for its guild list and seeds rank 1015 with those scores before
            // sign-up opens.
            var replies = await Api.Legion.SendZoneDists((ushort)7410, new ETModel.DData());
            if (replies != null)
            {
                foreach (var kvp in replies)
                {
                    if (ETModel.ErrType.IsSuccess(kvp.Value))
                    {
                        var members = kvp.Value.Query("data") as Dictionary<string, long>;
                        if (members != null)
                        {
                            await Api.Rank.TryInsertAsync(1015, members);
                            self.Trace($"第{day}天{timer.GetNodeTimeDesc()} 区服{kvp.Key} 开始跨服报名前成功继承军团");
                        }
                    }
                }
            }
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始跨服报名");
        }
        private static async ETModel.ETTask OnPlay(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;

            if (Api.Zone.IsMerging(timer.GetNodeTime()))
            {
                self.Trace($"第{day}天{timer.GetNodeTimeDesc()}跳过比赛");
                return;
            }
            var replies = await Api.Legion.SendZoneDists((ushort)7409, new ETModel.DData());
            if (replies != null)
            {
                foreach (var kvp in replies)
                {
                    if (!ETModel.ErrType.IsSuccess(kvp.Value)) continue;
                    var l = kvp.Value.QueryStringList("l", false);
                    if (l == null || l.Count <= 0) continue;
                    foreach (var guid in l)
                    {
                        // A guild already present, for example one that joined early or was merged
                        // in, is kept as it is.
                        if (self.Data.Legions.GetLegion(guid) != null) continue;

                        var figure = Api.Legion.GetFigure(guid);
                        if (figure == null) continue;
                        // The capacity 12 and the fields here match the DData built when a guild
                        // joins in CMD_G2CS_ZONE_WILDROAR_JOIN.
                        var data = new ETModel.DData(12);
                        data.Set("name", figure.Query("name"));
                        data.Set("icon", figure.Query("icon"));
                        data.Set("dist", figure.Query("dist"));
                        (self.Data.Legions.New(guid, data) as ETModel.WildRoarLegion).Members = new List<string>();
                    }
                }
            }
            // Gives every registered legion its starting data at the race's node time, so distance
            // counts from the same moment for all of them.
            self.Data.Legions.InitLegionData(timer.GetNodeTime());
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始跨服比赛，共{self.Data.LegionCount}位军团");
        }

        private static async ETModel.ETTask OnStop(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day)) return;
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}结束跨服比赛，共{self.Data.LegionCount}位军团");
            // Settlement is cancelled before balancing so no pending speed change fires against
            // legions that are about to be cleared.
            self.SettlementGuid = string.Empty;
            DeleteTimer(self);
            if (Api.Zone.IsWorking())
            {
                await TryBalanceAsync(self, timer.GetNodeTime());
            }

        }
        /// <summary>
        /// Skips the run when there are no legions or the zone is not working. A second call after
        /// Clear therefore does nothing.
        /// </summary>
        private static async ETModel.ETTask TryBalanceAsync(this ETModel.ZoneWildRoarComponent self, long time)
        {
            if (self.Data.Legions.IsEmpty || !Api.Zone.IsWorking()) return;

            self.Trace("开始结算" + ETModel.DateMgr.Game.GetTimeDesc(time, "yyyyMMddHHmmss"));
            foreach (ETModel.WildRoarLegion legion in self.Data.Legions.Values)
            {
                // Distance is frozen at the stop time so every legion is scored at the same
                // instant.
                legion.Distance = legion.GetDistance(time);
            }
            // 查询
            var historys = await Api.Rank.QueryTopRecordsAsync(1015, 500);
            using (var task = ETModel.MultiTask.Create())
            {
                foreach (ETModel.WildRoarLegion legion in self.Data.Legions.Values)
                    task.Add(BalanceLegionAsync(legion, historys));
                await task.Run();
            }

            //清除信息
            self.Data.Legions.Clear();

            await Api.Rank.BalanceRankAsync(1013, time, time);
            await Api.Rank.BalanceRankAsync(1014, time, time);
        }
        /// <summary>
        /// Rank 1013 gets today's distance and rank 1015 gets today's distance plus history. For
        /// example, 320 today with a history of 1000 inserts 1320.
        /// </summary>
        internal static async ETModel.ETTask BalanceLegionAsync(ETModel.WildRoarLegion legion, ETModel.RankRecord[] records)
        {
            // The distance is truncated to int, so any fraction is dropped, for example 12.9
            // becomes 12.
            int dis = ((int)legion.Distance);

            // 结果推入
            await Api.Rank.TryInsertAsync(1013, legion.Guid, dis);

            // 历史积分相加
            await Api.Rank.TryInsertAsync(1015, legion.Guid, dis + GetHistoryScore(records, legion.Guid));
        }
        /// <summary>
        /// Linear scan that returns the first matching score, or 0 when records is null or the guid
        /// is not found.
        /// </summary>
        internal static long GetHistoryScore(ETModel.RankRecord[] records, string guid)
        {
            if (records != null)
            {
                foreach (var record in records)
                {
                    if (guid == record.Guid)
                    {
                        return record.Score;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Weekly settlement of the cumulative rank, covering the span from week start to this
        /// node.
        /// </summary>
        private static async ETModel.ETTask OnFinish(this ETModel.ZoneWildRoarComponent self, ETModel.ChainTimer timer)
        {
            if (Api.Zone.IsWorking())
            {
                self.Trace($"荒野狂飙跨服周结算点{timer.GetNodeTimeDesc()}开始结算{timer.StartTimeDesc}排行");
                await Api.Rank.BalanceRankAsync(1015, timer.StartTime, timer.GetNodeTime());
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        private static void Trace(this ETModel.ZoneWildRoarComponent self, string message) => ETModel.Log.Event(nameof(ETModel.WildRoarData), message);

    }
}
