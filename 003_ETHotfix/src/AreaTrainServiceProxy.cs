/*
 * Runs the region-server side of a seasonal idle-training mode shared by ten play-service types.
 * Players join capped camps, sit in seats across rooms to earn score and items over time, raid one
 * another, and climb global and per-camp ranks. All state lives on the AreaTrainService held in
 * self; this proxy supplies the behaviour and binds its own methods as that object's timer and
 * scanner callbacks. A chain timer drives the season phases through OnTimer, a one-shot timer
 * settles the earliest trainer, a daily timer refreshes robot seats, and a scanner drops stale
 * battles. Every settlement path ends in Balance, which clears the member's training fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainI)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainII)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainIII)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainIV)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainV)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainVI)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainVII)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainVIII)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainIX)]
    [PlayServiceProxy(AppType.RegionServer, PlayServiceType.TrainX)]
    public class AreaTrainServiceProxy : AreaPlayServiceProxy
    {
        /// <summary>
        /// Service object that owns all persistent and runtime state: Data (profile and members),
        /// the timers and their ids, Battles, SortedMembers and Scanner. The proxy keeps no state
        /// of its own, so re-binding handlers onto this object is enough to restore behaviour.
        /// </summary>
        protected AreaTrainService self;

        /// <summary>
        /// Exposes the service object as the provider, so callers reach the same instance that
        /// OnInitialized fetched or created.
        /// </summary>
        public override IPlayService Provider => self;

        protected override void OnInitialized()
        {
            // Fetches the service for this Id, creating it if it does not exist, so a second
            // initialisation reuses the existing state instead of replacing it.
            self = PlayServiceSystem.GetOrNewService<AreaTrainService>(SingleComponent<AreaPlayServiceComponent>.Instance, Id);
            // Binds the train and robot callbacks straight away, so the delegates are set before
            // Start or LoadAsync schedule anything.
            self.TrainTimer = OnScanTrain;
            self.RobotTimer = OnRefreshRobot;
        }

        /// <summary>
        /// Re-attaches this proxy's methods to the timer, scanner and delegates that already live
        /// on the service object. The null-conditionals skip the timer and scanner when they have
        /// not been created yet or were disposed by UnloadAsync.
        /// </summary>
        public override void Reload()
        {
            self.Timer?.SetHandler(OnTimer);
            self.Scanner?.Set(OnScanBattle);
            self.TrainTimer = OnScanTrain;
            self.RobotTimer = OnRefreshRobot;
        }

        //-----------------------------------------------------------------------------------------
        #region 开服

        public override void Start()
        {
            // Order matters: CreateTimer must come first, because RefreshRobotTimer can refresh
            // robots immediately, and that path checks InSeason, which reads self.Timer.State.
            CreateTimer();
            RefreshTimer();
            // Passing true lets a robot refresh run at once if startup lands exactly on one of the
            // daily robot times.
            RefreshRobotTimer(true);
        }

        public override async ETTask LoadAsync()
        {
            // Shared scratch list for FindSnatch. It is capped at 10 entries and keyed by Power,
            // and FindSnatch clears and refills it on every call.
            int size = 10;
            self.SortedMembers = new LimitSortedList<AreaTrainMember>(size, (AreaTrainMember v) => (ulong)v.Power, true);
            // Loads or creates the persistent AreaTrain record for this Id. CreateTimer later
            // reads its Profile.Version and Profile.State.
            self.Data = await GameplayDomain.Create<AreaTrain>(Id);
            // Starts the battle sweep after a random delay below 10000, so services loading at the
            // same moment do not all sweep in step.
            self.Scanner = Scanner.Delay(RandomX.I.Next(10000), 5, OnScanBattle, nameof(AreaTrainService));
        }

        #endregion
        //-----------------------------------------------------------------------------------------
        #region 清档

        public override async ETTask UnloadAsync()
        {
            // Disposes the season timer and the scanner and nulls them, so Reload's
            // null-conditionals skip them afterwards, then cancels the one-shot train and robot
            // timers by id.
            self.Timer?.Dispose();
            self.Timer = null;
            self.Scanner?.Dispose();
            self.Scanner = null;
            DeleteTimer();
            DeleteRobotTimer();
        }

        public override async ETTask ResetAsync()
        {
            // Drops the global rank first, then one per-camp rank for every camp currently in
            // Members.Camps. The camp keys are copied into an array before Members.Clear, because
            // clearing would lose them.
            Drop(RankConfig.AreaTrain);

            int[] camps = self.Data.Members.Camps.Keys.ToArray();
            int rankType = AreaTrainConfig.GetRankIdByService(Service);
            foreach (int camp in camps)
            {
                Drop(rankType, camp);
            }
            // Clearing Profile resets the stored Version and State, so the CreateTimer call below
            // starts the chain timer from cleared values rather than the old season.
            self.Data.Profile.Clear();
            self.Data.Members.Clear();
            CreateTimer();
            RefreshTimer();
            RefreshRobotTimer(true);
        }

        #endregion

        #region 定时器
        /// <summary>
        /// Replaces any existing chain timer with a fresh one from config. It is started with the
        /// persisted Version and State, so a restart hands the timer the season and phase that were
        /// last recorded.
        /// </summary>
        private void CreateTimer()
        {
            self.Timer?.Dispose();
            self.Timer = AreaTrainConfig.CreateTimer();
            self.Timer.SetHandler(OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }

        /// <summary>
        /// Cancels the pending train-expiry timer if one is set and zeroes the id. Zero is the
        /// marker for "no timer scheduled".
        /// </summary>
        private void DeleteTimer()
        {
            if (self.TrainTimerId != 0)
            {
                TimerComponent.Instance.Remove(self.TrainTimerId);
                self.TrainTimerId = 0;
            }
        }

        /// <summary>
        /// Keeps exactly one expiry timer, aimed at TrainList[0]; this assumes the list front is
        /// the next member to run out. Example: a non-VIP who started at 1000, with now at 2000,
        /// gives 1000 + 28800 - 2000 = 27800 s, so a delay of 27,800,000 ms. With an empty list no
        /// timer is set until StartTrain calls this again.
        /// </summary>
        public void RefreshTimer()
        {
            DeleteTimer();
            AreaTrainMemberContainer members = self.Data.Members;
            if (members.TrainList.Count > 0)
            {
                AreaTrainMember member = members.TrainList[0];

                // Time and Now are in seconds; the multiply by 1000 on the next line converts to
                // the millisecond delay the timer expects.
                long second = member.Time + GetMaxTrainTime(member) - DateMgr.Game.Now;
                self.TrainTimerId = TimerComponent.Instance.Delay(second * 1000, self.ScanTrain);
            }
        }

        /// <summary>
        /// Expiry callback. It zeroes the id first, because that timer has already fired, then
        /// settles every member whose time is up and re-arms for the new list front.
        /// </summary>
        private void OnScanTrain()
        {
            self.TrainTimerId = 0;
            AutoBalance();
            RefreshTimer();
        }

        /// <summary>
        /// 扫描所有在进行中的战斗
        /// </summary>
        private void OnScanBattle()
        {
            // Collects expired keys first and removes them afterwards, because removing from a
            // Dictionary while enumerating it throws. A battle expires once now reaches
            // ExpiredTime, which StartBattle sets to 10 seconds after creation.
            int now = DateMgr.Game.Now;
            List<int> expired = null;
            foreach (KeyValuePair<int, AreaTrainBattle> item in self.Battles)
            {
                if (now >= item.Value.ExpiredTime)
                {
                    expired ??= new List<int>();
                    expired.Add(item.Key);
                }
            }

            if (expired != null)
            {
                Dictionary<int, AreaTrainBattle> battles = self.Battles;
                foreach (int expire in expired)
                {
                    battles.Remove(expire);
                }
            }
        }

        /// <summary>
        /// 核心定时
        /// </summary>
        private async ETTask OnTimer(ChainTimer timer)
        {
            // Reads the phase the chain timer has just entered and runs that phase's handler.
            // Other states only fall through to the save below.
            int state = self.Timer.State;
            switch (state)
            {
                case AreaTrainState.Begin:
                    await OnSeasonBegin(timer);
                    break;
                case AreaTrainState.Balance:
                    OnSeasonBalance(timer);
                    break;
                case AreaTrainState.Finish:
                    await OnSeasonFinish(timer);
                    break;
            }

            // Saves the phase to the profile after the handler runs. OnSeasonBegin also writes
            // timer.State itself, before clearing members.
            self.Data.Profile.State = state;
        }

        /// <summary>
        /// 开始新赛季
        /// </summary>
        private async ETTask OnSeasonBegin(ChainTimer timer)
        {
            Trace("开始新赛季");
            AreaTrain at = self.Data;
            // A new season discards every member, which also empties the camp counts. The timer's
            // StartTime becomes the profile Version that CreateTimer uses on restart.
            at.Members.Clear();
            at.Profile.State = timer.State;
            at.Profile.Version = timer.StartTime;
        }

        /// <summary>
        /// 开始挂机结算
        /// </summary>
        private void OnSeasonBalance(ChainTimer timer)
        {
            Trace("开始挂机结算");

            // Settles every active trainer at the balance node's time instead of the wall clock,
            // so late or delayed firings still cut off earning at the scheduled moment.
            SeasonBalanceTrain(timer.GetNodeTime());
        }

        /// <summary>
        /// 开始排行结算
        /// </summary>
        private async ETTask OnSeasonFinish(ChainTimer timer)
        {
            Trace("开始排行结算");

            // Camp keys are captured before Members.Clear, because the per-camp ranks below need
            // them after the members are gone.
            var camps = self.Data.Members.Camps.Keys.ToArray();
            self.Data.Members.Clear();
            
            // Ranks are settled with the season start and the time of the Balance phase. The
            // global rank is settled first, then each camp's rank is settled and awaited in turn.
            long time = timer.GetStateTime(AreaTrainState.Balance);
            await BalanceRankAsync(RankConfig.AreaTrain, self.Timer.StartTime, time);

            int rankType = AreaTrainConfig.GetRankIdByService(Service);
            int index = 0;
            foreach (int camp in camps)
            {
                await BalanceRankAsync(rankType, camp, self.Timer.StartTime, time);
                index++;
            }
        }
        #endregion

        #region 挂机接口

        /// <summary>
        /// 赛季结算：全部结算
        /// </summary>
        private void SeasonBalanceTrain(long now)
        {
            // Settles each trainer in TrainList at the given time and pushes the result to them.
            // Unlike AutoBalance, members are neither deleted nor removed from the list; Balance
            // only zeroes their training fields.
            AreaTrainMemberContainer members = self.Data.Members;
            if (members.Count <= 0)
                return;

            long seasonTime = self.Timer.StartTime;

            foreach (AreaTrainMember member in members.TrainList)
            {
                var (score, fruit) = Balance(member, now);
                SendTrainResult(member.Guid, score, fruit, now);

                // Only fruit feeds the ranks: the earned fruit is added to Score and the new total
                // is offered to the global rank and to the member's camp rank.
                if (fruit > 0)
                {
                    member.Score += fruit;
                        
                    TryInsert(RankConfig.AreaTrain, member.Guid, member.Score, seasonTime, now);
                    TryInsert(AreaTrainConfig.GetRankIdByService(Service), member.Camp, member.Guid, member.Score, seasonTime, now);
                }
            }
        }

        /// <summary>
        /// 自动结算：挂机超时则结算
        /// </summary>
        public void AutoBalance()
        {
            // Settles trainers whose training time is over, walking TrainList from the front and
            // stopping at the first one still running. It therefore depends on the list being in
            // expiry order, which RefreshTimer's use of TrainList[0] also relies on.
            int now = DateMgr.Game.Now;
            long seasonTime = self.Timer.StartTime;
            AreaTrainMemberContainer members = self.Data.Members;
            if (members.Count <= 0)
                return;

            // Counts how many leading entries were settled. They are cut from TrainList in one
            // RemoveRange after the loop instead of while the foreach is still running over it.
            int removed = 0;
            foreach (AreaTrainMember member in members.TrainList)
            {
                if (now < member.Time + GetMaxTrainTime(member))
                    break;

                removed++;
                // The member leaves its camp seat before Balance runs, and Balance still uses the
                // member's own Seat and Time to compute the product.
                members.DelMember(member.Camp, member.Seat);
                var (score, fruit) = Balance(member, now);
                SendTrainResult(member.Guid, score, fruit, now);

                if (fruit > 0)
                {
                    member.Score += fruit;
                        
                    TryInsert(RankConfig.AreaTrain, member.Guid, member.Score, seasonTime, now);
                    TryInsert(AreaTrainConfig.GetRankIdByService(Service), member.Camp, member.Guid, member.Score, seasonTime, now);
                }
            }

            if (removed > 0)
                members.TrainList.RemoveRange(0, removed);
        }

        /// <summary>
        /// 手动结算：挂机时间满时会触发，长时间掉线或者重新挂机也会触发
        /// </summary>
        /// <param name="now">为负表示当前时间</param>
        public (int score, int fruit) ManualBalance(AreaTrainMember member, long now = -1)
        {
            // A negative now means "use the current game time". The battle path passes an explicit
            // time so that every step of one battle uses the same timestamp.
            if (now < 0)
                now = DateMgr.Game.Now;

            AreaTrainMemberContainer members = self.Data.Members;
            // Re-arming is needed only when the member being removed is the list front, because
            // that is the member the pending expiry timer is aimed at. Checking before DelMember
            // is required, since afterwards the member may no longer be first.
            bool refreshTimer = self.Data.Members.TrainList.First() == member;
            members.DelMember(member);
            var (score, fruit) = Balance(member, now);
            if (refreshTimer)
                RefreshTimer();
            return (score, fruit);
        }

        /// <summary>
        /// 强制结算：直接停止，然后算分算物并通知前端结算界面
        /// </summary>
        public (int score, int fruit) ForceBalance(AreaTrainMember member, bool punish)
        {
            // The penalty applies only to senior trainers. A non-senior member is never scaled,
            // even when punish is requested.
            if (punish) punish = member.IsSenior;
            var (score, fruit) = ManualBalance(member);
            if (punish)
            {
                // Example: with a ratio of 0.5, a settlement of (120, 300) becomes (60, 150). The
                // cast to int truncates the fraction.
                score = (int)(score * CommonConfig.CastleTrainCampHarvestRatio);
                fruit = (int)(fruit * CommonConfig.CastleTrainCampHarvestRatio);
            }

            if (fruit > 0)
            {
                member.Score += fruit;
            
                TryInsert(RankConfig.AreaTrain, member.Guid, member.Score, self.Timer.StartTime);
                TryInsert(AreaTrainConfig.GetRankIdByService(Service), member.Camp, member.Guid, member.Score, self.Timer.StartTime);
            }

            return (score, fruit);
        }

        /// <summary>
        /// Does nothing for a member who is not training (Time is 0 or less). Otherwise it writes
        /// "score" and "item" into the response, each only when positive.
        /// </summary>
        public void ForceBalance(DData result, AreaTrainMember member, bool punish)
        {
            if (member.Time > 0)
            {
                var (score, fruit) = ForceBalance(member, punish);
                if (score > 0)
                    result.Set("score", score);
                if (fruit > 0)
                    result.Set("item", fruit);
            }
        }

        /// <summary>
        /// Same as the synchronous ForceBalance, except that the two rank inserts are awaited.
        /// TransferCamp uses this version so the rank writes finish before it moves the member to
        /// the other camp's rank.
        /// </summary>
        public async ETTask<(int score, int fruit)> ForceBalanceAsync(AreaTrainMember member, bool punish)
        {
            if (punish) punish = member.IsSenior;
            var (score, fruit) = ManualBalance(member);
            if (punish)
            {
                score = (int)(score * CommonConfig.CastleTrainCampHarvestRatio);
                fruit = (int)(fruit * CommonConfig.CastleTrainCampHarvestRatio);
            }
            
            if (fruit > 0)
            {
                member.Score += fruit;
            
                await TryInsertAsync(RankConfig.AreaTrain, member.Guid, member.Score, self.Timer.StartTime);
                await TryInsertAsync(AreaTrainConfig.GetRankIdByService(Service), member.Camp, member.Guid, member.Score, self.Timer.StartTime);
            }

            return (score, fruit);
        }

        public async ETTask ForceBalanceAsync(DData result, AreaTrainMember member, bool punish)
        {
            if (member.Time > 0)
            {
                var (score, fruit) = await ForceBalanceAsync(member, punish);
                if (score > 0)
                    result.Set("score", score);
                if (fruit > 0)
                    result.Set("item", fruit);
            }
        }

        /// <summary>
        /// Builds the client push with key "time" always present and "s", "f" and "b" only when
        /// they are non-zero or true. A separate notification is sent through SendDist using text
        /// entry 1, without waiting for it, before the push itself.
        /// </summary>
        private void SendTrainResult(string guid, int score, int fruit, long time, bool battle = false)
        {
            DData push = new DData(4);
            push.Set("time", time);
            if (score > 0)
                push.Set("s", score);
            if (fruit > 0)
                push.Set("f", fruit);
            if (battle)
                push.Set("b", true);
            var pntConfigCat=PushNotificationTextConfigCategory.Instance.Get(1);
            if (pntConfigCat != null)
            {
                SendDist(guid, IMSGID.CMD_CS2G_PUSHNOTIFICATION, new DData("guid", guid, "title", pntConfigCat.Title,
                "content", pntConfigCat.Content)).Coroutine();
            }

            Push(guid, "TrainBalanceResult", push);
        }

        /// <summary>
        /// 挂机结算：计算并更新成员状态
        /// </summary>
        private (int, int) Balance(AreaTrainMember member, long time)
        {
            // A Time of 0 or less means the member is not training, so there is no yield; the
            // fields are not reset in that case either.
            long start = member.Time;
            if (start <= 0)
                return (0, 0);

            int score = 0, fruit = 0;
            long elapsed = time - start;
            if (elapsed > 0)
            {
                // Elapsed seconds are capped at the maximum training time and turned into whole
                // minutes. Example: a non-VIP who started 7230 s ago gets min(7230, 28800) / 60 =
                // 120 minutes, and a VIP who started 50000 s ago gets min(50000, 43200) / 60 =
                // 720.
                int min = Math.Min((int)elapsed, GetMaxTrainTime(member)) / 60;
                (score, fruit) = AreaTrainConfig.CalcProduct(member.Seat, min, member.Addition, member.IsDouble, Service);
            }

            // Clears every training field, so Time = 0 afterwards marks the member as idle.
            // CheckBattle, ForceBalance and AtkRobot all read it that way. Power, Score, Buff and
            // Enemies are kept.
            member.Time = 0;
            member.OverTime = 0;
            member.Seat = 0;
            member.Addition = Fix64.Zero;
            member.IsDouble = false;
            member.IsVip = false;

            return (score, fruit);
        }

        #endregion

        #region 挂机

        /// <summary>
        /// Training length in seconds: 43200 (12 h) for VIP and 28800 (8 h) otherwise. StartTrain
        /// and the robot refresh hard-code the same values into OverTime.
        /// </summary>
        private int GetMaxTrainTime(AreaTrainMember member)
        {
            return member.IsVip ? 43200 : 28800;
        }

        /// <summary>
        /// Time after training starts during which a trainer cannot be attacked: 10800 s for VIP
        /// and 3600 s otherwise. It is checked by CheckBattle, FindEnemy and FindSnatch.
        /// </summary>
        private int GetProtectTime(AreaTrainMember member)
        {
            return member.IsVip ? 10800 : 3600;
        }

        private void StartTrain(AreaTrainMember member, int seat, long power, Fix64 addition, bool isVip)
        {
            // The member starts earning from now. IsDouble is captured from the season phase at
            // this moment and kept for the whole session, even if the phase changes later.
            member.Time = DateMgr.Game.Now;
            member.OverTime = member.Time + (isVip ? 43200 : 28800);
            member.Seat = seat;
            member.Power = power;
            member.Addition = addition;
            member.IsDouble = IsDouble();
            member.IsVip = isVip;
            // The member is added first and the timer refreshed after, because RefreshTimer reads
            // TrainList[0], which may now be this member.
            self.Data.Members.AddMember(member);
            RefreshTimer();
        }

        /// <summary>
        /// Starts training and echoes what the client needs into the response: the start time, the
        /// seat as "slot", the addition, the double flag as "up", and the VIP flag.
        /// </summary>
        private void StartTrain(DData result, AreaTrainMember member, int seat, long power, 
            Fix64 addition, bool isVip)
        {
            StartTrain(member, seat, power, addition, isVip);
            result.Set("time", member.Time);
            result.Set("slot", seat);
            result.Set("add", addition);
            result.Set("up", member.IsDouble);
            result.Set("isVip", isVip);
        }

        /// <summary>
        /// Reads the defence buff that a member holds against one particular viewer, stored under
        /// the viewer's guid as "t" (expiry) and "l" (level). It returns (0, 0) when there is none;
        /// an expired entry is returned as is, and StartBattle is the place that checks the expiry.
        /// </summary>
        private (long, int) GetDefBuff(AreaTrainMember member, string guid)
        {
            if (member.Buff != null)
            {
                DData buff = member.Buff.QueryData(guid);
                if (buff != null)
                {
                    return (buff.QueryLong("t"), buff.QueryInt("l"));
                }
            }

            return (0, 0);
        }
        
        #endregion

        #region 工具

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool InSeason()
        {
            // Both checks read the live chain timer's State, so they reflect the current phase
            // rather than the saved profile.
            return AreaTrainState.InSeason(self.Timer.State);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsDouble()
        {
            return AreaTrainState.IsDouble(self.Timer.State);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void Trace(string message)
        {
            // Tags each log line with the service Id and the season start, so entries from the ten
            // train service types can be told apart.
            Log.Event($"[AreaTrain|{Id}({self.Timer.StartTimeDesc})] {message}");
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        #region 机器人
        private void DeleteRobotTimer()
        {
            if (self.RobotTimerId != 0)
            {
                TimerComponent.Instance.Remove(self.RobotTimerId);
                self.RobotTimerId = 0;
            }
        }

        /// <summary>
        /// Schedules the next of three daily robot refreshes, at dayStart plus RobotTime[i] hours.
        /// Example with hours 8, 12 and 20 and now at 21:00: no time is left today, so the delay is
        /// 86400 + 8*3600 - 21*3600 = 39600 s, which lands at 08:00 the next day.
        /// </summary>
        private void RefreshRobotTimer(bool isInit)
        {
            DeleteRobotTimer();

            int dayStart = DateMgr.Game.GetDayStartTime();
            int now = DateMgr.Game.Now;
            int[] times = new int[3]
            {
                dayStart + AreaTrainConfig.RobotTime[0] * 3600,
                dayStart + AreaTrainConfig.RobotTime[1] * 3600,
                dayStart + AreaTrainConfig.RobotTime[2] * 3600,
            };

            // Only at startup, and only when now equals one of the times to the second, does a
            // refresh run immediately. A timer for that exact second would not be scheduled,
            // because the next loop requires now to be strictly earlier.
            if (isInit)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (now == times[i])
                    {
                        Trace($"{Service}:启动服务器恰巧直接刷新机器人：{now}");
                        OnRefreshRobotData();
                        break;
                    }
                }
            }

            // Picks the first entry, in array order, that is still ahead of now.
            for (int i = 0; i < 3; i++)
            {
                if (now < times[i])
                {
                    int second = times[i] - now;
                    self.RobotTimerId = TimerComponent.Instance.Delay(second * 1000, self.RefreshRobot);
                    Trace($"{Service}:机器人刷新启动倒计时1：{now}->{times[i]}");
                    break;
                }
            }

            // If nothing is left today, the timer falls back to tomorrow's first time. A
            // RobotTimerId of 0 here means the loop above found no slot.
            if (self.RobotTimerId == 0)
            {
                int second = dayStart + 86400 + AreaTrainConfig.RobotTime[0] * 3600 - now;
                self.RobotTimerId = TimerComponent.Instance.Delay(second * 1000, self.RefreshRobot);
                Trace($"{Service}:机器人刷新启动倒计时2：{now}->{second + now}");
            }
        }

        /// <summary>
        /// Daily callback: it zeroes the spent id, refreshes the robot seats, then schedules the
        /// next slot with isInit false so the immediate-refresh check is skipped.
        /// </summary>
        private void OnRefreshRobot()
        {
            self.RobotTimerId = 0;
            OnRefreshRobotData();
            RefreshRobotTimer(false);
        }

        /// <summary>
        /// Runs only in season. It walks all 5 rooms × 7 seats of the robot camp; a seat held by a
        /// robot gets a new robot, an empty seat gets one, and a seat held by a non-robot member is
        /// left alone.
        /// </summary>
        private void OnRefreshRobotData()
        {
            if (!InSeason())
            {
                return;
            }

            Trace($"{Service}:刷新机器人数据：{DateMgr.Game.Now}");
            for (int room = 1; room <= 5; room++)
            {
                for (int no = 1; no <= 7; no++)
                {
                    int seat = AreaTrainConfig.BuildSeat(room, no);
                    AreaTrainMember member = self.Data.Members.GetMember(CampUtility.Robot, seat);
                    if (member != null && member.Guid.IsRobot())
                    {
                        self.Data.Members.DelRobotMember(member);
                    }
                    if (member == null || member.Guid.IsRobot())
                    {
                        // Each robot gets a freshly generated guid and starts training now as a
                        // non-VIP. Its Power is 0, so FindSnatch's power cap never filters it out,
                        // and its yield later comes from Balance in AtkRobot.
                        member = self.Data.Members.NewRobotMember(IdGenerater.GenerateId(0).UID(), CampUtility.Robot);
                        member.Time = DateMgr.Game.Now;
                        member.OverTime = member.Time + 28800;
                        member.Seat = seat;
                        member.Power = 0;
                        member.Addition = Fix64.Zero;
                        member.IsDouble = IsDouble();
                        member.IsVip = false;
                        self.Data.Members.AddRobotMember(member);
                    }
                }
            }
        }

        #endregion
        //-----------------------------------------------------------------------------------------
        #region 玩家开始挂机

        /// <summary>
        /// 加入阵营
        /// </summary>
        [ServerCommand(AreaTrainOpcode.Join)]
        public async ETTask<DData> G2AS_AREA_TRAIN_JOIN(DData args)
        {
            // Returns the caller's existing camp if they have already joined, so repeated joins
            // are harmless and never create a second member.
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            long progress = args.QueryLong("me");
            string guid = progress.UID();
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(guid);
            if (mine != null)
            {
                return new DData("camp", mine.Camp);
            }

            mine = Join(members, guid);
            return new DData("camp", mine.Camp);
        }

        /// <summary>
        /// Puts a player in the first camp with fewer than 60 members, in the order the Camps
        /// dictionary enumerates them. If every camp is full, GetNextCamp supplies a camp to use.
        /// The 60 cap matches the check in TransferCamp.
        /// </summary>
        private AreaTrainMember Join(AreaTrainMemberContainer members, string guid)
        {
            int camp = 0;
            foreach (KeyValuePair<int, int> pair in members.Camps)
            {
                if (pair.Value < 60)
                {
                    camp = pair.Key;
                    break;
                }
            }

            if (camp == 0)
            {
                camp = members.GetNextCamp();
            }
            return members.NewMember(guid, camp);
        }

        /// <summary>
        /// 查看房间
        /// </summary>
        [ServerCommand(AreaTrainOpcode.ViewRoom)]
        public async ETTask<DData> G2AS_AREA_TRAIN_VIEW_ROOM(DData args)
        {
            // Viewing a room joins the caller automatically if needed. "camp" is written into the
            // response only in that case, so the client can tell that a join just happened.
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            long progress = args.QueryLong("me");
            string guid = progress.UID();
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(guid);
            DData response = new DData(2);

            if (mine == null)
            {
                mine = Join(members, guid);
                response.Set("camp", mine.Camp);
            }

            int camp = mine.Camp;
            int room = args.QueryInt("room");
            const int num = 7;
            // A fixed 7-slot array indexed by seat number minus one. Empty seats get a blank role
            // so each position still lines up with its seat.
            AreaTrainRole[] roles = new AreaTrainRole[num];
            for (int i = 1; i <= num; i++)
            {
                int seat = AreaTrainConfig.BuildSeat(room, i);
                AreaTrainMember member = members.GetMember(camp, seat);
                if (member != null)
                {
                    var (buffTime, buffLevel) = GetDefBuff(member, guid);

                    roles[i - 1] = new AreaTrainRole
                    {
                        ActorId = member.Guid.UID(),
                        Guid = member.Guid,
                        Room = room,
                        Index = i,
                        Time = member.Time,
                        Double = member.IsDouble,
                        Addition = member.Addition,
                        IsVip = member.IsVip,
                        BuffTime = buffTime,
                        BuffLevel = buffLevel,
                    };
                }
                else
                {
                    // 数组，下标占位
                    roles[i - 1] = new AreaTrainRole();
                }
            }

            // Fills display fields (icon, dist, name and pvp power) for each role from the
            // player's figure data, looked up by Guid.
            await Api.Figure.ResolveAsync(roles, r => r.Guid, (role, figure) =>
            {
                role.Icon = figure.QueryInt("ic");
                role.Dist = figure.QueryInt("dist");
                role.Name = figure.QueryString("n");
                role.Power = figure.QueryLong("pvp");
            });
            
            response.Set("data", roles);
            return response;
        }

        /// <summary>
        /// 开始城训：高级
        /// </summary>
        [ServerCommand(AreaTrainOpcode.StartSenior)]
        public async ETTask<DData> G2AS_AREA_TRAIN_START_SENIOR(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            // Flow: settle any current session (punished unless "lossless"), then check that the
            // target seat in the caller's camp is free, then start training there. The response
            // combines the settlement result with either the new session fields or a "msg" error.
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(args.QueryLong("me").UID());
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            DData result = new DData(6);
            ForceBalance(result, mine, !args.QueryBoolean("lossless"));

            int camp = mine.Camp;
            int room = args.QueryInt("room");
            int no = args.QueryInt("no");
            int seat = AreaTrainConfig.BuildSeat(room, no);
            // 创建（挂机）
            string msg = null;
            // An occupied seat aborts the start but still returns the settlement above. The member
            // has already been stopped at that point and stays idle.
            if (members.GetMember(camp, seat) != null)
            {
                msg = "CastleTrainCamp_HavePlayer";//"该位置已有人";
            }

            if (msg != null)
            {
                result.Set("msg", msg);
                return result;
            }

            StartTrain(result, mine, seat, args.QueryLong("power"), args.QueryFix64("add"),
                args.QueryBoolean("isVip"));
            return result;
        }

        /// <summary>
        /// 开始城训：普通
        /// </summary>
        [ServerCommand(AreaTrainOpcode.StartNormal)]
        public async ETTask<DData> G2AS_AREA_TRAIN_START_NORMAL(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainMember mine = self.Data.Members.GetMember(args.QueryLong("me").UID());
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            DData result = new DData(6);
            ForceBalance(result, mine, !args.QueryBoolean("lossless"));
            // Normal training always uses seat 0 instead of a room seat, after settling any
            // previous session the same way as the senior start.
            StartTrain(result, mine, 0, args.QueryLong("power"), args.QueryFix64("add"),
                args.QueryBoolean("isVip"));
            return result;
        }

        /// <summary>
        /// 停止城训
        /// </summary>
        [ServerCommand(AreaTrainOpcode.Stop)]
        public async ETTask<DData> G2AS_AREA_TRAIN_STOP(DData args)
        {
            // Stopping needs no season check, so players can still collect a running session after
            // the season phase has changed.
            AreaTrainMember mine = self.Data.Members.GetMember(args.QueryLong("me").UID());
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            DData result = new DData(2);
            ForceBalance(result, mine, !args.QueryBoolean("lossless"));
            return result;
        }

        #endregion
        //-----------------------------------------------------------------------------------------
        #region 攻击玩家

        private string CheckBattle(AreaTrainMember mine, AreaTrainMember target)
        {
            // Returns an error key, or null when the attack is allowed. The attacker must have
            // joined and be idle (Time 0). The target must exist, share the attacker's camp, be
            // senior and be past its protection window, and no other battle may already be
            // registered on the target's seat.
            if (mine == null)
                return "CastleTrainCamp_NoJoin";
            if (mine.Time > 0)
                return "Data_Error";

            if (target == null)
                return "CastleTrainCamp_NoEnemy";
            if (mine.Camp != target.Camp)
                return "CastleTrainCamp_NoCamp";
            if (!target.IsSenior)
                return "Data_Expired";
            if (DateMgr.Game.Now - target.Time <= GetProtectTime(target))
                return "CastleTrainCamp_Protect";

            // Battles are keyed by the camp and seat combined, so two attackers cannot fight over
            // the same seat at once.
            int seatIndex = AreaTrainMember.BuildIndex(target.Camp, target.Seat);
            if (self.Battles.ContainsKey(seatIndex))
                return "Battle_Exists_Other";

            return null;
        }

        /// <summary>
        /// 查看成员
        /// </summary>
        [ServerCommand(AreaTrainOpcode.ViewPlayer)]
        public async ETTask<DData> G2AS_AREA_TRAIN_VIEW_PLAYER(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(args.QueryLong("me").UID());
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            int selfCamp = mine.Camp;
            int no = args.QueryInt("no");
            int room = args.QueryInt("room");
            int seat = AreaTrainConfig.BuildSeat(room, no);
            AreaTrainMember member = members.GetMember(selfCamp, seat);
            // An empty seat returns an error with an empty key.
            if (member == null)
                return ResponseUtil.CommonError("");

            // The buff is looked up against the viewer's guid, because each defender holds a
            // separate buff entry per attacker.
            var (buffTime, buffLevel) = GetDefBuff(member, mine.Guid);

            AreaTrainRole role = new AreaTrainRole
            {
                ActorId = member.Guid.UID(),
                Guid = member.Guid,
                Room = room,
                Index = no,
                Time = member.Time,
                Double = member.IsDouble,
                Addition = member.Addition,
                IsVip = member.IsVip,
                BuffTime = buffTime,
                BuffLevel = buffLevel,
            };

            DData figure = await Api.Figure.GetAsync(member.Guid);
            if (figure != null)
            {
                role.Icon = figure.QueryInt("ic");
                role.Dist = figure.QueryInt("dist");
                role.Name = figure.QueryString("n");
                role.Power = figure.QueryLong("pvp");
            }
            
            DData result = new DData(2);
            result.Set("role", role);
            // 查询防守玩家编队
            var team = await GetTeamAsync(role.ActorId, TeamType.Defense);
            result.Set("team", team?.QueryData("team"));
            return result;
        }
        
        /// <summary>
        /// 载入敌人资料
        /// </summary>
        [ServerCommand(AreaTrainOpcode.LoadOpponent)]
        public async ETTask<DData> G2AS_AREA_TRAIN_LOAD_OPPONENT(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(args.QueryLong("me").UID());
            // Only validates the attack using the same checks as StartBattle; it reserves nothing.
            // The player ids arrive as "me" and "target" here but as "lhs" and "rhs" in
            // StartBattle.
            AreaTrainMember target = members.GetMember(args.QueryLong("target").UID());
            string result = CheckBattle(mine, target);
            if (result != null)
                return ResponseUtil.CommonError(result);

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 进入战斗
        /// </summary>
        [ServerCommand(AreaTrainOpcode.StartBattle)]
        public async ETTask<DData> G2AS_AREA_TRAIN_START_BATTLE(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(args.QueryLong("lhs").UID());
            AreaTrainMember target = members.GetMember(args.QueryLong("rhs").UID());
            string result = CheckBattle(mine, target);
            if (result != null)
                return ResponseUtil.CommonError(result);

            int camp = target.Camp;
            int seat = target.Seat;
            // Reserves the target's seat for 10 seconds and stores the attacker's details ("sign",
            // power, addition, VIP) for BattleOver to use. The expiry only matters if BattleOver
            // or RemoveBattle does not come first, in which case OnScanBattle drops the entry.
            AreaTrainBattle battle = new AreaTrainBattle
            {
                Id = AreaTrainMember.BuildIndex(camp, seat),
                ExpiredTime = DateMgr.Game.Now + 10,
                Camp = camp,
                Seat = seat,
                Attacker = mine.Guid,
                AtkName = args.QueryString("lname"),
                AtkPower = args.QueryLong("lpower"),
                Defender = target.Guid,
                DefName = args.QueryString("rname"),
                DefPower = args.QueryLong("rpower"),
                IsSign = args.QueryBoolean("sign"),
                Addition = args.QueryFix64("add"),
                IsVip = args.QueryBoolean("isVip"),
            };
            self.Battles[battle.Id] = battle;

            var (time, level) = GetDefBuff(target, mine.Guid);
            // The client is told the defender's buff level against this attacker only while that
            // buff has not expired; otherwise the level is 0.
            int buffLevel = time > DateMgr.Game.Now ? level : 0;
            return new DData("id", battle.Id, "d", buffLevel);
        }

        /// <summary>
        /// 战斗结束
        /// </summary>
        [ServerCommand(AreaTrainOpcode.BattleOver)]
        public async ETTask<DData> G2AS_AREA_TRAIN_BATTLE_OVER(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainBattle battle;
            // The reservation is consumed on the first report, so a duplicate or late report finds
            // nothing and gets "Battle_Data_Expired".
            if (!self.Battles.TryGetValue(args.QueryInt("id"), out battle))
            {
                return ResponseUtil.CommonError("Battle_Data_Expired");
            }

            self.Battles.Remove(battle.Id);
            battle.IsWin = args.QueryBoolean("win");

            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember defender = members.GetMember(battle.Camp, battle.Seat);
            // The defender must still occupy the reserved seat with the same guid. A defender who
            // stopped or was replaced in between makes the result invalid.
            if (defender == null || defender.Guid != battle.Defender)
            {
                return ResponseUtil.CommonError("Data_Expired");
            }

            DData record = args.QueryData("record");
            int now = DateMgr.Game.Now;
            if (battle.IsWin)
            {
                AreaTrainMember attacker = members.GetMember(battle.Attacker);
                // Protection is decided by the defender's IsVip flag and read before
                // ManualBalance, because Balance resets IsVip.
                bool isSenior = defender.IsVip;
                // 清楚防守方挂机信息
                var (protectScore, protectFruit) = ManualBalance(defender, now);
                float ratio = RandomX.I.Next(0.1f, 0.4f, 10000);
                int atkScore = (int) (protectScore * ratio);
                int atkFruit = (int) (protectFruit * ratio);
                if (atkFruit > 0)
                {
                    attacker.Score += atkFruit;
                    
                    TryInsert(RankConfig.AreaTrain, attacker.Guid, attacker.Score, self.Timer.StartTime);
                    TryInsert(AreaTrainConfig.GetRankIdByService(Service), attacker.Camp, attacker.Guid, attacker.Score, self.Timer.StartTime);
                }

                // 防守方保护
                int protectionScore = 0;
                int protectionFruit = 0;
                if (isSenior)
                {
                    // A protected defender gets back 30% of what was taken. Continuing the
                    // example, 250 taken gives 75 back, so the defender keeps 1000 - 250 + 75 =
                    // 825 fruit; an unprotected defender keeps 750.
                    protectionScore = (int) (atkScore * 0.3f);
                    protectionFruit = (int) (atkFruit * 0.3f);
                }
                
                int score = protectScore - atkScore + protectionScore;
                int fruit = protectFruit - atkFruit + protectionFruit;
                if (fruit > 0)
                {
                    defender.Score += fruit;
                    
                    TryInsert(RankConfig.AreaTrain, defender.Guid, defender.Score, self.Timer.StartTime);
                    TryInsert(AreaTrainConfig.GetRankIdByService(Service), defender.Camp, defender.Guid, defender.Score, self.Timer.StartTime);
                }

                SendTrainResult(defender.Guid, score, fruit, now, true);
                
                var pntConfigCat=PushNotificationTextConfigCategory.Instance.Get(1);
                if (pntConfigCat != null)
                {
                    await SendDist(defender.Guid, IMSGID.CMD_CS2G_PUSHNOTIFICATION, new DData("guid", defender.Guid, "title", pntConfigCat.Title,
                        "content", pntConfigCat.Content));
                }

                // 敌人
                List<string> enemies = defender.Enemies;
                if (enemies == null)
                    enemies = new List<string>();
                if (!enemies.Contains(attacker.Guid))
                {
                    enemies.Add(attacker.Guid);
                    defender.Enemies = enemies;
                }

                // 状态
                defender.Buff ??= new DData();
                DData buff = defender.Buff.QueryData(attacker.Guid);
                if (buff == null)
                {
                    buff = new DData("t", now + 172800, "l", 1);
                }
                else
                {
                    int oldLevel = buff.QueryInt("l");
                    long oldTime = buff.QueryLong("t");
                    if (now >= oldTime) oldLevel = 0;
                    buff = new DData("t", now + 172800, "l", oldLevel + 1);
                }

                defender.Buff.Set(attacker.Guid, buff);
                // The dictionary was edited in place, so it is assigned back to the property,
                // which sends the change through the property setter.
                defender.Buff = defender.Buff;
                // Any buff the attacker held against this defender is cleared once the attacker
                // wins.
                if (attacker.Buff != null && attacker.Buff.QueryData(defender.Guid) != null)
                {
                    attacker.Buff.Remove(defender.Guid);
                    attacker.Buff = attacker.Buff;
                }

                DData result =new DData(9);
                result.Set("score", atkScore);
                result.Set("item", atkFruit);
                // If the attack was "signed", the winner takes over the vacated seat using the
                // power, addition and VIP flag stored at StartBattle, not values from this
                // request.
                if (battle.IsSign)
                {
                    StartTrain(result, attacker, battle.Seat, battle.AtkPower, battle.Addition, battle.IsVip);
                }

                BattleResult br = BattleResult.GetAreaTrainBattleResult(battle, atkFruit);
                record.Set("CastleTrainCamp", br);
                // One record is written per side. The attacker's record uses the defender's name,
                // icon and frame, and the defender's record uses the attacker's, with the
                // defender's record also carrying the protection amounts.
                LogBattleRecord(battle.Attacker, battle.Defender, now, false, battle.IsWin, atkScore, atkFruit, battle.DefName,
                    args.QueryInt("ricon"), args.QueryInt("rframe"), record);
                LogBattleRecord(battle.Defender, battle.Attacker, now, true, !battle.IsWin, atkScore, atkFruit, battle.AtkName,
                    args.QueryInt("licon"), args.QueryInt("lframe"), record, protectionFruit, protectionScore);

                result.Set("result", br);
                return result;
            }
            else
            {
                // On a loss the defender keeps training untouched and both records show zero
                // gains.
                BattleResult br = BattleResult.GetAreaTrainBattleResult(battle, 0);
                record.Set("CastleTrainCamp", br);
                LogBattleRecord(battle.Attacker, battle.Defender, now, false, battle.IsWin, 0, 0, battle.DefName,
                    args.QueryInt("ricon"), args.QueryInt("rframe"), record);
                LogBattleRecord(battle.Defender, battle.Attacker, now, true, !battle.IsWin, 0, 0, battle.AtkName,
                    args.QueryInt("licon"), args.QueryInt("lframe"), record);
                return new DData("result", br);
            }
        }
        /// <summary>
        /// Wraps LogRecord with the fixed "p13" tag, passing protectFruit before protectScore in
        /// that order.
        /// </summary>
        private void LogBattleRecord(string target, string opponent, long time, bool isDefend, bool isWin, int score, int fruit,
            string name, int icon, int frame, DData record, int protectFruit = 0, int protectScore = 0)
        {
            LogRecord("p13", target, name, fruit, time, isWin, opponent, record, false, isDefend, score, icon,
                frame, protectFruit, protectScore);
        }
        /// <summary>
        /// 结束战斗
        /// </summary>
        [ServerCommand(AreaTrainOpcode.RemoveBattle)]
        public async ETTask<DData> G2AS_AREA_TRAIN_REMOVE_BATTLE(DData args)
        {
            // Cancels a reservation early, for example an abandoned fight. A missing id is not an
            // error, so repeated calls are harmless.
            AreaTrainBattle battle;
            if (self.Battles.TryGetValue(args.QueryInt("id"), out battle))
            {
                self.Battles.Remove(battle.Id);
            }
            return ResponseUtil.Success;
        }

        #endregion

        #region 查看阵营数

        /// <summary>
        /// 所有营地玩家数
        /// </summary>
        [ServerCommand(AreaTrainOpcode.ViewCamps)]
        public async ETTask<DData> G2AS_AREA_TRAIN_VIEW_CAMPS(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");

            // Returns the whole camp-to-member-count map.
            return new DData("data", self.Data.Members.Camps);
        }
        
        /// <summary>
        /// 转营
        /// </summary>
        [ServerCommand(AreaTrainOpcode.TransferCamp)]
        public async ETTask<DData> G2AS_AREA_TRAIN_TRANSFER_CAMP(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");

            int camp = args.QueryInt("camp");
            AreaTrainMemberContainer members = self.Data.Members;
            // Camp numbers are valid from 1 up to GetCurrCamp() inclusive. The target must differ
            // from the current camp and hold fewer than 60 members.
            if (camp <= 0 || camp > members.GetCurrCamp())
            {
                return ResponseUtil.CommonError("CastleTrainCamp_NoToCamp");
            }
            
            AreaTrainMember member = members.GetMember(args.QueryLong("me").UID());
            if (member == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            if (camp == member.Camp)
                return ResponseUtil.CommonError("CastleTrainCamp_NoCamp");
            if (members.GetCampNum(camp) >= 60)
                return ResponseUtil.CommonError("CastleTrainCamp_CampMax");

            DData response = new DData(2);
            if (member.Time > 0)
            {
                // An active session is settled without penalty before the move, so any earned
                // fruit is added to Score while the member still belongs to the old camp.
                await ForceBalanceAsync(response, member, false);
            }
            
            // The rank entry moves with the player: it is deleted from the old camp's rank and the
            // unchanged Score is inserted into the new camp's rank after SwitchCamp.
            Delete(AreaTrainConfig.GetRankIdByService(Service), member.Camp, member.Guid, self.Timer.StartTime);
            
            members.SwitchCamp(member, camp);
            TryInsert(AreaTrainConfig.GetRankIdByService(Service), camp, member.Guid, member.Score, self.Timer.StartTime);

            return response;
        }

        #endregion

        #region 查找战斗

        /// <summary>
        /// 查找空位战斗
        /// </summary>
        [ServerCommand(AreaTrainOpcode.FindEmpty)]
        public async ETTask<DData> G2AS_AREA_TRAIN_FIND_EMPTY(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(args.QueryLong("me").UID());
            // 我没有参与
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            int camp = mine.Camp;

            // Returns up to 10 free seats in the caller's camp. The outer loop is over seat number
            // and the inner over room, so all five rooms' seat 1 come before any seat 2. In a
            // fully empty camp the result is rooms 1–5 seat 1, then rooms 1–5 seat 2.
            int maxNum = 10;
            List<AreaTrainRole> sm = new List<AreaTrainRole>(maxNum);
            for (int n = 1, no = 7; n <= no; n++)
            {
                for (int r = 1, room = 5; r <= room; r++)
                {
                    int seat = AreaTrainConfig.BuildSeat(r, n);
                    AreaTrainMember m = members.GetMember(camp, seat);
                    if (m == null)
                    {
                        AreaTrainRole tmp = new AreaTrainRole
                        {
                            Room = r,
                            Index = n,
                        };
                        sm.Add(tmp);
                        if (sm.Count >= maxNum)
                            break;
                    }
                }

                if (sm.Count >= maxNum)
                    break;
            }

            return new DData("list", sm);
        }

        /// <summary>
        /// 查找仇人战斗
        /// </summary>
        [ServerCommand(AreaTrainOpcode.FindEnemy)]
        public async ETTask<DData> G2AS_AREA_TRAIN_FIND_ENEMY(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            AreaTrainMemberContainer members = self.Data.Members;
            AreaTrainMember mine = members.GetMember(args.QueryLong("me").UID());
            // 我没有参与
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            // With no enemy list at all, "list" is returned as null rather than empty. Enemies
            // that have left, are not senior, or are still protected are skipped.
            List<AreaTrainRole> list = null;
            List<string> enemies = mine.Enemies;
            if (enemies != null)
            {
                int now = DateMgr.Game.Now;
                // The capacity is only a starting size; every qualifying enemy is added, with no
                // cap of 10.
                list = new List<AreaTrainRole>(Math.Min(enemies.Count, 10));
                foreach (string enemy in enemies)
                {
                    AreaTrainMember target = members.GetMember(enemy);
                    if (target == null)
                        continue;
                    if (!target.IsSenior)
                        continue;
                    if (now - target.Time <= GetProtectTime(target))
                        continue;

                    var (room, no) = AreaTrainConfig.ParseSeat(target.Seat);
                    var (buffTime, buffLevel) = GetDefBuff(target, mine.Guid);

                    AreaTrainRole sm = new AreaTrainRole
                    {
                        Guid = enemy,
                        ActorId = enemy.UID(),
                        Room = room,
                        Index = no,
                        Time = target.Time,
                        Double = target.IsDouble,
                        Addition = target.Addition,
                        IsVip = target.IsVip,
                        BuffTime = buffTime,
                        BuffLevel = buffLevel,
                    };
                    list.Add(sm);
                }

                if (list.Count > 0)
                {
                    await Api.Figure.ResolveAsync(list, r => r.Guid, (role, figure) =>
                    {
                        role.Icon = figure.QueryInt("ic");
                        role.Dist = figure.QueryInt("dist");
                        role.Name = figure.QueryString("n");
                        role.Power = figure.QueryLong("pvp");
                    });
                }
            }

            return new DData("list", list);
        }

        /// <summary>
        /// 查找掠夺目标
        /// </summary>
        [ServerCommand(AreaTrainOpcode.FindSnatch)]
        public async ETTask<DData> G2AS_AREA_TRAIN_FIND_SNATCH(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainMemberContainer members = self.Data.Members;
            string me = args.QueryLong("me").UID();
            AreaTrainMember mine = members.GetMember(me);
            // 我没有参与
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            long power = args.QueryLong("power");
            int[] vector = CommonConfig.CastleTrainCampPowerInterval;
            int[] powers = CommonConfig.CastleTrainCampPowers;
            // Finds the first bracket whose upper bound (region × 10000) is at least the caller's
            // power. Example: with bounds 50 and 100 and power 700000, the first fails and the
            // second passes, so index is 1. Power above every bound makes index equal
            // vector.Length, so powers must have one more entry than vector.
            int index = 0;
            foreach (int region in vector)
            {
                if (power <= region * 10000)
                    break;
                index++;
            }

            int camp = mine.Camp;
            int now = DateMgr.Game.Now;
            // Targets may be at most powers[index] × 10000 stronger than the caller. Every weaker
            // target is eligible.
            long max = powers[index] * 10000 + power;
            // Reuses the shared list created in LoadAsync. It is cleared first, then filled with
            // eligible raid targets from the caller's camp, keeping at most 10 by Power as
            // configured there.
            LimitSortedList<AreaTrainMember> source = this.self.SortedMembers;
            source.Clear();
            for (int n = 1, no = 7; n <= no; n++)
            {
                for (int r = 1, room = 5; r <= room; r++)
                {
                    int seat = AreaTrainConfig.BuildSeat(r, n);
                    AreaTrainMember target = members.GetMember(camp, seat);
                    if (target == null)
                        continue;
                    if (target.Guid == me)
                        continue;
                    if (!target.IsSenior)
                        continue;
                    if (now - target.Time <= GetProtectTime(target))
                        continue;

                    if (target.Power > max)
                        continue;
                    source.Add(target);
                }
            }

            // Converts the kept members into roles, with each member's buff against the caller
            // attached.
            List<AreaTrainRole> list = source.ConvertAll(member =>
            {
                var (room, no) = AreaTrainConfig.ParseSeat(member.Seat);
                var (buffTime, buffLevel) = GetDefBuff(member, me);

                return new AreaTrainRole
                {
                    Guid = member.Guid,
                    ActorId = member.Guid.UID(),
                    Room = room,
                    Index = no,
                    Time = member.Time,
                    Double = member.IsDouble,
                    Addition = member.Addition,
                    IsVip = member.IsVip,
                    BuffTime = buffTime,
                    BuffLevel = buffLevel,
                };
            });

            if (list.Count > 0)
            {
                await Api.Figure.ResolveAsync(list, r => r.Guid, (role, figure) =>
                {
                    role.Icon = figure.QueryInt("ic");
                    role.Dist = figure.QueryInt("dist");
                    role.Name = figure.QueryString("n");
                    role.Power = figure.QueryLong("pvp");
                });
            }

            return new DData("list", list);
        }

        #endregion

        #region 攻击机器人

        /// <summary>
        /// 攻击机器人接口
        /// </summary>
        [ServerCommand(AreaTrainOpcode.AtkRobot)]
        public async ETTask<DData> G2AS_AREA_TRAIN_ATK_ROBOT(DData args)
        {
            if (!InSeason())
                return ResponseUtil.CommonError("CastleTrainCamp_DontInSeason");
            
            AreaTrainMemberContainer members = self.Data.Members;
            // This command identifies the attacker by the "guid" string, unlike the other
            // commands, which convert "me" with UID(). The attacker must be idle.
            AreaTrainMember mine = members.GetMember(args.QueryString("guid"));
            // 我没有参与
            if (mine == null)
                return ResponseUtil.CommonError("CastleTrainCamp_NoJoin");

            if (mine.Time > 0)
                return ResponseUtil.CommonError("Data_Error");

            int room = args.QueryInt("room");
            int no = args.QueryInt("no");
            int seat = AreaTrainConfig.BuildSeat(room, no);
            AreaTrainMember robot = members.GetMember(CampUtility.Robot, seat);
            // The robot must still sit at the requested seat with the expected guid. A daily
            // refresh replaces robots with new guids, so a request from before the refresh is
            // rejected.
            if (robot == null || robot.Guid != args.QueryLong("target").UID() || !robot.Guid.IsRobot())
            {
                return ResponseUtil.CommonError("Data_Expired");
            }

            int now = DateMgr.Game.Now;
            // The robot is removed and settled from its own start time, and the attacker takes the
            // same random 10–40% share as in a player battle. Nothing is returned to the robot.
            members.DelRobotMember(robot);
            var (protectScore, protectFruit) = Balance(robot, now);
            float ratio = RandomX.I.Next(0.1f, 0.4f, 10000);
            int atkScore = (int) (protectScore * ratio);
            int atkFruit = (int) (protectFruit * ratio);
            if (atkFruit > 0)
            {
                mine.Score += atkFruit;
                
                TryInsert(RankConfig.AreaTrain, mine.Guid, mine.Score, self.Timer.StartTime);
                TryInsert(AreaTrainConfig.GetRankIdByService(Service), mine.Camp, mine.Guid, mine.Score, self.Timer.StartTime);
            }

            DData result = new DData();
            result.Set("score", atkScore);
            result.Set("item", atkFruit);
            // A signed attack tries to take the same room and seat in the attacker's own camp. If
            // a player already sits there, "msg" is set and the loot is still kept.
            if (args.QueryBoolean("sign"))
            {
                if (members.GetMember(mine.Camp, seat) != null)
                    result.Set("msg", "CastleTrainCamp_HavePlayer");
                else
                    StartTrain(result, mine, seat, args.QueryLong("power"), args.QueryFix64("add"),
                        args.QueryBoolean("isVip"));
            }

            return result;
        }
        #endregion
    }
}
