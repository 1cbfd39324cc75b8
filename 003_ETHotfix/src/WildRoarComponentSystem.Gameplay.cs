/*
 * Runs a recurring legion race event on one game server. A chain timer walks the cycle: begin,
 * then per-day wait, sign-up, play and stop steps, then finish, and each step is stored in
 * Data.Profile.State, which the player commands read. During play each legion's Distance grows
 * from StartTime at NewSpeed. Items either add speed buffs or knock a member out, and a single
 * settlement delay fires at the earliest expiry to recompute the affected legion. At stop,
 * distances and accumulated scores go to rank boards. Once JoinZoneTime is reached the player
 * commands are forwarded to the cross-zone server, and the local handlers only mirror membership,
 * shop items and saved scores.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Legion = ETModel.Legion;

namespace ETHotfix
{
    public static partial class WildRoarComponentSystem
    {
        /// <summary>
        /// Offset in seconds added on top of the midday anchor (day start + 43200) in
        /// CMD_WILDROAR_GIT_STAGE; times here are in seconds, as RefreshTimer multiplies by 1000 to
        /// get a delay.
        /// </summary>
        public const int RewardStage = 14400;

        /// <summary>
        /// Timer may still be null at this point, so Load's null-conditional skips it and only the
        /// settlement delegate is bound.
        /// </summary>
        public static void Awake(this WildRoarComponent self)
        {
            Load(self);
        }

        public static async ETTask Init(this WildRoarComponent self)
        {
            // Load touches only Timer and SettlementTimer, so it can run before Data is assigned
            // on the next line.
            Load(self);
            self.Data = await GameplayDomain.Create<WildRoarData>();
        }

        public static async ETTask Unload(this WildRoarComponent self)
        {
            // Disposes the chain timer and nulls the reference, so a later Load skips it and
            // CreateTimer builds a fresh one.
            self.Timer?.Dispose();
            self.Timer = null;
        }

        public static void Ready(this WildRoarComponent self)
        {
            // Must follow Init, because CreateTimer restarts the chain from the stored
            // Profile.Version and State and RefreshTimer scans Data.Legions for pending buff and
            // knockout end times.
            CreateTimer(self);
            RefreshTimer(self);
        }

        /// <summary>
        /// Chain timer handler: it dispatches on the timer's state, runs the matching phase step,
        /// then persists the state so the command handlers and a restart see the same phase.
        /// </summary>
        private static async ETTask OnTimer(this WildRoarComponent self, ChainTimer timer)
        {

            // Captured before any handler runs and written back to Profile.State at the end, so
            // the stored state advances even when no branch acts (state 0, cross mode, or before
            // UnlockTime).
            int state = self.Timer.State;
            switch(timer.State)
            {
                // 1 starts a new cycle and 2 closes it; any other nonzero value packs a day and a
                // day step, decoded below.
                case 1:
                    OnBegin(self, timer);
                    break;
                case 2:
                    await OnFinish(self, timer);
                    break;
                case 0:
                    break;
                default:
                    // Daily steps run only on the local server and only once the node time has
                    // reached UnlockTime; in cross mode the zone server runs the race instead.
                    if (!IsCross(self))
                    {
                        if (timer.GetNodeTime() >= self.UnlockTime)
                        {
                            // The day selects whether the step counts (IsPlayDay inside each
                            // handler); the step picks the phase: 1 wait, 2 sign-up, 3 play, 4
                            // stop.
                            int day = WildRoarState.GetDay(state);
                            switch (LegionWarState.GetDayStep(state))
                            {
                                case 1:
                                    OnWait(self, timer, day);
                                    break;
                                case 2:
                                    OnSignUp(self, timer, day);
                                    break;
                                case 3:
                                    OnPlay(self, timer, day);
                                    break;
                                case 4:
                                    await OnStop(self, timer, day);
                                    break;
                            }
                        }
                    }
                    break;
            }

            // Stored after the awaited handlers finish, so the play-state checks in the commands
            // switch over only once the step's work is done.
            self.Data.Profile.State = state;
        }

        private static void OnBegin(this WildRoarComponent self, ChainTimer timer)
        {
            // Version is what CreateTimer hands back to Start after a restart, so the chain
            // resumes inside the same cycle.
            self.Data.Profile.Version = timer.StartTime;
            if (!IsCross(self))
            {
                self.Trace($"周起点{timer.GetNodeTimeDesc()}开始新的赛程");
            }
        }

        private static async ETTask OnFinish(this WildRoarComponent self, ChainTimer timer)
        {
            if (IsCross(self))
            {
                // In cross mode the local score board is still settled on the single day that
                // cross mode begins: if JoinZoneTime equals the start of the node's day, it falls
                // through; on any other day it returns.
                if (self.JoinZoneTime == DateMgr.Game.GetDayStartTime(timer.GetNodeTime()))
                {
                    self.Trace($"荒野狂飙本服周结算点:今日是本服首次解锁跨服的时间，强行结算本服：{self.JoinZoneTime}，{DateMgr.Game.GetDayStartTime(timer.GetNodeTime())}");
                }
                else
                {
                    return;
                }
            }

            self.Trace($"荒野狂飙本服周结算点{timer.GetNodeTimeDesc()}开始结算{timer.StartTimeDesc}排行");
            // Balances rank 34, which TryBalanceAsync fills with accumulated scores, over the
            // window from the cycle start to this node.
            await Api.Rank.BalanceRankAsync(34, timer.StartTime, timer.GetNodeTime());
        }

        private static void OnWait(this WildRoarComponent self, ChainTimer timer, int day)
        {
            // Non-play days produce no log; the phase state is still persisted by OnTimer.
            if (!self.IsPlayDay(day))
            {
                return;
            }

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始本服等待时间");
        }

        private static void OnSignUp(this WildRoarComponent self, ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day))
            {
                return;
            }

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始本服报名");
        }

        private static void OnPlay(this WildRoarComponent self, ChainTimer timer, int day)
        {
            // Only on play days (UnlockDay or one of WildRoarConfig.PlayDays) is race data built.
            if (!self.IsPlayDay(day))
            {
                return;
            }

            //初始化跑马
            var legions = SingleComponent<LegionComponent>.Instance.Legions;
            // Every legion in the zone gets a race entry, even with no signed-up members, so all
            // of them appear in the race list and later on the boards.
            foreach (var legion in legions.Values)
            {
                WildRoarLegion wildRoarLegion = self.Data.Legions.GetLegion(legion.Guid);
                // An entry kept from an earlier join keeps its members; only missing legions are
                // created, with an empty member list.
                if (wildRoarLegion == null)
                {
                    var newItem = new DData(12);
                    newItem.Set("name", legion.Name);
                    newItem.Set("icon", legion.Icon);
                    newItem.Set("dist", legion.Dist);
                    wildRoarLegion = self.Data.Legions.New(legion.Guid, newItem) as WildRoarLegion;
                    wildRoarLegion.Members = new List<string>();
                }
            }
            // Sets the starting distance, time and speed data of all entries at this node time,
            // before any item or join changes them.
            self.Data.Legions.InitLegionData(timer.GetNodeTime());
            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}开始本服比赛，共{self.Data.LegionCount}位军团");
        }

        private static async ETTask OnStop(this WildRoarComponent self, ChainTimer timer, int day)
        {
            if (!self.IsPlayDay(day))
            {
                return;
            }

            self.Trace($"第{day}天{timer.GetNodeTimeDesc()}结束本服比赛，共{self.Data.LegionCount}位军团");
            // The pending settlement is cancelled before balancing, so no settlement callback runs
            // against the legion entries that TryBalanceAsync clears.
            self.SettlementGuid = string.Empty;
            self.DeleteTimer();
            await self.TryBalanceAsync(timer.GetNodeTime());
        }

        /// <summary>
        /// Writes the final race result: it fixes each legion's distance at the stop time, adds it
        /// to that legion's previous total on the score board, then clears the race and closes the
        /// daily boards.
        /// </summary>
        private static async ETTask TryBalanceAsync(this WildRoarComponent self, long time)
        {
            //更新军团的距离
            foreach (WildRoarLegion legion in self.Data.Legions.Values)
            {
                // Freezes each distance at the stop time. Example: a legion that started at 100
                // with speed 2 for 50 seconds reaches 200, provided GetDistance is start plus
                // speed times elapsed.
                legion.Distance = legion.GetDistance(time);
            }

            // The top 500 of the score board are read once, before any insert, so every legion
            // adds its distance to its score from before this stop. A legion outside the top 500
            // counts from 0.
            var records = await Api.Rank.QueryTopRecordsAsync(34, 500);

            // Rank 32 receives today's distance alone. Rank 34 receives distance plus the earlier
            // score, for example 300 + 1200 = 1500, so the score board accumulates across play
            // days.
            static async ETTask InsertRankAsync(WildRoarLegion legion, RankRecord[] records)
            {
                int distance = legion.Distance.int_value;

                //写距离排行
                await Api.Rank.TryInsertAsync(32, legion.Guid, distance);

                //写积分排行
                await Api.Rank.TryInsertAsync(34, legion.Guid, distance + GetScore(records, legion.Guid));
            }

            // A linear search over at most 500 records; a null records array or a missing guid
            // gives 0.
            static long GetScore(RankRecord[] records, string guid)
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

            // Every legion's two inserts are started together and awaited as a group, so the clear
            // below runs only after all writes have been issued and finished.
            using (MultiTask task = MultiTask.Create())
            {
                foreach (WildRoarLegion legion in self.Data.Legions.Values)
                {
                    task.Add(InsertRankAsync(legion, records));
                }

                await task.Run();
            }

            // After the clear, IsPlayDay checks and the commands find no race entries until the
            // next OnPlay or join recreates them.
            self.Data.Legions.Clear();

            // Both daily boards are balanced at a single instant (start equals end); rank 34 is
            // balanced only by OnFinish at the end of the cycle.
            await Api.Rank.BalanceRankAsync(32, time, time);
            await Api.Rank.BalanceRankAsync(33, time, time);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        static void Trace(this WildRoarComponent self, string message)
        {
            // Every race log line goes under the same "WildRoarData" event category.
            Log.Event("WildRoarData", message);
        }

        /// <summary>
        /// Wipes the whole event: it cancels the settlement, zeroes the stored state and version,
        /// clears each legion's local member list and race entries, drops the three boards and
        /// notifies the zone.
        /// </summary>
        public static void Reset(this WildRoarComponent self, string guid)
        {
            self.SettlementGuid = string.Empty;
            self.DeleteTimer();
            self.Data.Profile.State = 0; //设置状态前 一定要先删除定时器
            self.Data.Profile.Version = 0;
            // Each zone legion gets a fresh member list; the Clear first empties the old list for
            // anything still holding a reference to it.
            var legions = SingleComponent<LegionComponent>.Instance.Legions;
            foreach (Legion legion in legions.Values)
            {
                legion.LegionWildRoarInfo.Members?.Clear();
                legion.LegionWildRoarInfo.Members = new List<string>();
            }
            self.Data.Legions.Clear();
            // Boards 32, 34 and 33 are dropped outright, so the next cycle's score accumulation in
            // TryBalanceAsync starts from nothing.
            Api.Rank.Drop(32, 0);
            Api.Rank.Drop(34, 0);
            Api.Rank.Drop(33, 0);
            Api.Legion.SendZone(7403, new DData());
        }

        public static void SetYesterdayActive(this WildRoarComponent self)
        {
            var legions = SingleComponent<LegionComponent>.Instance.Legions;
            foreach (var legion in legions.Values)
            {
                // Lifts any legion at or below 100 to 101, just past the `> 100` bar in
                // CheckCanJoin. Example: 40 becomes 101 and 150 stays. Every legion then passes
                // that activity check.
                if (legion.Profile.YesterdayActive <= 100)
                {
                    legion.Profile.YesterdayActive = 101;
                }
            }
        }

        /// <summary>
        /// 找到军队展示分配的物品
        /// </summary>
        public static void GetWildRoarItem(this WildRoarComponent self, Role role)
        {
            //找到所有的搭配
            Dictionary<string, int> wildRoarItemsDict = new Dictionary<string, int>();
            // Existing item counts are copied into a dictionary so that new random counts add to
            // them instead of replacing them; WildRoarItems must not be null here.
            foreach (var wildRoarItem in role.Legion.WildRoarItems)
            {
                wildRoarItemsDict.AddValue(wildRoarItem.Key, (int)wildRoarItem.Value);
            }
            // The random draw is over items 1 to 5; CMD_WILDROAR_GIT_STAGE draws from 2 to 5.
            var allItems = new List<int> { 1, 2, 3, 4, 5 };

            DData data = new DData();
            DData RandomWild = new DData();
            //拆分数据
            var actionIds = RandomX.I.SelectItemsAsDict(allItems, 4);
            foreach (var wildRoarItem in actionIds)
            {
                wildRoarItemsDict.AddValue(wildRoarItem.Key.ToString(), wildRoarItem.Value);
                RandomWild.Add(wildRoarItem.Key.ToString(), wildRoarItem.Value);
            }

            foreach (var wildRoarItem in wildRoarItemsDict)
            {
                data.Add(wildRoarItem.Key, wildRoarItem.Value);
            }

            // A new DData is assigned rather than the old one edited, so the setter sees the
            // change.
            role.Legion.WildRoarItems = data;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsPlayDay(this WildRoarComponent self, int day)
        {
            // A day counts if it is the server's first unlock day or one of the configured play
            // days. Example: with UnlockDay 3 and PlayDays {5, 7}, days 3, 5 and 7 pass.
            return day == self.UnlockDay || WildRoarConfig.PlayDays.Contains(day);
        }

        public static bool IsCross(this WildRoarComponent self, long time = 0)
        {
            // A zero argument means now, so callers can omit the time.
            if (time == 0)
            {
                time = DateMgr.Game.Now;
            }

            // Cross mode is permanent once reached: any time at or after JoinZoneTime returns
            // true.
            return time >= self.JoinZoneTime;
        }

        public static void Load(this WildRoarComponent self)
        {
            // Rebinds the delegates; it is needed after a hotfix reload, since the handlers are
            // static extension methods referenced through the component's fields.
            self.Timer?.SetHandler(self.OnTimer);
            self.SettlementTimer = self.OnSettlement;
        }

        private static void CreateTimer(this WildRoarComponent self)
        {
            // Any previous chain timer is disposed first, so only one chain ever drives OnTimer.
            self.Timer?.Dispose();
            self.Timer = WildRoarConfig.CreateTimer();
            // Started at the stored version and state, so after a restart the chain continues from
            // the last persisted phase instead of from the beginning.
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        /// <summary>
        /// Arms the settlement timer for the legion whose next buff or knockdown end comes first.
        /// </summary>
        public static void RefreshTimer(this WildRoarComponent self)
        {
            // The old delay is removed first, because only one SettlementId is kept and each call
            // re-targets it.
            DeleteTimer(self);
            self.SettlementGuid = string.Empty;
            // Picks the smallest nonzero GetRecently across all legions. Example: values 0, 1000
            // and 900 give next = 900 and that legion's guid. A 0 means the legion has no pending
            // expiry and is skipped.
            long next = 0;
            foreach (WildRoarLegion legion in self.Data.Legions.Values)
            {
                long time = legion.GetRecently();
                if (time != 0 && (next == 0 || time < next))
                {
                    next = time;
                    self.SettlementGuid = legion.Guid;
                }
            }
            // With nothing pending, no delay is armed and SettlementGuid stays empty.
            if (next != 0)
            {
                // Seconds are converted to milliseconds. A time already in the past gives a zero
                // or negative delay, which the timer component handles.
                self.SettlementId = TimerComponent.Instance.Delay((next - DateMgr.Game.Now) * 1000, self.ScanSettlement);
            }
        }

        public static void DeleteTimer(this WildRoarComponent self)
        {
            // A SettlementId of 0 means nothing is armed, so repeated calls are harmless.
            if (self.SettlementId != 0)
            {
                TimerComponent.Instance.Remove(self.SettlementId);
                self.SettlementId = 0;
            }
        }

        public static void OnSettlement(this WildRoarComponent self)
        {
            // Applies the expiries of the legion that triggered the delay, then re-arms for the
            // next earliest legion; this is what keeps the chain of settlements going.
            ChangeNewSpeed(self, self.SettlementGuid);
            RefreshTimer(self);
        }

        /// <summary>
        /// Sign-up: it validates the day, legion membership, legion eligibility and, after server
        /// day 2, personal activity and power. Then it either forwards to the zone or adds the
        /// player to the local race entry and recomputes speed when the race is live.
        /// </summary>
        public static async ETTask<DData> CMD_WILDROAR_JOIN(this WildRoarComponent self, Role role, DData args)
        {
            // Reads the day from the persisted phase state, so sign-up is refused on days where
            // OnTimer's handlers would skip.
            if (!self.IsPlayDay(WildRoarState.GetDay(self.Data.Profile.State)))
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Join_No_Time");
            }

            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            // The legion must exist in this server's zone legion set, not only on the role.
            var legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, role.Legion.Guid);
            if (legion == null)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            if (!self.CheckCanJoin(legion))
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_No_Qualifying");
            }

            int serverDay = role.Daily.ServerDay;
            // Reset before the checks, so roles on early server days always end up free to use
            // items.
            role.Legion.WildRoarPlayerUseItem = false;

            //2天之前的账号限制 服务器开启3天后参与荒野狂飙需求
            if (serverDay > 2)
            {
                var member = legion.GetMember(role.Guid);
                if (member != null)
                {
                    // True when the player joined this legion at or after noon today (day start +
                    // 43200 seconds); CMD_WILDROAR_USE_ITEM then refuses item use.
                    role.Legion.WildRoarPlayerUseItem = member.JoinTime >= DateMgr.Game.GetDayStartTime() + 43200;
                }
                if (role.Profile.LastActive < 100)
                {
                    return ResponseUtil.CommonError($"Legion_WildRoar_Join_Active");
                }

                //号太小 不能参加
                int index = CommonConfig.LegionWildRoarPower2.Length - 1;
                for (int i = 0; i < CommonConfig.LegionWildRoarPower1.Length; i++)
                {
                    if (serverDay <= CommonConfig.LegionWildRoarPower1[i])
                    {
                        index = i;
                        break;
                    }
                }
                if (role.MaxPower < CommonConfig.LegionWildRoarPower2[index])
                {
                    return ResponseUtil.CommonError($"Legion_WildRoar_Join_Power");
                }
            }

            // In cross mode the zone server owns the race; locally only the shop and the saved
            // score are set up, and only when the zone's reply has j set.
            if (IsCross(self))
            {
                //向跨服发送报名信息
                var zone = await Api.Legion.SendZone(7400, new DData
                {
                    { "guid", role.Legion.Guid },
                    { "p", role.Guid },
                    { "n", legion.Name },
                    { "i", legion.Icon },
                    { "d", legion.Dist },
                });
                //zone有数据并且报名成功才会添加到排行  
                if (zone != null && zone.QueryBoolean("j"))
                {
                    await self.PlayerJoin(role, legion, true);
                }

                // The zone's reply goes back to the client as is, including its errors.
                return zone;
            }
            //查找/创建军团的跑马数据
            WildRoarLegion wildRoarLegion = self.Data.Legions.GetLegion(role.Legion.Guid);
            // A legion that joins after OnPlay, or before it on a play day, gets its entry created
            // here.
            if (wildRoarLegion == null)
            {
                var newItem = new DData(3);
                newItem.Set("name", legion.Name);
                newItem.Set("icon", legion.Icon);
                newItem.Set("dist", legion.Dist);
                wildRoarLegion = self.Data.Legions.New(role.Legion.Guid, newItem) as WildRoarLegion;
                wildRoarLegion.Members = new List<string>();
            }

            // A duplicate sign-up is refused before any counter changes, so JoinPlayer counts each
            // member once.
            if (wildRoarLegion.CheckJoin(role.Guid))
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_In_Join");
            }

            wildRoarLegion.Members.Add(role.Guid);
            // The list is reassigned to itself so the property setter registers the in-place Add.
            wildRoarLegion.Members = wildRoarLegion.Members;//数据修改唤醒一次
            // A player still knocked out is counted again when their knockout expires.
            if (!WildRoarState.IsPlay(self.Data.Profile.State) || !self.CheckPlayerIsDown(wildRoarLegion, role.Guid))
            {
                wildRoarLegion.JoinPlayer += 1;
            }
            // Awaited before the speed recompute, so the shop and the restored score are in place
            // first.
            await self.PlayerJoin(role, legion, false);
            //如果在活动期间 说明有人加入 通知一下客户端日志有变化
            if (WildRoarState.IsPlay(self.Data.Profile.State))
            {
                // Expired buffs and knockouts are settled first, so distance up to now uses the
                // old speed. AddPlayerChangeSpeed then fixes distance at now and applies the new
                // member count, and RefreshTimer re-targets the next expiry.
                self.ChangeNewSpeed(role.Legion.Guid);
                self.AddPlayerChangeSpeed(wildRoarLegion, DateMgr.Game.Now);
                RefreshTimer(self);
            }
            return new DData("j", true);
        }

        private static bool CheckCanJoin(this WildRoarComponent self, Legion legion)
        {
            // A legion with no members is never eligible.
            if (legion.MemberCount < 1)
            {
                return false;
            }
            // On the unlock day the previous day's activity is ignored.
            if (DateMgr.Game.IsSameDay(self.UnlockTime, DateMgr.Game.Now))
            {
                return true;
            }
            else
            {
                // Otherwise the legion needs more than 100 activity yesterday; SetYesterdayActive
                // can lift every legion past this.
                if (legion.Profile.YesterdayActive <= 100)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Shared by local and cross sign-up: it notifies the legion's home server, prepares the
        /// shop on first entry, and restores any score saved on an earlier exit.
        /// </summary>
        private static async ETTask PlayerJoin(this WildRoarComponent self, Role role, Legion legion, bool isCross)
        {
            //跨服接收推送 修改本服玩家
            await Api.Legion.SendZoneDist(legion.Guid, 7411, new DData
            {
                { "l", legion.Guid },
                { "p", role.Guid }
            });

            //初始化商店数据
            if (role.Legion.WildRoarItems == null)
            {
                role.Legion.WildRoarRewardStage = 0;
                role.Legion.ResetWildRoarShop();

                DData d = new DData();
                foreach (var item in WildRoarItemConfigCategory.Instance.Values)
                {
                    if (item.Free > 0)
                    {
                        d.Add(item.Id.ToString(), item.Free);
                    }
                }
                role.Legion.WildRoarItems = d;
            }

            //报名清理积分 没驱逐的状态
            if (role.Legion.WildRoarPlayerScoreD > 0)
            {
                await Api.Rank.TryInsertAsync(isCross ? 1014 : 33, role.Guid, role.Legion.WildRoarPlayerScoreD);
                role.Legion.WildRoarPlayerScoreD = 0;
            }
        }

        /// <summary>
        /// Reverse of sign-up: it notifies the home server and then, in cross mode, saves the
        /// zone-board score. Locally it removes the member and keeps JoinPlayer consistent with
        /// knockouts.
        /// </summary>
        public static async ETTask ExitGame(this WildRoarComponent self, Role role, Legion legion)
        {
            //跨服接收推送 修改本服玩家
            await Api.Legion.SendZoneDist(legion.Guid, 7412, new DData{
                { "l", legion.Guid},
                { "p", role.Guid}
            });
            if (IsCross(self))
            {
                //退出离开活动 如果是报名状态 删除跨服的积分排名 
                var data = await Api.Legion.SendZone(7407, new DData
                {
                    { "guid", role.Legion.Guid },
                    { "p", role.Guid },
                });
                // The score is moved into the role and removed from board 1014 only when the
                // zone's reply has e set.
                if (data.QueryBoolean("e"))
                {
                    //保存积分
                    var record = await Api.Rank.QueryAsync(1014, role.Guid);
                    role.Legion.WildRoarPlayerScoreD = record?.Score ?? 0;
                    Api.Rank.Delete(1014, role.Guid);
                }
            }
            else
            {
                //查找/创建军团的跑马数据
                var wildRoarLegion = self.Data.Legions.GetLegion(role.Legion.Guid);
                if (wildRoarLegion != null)
                {
                    // Only a listed member changes any counter, so a repeated exit does nothing.
                    if (wildRoarLegion.Members != null && wildRoarLegion.Members.Contains(role.Guid))
                    {
                        wildRoarLegion.Members.Remove(role.Guid);
                        wildRoarLegion.Members = wildRoarLegion.Members;//数据修改唤醒一次
                        //退出是 前面期数 和活动期间两种情况
                        if (self.IsPlayDay(WildRoarState.GetDay(self.Data.Profile.State)) && WildRoarState.IsPlay(self.Data.Profile.State))
                        {
                            //查询玩家是不是刚刚被飞 飞了不做其他操作 没飞需要把人数-1
                            if (!self.CheckPlayerIsDown(wildRoarLegion, role.Guid))
                            {
                                wildRoarLegion.JoinPlayer -= 1;
                            }
                            //保存积分
                            var record = await Api.Rank.QueryAsync(33, role.Guid);
                            // Saved to the role so PlayerJoin can restore it on rejoin; the board
                            // entry is removed so the player does not rank while out.
                            role.Legion.WildRoarPlayerScoreD = record?.Score ?? 0;
                            Api.Rank.Delete(33, role.Guid);


                            //如果在活动期间 说明有人离开 通知一下客户端日志有变化
                            self.ChangeNewSpeed(role.Legion.Guid);
                            // Same recompute order as in sign-up: expired effects first, then
                            // distance and speed at now, then re-arm the settlement.
                            self.AddPlayerChangeSpeed(wildRoarLegion, DateMgr.Game.Now);
                            RefreshTimer(self);
                        }
                        else
                        {
                            // Outside live play there are no knockouts in force, so every exit
                            // subtracts one.
                            wildRoarLegion.JoinPlayer -= 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as ExitGame for a player who may be offline: it takes only the guid and
        /// returns the saved score as "s" in the result instead of writing it onto a role.
        /// </summary>
        public static async ETTask<DData> KickoutGame(this WildRoarComponent self, string role, Legion legion)
        {
            //跨服接收推送 修改本服玩家
            await Api.Legion.SendZoneDist(legion.Guid, 7412, new DData{
                { "l", legion.Guid},
                { "p", role}
            });
            // Left empty unless a score was found, so a caller reading "s" gets no value when
            // nothing was saved.
            DData score = new DData();
            if (IsCross(self))
            {
                //退出离开活动 如果是报名状态 删除跨服的积分排名 
                var data = await Api.Legion.SendZone(7407, new DData
                {
                    { "guid", legion.Guid },
                    { "p", role },
                });
                if (data.QueryBoolean("e"))
                {
                    //保存积分到个人
                    var record = await Api.Rank.QueryAsync(1014, role);
                    score.SetLong("s", record?.Score ?? 0);
                    Api.Rank.Delete(1014, role);
                }
            }
            else
            {
                //查找/创建军团的跑马数据
                var wildRoarLegion = self.Data.Legions.GetLegion(legion.Guid);
                if (wildRoarLegion != null)
                {
                    if (wildRoarLegion.Members != null && wildRoarLegion.Members.Contains(role))
                    {
                        // As in ExitGame, only a listed member changes counters, and JoinPlayer is
                        // not lowered for a member still knocked out.
                        wildRoarLegion.Members.Remove(role);
                        wildRoarLegion.Members = wildRoarLegion.Members;//数据修改唤醒一次
                                                                        //退出是 前面期数 和活动期间两种情况
                        if (self.IsPlayDay(WildRoarState.GetDay(self.Data.Profile.State)) && WildRoarState.IsPlay(self.Data.Profile.State))
                        {
                            //查询玩家是不是刚刚被飞 飞了不做其他操作 没飞需要把人数-1
                            if (!self.CheckPlayerIsDown(wildRoarLegion, role))
                            {
                                wildRoarLegion.JoinPlayer -= 1;
                            }
                            //保存积分
                            var record = await Api.Rank.QueryAsync(33, role);
                            score.SetLong("s", record?.Score ?? 0);
                            Api.Rank.Delete(33, role);

                            //如果在活动期间 说明有人离开 通知一下客户端日志有变化
                            self.ChangeNewSpeed(legion.Guid);
                            self.AddPlayerChangeSpeed(wildRoarLegion, DateMgr.Game.Now);
                            RefreshTimer(self);
                        }
                        else
                        {
                            wildRoarLegion.JoinPlayer -= 1;
                        }
                    }
                }
            }
            return score;
        }

        public static async ETTask<DData> CMD_WILDROAR_GAME_DATA(this WildRoarComponent self, Role role, DData args)
        {
            // The race list exists only in the live phase.
            if (!WildRoarState.IsPlay(self.Data.Profile.State))
            {
                return ResponseUtil.CommonError($"Data_Error");
            }

            if (IsCross(self))
            {
                // 向跨服发送请求
                return await Api.Legion.SendZone(7401, new DData());
            }

            // Each legion's GetData snapshot is collected in dictionary order; no sorting happens
            // here.
            List<DData> list = new List<DData>();
            //查找/创建军团的跑马数据
            foreach (WildRoarLegion legion in self.Data.Legions.Values)
            {
                list.Add(legion.GetData());
            }

            return new DData("list", list);
        }

        public static async ETTask<DData> CMD_WILDROAR_GIT_STAGE(this WildRoarComponent self, Role role, DData args)
        {
            if (!WildRoarState.IsPlay(self.Data.Profile.State))
            {
                return ResponseUtil.CommonError($"Data_Error");
            }

            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            // Claim window: with day start D, refreshTime = D + 43200 + 14400 = D + 57600 and
            // endTime = D + 72000 seconds.
            var now = DateMgr.Game.Now;
            //领取时间 刷新时期 和 不能处于刷新时期
            var refreshTime = DateMgr.Game.GetDayStartTime() + 43200 + RewardStage;
            var endTime = refreshTime + 14400;
            if (now < refreshTime)
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Stage_No_Time");
            }

            // Stage 0 can claim from refreshTime onward, and stage 1 is refused inside
            // [refreshTime, endTime), so a second claim comes only after endTime. The > 1 check
            // below caps a role at two claims until PlayerJoin resets the stage.
            if (now >= refreshTime && now < endTime && role.Legion.WildRoarRewardStage > 0)
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Stage_No_Time");
            }

            if (role.Legion.WildRoarRewardStage > 1)
            {
                return ResponseUtil.CommonError($"Data_Error");
            }
            // The stage is raised before the items are granted; nothing after this returns early.
            role.Legion.WildRoarRewardStage += 1;

            //找到所有的搭配
            Dictionary<string, int> wildRoarItemsDict = new Dictionary<string, int>();
            if (role.Legion.WildRoarItems != null)
            {
                foreach (var wildRoarItem in role.Legion.WildRoarItems)
                {
                    wildRoarItemsDict.AddValue(wildRoarItem.Key, (int)wildRoarItem.Value);
                }
            }
            // Item 1 is left out of this random draw.
            var allItems = new List<int> { 2, 3, 4, 5 };

            DData data = new DData();
            DData RandomWild = new DData();

            //拆分数据
            var actionIds = RandomX.I.SelectItemsAsDict(allItems, 4);
            foreach (var wildRoarItem in actionIds)
            {
                wildRoarItemsDict.AddValue(wildRoarItem.Key.ToString(), wildRoarItem.Value);
                RandomWild.Add(wildRoarItem.Key.ToString(), wildRoarItem.Value);
            }

            foreach (var wildRoarItem in wildRoarItemsDict)
            {
                data.Add(wildRoarItem.Key, wildRoarItem.Value);
            }

            role.Legion.WildRoarItems = data;

            // The client receives only the newly drawn counts; the merged totals go into
            // WildRoarItems.
            return new DData("r", RandomWild);
        }

        public static async ETTask<DData> CMD_WILDROAR_BUY_ITEM(this WildRoarComponent self, Role role, DData args)
        {
            if (!WildRoarState.IsPlay(self.Data.Profile.State))
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Join_No_Time");
            }

            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            // Item id "i" and count "n" both come from the client and are checked against config
            // before any cost.
            int id = args.QueryInt("i");
            var config = WildRoarItemConfigCategory.Instance.Get(id);
            if (config == null)
            {
                return ResponseUtil.CommonError($"Data_Error");
            }

            int num = args.QueryInt("n");
            if (num <= 0)
            {
                return ResponseUtil.CommonError($"Data_Error");
            }

            // Example: Limit 5, already bought 3, num 3 gives 6 > 5 and is refused; the first
            // clause also refuses any single purchase over the limit.
            if (num > config.Limit || role.Legion.GetWildRoarShop(id) + num > config.Limit)
            {
                return ResponseUtil.CommonError($"Activity_Shopout");
            }

            if (!role.CheckDiamond(config.Cost * num))
            {
                return ResponseUtil.CommonError($"NotEnough_Diamond");
            }

            // Diamonds are spent only after every check has passed, and before the items are
            // granted.
            role.UseDiamond(config.Cost * num, "荒野狂飙");

            //找到所有的搭配
            Dictionary<string, int> wildRoarItemsDict = new Dictionary<string, int>();
            if (role.Legion.WildRoarItems != null)
            {
                foreach (var wildRoarItem in role.Legion.WildRoarItems)
                {
                    wildRoarItemsDict.AddValue(wildRoarItem.Key, (int)wildRoarItem.Value);
                }
            }

            // The purchase count and the bag are both updated, so the limit check sees this
            // purchase next time.
            role.Legion.BuyWildRoarShop(id, num);
            wildRoarItemsDict.AddValue(id.ToString(), num);
            DData data = new DData();
            foreach (var wildRoarItem in wildRoarItemsDict)
            {
                data.Add(wildRoarItem.Key, wildRoarItem.Value);
            }

            role.Legion.WildRoarItems = data;

            return ResponseUtil.Success;
        }

        public static async ETTask<DData> CMD_WILDROAR_USE_ITEM(this WildRoarComponent self, Role role, DData args)
        {
            if (!WildRoarState.IsPlay(self.Data.Profile.State))
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Join_No_Time");
            }

            if (!role.Legion.IsJoin)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            // Set by sign-up for players who joined their legion after noon today; such players
            // can hold items but not use them.
            if (role.Legion.WildRoarPlayerUseItem)
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Join_NotItem");
            }

            //找到道具
            int itemId = args.QueryInt("i");
            var config = WildRoarItemConfigCategory.Instance.Get(itemId);
            if (config == null || role.Legion.WildRoarItems == null)
            {
                return ResponseUtil.CommonError($"Data_Error");
            }

            int haveNum = 0;
            // Keys are item ids as strings, so the id is compared in string form; a missing key
            // leaves haveNum at 0 and is refused.
            foreach (var wildRoarItem in role.Legion.WildRoarItems)
            {
                if (wildRoarItem.Key == itemId.ToString())
                {
                    haveNum = (int)wildRoarItem.Value;
                    break;
                }
            }
            if (haveNum <= 0)
            {
                return ResponseUtil.CommonError($"Draw_NotEnough_RaceToken");
            }

            //检测目标
            WildRoarLegion meLegion;
            // In cross mode targeting and effects happen on the zone server, and the item is
            // consumed locally only when the reply has j set.
            if (self.IsCross())
            {
                var zone = await Api.Legion.SendZone(7402, new DData
                {
                    { "pg", role.Legion.Guid },
                    { "p", role.Guid },
                    { "guid", args.QueryString("guid") },
                    { "i", itemId },
                    { "name", role.Name },
                });

                if (zone != null && zone.QueryBoolean("j"))
                {
                    UseItem(self, role, itemId, haveNum);
                }
                return zone;
            }

            // The user's own legion must have a race entry listing this player; it is also the
            // source for log text.
            meLegion = self.Data.Legions.GetLegion(role.Legion.Guid);
            if (meLegion == null || !meLegion.CheckJoin(role.Guid))
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            var time = DateMgr.Game.Now;
            WildRoarLegion wildRoarLegion = null;

            // Type picks the target: 1 the current leader (refused if it is the user's own
            // legion), 2 and 4 a client-chosen guid, 3 the user's own legion. Any other type
            // leaves the target null and is refused below.
            switch (config.Type)
            {
                case 1:
                    wildRoarLegion = self.Data.Legions.GetLegionTopOne(time);
                    if (wildRoarLegion != null && meLegion.Guid == wildRoarLegion.Guid)
                    {
                        return ResponseUtil.CommonError($"Legion_WildRoar_Target_Chagne");
                    }
                    break;
                case 2:
                    var targetGuid = args.QueryString("guid");
                    wildRoarLegion = self.Data.Legions.GetLegion(targetGuid);
                    break;
                case 3:
                    wildRoarLegion = self.Data.Legions.GetLegion(role.Legion.Guid);
                    break;
                case 4:
                    var targetGuid2 = args.QueryString("guid");
                    wildRoarLegion = self.Data.Legions.GetLegion(targetGuid2);
                    // A knockout needs at least one counted member in the target.
                    if (wildRoarLegion != null && wildRoarLegion.JoinPlayer == 0)
                    {
                        return ResponseUtil.CommonError($"Legion_WildRoar_Join_No_JoinPlayer");
                    }
                    break;
            }

            if (wildRoarLegion == null)
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_No_Target");
            }

            //检测是否超过上限
            if (config.MaxUse > 0 && wildRoarLegion.GetItemUseUpperLimit(config.Id) >= config.MaxUse)
            {
                return ResponseUtil.CommonError($"Legion_WildRoar_Use_Limitation");
            }

            // The item is consumed only after the target and cap checks pass, and before the
            // effect.
            UseItem(self, role, itemId, haveNum);
            switch (config.Type)
            {
                case 1:
                case 2:
                case 3: //BUFF
                    AddBuff(self, role, config, wildRoarLegion, meLegion);
                    break;
                case 4:
                    await DownPlayer(self, role, config, wildRoarLegion, meLegion);
                    break;
            }

            // The new buff or knockout end time may be earlier than the armed settlement, so the
            // timer is re-targeted.
            RefreshTimer(self);
            //几乎每个军资操作都会给客户端反馈结果
            ClientResponse(self);

            //加积分
            var recordD = await Api.Rank.QueryAsync(33, role.Guid);
            await Api.Rank.TryInsertAsync(33, role.Guid, config.Score + (recordD?.Score ?? 0));
            return ResponseUtil.Success;
        }

        // 找到道具的类型 1 对第一名 2这个军团 3本军团 4随机新人
        private static void UseItem(this WildRoarComponent self, Role role, int itemId, int haveNum)
        {
            // Rebuilds the bag with one fewer of itemId, dropping the key when it hits zero.
            // Example: haveNum 1 becomes 0 and the key is removed; haveNum 3 leaves 2.
            DData data = new DData();
            foreach (var wildRoarItem in role.Legion.WildRoarItems)
            {
                if (wildRoarItem.Key != itemId.ToString())
                {
                    data.Add(wildRoarItem.Key, wildRoarItem.Value);
                    continue;
                }
                haveNum -= 1;
                if (haveNum > 0)
                {
                    data.Add(wildRoarItem.Key, haveNum);
                }
            }
            role.Legion.WildRoarItems = data;
        }

        /// <summary>
        /// 加BUFF
        /// </summary>
        public static void AddBuff(this WildRoarComponent self, Role role, WildRoarItemConfig config, WildRoarLegion wildRoarLegion, WildRoarLegion meLegion)
        {
            // Applies one buff of config to the target. Stacked or extended end times are kept in
            // "sq", the per-stack value in "ba" and the total in "a", and the target's speed is
            // set from the sum of all "a" values.
            var addValue = config.Value;
            var time = config.Time;
            var now = DateMgr.Game.Now;

            //原来没有BUFF 
            if (wildRoarLegion.Buffs == null)
            {
                wildRoarLegion.Buffs = new DData();
            }

            DData newBuffs = new DData();
            //是不是同类的BUFF
            bool isNew = true;
            //第一次计算buff要完全计算一次
            Fix64 addSpeed = 0;
            // All buffs are copied into a fresh DData while summing their "a" values, so addSpeed
            // covers every active buff, not just this one.
            foreach (var buffItem in wildRoarLegion.Buffs)
            {
                int id = int.Parse(buffItem.Key);
                var buff = (DData)buffItem.Value;
                if (id == config.Id)
                {
                    isNew = false;
                    List<long> qq = buff.QueryLongList("sq", false) ?? new List<long>();
                    //只算自己一个 一拽到底 效果
                    if (config.MaxUse == 0)
                    {
                        if (qq.Count > 0)
                        {
                            qq[0] += time;
                        }
                        else
                        {
                            qq.Add(now + time);
                        }
                        newBuffs.Add(buffItem.Key, new DData
                        {
                            {"a", addValue},
                            {"num", qq.Count},
                            {"sq",  qq},
                            {"ba", addValue}
                        });
                        addSpeed += addValue;
                    }
                    else
                    {
                        // A capped buff stacks: each use adds an end time, and the value is
                        // addValue times the stack count. Example: ba 0.1 with three entries gives
                        // a = 0.3.
                        qq.Add(now + time);
                        var val = addValue * qq.Count;
                        newBuffs.Add(buffItem.Key, new DData
                        {
                            {"a", val},
                            {"num", qq.Count},
                            {"sq",  qq},
                            {"ba", addValue}
                        });
                        addSpeed += val;
                    }
                }
                else
                {
                    newBuffs.Add(buffItem.Key, buff);
                    addSpeed += buff.QueryFix64("a");
                }
            }

            // The first use of this item on the target creates an entry with one stack.
            if (isNew)
            {
                List<long> n = new List<long>();
                n.Add(now + time);
                newBuffs.Add(config.Id.ToString(), new DData
                {
                    {"a", addValue},
                    {"num", n.Count},
                    {"sq", n},
                    {"ba", addValue}
                });
                addSpeed += addValue;
            }

            //计算当前距离
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(now);
            wildRoarLegion.StartTime = now;

            wildRoarLegion.Buffs = newBuffs;
            // Speed is base times (1 + total buff), rounded to one decimal and floored at 1.
            // Example: base 10 and addSpeed 0.25 give 12.5; a result of 0.6 becomes 1.
            wildRoarLegion.NewSpeed = (Fix64)MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + addSpeed)).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1;
            }

            // Ids 1, 2 and 4 log on the target legion with the id as template. Ids 1, 2, 4 and 5
            // log on the user's legion with id*10. Both logs run without being awaited.
            switch (config.Id)
            {
                case 1:
                case 2:
                case 4:
                    self.AddWildRoarItemLog(wildRoarLegion.Guid, meLegion.Name + "|" + role.Name, config.Id).Coroutine();
                    break;
            }
            switch (config.Id)
            {
                case 1:
                case 2:
                case 4:
                case 5:
                    self.AddWildRoarItemLog(meLegion.Guid, role.Name + "|" + wildRoarLegion.Name, config.Id * 10).Coroutine();
                    break;
            }
        }

        /// <summary>
        /// 加下载
        /// </summary>
        public static async ETTask DownPlayer(this WildRoarComponent self, Role role, WildRoarItemConfig config, WildRoarLegion wildRoarLegion, WildRoarLegion meLegion)
        {
            // Knocks out one random member of the target until now + config.Time: it drops that
            // member from JoinPlayer and recomputes distance and speed at now.
            var time = config.Time;
            var now = DateMgr.Game.Now;
            if (wildRoarLegion.DownPlayer == null)
            {
                wildRoarLegion.DownPlayer = new DData();
            }
            //选出目标
            List<string> all = new List<string>();
            // Candidates are the listed members minus anyone already knocked out, so the same
            // player is not hit twice while down.
            foreach (var member in wildRoarLegion.Members)
            {
                all.Add(member);
            }

            DData temp = new DData();
            foreach (var item in wildRoarLegion.DownPlayer)
            {
                all.Remove(item.Key);
                temp.Add(item.Key, item.Value);
            }
            var target = RandomX.I.SelectItem(all);
            // The end time stored here is what ChangeNewSpeed collects and ChangeNewSpeedEx uses
            // to restore the member.
            temp.Add(target, now + time);
            wildRoarLegion.DownPlayer = temp;
            // Matched by the +1 in ChangeNewSpeedEx when the knockout ends and the player is still
            // a member.
            wildRoarLegion.JoinPlayer -= 1;
            // Distance is fixed under the old speed before the restart at now, as in AddBuff.
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(now);
            wildRoarLegion.StartTime = now;
            wildRoarLegion.NewSpeed = (Fix64)MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + wildRoarLegion.GetBuffAdd())).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1;
            }

            // The target's display name is fetched only for the log text; a null result falls back
            // to an empty name.
            var role1 = await Api.Figure.GetAsync(target);

            // Log entries are written only when the item's config Id is 3: the template id on the
            // target legion and id*10 on the user's legion.
            switch (config.Id)
            {
                case 3:
                    self.AddWildRoarItemLog(wildRoarLegion.Guid, meLegion.Name + "|" + role.Name + "|" + (role1?.QueryString("n") ?? string.Empty), config.Id).Coroutine();
                    break;
            }
            switch (config.Id)
            {
                case 3:
                    self.AddWildRoarItemLog(meLegion.Guid, role.Name + "|" + wildRoarLegion.Name + "|" + (role1?.QueryString("n") ?? string.Empty), config.Id * 10).Coroutine();
                    break;
            }
        }

        /// <summary>
        /// 查询这个玩家是不是下载状态
        /// </summary>
        public static bool CheckPlayerIsDown(this WildRoarComponent self, WildRoarLegion wildRoarLegion, string guid)
        {
            // The flag is whether a DownPlayer entry exists. Entries are removed only in
            // ChangeNewSpeedEx, so an expired but unsettled knockout still counts as down.
            if (wildRoarLegion == null || wildRoarLegion.DownPlayer == null)
            {
                return false;
            }
            foreach (var downPlayer in wildRoarLegion.DownPlayer)
            {
                if (downPlayer.Key == guid)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 更新某个军团的速度
        /// </summary>
        public static void ChangeNewSpeed(this WildRoarComponent self, string guid)
        {
            // Settles every buff end and knockout end that has already passed, in the order SortQ
            // gives, then tells the clients.
            WildRoarLegion wildRoarLegion = self.Data.Legions.GetLegion(guid);
            if (wildRoarLegion == null)
            {
                return;
            }
            var time = DateMgr.Game.Now;
            var ee = new List<long>();
            if (wildRoarLegion.Buffs != null)
            {
                foreach (var buff in wildRoarLegion.Buffs)
                {
                    // Only end times at or before now are collected; future ones are left for a
                    // later settlement.
                    foreach (var endTime in ((DData)buff.Value).QueryLongList("sq", false))
                    {
                        if (endTime <= time)
                        {
                            ee.Add(endTime);
                        }
                    }
                }
            }
            if (wildRoarLegion.DownPlayer != null)
            {
                foreach (var value in wildRoarLegion.DownPlayer)
                {
                    var endTime = (long)value.Value;
                    if (endTime <= time)
                    {
                        ee.Add(endTime);
                    }
                }
            }
            if (ee.Count > 0)
            {
                // Each expiry is applied at its own time, so distance grows piecewise. Example:
                // ends at 100 and 120 give distance at 100 with the old speed, then at 120 with
                // the speed left after the first expiry.
                ee.SortQ(m => { ulong result = 0; result.SetSortValueBits(0, 31, (int)m); return result; }, true);
                foreach (var eeItem in ee)
                {
                    self.ChangeNewSpeedEx(wildRoarLegion, eeItem);
                }
                // Clients are told only when something actually expired.
                self.ClientResponse();
            }
        }

        /// <summary>
        /// Applies the state as of `time`: buff stacks ending at or before it are dropped and stack
        /// totals rebuilt from "ba". Ended knockouts are removed, restoring still-listed members to
        /// JoinPlayer. Distance is then fixed and speed recomputed from that time.
        /// </summary>
        public static void ChangeNewSpeedEx(this WildRoarComponent self, WildRoarLegion wildRoarLegion, long time)
        {
            //计算出来新的速度
            Fix64 newSpeed = 0;
            if (wildRoarLegion.Buffs != null)
            {
                DData buffTemp = new DData();
                foreach (var item in wildRoarLegion.Buffs)
                {
                    DData buff = (DData)item.Value;
                    var eindAtL = buff.QueryLongList("sq", false);
                    List<long> list = new List<long>();
                    foreach (var buffEndAt in eindAtL)
                    {
                        // A stack ending exactly at `time` is treated as expired.
                        if (buffEndAt > time)
                        {
                            list.Add(buffEndAt);
                        }
                    }
                    if (list.Count > 0)
                    {
                        Fix64 config = buff.QueryFix64("ba");
                        // The stack total is recomputed as per-stack value times remaining count.
                        // Example: ba 0.1 with two stacks left gives 0.2. A buff with no stacks
                        // left is dropped.
                        Fix64 add = config * list.Count;
                        buffTemp.Add(item.Key, new DData
                        {
                            {"a", add},
                            {"num", list.Count},
                            {"sq", list},
                            {"ba", config}
                        });
                        newSpeed += add;
                    }
                }
                wildRoarLegion.Buffs = buffTemp;
            }
            if (wildRoarLegion.DownPlayer != null)
            {
                DData downP = new DData();
                foreach (var value in wildRoarLegion.DownPlayer)
                {
                    var endTime = (long)value.Value;
                    if (endTime <= time)
                    {
                        // A knocked-out player who has since left is not counted back, since
                        // ExitGame did not subtract them either.
                        if(wildRoarLegion.Members.Contains(value.Key))
                        {
                            wildRoarLegion.JoinPlayer += 1;
                        }
                        continue;
                    }
                    downP.Add(value.Key, value.Value);
                }
                wildRoarLegion.DownPlayer = downP;
            }
            //计算出来新速度
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(time);
            wildRoarLegion.StartTime = time;
            wildRoarLegion.NewSpeed = (Fix64)MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + wildRoarLegion.GetBuffAdd())).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1;
            }
        }

        /// <summary>
        /// 因为人数影响下 应该 BUFF可以不改变速度 但是 要改变距离
        /// </summary>
        public static void AddPlayerChangeSpeed(this WildRoarComponent self, WildRoarLegion wildRoarLegion, long time)
        {
            if (wildRoarLegion == null)
            {
                return;
            }
            // Distance up to `time` uses the previous speed. The new speed then comes from
            // GetBaseSpeed and the current buff total, so a change in JoinPlayer takes effect from
            // `time`.
            wildRoarLegion.Distance = wildRoarLegion.GetDistance(time);
            wildRoarLegion.StartTime = time;
            wildRoarLegion.NewSpeed = (Fix64)MathF.Round((wildRoarLegion.GetBaseSpeed() * (1 + wildRoarLegion.GetBuffAdd())).flt_value, 1);
            if (wildRoarLegion.NewSpeed < 1)
            {
                wildRoarLegion.NewSpeed = 1;
            }
            self.ClientResponse();
        }

        /// <summary>
        /// 本服报名完成
        /// </summary>
        public static async ETTask<DData> CMD_G2G_WILDROAR_SET_JOIN_DATE(this WildRoarComponent self, DData data)
        {
            // Keys "l" and "p" carry the legion and the player guid from the sender.
            var g = data.QueryString("l");
            var p = data.QueryString("p");
            Legion legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, g);
            if (legion == null)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            //添加成员
            if (legion.LegionWildRoarInfo.Members == null)
            {
                legion.LegionWildRoarInfo.Members = new List<string>();
            }
            if (!legion.LegionWildRoarInfo.Members.Contains(p))
            {
                legion.LegionWildRoarInfo.Members.Add(p);
                legion.LegionWildRoarInfo.Members = legion.LegionWildRoarInfo.Members;
            }
            // WeeklyMembers is filled the same way and is emptied only by the exit message, not by
            // Reset.
            if (legion.LegionWildRoarInfo.WeeklyMembers == null)
            {
                legion.LegionWildRoarInfo.WeeklyMembers = new List<string>();
            }
            if (!legion.LegionWildRoarInfo.WeeklyMembers.Contains(p))
            {
                legion.LegionWildRoarInfo.WeeklyMembers.Add(p);
                legion.LegionWildRoarInfo.WeeklyMembers = legion.LegionWildRoarInfo.WeeklyMembers;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 跨服 -> 本服 报名 成员进入
        /// </summary>
        public static async ETTask<DData> MSG_CS2G_WILDROAR_SET_JOIN_DATE(this WildRoarComponent self, DData data)
        {
            var g = data.QueryString("guid");
            Legion legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, g);
            if (legion == null)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            // A batch of player guids under "l"; a null or empty list changes nothing and still
            // succeeds.
            var ps = data.QueryStringList("l");
            if (ps != null && ps.Count > 0)
            {
                foreach (var p in ps)
                {
                    //添加成员
                    if (legion.LegionWildRoarInfo.Members == null)
                    {
                        legion.LegionWildRoarInfo.Members = new List<string>();
                    }
                    if (!legion.LegionWildRoarInfo.Members.Contains(p))
                    {
                        legion.LegionWildRoarInfo.Members.Add(p);
                        legion.LegionWildRoarInfo.Members = legion.LegionWildRoarInfo.Members;
                    }
                    if (legion.LegionWildRoarInfo.WeeklyMembers == null)
                    {
                        legion.LegionWildRoarInfo.WeeklyMembers = new List<string>();
                    }
                    if (!legion.LegionWildRoarInfo.WeeklyMembers.Contains(p))
                    {
                        legion.LegionWildRoarInfo.WeeklyMembers.Add(p);
                        legion.LegionWildRoarInfo.WeeklyMembers = legion.LegionWildRoarInfo.WeeklyMembers;
                    }

                    // Each added player is pushed a "WildRoarPlayerExit" event through their
                    // numeric UID.
                    SingleComponent<PlayerComponent>.Instance.Push(RadixHelper.UID(p), "WildRoarPlayerExit", new DData());
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 本服退出活动
        /// </summary>
        public static async ETTask<DData> CMD_G2G_WILDROAR_SET_EXIT_DATE(this WildRoarComponent self, DData data)
        {
            var g = data.QueryString("l");
            var p = data.QueryString("p");
            Legion legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, g);
            if (legion == null)
            {
                return ResponseUtil.CommonError($"Legion_NotJoin");
            }

            //移除这个军团的成员
            if (legion.LegionWildRoarInfo.Members != null)
            {
                // Removing a guid that is not present is harmless; both lists are reassigned so
                // the setter sees the change.
                legion.LegionWildRoarInfo.Members.Remove(p);
                legion.LegionWildRoarInfo.Members = legion.LegionWildRoarInfo.Members;
            }

            //永久参与移除这个军团的成员
            if (legion.LegionWildRoarInfo.WeeklyMembers != null)
            {
                legion.LegionWildRoarInfo.WeeklyMembers.Remove(p);
                legion.LegionWildRoarInfo.WeeklyMembers = legion.LegionWildRoarInfo.WeeklyMembers;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 有成员发生变化
        /// </summary>
        public static async ETTask<DData> MSG_CS2G_WILDROAR_CLIENT(this WildRoarComponent self, DData data)
        {
            // A null payload is accepted as a no-op success.
            if (data == null)
            {
                return ResponseUtil.Success;
            }
            var ls = data.QueryStringList("l");
            if (ls != null)
            {
                foreach (var l in ls)
                {
                    // Legion guids that are not in this zone are skipped; the others get push 1006
                    // with an empty body.
                    Legion legion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, l);
                    if (legion != null)
                    {
                        LegionExtension.Broadcast(legion, 1006, new DData());
                    }
                }
            }

            return ResponseUtil.Success;
        }

        public static void ClientResponse(this WildRoarComponent self)
        {
            //军团报名数据响应
            foreach (WildRoarLegion legion in self.Data.Legions.Values)
            {
                // Only race legions present in this zone's legion set receive push 1006.
                var zoneLegion = LegionSystem.GetZoneLegion(SingleComponent<LegionComponent>.Instance, legion.Guid);
                if (zoneLegion != null)
                {
                    LegionExtension.Broadcast(zoneLegion, 1006, new DData());
                }
            }
        }

        /// <summary>
        /// 获取在活动中 所有军团的ID
        /// </summary>
        public static async ETTask<DData> CMD_CS2G_WILDROAR_JOIN_ALL(this WildRoarComponent self, DData data)
        {
            List<string> guids = new List<string>();
            //查找/创建军团的跑马数据
            if (self.IsCross())
            {
                foreach (var legion in SingleComponent<LegionComponent>.Instance.Legions.Values)
                {
                    if (self.CheckCanJoin(legion))
                    {
                        guids.Add(legion.Guid);
                    }
                }
            }

            return new DData("l", guids);
        }

        public static async ETTask<DData> CMD_CS2G_WILDROAR_INHERIT(this WildRoarComponent self, DData data)
        {
            var thisWeekStart = DateMgr.Game.GetWeekStartTime();
            // Only in the calendar week that contains JoinZoneTime, and only once cross mode is
            // on, can scores be handed over.
            if (thisWeekStart == DateMgr.Game.GetWeekStartTime(self.JoinZoneTime) && self.IsCross())
            {
                var newWeek = DateMgr.Game.GetDayOfWeek();
                var juageDay = DateMgr.Game.GetDayOfWeek(self.JoinZoneTime);

                bool flag = false;
                // If cross mode began on a Thursday or Saturday, the hand-over is on that same
                // weekday. If it began on a Wednesday or Friday, it is the next day: for example,
                // Wednesday (3) gives Thursday (4).
                if (juageDay == (int)DayOfWeek.Thursday || juageDay == (int)DayOfWeek.Saturday)
                {
                    if (newWeek == juageDay)
                    {
                        flag = true;
                    }
                }
                if (juageDay == (int)DayOfWeek.Wednesday || juageDay == (int)DayOfWeek.Friday)
                {
                    if (newWeek == juageDay + 1)
                    {
                        flag = true;
                    }
                }

                if (flag)
                {
                    //读取排行数据
                    var records = await Api.Rank.QueryTopRecordsAsync(34, 500);
                    if (records != null)
                    {
                        Dictionary<string, long> top = new Dictionary<string, long>();
                        foreach (var record in records)
                        {
                            // Only positive scores of legions still on this server are handed
                            // over, keyed by legion guid; an empty result returns a plain DData.
                            if (record.Score > 0 && LegionSystem.Exists(SingleComponent<LegionComponent>.Instance, record.Guid))
                            {
                                top[record.Guid] = record.Score;
                            }
                        }
                        if (top.Count > 0)
                        {
                            return new DData("data", top);
                        }
                    }
                }
            }
            return new DData();
        }

        public static async ETTask<DData> AddWildRoarItemLog(this WildRoarComponent self, string guid, string des, int tempId)
        {
            // Uses LegionSystem.GetLegion rather than GetZoneLegion; a missing legion skips the
            // log and still returns success.
            var legion = LegionSystem.GetLegion(SingleComponent<LegionComponent>.Instance, guid);

            if (legion != null)
            {
                legion.RecordWildRoar(des, tempId);
            }

            return ResponseUtil.Success;
        }
    }
}
