/*
 * Runs one region-ranking season for a zone: a chained timer (Timer) drives season start, daily
 * balances and season finish. Between those events, request handlers change three collections in
 * Data. Regions holds the 30-rank ladder that players battle over. Hosts holds the players
 * promoted from that ladder at season start, who collect rent. Blesses holds players attached to a
 * host's slot, whose rewards accrue with time. A separate one-shot bless timer is always armed for
 * the earliest bless so it is settled automatically when its 28800-second window ends. Balance is
 * the single place where bless rewards and host rent are computed, and every settlement path
 * funnels through it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static partial class ZoneGodRegionComponentSystem
    {
        /// <summary>
        /// Upper bound on a host's pending request list, checked in
        /// CMD_G2CS_GODREGION_REQUEST_GRAYER before a new request is appended; a list already at 40
        /// entries rejects further requests.
        /// </summary>
        private const int MAX_PRAYER = 40;
        
        /// <summary>
        /// Tears down everything Ready or Reset set up: the season timer, the battle scanner and
        /// the pending bless timer. Fields are nulled after disposal so a later CreateTimer or Load
        /// sees no stale instance.
        /// </summary>
        public static async ETTask Unload(this ZoneGodRegionComponent self)
        {
            self.Timer?.Dispose();
            self.Timer = null;
            
            self.Scanner?.Dispose();
            self.Scanner = null;
            
            self.DeleteTimer();
        }
        
        /// <summary>
        /// Arms both timers from the already loaded Data. CreateTimer resumes the season chain from
        /// the persisted Profile state, and RefreshTimer re-arms the bless expiry for whatever
        /// blesses were restored.
        /// </summary>
        public static void Ready(this ZoneGodRegionComponent self)
        {
            self.CreateTimer();
            self.RefreshTimer();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool InSeason(this ZoneGodRegionComponent self)
        {
            // Valid only after CreateTimer has assigned Timer; the season check is decided purely
            // by the timer's current chain state.
            return ZoneGodState.InSeason(self.Timer.State);
        }
        
        /// <summary>
        /// Creates the persisted ZoneGod record and then resets it. A freshly initialised component
        /// therefore starts with empty collections and a timer started from the new record's
        /// Profile.
        /// </summary>
        public static async ETTask Init(this ZoneGodRegionComponent self)
        {
            self.Data = await GameplayDomain.Create<ZoneGod>();
            self.Reset();
            await ETTask.CompletedTask;
        }
        
        /// <summary>
        /// Wipes all four collections before creating the timer. CreateTimer reads Profile.Version
        /// and Profile.State, so it starts from whatever the cleared Profile holds, and
        /// RefreshTimer finds no blesses and leaves the bless timer unarmed.
        /// </summary>
        public static void Reset(this ZoneGodRegionComponent self)
        {
            self.Data.Profile.Clear();
            self.Data.Regions.Clear();
            self.Data.Hosts.Clear();
            self.Data.Blesses.Clear();
            
            self.CreateTimer();
            self.RefreshTimer();
        }
        
        /// <summary>
        /// Season timer callback. State 1 starts a season, state 2 finishes it, and any other state
        /// is a daily balance only if ZoneGodState says so. The state is read once up front, so all
        /// branches and the final Profile update agree even though the handlers await.
        /// </summary>
        private static async ETTask OnTimer(this ZoneGodRegionComponent self, ChainTimer timer)
        {
            var state = self.Timer.State;
            switch (state)
            {
                case 1:
                    await self.OnSeasonBegin(timer);
                    break;
                case 2:
                    await self.OnSeasonFinish(timer);
                    break;
                default:
                    if (ZoneGodState.IsDailyBalance(state))
                    {
                        await self.OnDailyBalance(timer);
                    }
                    break;
            }
            
            // Recorded after the handler completes, so a restart that reads Profile.State resumes
            // from the last fully handled node.
            self.Data.Profile.State = state;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsWorking(this ZoneGodRegionComponent self)
        {
            // Decided by the timer's StartTime alone, through the zone API.
            return Api.Zone.IsWorking(self.Timer.StartTime);
        }
        
        /// <summary>
        /// Promotes the previous season's top 30 ladder entries to hosts and starts an empty
        /// ladder. Example: if ranks 1, 2 and 5 are filled, only those three guids become hosts,
        /// each keyed by its old rank, and any auth value they held as hosts before is carried
        /// over.
        /// </summary>
        private static async ETTask OnSeasonBegin(this ZoneGodRegionComponent self, ChainTimer timer)
        {
            self.Trace("开始新赛季");
            var data = self.Data;
            var regions = data.Regions;
            if (regions.Count > 0)
            {
                var hosts = data.Hosts;
                // 庭主序列化时会清除授权信息，所以在此提前需要保存一下
                var authes = new Dictionary<string, int>(hosts.Count);
                // Auth is copied by guid before hosts.Clear(), because the host objects are
                // discarded and rebuilt from the ladder below.
                foreach (ZoneGodHost host in hosts.Values)
                {
                    authes.Add(host.Guid, host.Auth);
                }
                hosts.Clear();
                
                // 补充神域排行榜内所有庭主成员
                for (int rank = 1; rank <= 30; rank++)
                {
                    // Empty ranks return a null or empty guid and are skipped, so the host set can
                    // have gaps in rank numbers.
                    var guid = regions.GetMember(rank);
                    if (string.IsNullOrEmpty(guid)) continue;
                    
                    // Only guids that were hosts last season find a saved auth; new hosts keep
                    // whatever default AddMember gives them.
                    var host = hosts.AddMember(guid, rank);
                    if (authes.TryGetValue(guid, out var auth))
                    {
                        host.Auth = auth;
                    }
                }
                
                // 重排庭主序列，确保顺序
                hosts.RefreshMembers();
            }
            else
            {
                // 如果神域排行没人，就不可能有庭主了
                data.Hosts.Clear();
            }
            // Ladder and blesses always restart empty, even when hosts were carried over.
            data.Regions.Clear();
            data.Blesses.Clear();
            
            // Version is set to the node's StartTime; CreateTimer later passes Version back to
            // Start, so this is what a restart resumes from.
            data.Profile.State = timer.State;
            data.Profile.Version = timer.StartTime;
            
            // Zone flags are derived here: hosts exist only if at least one ladder rank was
            // filled, and the region is marked unchallenged until a battle is won.
            ZoneWorld.I.Zone.HasGodHost = data.Hosts.Count > 0;
            ZoneWorld.I.Zone.HasGodRegion = false;
        }
        
        /// <summary>
        /// Applies two world-key filters to the profile: "p1" scoped to the current loop's start
        /// time and "p2" scoped to the previous loop's start time. The incremental flag is passed
        /// through unchanged to both.
        /// </summary>
        public static void Filter(this ZoneGodRegionComponent self, CrossServerConfig server, DData profile, bool incremental)
        {
            server.FilterWorldKey(profile, self.Timer.StartTime, "p1", incremental);
            server.FilterWorldKey(profile, self.Timer.PrevLoopsTime, "p2", incremental);
        }
        
        /// <summary>
        /// Sends daily ladder rewards, then daily host rewards. Day 7 skips the host part because
        /// OnSeasonFinish pays hosts with day 7 itself.
        /// </summary>
        private static async ETTask OnDailyBalance(this ZoneGodRegionComponent self, ChainTimer timer)
        {
            var day = ZoneGodState.GetDay(timer.State);
            var time = timer.GetNodeTime();
            self.Trace($"进行第{day}日结算");
            self.BalanceRegionDaily(time, day);
            if (day != 7)
            {
                self.BalanceHost(time, day);
            }
        }
        
        /// <summary>
        /// Season close. The ladder rewards go out first. Then every remaining bless is settled.
        /// Settling a senior bless adds rent to the host's Gold and Essence, so BalanceHost must
        /// run after BalanceBless for that final rent to be paid. If the two were swapped, the rent
        /// would be credited after the payout and then lost when Hosts is cleared.
        /// </summary>
        private static async ETTask OnSeasonFinish(this ZoneGodRegionComponent self, ChainTimer timer)
        {
            self.Trace("开始赛季结算");
            var time = timer.GetNodeTime();
            //(1、2)神域排行榜赛季结算
            self.BalanceRegionSeason(time);
            //(3、4)神域祈福结算
            self.BalanceBless(time);
            //(4 顺序不得调换，会异化)
            self.BalanceHost(time, 7);
            // Hosts and blesses are dropped after payout; the ladder is kept until the next
            // OnSeasonBegin, where it seeds the new hosts.
            self.Data.Hosts.Clear();
            self.Data.Blesses.Clear();
        }
        
        /// <summary>
        /// Pushes a daily reward message carrying rank and time to each filled ladder rank from 1
        /// to 30. The trace count is regions.Count, not the number of pushes.
        /// </summary>
        public static void BalanceRegionDaily(this ZoneGodRegionComponent self, long time, int day)
        {
            var regions = self.Data.Regions;
            if (regions.Count > 0)
            {
                for (int rank = 1; rank <= 30; rank++)
                {
                    var guid = regions.GetMember(rank);
                    if (string.IsNullOrEmpty(guid)) continue;
                    
                    Api.Player.Push(guid, "PushZoneGodDaily", new DData
                    {
                        { "rank", rank },
                        { "time", time },
                    });
                }
                
                self.Trace($"每日排行奖励已结算({day})，共{regions.Count}名玩家。");
            }
        }
        
        /// <summary>
        /// Same walk as BalanceRegionDaily but sends the season reward message; it is called once
        /// from OnSeasonFinish.
        /// </summary>
        public static void BalanceRegionSeason(this ZoneGodRegionComponent self, long time)
        {
            var regions = self.Data.Regions;
            if (regions.Count > 0)
            {
                for (int rank = 1; rank <= 30; rank++)
                {
                    var guid = regions.GetMember(rank);
                    if (string.IsNullOrEmpty(guid)) continue;
                    
                    Api.Player.Push(guid, "PushZoneGodSeason", new DData
                    {
                        { "rank", rank },
                        { "time", time },
                    });
                }
                
                self.Trace($"赛季排行奖励已结算，共{regions.Count}名玩家。");
            }
        }
        
        /// <summary>
        /// Pays each host its accumulated rent and zeroes it. The g and e keys are added only when
        /// positive, so a host with nothing accrued still gets a push with just rank and time.
        /// </summary>
        public static void BalanceHost(this ZoneGodRegionComponent self, long time, int day)
        {
            var hosts = self.Data.Hosts;
            if (hosts.Count > 0)
            {
                // The rank sent is the Members key, the rank the host was promoted from.
                foreach (var kv in hosts.Members)
                {
                    var member = kv.Value;
                    
                    var args = new DData(4);
                    args.Set("rank", kv.Key);
                    args.Set("time", time);
                    
                    var gold = member.Gold;
                    if (gold > 0)
                    {
                        args.Set("g", gold);
                    }
                    
                    var essence = member.Essence;
                    if (essence > 0)
                    {
                        args.Set("e", essence);
                    }
                    
                    // Zeroed before the push so a second balance in the same day cannot pay the
                    // same amount twice.
                    member.Gold = 0;
                    member.Essence = 0;
                    Api.Player.Push(member.Guid, "PushZoneGodHostDaily", args);
                }
                
                self.Trace($"每日庭主奖励已结算({day})，共{hosts.Count}名玩家。");
            }
        }
        
        /// <summary>
        /// Settles every bless at the given time without removing it from Blesses; OnSeasonFinish
        /// clears the collection afterwards. Senior blesses credit rent into the same hosts
        /// container that BalanceHost then pays out.
        /// </summary>
        public static void BalanceBless(this ZoneGodRegionComponent self, long time)
        {
            var blesses = self.Data.Blesses;
            if (blesses.Count > 0)
            {
                ZoneGodHostContainer hosts = self.Data.Hosts;
                foreach (ZoneGodBless member in blesses.Values)
                {
                    // The result goes to SendBlessResult, which skips players who earned nothing.
                    var (isSenior, gold, essence) = self.Balance(hosts, member, time);
                    SendBlessResult(member.Guid, isSenior, gold, essence, time);
                }
            }
        }
        
        #region 计时器
        
        /// <summary>
        /// Re-attaches callbacks to the existing Timer and Scanner and to the bless timer delegate;
        /// the null-conditionals allow Load to run before Ready has created them.
        /// </summary>
        public static void Load(this ZoneGodRegionComponent self)
        {
            self.Timer?.SetHandler(self.OnTimer);
            self.Scanner?.Set(self.OnScanBattle);
            self.BlessTimer = self.OnScanBless;
        }
        
        /// <summary>
        /// Replaces any previous season timer. The new timer starts from the persisted Profile
        /// Version and State, so the chain continues where it was rather than from scratch.
        /// </summary>
        private static void CreateTimer(this ZoneGodRegionComponent self)
        {
            self.Timer?.Dispose();
            self.Timer = ZoneGodConfig.CreateTimer();
            self.Timer.SetHandler(self.OnTimer).Start(self.Data.Profile.Version, self.Data.Profile.State);
        }
        
        /// <summary>
        /// Arms the bless timer for the earliest bless, which ends 28800 seconds after it started.
        /// </summary>
        public static void RefreshTimer(this ZoneGodRegionComponent self)
        {
            // Any armed bless timer is removed first, so at most one is pending at a time.
            self.DeleteTimer();
            var blesses = self.Data.Blesses;
            if (blesses.Members.Count > 0)
            {
                // Members[0] is treated as the earliest bless. Example: a bless at Time 1000 with
                // Now 1100 gives 1000 + 28800 - 1100 = 28700, and the delay passed is 28,700,000.
                long second = blesses.Members[0].Time + 28800 - DateMgr.Game.Now;
                self.BlessTimerId = TimerComponent.Instance.Delay(second * 1000, self.ScanBless);
            }
        }
        
        /// <summary>
        /// A zero id means nothing is armed. After removal the id is reset so a repeated call is a
        /// no-op.
        /// </summary>
        public static void DeleteTimer(this ZoneGodRegionComponent self)
        {
            if (self.BlessTimerId != 0)
            {
                TimerComponent.Instance.Remove(self.BlessTimerId);
                self.BlessTimerId = 0;
            }
        }
        
        /// <summary>
        /// Fires when the earliest bless expires. The id is cleared first because the timer has
        /// already run, so RefreshTimer's DeleteTimer must not try to remove it. RefreshTimer then
        /// arms the next expiry.
        /// </summary>
        private static void OnScanBless(this ZoneGodRegionComponent self)
        {
            self.BlessTimerId = 0;
            
            self.AutoBalanceBless();
            self.RefreshTimer();
        }
        
        /// <summary>
        /// Frees battles whose ExpiredTime has passed, releasing their ranks from BusyList so those
        /// ranks can be challenged again.
        /// </summary>
        private static void OnScanBattle(this ZoneGodRegionComponent self)
        {
            var now = DateMgr.Game.Now;
            List<long> removeList = null;
            foreach (var kv in self.Battles)
            {
                var battle = kv.Value;
                if (now < battle.ExpiredTime) continue;
                
                // Keys are collected first and removed after the loop, because RemoveBattle
                // removes from Battles and a Dictionary cannot be changed while it is being
                // enumerated.
                removeList ??= new List<long>();
                removeList.Add(kv.Key);
            }
            
            if (removeList != null)
            {
                foreach (var key in removeList)
                {
                    self.RemoveBattle(key);
                }
            }
        }
        
        #endregion
        
        /// <summary>
        /// Settles every bless whose 28800-second window has ended, from the front of Members.
        /// Example: at Now 30000, expired is 1200, so blesses with Time up to 1200 are settled and
        /// the walk stops at the first later one.
        /// </summary>
        public static void AutoBalanceBless(this ZoneGodRegionComponent self)
        {
            var now = DateMgr.Game.Now;
            var blesses = self.Data.Blesses;
            if (blesses.Count > 0)
            {
                int expired = now - 28800;
                int c = 0;
                var hosts = self.Data.Hosts;
                foreach (var bless in blesses.Members)
                {
                    // The early break depends on Members being ordered by Time, the same ordering
                    // RefreshTimer relies on when it reads Members[0].
                    if (bless.Time > expired) break;
                    
                    c++;
                    var (isSenior, gold, essence) = self.Balance(hosts, bless, now);
                    SendBlessResult(bless.Guid, isSenior, gold, essence, now);
                    
                    // Passing false here leaves the list entries in place during the foreach; the
                    // settled entries are cut from Members afterwards in one step.
                    blesses.RemoveMember(bless, false);
                }
                
                if (c > 0)
                {
                    // The c settled entries are exactly the first c of Members because the loop
                    // stops at the first unexpired bless.
                    blesses.Members.RemoveRange(0, c);
                }
            }
        }
        
        /// <summary>
        /// Removes one bless early and pushes its reward to the player. If it was the earliest
        /// bless, the bless timer is re-armed for the new head. A null bless does nothing.
        /// </summary>
        public static void ForceBalanceBless(this ZoneGodRegionComponent self, ZoneGodBless bless)
        {
            if (!(bless is null))
            {
                var blesses = self.Data.Blesses;
                // Checked before removal because afterwards First() would return a different
                // member.
                bool f = blesses.Members.First() == bless;
                blesses.RemoveMember(bless, true);
                if (f) self.RefreshTimer();
                
                var now = DateMgr.Game.Now;
                var (isSenior, gold, essence) = self.Balance(self.Data.Hosts, bless, now);
                SendBlessResult(bless.Guid, isSenior, gold, essence, now);
            }
        }
        
        /// <summary>
        /// 手动结算神域祈福
        /// </summary>
        public static (int gold, int essence) ManualBalanceBless(this ZoneGodRegionComponent self, ZoneGodBless bless)
        {
            // Same removal and timer handling as ForceBalanceBless, but the reward is returned to
            // the caller instead of pushed. A null bless yields (0, 0).
            if (bless is null) return (0, 0);
            
            var blesses = self.Data.Blesses;
            bool f = blesses.Members.First() == bless;
            blesses.RemoveMember(bless, true);
            if (f) self.RefreshTimer();
            
            // Senior rent is still credited to the host here, even though the player's own amounts
            // are only returned.
            var result = self.Balance(self.Data.Hosts, bless, DateMgr.Game.Now);
            
            return (result.gold, result.essence);
        }
        
        /// <summary>
        /// Pushes a bless reward only if at least one of gold or essence is positive; zero or
        /// negative amounts are omitted from the message.
        /// </summary>
        private static void SendBlessResult(string guid, bool isSenior, int gold, int essence, long time)
        {
            if (gold <= 0 && essence <= 0) return;
            
            var args = new DData(4);
            args.Set("s", isSenior);
            args.Set("time", time);
            if (gold > 0)
            {
                args.Set("g", gold);
            }
            if (essence > 0)
            {
                args.Set("e", essence);
            }
            
            Api.Player.Push(guid, "PushZoneGodBless", args);
        }
        
        /// <summary>
        /// Computes a bless's reward from whole minutes elapsed, capped at 28800 seconds. Example:
        /// Time 1000 and time 4600 give 3600 seconds, so 60 minutes. An elapsed of 40000 is capped
        /// to 28800, giving 480 minutes. An elapsed of 59 gives 0 minutes and no reward. A missing
        /// config for the slot also yields zero.
        /// </summary>
        private static (bool isSenior, int gold, int essence) Balance(this ZoneGodRegionComponent self,
            ZoneGodHostContainer hosts, ZoneGodBless bless, long time)
        {
            int slot = bless.Slot;
            long elapsed = time - bless.Time;
            int g = 0;
            int e = 0;
            bool f = bless.IsSenior;
            // A time at or before the bless start yields zero amounts but still reports the
            // bless's senior flag.
            if (elapsed > 0)
            {
                // 计算有效祈祷时间(单位:分钟)
                int minute = Math.Min((int)elapsed, 28800) / 60;
                
                // Integer division drops partial minutes, so rewards only start once a full minute
                // has passed.
                if (minute > 0)
                {
                    var config = GodRegionBlessingRewardConfigCategory.Instance.Get(slot);
                    if (!(config is null))
                    {
                        // Senior blesses use both high items from the slot config. Rent computed
                        // from the player's product is then added to the host at that slot, if one
                        // exists. The player's returned amounts are not reduced by the rent here.
                        if (f)
                        {
                            (g, e) = ZoneGodConfig.CalcBlessProduct(config.HighItem1, config.HighItem2, minute, bless.Addition);
                            var host = hosts.GetMember(slot);
                            if (!(host is null))
                            {
                                (int rg, int re) = ZoneGodConfig.CalcBlessRent(g, e);
                                // Non-positive rent parts are not added, so a host's totals never
                                // decrease through Balance.
                                if (rg > 0)
                                {
                                    host.Gold += rg;
                                }
                                if (re > 0)
                                {
                                    host.Essence += re;
                                }
                            }
                        }
                        else
                        {
                            (g, e) = ZoneGodConfig.CalcBlessProduct(config.LowItem1, Fix64.zero, minute, bless.Addition);
                        }
                    }
                }
            }
            
            // Normal blesses take LowItem1 with a zero second item, so their output depends on one
            // item only.
            return (f, g, e);
        }

        #region
        
        /// <summary>
        /// A new bless starts at Now, so it can never expire before the existing head. The timer is
        /// therefore only re-armed when this bless is the sole member and nothing is armed yet.
        /// </summary>
        private static void AddBless(this ZoneGodRegionComponent self, string guid, int rank, long time, Fix64 addition, bool senior)
        {
            var blesses = self.Data.Blesses;
            blesses.AddMember(guid, rank, time, addition, senior);
            if (blesses.Count == 1) self.RefreshTimer();
        }

        /// <summary>
        /// Removes a guid from the pending request list of every host, so a player holds at most
        /// one pending request once they are placed.
        /// </summary>
        public static void RemoveRequest(this ZoneGodRegionComponent self, string guid)
        {
            foreach (var member in self.Data.Hosts.SortList)
            {
                var requests = member.Request;
                if (requests is not null && requests.Remove(guid))
                {
                    // The list is assigned back to Request after a successful removal, as
                    // elsewhere in this file whenever a request list changes.
                    member.Request = requests;
                }
            }
        }
        #endregion

        /// <summary>
        /// Fills display fields of each role from its figure record. Null or empty input returns
        /// immediately without a lookup.
        /// </summary>
        public static async ETTask ResolveAsync(this ZoneGodRegionComponent self, IList<ZoneGodRole> members)
        {
            if (members == null || members.Count == 0) return;
            
            await Api.Figure.ResolveAsync(members, (v) => v.Guid, (v, figure) =>
            {
                v.Icon = figure.QueryInt("ic");
                v.Title = figure.QueryInt("tl");
                v.Dist = figure.QueryInt("dist");
                v.Power = figure.QueryLong("pvp");
                v.Name = figure.QueryString("n");
            });
        }
        
        /// <summary>
        /// Builds all 30 ladder slots. Empty ranks get a placeholder ActorId built from a
        /// descending score, so rank 1 gets score 30 and rank 30 gets score 1. Filled ranks get the
        /// player's id and guid, and figures are then resolved for the whole array.
        /// </summary>
        public static async ETTask<ZoneGodRole[]> GetRegionRoles(this ZoneGodRegionComponent self)
        {
            const int max = 30;
            var members = self.Data.Regions;
            var roles = new ZoneGodRole[max];
            for (int i = 0; i < max; i++)
            {
                int rank = i + 1;
                var guid = members.GetMember(rank);
                if (string.IsNullOrEmpty(guid))
                {
                    int score = max - i;
                    roles[i] = new ZoneGodRole
                    {
                        Rank = rank,
                        ActorId = CastlePeakConfig.BuildScore(7, score),
                    };
                }
                else
                {
                    roles[i] = new ZoneGodRole
                    {
                        Rank = rank,
                        ActorId = guid.UID(),
                        Guid = guid,
                    };
                }
            }

            // Placeholder roles carry no Guid, so only filled ranks get figure data.
            await self.ResolveAsync(roles);
            return roles;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static void Trace(this ZoneGodRegionComponent self, string message)
        {
            // Every trace line is prefixed with the timer's start description, so log lines from
            // different seasons can be told apart.
            Log.Event($"[ZoneGod({self.Timer.StartTimeDesc})] {message}");
        }
        
        #region 挑战

        /// <summary>
        /// Marks the defender's rank busy. The attacker's rank is marked only when positive,
        /// because an attacker outside the ladder has rank 0 and occupies no slot.
        /// </summary>
        private static void AddBattle(this ZoneGodRegionComponent self, ZoneGodRegionBattle battle)
        {
            self.Battles[battle.Id] = battle;
            self.BusyList.Add(battle.DefRank);
            if (battle.AtkRank > 0)
            {
                self.BusyList.Add(battle.AtkRank);
            }
        }

        /// <summary>
        /// Unknown ids are ignored, so removal by message, by the scanner and by battle-over can
        /// overlap without error.
        /// </summary>
        public static void RemoveBattle(this ZoneGodRegionComponent self, long id)
        {
            if (self.Battles.TryGetValue(id, out var battle))
            {
                self.Battles.Remove(id);
                self.BusyList.Remove(battle.AtkRank);
                self.BusyList.Remove(battle.DefRank);
            }
        }

        /// <summary>
        /// Lookup by battle id. CMD_G2CS_GODREGION_BATTLE_OVER treats a null result as an expired
        /// battle.
        /// </summary>
        public static ZoneGodRegionBattle GetBattle(this ZoneGodRegionComponent self, long id)
        {
            return self.Battles.GetValue(id);
        }

        /// <summary>
        /// 发布战斗记录事件
        /// </summary>
        /// <param name="self"></param>
        /// <param name="iid">玩家</param>
        /// <param name="name"></param>
        /// <param name="score">分数</param>
        /// <param name="time">发生时间</param>
        /// <param name="isWin"></param>
        /// <param name="guid">对手guid</param>
        /// <param name="record">战报</param>
        /// <param name="isRobot">是否是机器人</param>
        /// <param name="isDefend">是否是防守</param>
        private static void SendBattleRecord(this ZoneGodRegionComponent self, long iid, string name, int score, long time, bool isWin, long guid, DData record, bool isRobot, bool isDefend, int dist)
        {
            // Both player ids are converted with UID() before sending, and the record is written
            // under the "p16" key.
            Api.LogRecord.Send("p16", iid.UID(), name, score, time, isWin, guid.UID(), record, isRobot, isDefend, dist);
        }
        #endregion
        
        #region 神域聚义堂
        /// <summary>
        /// Builds the view of one host and the players blessing that host's rank. Normal and senior
        /// counts come from Blesses by rank. Request count is filled in only for the host's own
        /// view (isMe). The result always has "host", and has "members" only when someone is
        /// blessing.
        /// </summary>
        public static async ETTask<DData> GetHostAndBless(this ZoneGodRegionComponent self, ZoneGodHost member, bool isMe = false)
        {
            var result = new DData(2);
            var blesses = self.Data.Blesses;
            
            // 庭主
            var host = new ZoneGodHostRole();
            host.ActorId = member.ActorId;
            host.Rank = member.Rank;
            host.Auth = member.Auth;
            // Counts are looked up by the host's rank, the same key blesses use as their slot.
            host.NormalNum = blesses.GetNormalNum(host.Rank);
            host.SeniorNum = blesses.GetSeniorNum(host.Rank);
            // If the figure lookup returns null, the host entry keeps default display fields
            // instead of failing.
            var own = await Api.Figure.GetAsync(member.Guid);
            if (own != null)
            {
                host.Icon = own.QueryInt("ic");
                host.Frame = own.QueryInt("hf");
                host.Dist = own.QueryInt("dist");
                host.Power = own.QueryLong("mpw");
                host.Name = own.QueryString("n");
            }
            result.Set("host", host);
            
            // 成员
            var players = blesses.GetMembers(host.Rank);
            if (players != null && players.Count > 0)
            {
                var members = new List<ZoneGodBlessRole>(players.Count);
                foreach (var player in players)
                {
                    var data = new ZoneGodBlessRole();
                    data.Guid = player.Guid;
                    data.ActorId = player.ActorId;
                    data.Time = player.Time;
                    data.IsSenior = player.IsSenior;
                    data.Addition = player.Addition;
                    members.Add(data);
                }
                
                await Api.Figure.ResolveAsync(members, (v) => v.Guid, (v, figure) =>
                {
                    v.Icon = figure.QueryInt("ic");
                    v.Frame = figure.QueryInt("hf");
                    v.Dist = figure.QueryInt("dist");
                    v.Power = figure.QueryLong("mpw");
                    v.Name = figure.QueryString("n");
                });
                
                result.Set("members", members);
            }

            // RequestNum is set on the same object already stored under "host", so the result
            // carries it without being set again.
            if (isMe)
            {
                var requests = member.Request;
                host.RequestNum = requests is null ? 0 : requests.Count;
            }
            
            return result;
        }
        
        /// <summary>
        /// Lists every host for the caller, marking whether the caller has a pending request with
        /// each one. With no hosts it returns a plain success with no "datas" key.
        /// </summary>
        public static async ETTask<DData> GetHostList(this ZoneGodRegionComponent self, string me)
        {
            var hosts = self.Data.Hosts;
            if (hosts.Count == 0)
            {
                return ResponseUtil.Success;
            }
            
            var blesses = self.Data.Blesses;
            var datas = new List<ZoneGodHostRole>(hosts.Count);
            // Roles are created inside the figure callback, so datas holds only hosts whose
            // figures the resolver passes to it, in the order it calls back.
            await Api.Figure.ResolveAsync(hosts.SortList, (v) => v.Guid, (member, figure) =>
            {
                var data = new ZoneGodHostRole();
                data.ActorId = member.ActorId;
                data.Rank = member.Rank;
                data.Auth = member.Auth;
                data.NormalNum = blesses.GetNormalNum(data.Rank);
                data.SeniorNum = blesses.GetSeniorNum(data.Rank);
                var requests = member.Request;
                data.Requested = requests is not null && requests.Contains(me);
                data.Icon = figure.QueryInt("ic");
                data.Frame = figure.QueryInt("hf");
                data.Dist = figure.QueryInt("dist");
                data.Power = figure.QueryLong("mpw");
                data.Name = figure.QueryString("n");
                datas.Add(data);
            });

            return new DData("datas", datas);
        }

        /// <summary>
        /// Returns the three top ladder slots for display. Empty slots get placeholder ids scored
        /// down from the configured maximum. Example: with max 50, ranks 1 to 3 get scores 50, 49
        /// and 48.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_GET_TOP3(this ZoneGodRegionComponent self, DData args)
        {
            var regions = self.Data.Regions;
            int max = CastlePeakDataConfigCategory.Instance.GetMaxNum(7);
            var roles = new RoleModelInfo[3];
            for (int i = 0; i < 3; i++)
            {
                int score = max - i;
                var guid = regions.GetMember(i + 1);
                if (string.IsNullOrEmpty(guid))
                {
                    roles[i] = new RoleModelInfo
                    {
                        ActorId = CastlePeakConfig.BuildScore(7, score),
                    };
                }
                else
                {
                    roles[i] = new RoleModelInfo
                    {
                        ActorId = guid.UID(),
                        Guid = guid,
                    };
                }
            }
            await Api.Figure.ResolveAsync(roles);
            return new DData("list", roles);
        }
        
        /// <summary>
        /// Full 30-slot ladder with resolved figures; see GetRegionRoles.
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_GET_ALL(this ZoneGodRegionComponent self, DData args)
        {
            var roles = await self.GetRegionRoles();
            return new DData("roles", roles);
        }
        
        /// <summary>
        /// 挑战神域
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<DData> CMD_G2CS_GODREGION_CHECK_BATTLE(this ZoneGodRegionComponent self, DData args)
        {
            // 神域赛季已完结/不在赛季期间
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            // The attacker's current rank comes from the server ladder, not from the request; a
            // player outside the ladder gets 0.
            var lhs = args.QueryLong("lhs");
            var atkid = lhs.UID();
            // 攻击方当前名次
            var atkrank = self.Data.Regions.GetRank(atkid);

            var rhs = args.QueryLong("rhs");
            var rank = args.QueryInt("rank");

            var isRobot = CastlePeakConfig.IsRobot(rhs);
            bool needReset = false;
            string error = null;
            // Checks run in a fixed order. First, either side already in a battle. Then an
            // attacker already at or above the target, since a lower number is a better rank (for
            // example, rank 3 may not attack rank 5). Then the named defender must match who
            // actually holds the rank.
            if (self.BusyList.Contains(atkrank))
            {
                error = "Battle_Exists_Mine";
            }
            else if (self.BusyList.Contains(rank))
            {
                error = "Battle_Exists_Other";
            }
            else if (atkrank > 0 && atkrank <= rank)
            {
                needReset = true;
                error = "GodRegion_No_Battle";
            }
            else
            {
                // A filled rank must belong to rhs. An empty rank may only be attacked as a robot
                // placeholder, so a real id aimed at an empty rank is treated as stale client
                // data.
                var defguid = self.Data.Regions.GetMember(rank);
                if (!string.IsNullOrEmpty(defguid))
                {
                    if (defguid.UID() != rhs)
                    {
                        needReset = true;
                        error = "GodRegion_Data_Error";
                    }
                }
                else
                {
                    if (!isRobot)
                    {
                        needReset = true;
                        error = "GodRegion_Data_Error";
                    }
                }
            }

            if (error != null)
            {
                var result = ResponseUtil.CommonError(error);

                // Errors that mean the client's ladder is stale also return a fresh ladder, so the
                // client can redraw without a separate request.
                if (needReset)
                {
                    result.Set("roles", await self.GetRegionRoles());
                }

                return result;
            }

            var battle = new ZoneGodRegionBattle();
            battle.Id = IdGenerater.GenerateId();
            // The battle lives for 10 units of DateMgr.Game.Now. After that, OnScanBattle drops it
            // and BATTLE_OVER answers Battle_Data_Expired.
            battle.ExpiredTime = DateMgr.Game.Now + 10;
            battle.IsRobot = isRobot;
            battle.Attacker = lhs;
            battle.AtkRank = atkrank;
            battle.AtkName = args.QueryString("lname");
            battle.AtkPower = args.QueryLong("lpower");
            battle.Defender = rhs;
            battle.DefRank = rank;
            battle.DefName = args.QueryString("rname");
            battle.DefPower = args.QueryLong("rpower");
            
            // Registering the battle marks both ranks busy, which blocks other challenges on them
            // until it is removed.
            self.AddBattle(battle);
            return new DData("id", battle.Id, "rank", atkrank);
        }
        
        /// <summary>
        /// 战斗结算
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<DData> CMD_G2CS_GODREGION_BATTLE_OVER(this ZoneGodRegionComponent self, DData args)
        {
            // 神域赛季已完结/不在赛季期间(战斗直接失败，不处罚)
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            // A missing battle means it already expired, was removed by message, or was already
            // settled.
            var battle = self.GetBattle(args.QueryLong("id"));
            if (battle == null)
            {
                return ResponseUtil.CommonError("Battle_Data_Expired");
            }
            
            // 因为此PVP战斗不在counter内，所以区里不能全局追踪，战斗结束就算完结了(除非战败)
            self.RemoveBattle(battle.Id);
            // Only the win flag comes from the request; ranks and participants come from the
            // stored battle.
            battle.IsWin = args.QueryBoolean("win");

            // rank1 and rank2 start as attacker and defender ranks. On a win they are swapped
            // below, and the response reports them as the new ranks.
            var rank1 = battle.AtkRank;
            var rank2 = battle.DefRank;
            int score = 0;
            if (battle.IsWin)
            {
                ZoneWorld.I.Zone.HasGodRegion = true;
                var atkg = battle.Attacker.UID();
                var defg = battle.Defender.UID();
                var regions = self.Data.Regions;
                // Both players are removed before re-inserting, so neither guid ends up at two
                // ranks.
                regions.DelMember(atkg);
                regions.DelMember(defg);

                // 排名变更
                rank1 = battle.DefRank;
                rank2 = battle.AtkRank;
                // The attacker takes the defender's rank. The defender drops to the attacker's old
                // rank only when the attacker was ranked and the defender is a real player.
                // Otherwise the defender leaves the ladder, or the robot slot is simply taken.
                regions.SetMember(rank1, atkg);
                if (battle.AtkRank > 0 && !battle.IsRobot)
                {
                    regions.SetMember(rank2, defg);
                }

                if (!battle.IsRobot)
                {
                    // Tells the real defender their new rank, which is 0 when an unranked attacker
                    // won, together with the current season start.
                    Api.Player.Push(battle.Defender, "PushZoneGodBattle", new DData
                    {
                        {"p1", rank2},
                        {"p2", self.Timer.StartTime},
                    });
                }

                // Unranked attackers score by the rank they took. Ranked attackers score the
                // number of places gained, for example 12 beating 5 scores 7. A loss scores 0.
                score = battle.AtkRank <= 0 ? ZoneGodConfig.GetRankScore(battle.DefRank) : battle.AtkRank - battle.DefRank;
            }

            // 结算战斗结果
            var result = BattleResult.GetGodRegionBattleResult(battle, score);
            
            //(3)写入战报日志，需要写入对战双方UID的key db，因为有战报查看需求，需要区分防守战斗
            long time = DateMgr.Game.Now;
            // The same record, with the computed result attached, is sent for both sides.
            var record = args.QueryData("record");
            record.Set("GodRegion", result);
            // The attacker's entry uses isDefend false. The defender's mirror entry is sent only
            // for real players, with the outcome inverted and isDefend true.
            self.SendBattleRecord(battle.Attacker, battle.DefName, score, time, battle.IsWin, battle.Defender, record, battle.IsRobot, false, args.QueryInt("rdist"));
            if (!battle.IsRobot)
            {
                self.SendBattleRecord(battle.Defender, battle.AtkName, score, time, !battle.IsWin, battle.Attacker, record, false, true, args.QueryInt("ldist"));
            }
            // On a loss lrank and rrank are the unchanged attacker and defender ranks; on a win
            // they are the swapped ranks.
            return new DData("result", result, "lrank", rank1, "rrank", rank2);
        }
        
        public static async ETTask MSG_G2CS_GODREGION_REMOVE_BATTLE(this ZoneGodRegionComponent self, DData args)
        {
            // Removes a battle by id; unknown ids are ignored by RemoveBattle.
            var id = args.QueryLong("id");
            self.RemoveBattle(id);
        }
        
        /// <summary>
        /// 获取庭主数据
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<DData> CMD_G2CS_GODREGION_HOST_DATA(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            // The caller's id is converted with UID() so it can be compared with the string guids
            // stored in Hosts and in request lists.
            var me = args.QueryLong("me").UID();
            return await self.GetHostList(me);
        }

        /// <summary>
        /// 请求庭主排行数据
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_HOST_ALL_DATA(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            
            // 如果我自己是庭主
            var hosts = self.Data.Hosts;
            // Hosts see their own panel with request count. Blessing players see the panel of the
            // host they are attached to. Everyone else gets the host list.
            if (hosts.Contains(me))
            {
                return await self.GetHostAndBless(hosts.GetMember(me), true);
            }

            var bless = self.Data.Blesses.GetMember(me);
            if (bless != null)
            {
                // A bless's Slot is the host rank it was placed under, so it is used here as the
                // host key.
                return await self.GetHostAndBless(hosts.GetMember(bless.Slot), false);                
            }
            return await self.GetHostList(me);
        }
        
        /// <summary>
        /// 提前神域祈福结束
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<DData> CMD_G2CS_GODREGION_OVER_BLESSING(this ZoneGodRegionComponent self, DData args)
        {
            // Ends the caller's bless early and returns what it earned; any senior rent is still
            // credited to the host inside Balance.
            var me = args.QueryLong("me").UID();
            var bless = self.Data.Blesses.GetMember(me);
            if (bless is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_Blessing");
            }
            
            var (gold, essence) = self.ManualBalanceBless(bless);
            return new DData("g", gold, "e", essence);
        }
        
        /// <summary>
        /// 祈福庭主
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<DData> CMD_G2CS_GODREGION_TO_GUARD(this ZoneGodRegionComponent self, DData args)
        {
            //(1)神域赛季已完结/不在赛季期间
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }
            
            // A player can hold only one bless. Senior and normal blesses are reported with
            // different errors so the client can tell which kind blocks the new one.
            var me = args.QueryLong("me").UID();
            var blesses = self.Data.Blesses;
            var bless = blesses.GetMember(me);
            if (bless is not null)
            {
                if (bless.IsSenior)
                {
                    return ResponseUtil.CommonError("GodRegion_In_Prayer");
                }
                
                return ResponseUtil.CommonError("GodRegion_In_Guard");
            }

            // The target host is chosen by rank, and a rank with no host is rejected.
            var rank = args.QueryInt("rank");
            var host = self.Data.Hosts.GetMember(rank);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }

            int normal = blesses.GetNormalNum(rank);
            // A host accepts at most 20 normal blesses. When full, the current count is returned
            // with a message instead of an error.
            if (normal >= 20)
            {
                return new DData("normal", normal, "msg", "GodRegion_Max_Guard");
            }
            
            // Normal blesses take the client-sent addition directly and need no host approval; the
            // host is then notified.
            self.AddBless(me, rank, DateMgr.Game.Now, args.QueryFix64("add"), false);
            Api.Zone.PostDist(host.ActorId, (ushort)ERouteId.ZONE_HINTOFF_POST_MESSAGE,
                new DData("id", host.ActorId));
            return await self.GetHostAndBless(host);
        }
        
        /// <summary>
        /// 祈求光辉
        /// </summary>
        /// <param name="self"></param>
        public static async ETTask<DData> CMD_G2CS_GODREGION_REQUEST_GRAYER(this ZoneGodRegionComponent self, DData args)
        {
            //(1)神域赛季已完结/不在赛季期间
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            // Asks a host for a senior bless. A player already holding a senior bless cannot
            // request again. A player with a normal bless may request, and it is replaced if
            // accepted.
            var rank = args.QueryInt("rank");
            var host = self.Data.Hosts.GetMember(rank);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }

            var me = args.QueryLong("me").UID();
            
            var blesses = self.Data.Blesses;
            var bless = blesses.GetMember(me);
            if (bless is { IsSenior: true })
            {
                return ResponseUtil.CommonError("GodRegion_In_Prayer");
            }

            var requests = host.Request;
            if (requests is not null && requests.Contains(me))
            {
                return ResponseUtil.CommonError("GodRegion_Prayer_Exist");
            }
            
            // The senior cap per host comes from the reward config for that rank; when it is
            // reached the count is returned with a message.
            var config = GodRegionBlessingRewardConfigCategory.Instance.Get(rank);
            var senior = blesses.GetSeniorNum(rank);
            if (senior >= config.Prayer)
            {
                return new DData("senior", senior, "msg", "GodRegion_Prayer_Max");
            }
            
            int auth = host.Auth;
            // When the host's auth setting, given the friend and legion flags, needs no approval,
            // the player is placed immediately instead of being queued.
            if (ZoneGodConfig.IsNoAuth(auth, args.QueryBoolean("friend"), args.QueryBoolean("legion")))
            {
                var result = new DData();
                // An existing normal bless is settled first and its amounts are returned in the
                // same response.
                if (bless is not null)
                {
                    // 提前结算普通祈福
                    var (dg, de) = self.ManualBalanceBless(bless);
                    result.Set("g", dg);
                    result.Set("e", de);
                }
                
                // Pending requests to any host are dropped, because the player now holds a senior
                // bless.
                self.RemoveRequest(me);
                self.AddBless(me, rank, DateMgr.Game.Now, args.QueryFix64("add"), true);
                Api.Zone.PostDist(host.ActorId, (ushort)ERouteId.ZONE_HINTOFF_POST_MESSAGE,
                    new DData("id", host.ActorId));
                var info = await self.GetHostAndBless(host);
                result.Copy(info);
                return result;
            }

            // This limit and the level check apply only to queued requests, not to immediate
            // placement.
            if (requests != null && requests.Count >= MAX_PRAYER)
            {
                return ResponseUtil.CommonError("GodRegion_Prayer_List_Max");
            }
            
            // 资质校验
            if (!ZoneGodConfig.AuthLevel(auth, args.QueryInt("level")))
            {
                return ResponseUtil.CommonError("GodRegion_No_Prayer_Condition");
            }
            
            // A host with no list gets a new one, which is assigned back so the first request is
            // kept.
            requests ??= new List<string>();
            requests.Add(me);
            host.Request = requests;

            var request = new DData(2);
            request.Set("id", host.ActorId);
            request.Set("num", requests.Count);
            // The host is told the new pending count.
            Api.Zone.PostDist(host.ActorId, (ushort)ERouteId.ZONE_GOD_REQUEST_POST_MESSAGE, request);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 获取玩家祈福排行数据
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_HOST_REQUEST(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            // Only hosts can read their request list. Each guid is turned into a figure entry and
            // resolved in one batch.
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }
            
            var requests = host.Request;
            if (requests is not null && requests.Count > 0)
            {
                var data = new List<RoleFigureInfo>(requests.Count);
                foreach (var request in requests)
                {
                    data.Add(RoleFigureInfo.Create(request));
                }
                await Api.Figure.ResolveAsync(data);
                
                var result = new DData(2);
                result.Set("list", data);
                // The count is read from host.Request, the same list that was iterated above.
                result.Set("num", host.Request.Count);
                return result;
            }
            
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 设置祈福资质内容
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_HOST_REQUEST_SETING(this ZoneGodRegionComponent self, DData args)
        {
            var me = args.QueryLong("me").UID();
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }
            // Stores the new approval setting as given; it affects later requests only, not ones
            // already queued.
            host.Auth = args.QueryInt("auth");
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 神域庭主同意祈求光辉
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }
            
            // Accepts one queued request. The target must still be in this host's list, and the
            // senior cap is checked before anything changes.
            var requests = host.Request;
            if (requests is null || requests.Count == 0)
            {
                return new DData("num", 0, "msg", "GodRegion_No_Requests");
            }
            
            var target = args.QueryLong("target").UID();
            if (!requests.Contains(target))
            {
                return new DData("num", requests.Count, "msg", "GodRegion_No_Requests");
            }

            var blesses = self.Data.Blesses;
            int rank = host.Rank;
            var config = GodRegionBlessingRewardConfigCategory.Instance.Get(rank);
            if (blesses.GetSeniorNum(rank) >= config.Prayer)
            {
                return ResponseUtil.CommonError("GodRegion_Prayer_Max");
            }
            
            // The target's requests are removed from every host before the senior check. A target
            // who became senior elsewhere therefore loses this request too, and gets No_Agree.
            self.RemoveRequest(target);
            
            var bless = blesses.GetMember(target);
            if (bless is { IsSenior: true })
            {
                return new DData("num", requests.Count, "msg", "GodRegion_No_Agree");
            }

            // A normal bless is settled and pushed before the senior bless replaces it.
            if (bless != null)
            {
                self.ForceBalanceBless(bless);
            }
            // Added with zero addition; the real value is fetched afterwards.
            self.AddBless(target, rank, DateMgr.Game.Now, Fix64.zero, true);
            
            // 这个设计上寻求结果时玩家不在线，赐福就固定不了了，只能提前查询
            var addition = await Api.Player.GetAttrAsync(target, "GodRegionAddition");
            // The bless is looked up again after the await, because it may have been settled or
            // replaced while the call was pending; the addition is applied only if it still
            // exists.
            bless = blesses.GetMember(target);
            if (bless != null)
            {
                bless.Addition = addition;
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 神域庭主拒绝祈求光辉
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_REQUEST_GRAYER_REFUES(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }
            
            // Removing a guid that is not queued still returns the current count, and a missing
            // list counts as 0.
            var requests = host.Request;
            var target = args.QueryLong("target").UID();
            if (requests is not null)
            {
                if (requests.Remove(target))
                {
                    host.Request = requests;
                }
            }

            int num = requests is null ? 0 : requests.Count;
            return new DData("num", num);
        }

        /// <summary>
        /// 祈求光辉全部处理
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_REQUEST_GRAYER_ARGEE_REFUES_ALL(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }

            var rank = host.Rank;
            var requests = host.Request;
            if (requests is not null && requests.Count > 0)
            {
                // The list is detached up front. Every pending request is therefore cleared
                // whether it is refused, accepted, or skipped after the loop stops.
                host.Request = null;
                bool refuse = args.QueryBoolean("refuse");
                // When refusing, nothing else happens. When accepting, requests are placed in
                // queue order until the senior cap is reached.
                if (!refuse)
                {
                    var blesses = self.Data.Blesses;
                    var config = GodRegionBlessingRewardConfigCategory.Instance.Get(rank);
                    for (int i = 0; i < requests.Count; i++)
                    {
                        // Re-checked on each pass, because the awaits below can let the season
                        // timer end the season partway through the list.
                        if (!self.InSeason()) break;
                        // Stops at the cap; later requests in the list are dropped without
                        // placement, since Request was already cleared.
                        if (blesses.GetSeniorNum(rank) >= config.Prayer) break;
                        
                        var target = requests[i];
                        // Also clears this target's requests to other hosts.
                        self.RemoveRequest(target);
                        
                        var bless = blesses.GetMember(target);
                        // Targets already holding a senior bless are skipped.
                        if (bless is { IsSenior: true })
                        {
                            continue;
                        }
                        
                        // Same per-target sequence as the single accept: settle a normal bless,
                        // add a senior one with zero addition, then fetch the addition and
                        // re-look-up the bless before setting it.
                        if (bless != null)
                        {
                            self.ForceBalanceBless(bless);
                        }
                        self.AddBless(target, rank, DateMgr.Game.Now, Fix64.zero, true);
                        
                        // 这个设计上寻求结果时玩家不在线，赐福就固定不了了，只能提前查询
                        var addition = await Api.Player.GetAttrAsync(target, "GodRegionAddition");
                        bless = blesses.GetMember(target);
                        if (bless != null)
                        {
                            bless.Addition = addition;
                        }
                    }
                }
            }

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 取消祈求光辉
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_REQUEST_GRAYER_CANCEL(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var rank = args.QueryInt("rank");
            var host = self.Data.Hosts.GetMember(rank);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }
            
            var me = args.QueryLong("me").UID();
            var requests = host.Request;
            // Only a successful removal writes the list back and notifies the host of the new
            // count; cancelling a request that is not queued returns success silently.
            if (requests is not null && requests.Remove(me))
            {
                host.Request = requests;
                
                var data = new DData(2);
                data.Set("id", host.ActorId);
                data.Set("num", requests.Count);
                Api.Zone.PostDist(host.ActorId, (ushort)ERouteId.ZONE_GOD_REQUEST_POST_MESSAGE, data);
            }
            
            return ResponseUtil.Success;
        }
        
        /// <summary>
        /// 获取展示页的信息
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_GET_SHOW_DATA(this ZoneGodRegionComponent self, DData args)
        {
            var me = args.QueryLong("me").UID();
            
            var blesses = self.Data.Blesses;
            // Has no season check. A host gets its counts and request number, a blessing player
            // gets bless kind and start time, and anyone else gets an empty object.
            var host = self.Data.Hosts.GetMember(me);
            if (host is not null)
            {
                var host2 = new ZoneGodHostRole();
                host2.ActorId = host.ActorId;
                host2.Rank = host.Rank;
                host2.Auth = host.Auth;
                host2.NormalNum = blesses.GetNormalNum(host2.Rank);
                host2.SeniorNum = blesses.GetSeniorNum(host2.Rank);
                var requests = host.Request;
                host2.RequestNum = requests is null ? 0 : requests.Count;

                return new DData("host", host2);
            }
            
            var bless = blesses.GetMember(me);
            if (bless is not null)
            {
                return new DData("senior", bless.IsSenior, "time", bless.Time);
            }

            return new DData();
        }

        /// <summary>
        /// 显示庭主奖励
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_SHOW_HOST_REWARD(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }

            // Reports accrued rent without changing it.
            return new DData("g", host.Gold, "e", host.Essence);
        }
        
        /// <summary>
        /// 领取庭主奖励
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_GET_HOST_REWARD(this ZoneGodRegionComponent self, DData args)
        {
            if (!self.InSeason())
            {
                return ResponseUtil.CommonError("GodRegion_No_Season");
            }

            var me = args.QueryLong("me").UID();
            var host = self.Data.Hosts.GetMember(me);
            if (host is null)
            {
                return ResponseUtil.CommonError("GodRegion_No_HostData");
            }

            // Amounts are captured before zeroing, so the caller receives exactly what is cleared.
            // A daily BalanceHost in between would already have paid and zeroed them.
            var result = new DData("g", host.Gold, "e", host.Essence);
            host.Gold = 0;
            host.Essence = 0;
            return result;
        }
        
        /// <summary>
        /// 同步入团数据
        /// </summary>
        public static async ETTask<DData> CMD_G2CS_GODREGION_SYNC_DATA(this ZoneGodRegionComponent self, DData args)
        {
            int cookie = args.QueryInt("cookie");
            // The cookie must match the timer's loop count; a mismatch returns an error with an
            // empty key.
            if (cookie != self.Timer.Loops)
            {
                return ResponseUtil.CommonError("");
            }

            var me = args.QueryLong("me").UID();
            
            var server = ETModel.App.Config.CrossServer;
            // During the current loop's window the rank and host data are returned. During the
            // previous loop's window only host rank is returned. Otherwise an error is returned.
            if (server.IsWorking(self.Timer.StartTime))
            {
                var data = new DData(3);
                data.Set("cookie", cookie);
                var rank = self.Data.Regions.GetRank(me);
                data.Set("rank", rank);
                var host = self.Data.Hosts.GetMember(me);
                if (host is not null)
                {
                    data.Set("host", host.Rank);
                }
                return data;
            }

            if (server.IsWorking(self.Timer.PrevLoopsTime))
            {
                var data = new DData(1);
                var host = self.Data.Hosts.GetMember(me);
                if (host is not null)
                {
                    data.Set("host", host.Rank);
                }
                return data;
            }
            
            return ResponseUtil.CommonError("");
        }
        #endregion
    }
}
