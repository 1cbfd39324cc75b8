/*
 * Runs the cross-server daily boss cycle. The current stage start time is kept as a version on the
 * component and mirrored in ZoneWorld.I.Misc. When that start time changes, the previous stage's
 * rankings are settled, a damage target is chosen from how many weeks the main district has been
 * open, and the shared boss damage is raised to a staged floor. The daily event calls
 * TryBalanceAsync, the hourly event reapplies the fill step, and damage messages count only when
 * their version matches. Two load systems forward to other components' Load methods.
 */
using System;
using System.Linq;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class ZoneCupComponentLoadSystem : LoadSystem<ZoneCupComponent>
    {
        public override void Load(ZoneCupComponent self)
        {
            ZoneCupComponentSystem.Load(self);
        }
    }

    public static class ZoneDailyBossComponentSystem
    {
        public static async ETTask Init(this ZoneDailyBossComponent self)
        {
            await self.TryBalanceAsync();
        }

        // 时间回溯
        public static void OnShiftTime(this ZoneDailyBossComponent self, bool backward)
        {
            // Only a backward shift acts. It restarts with reset, forcing a new target, and only
            // when the recomputed start differs from Version.
            if (backward)
            {
                long startTime = DailyBossConfig.GetBossStartTime(-1);
                if (startTime != self.Version)
                {
                    self.StartAsync(startTime, true).Coroutine();
                }
            }
        }

        // 动态刷新时间
        public static async ETTask ResetAsync(this ZoneDailyBossComponent self)
        {
            // Unlike TryBalanceAsync, this restarts even when the start time equals Version, and
            // it never settles rankings.
            long startTime = DailyBossConfig.GetBossStartTime(-1);
            await self.StartAsync(startTime, true);
        }

        // 设置版本时间
        private static void SetTimeVersion(this ZoneDailyBossComponent self, long time)
        {
            // Both copies must match: TryBalanceAsync falls back to the Misc copy when the
            // component's Version is still 0.
            self.Version = time;
            ZoneWorld.I.Misc.DailyBossVersion = time;
        }

        // 数据处理
        public static void Filter(this ZoneDailyBossComponent self, CrossServerConfig server, DData profile, bool incremental)
        {
            // Both keys are filtered against the current Version.
            server.FilterWorldKey(profile, self.Version, "p3", incremental);
            server.FilterWorldKey(profile, self.Version, "p4", incremental);
        }

        // 资源结算
        public static async ETTask TryBalanceAsync(this ZoneDailyBossComponent self)
        {
            long startTime = DailyBossConfig.GetBossStartTime(-1);
            // The stage is already current, so there is nothing to settle.
            if (self.Version == startTime)
            {
                return;
            }

            long rankDate = 0;

            // The stage to settle is chosen in order. First the component's own Version, then the
            // stored Misc version, then a recorded day converted to a start time. The Misc version
            // and the recorded day are used only when they differ from the current start.
            if (self.Version > 0)
            {
                rankDate = self.Version;
            }
            else
            {
                long version = ZoneWorld.I.Misc.DailyBossVersion;
                if (version > 0)
                {
                    if (startTime != version) rankDate = version;
                }
                else if (ZoneWorld.I.Misc.DailyBossRecordDay > 0)
                {
                    long time = DailyBossConfig.ToStartTime(ZoneWorld.I.Misc.DailyBossRecordDay);
                    if (startTime != time) rankDate = time;
                    // The recorded day is cleared so it is consumed only once.
                    ZoneWorld.I.Misc.DailyBossRecordDay = 0;
                }
            }

            if (rankDate > 0)
            {
                await self.BalanceAsync(rankDate, ZoneWorld.I.Zone.DailyBossTargetId);
            }
            // Reset is true only when a previous stage was found. Otherwise the existing target is
            // kept unless its id is 0.
            await self.StartAsync(startTime, rankDate > 0);
        }

        // 阶段开始
        private static async ETTask StartAsync(this ZoneDailyBossComponent self, long startTime, bool reset)
        {
            self.SetTimeVersion(startTime);
            if (reset|| ZoneWorld.I.Zone.DailyBossTargetId == 0)
            {
                // 阶段目标
                long time = await Api.Zone.GetMainDistOpenTimeAsync(true);
                int week = DateMgr.Game.GetLocalWeek(time);
                // Weeks open is the difference of local week numbers. For example, opened in week
                // 10 and now week 13 gives 3, which looks up config 3.
                int weeks = DateMgr.Game.GetLocalWeek() - week;
                DailyBossTargetConfig config = DailyBossTargetConfigCategory.Instance.GetConfig(weeks);
                if (config == null)
                {
                    Log.Error($"[魔物入侵] 获取不到开服周数为 {weeks} 的目标伤害");
                }

                ZoneWorld.I.Zone.DailyBossDamage = 0;
                // A missing config falls back to target id 1, and damage restarts from 0.
                ZoneWorld.I.Zone.DailyBossTargetId = config?.Id ?? 1;
            }

            self.FillBossDamage(DailyBossConfig.GetFillStep(startTime), reset);
        }

        // 周期结算
        private static async ETTask BalanceAsync(this ZoneDailyBossComponent self, long rankDate, int targetId)
        {
            // Settlement is skipped when the zone was not working at the stage start.
            if (!Api.Zone.IsWorking(rankDate))
            {
                return;
            }
            
            Log.Event($"[魔物入侵] 开始执行结算： {DateMgr.Game.GetTimeDesc(rankDate, "yyyyMMddHHmmss")} | {targetId}");
            // 全服结算
            await Api.Rank.BalanceRankAsync(1017, rankDate, DailyBossConfig.ToBalanceTime(rankDate), 0);
            // 分服结算
            await Api.Rank.BalanceDistsRankAsync(18, rankDate, DailyBossConfig.ToBalanceTime(rankDate), targetId);
        }

        public static void OnDailyEvent(this ZoneDailyBossComponent self)
        {
            self.TryBalanceAsync().Coroutine();
        }
        
        public static void OnHourEvent(this ZoneDailyBossComponent self)
        {
            self.FillBossDamage(DailyBossConfig.GetFillStep(self.Version));
        }

        public static void FillBossDamage(this ZoneDailyBossComponent self, int step, bool reset = false)
        {
            // Nothing happens unless the step changed or a reset forces it. Step 0 is recorded but
            // fills nothing.
            if (reset || step != ZoneWorld.I.Misc.DailyBossStep)
            {
                ZoneWorld.I.Misc.DailyBossStep = step;
                if (step > 0)
                {
                    int percent = CommonConfig.ThemeBossFills[step - 1];
                    DailyBossTargetConfig config = DailyBossTargetConfigCategory.Instance.Get(ZoneWorld.I.Zone.DailyBossTargetId);
                    // The division by 100 happens before the multiplication, so remainders drop.
                    // For example, a target of 1,000,050 at 30% gives 10,000 × 30 = 300,000.
                    long total = ((config == null) ? (100L * MathUtil.Pow(6)) : config.GetTargetDamage()) / 100 * percent;
                    long last = ZoneWorld.I.Zone.DailyBossDamage;
                    // The fill only raises damage, never lowers it.
                    if (last < total)
                    {
                        ZoneWorld.I.Zone.DailyBossDamage = total;
                    }
                    Log.Event($"[魔物入侵] 第{step}阶段 当前伤害为{last:N}，检测补充伤害({total:N}|{percent}%)");
                }
            }
        }

        public static async ETTask MSG_G2CS_ZONE_DAILYBOSS_ADD_DAMAGE(this ZoneDailyBossComponent self, DData args)
        {
            // The message's version must equal the current stage start, or the damage is dropped.
            if (args.QueryLong("version") != self.Version)
            {
                // 跨天了，也匹配不上
                return;
            }

            DailyBossTargetConfig config = DailyBossTargetConfigCategory.Instance.Get(ZoneWorld.I.Zone.DailyBossTargetId);
            long max = (config == null) ? (100L * MathUtil.Pow(6)) : config.GetTargetDamage();
            if (ZoneWorld.I.Zone.DailyBossDamage >= max)
            {
                return;
            }
            
            long damage = args.QueryLong("damage");
            // Damage is clamped at the target. For example, max 1,000, current 900 and incoming
            // 250 give 1,000.
            ZoneWorld.I.Zone.DailyBossDamage = Math.Min(max, ZoneWorld.I.Zone.DailyBossDamage + damage);
        }
    }

    [Event("Hourly")]
    public class Event_ZoneDailyBossHour : AEvent<long, int>
    {
        public override void Run(long now, int hour)
        {
            // Only cross-server apps track the boss. The hourly step is taken from the component's
            // current Version.
            if (!AppTypeHelper.Is(App.AppType, AppType.CrossServer))
            {
                return;
            }
            ZoneDailyBossComponentSystem.OnHourEvent(SingleComponent<ZoneDailyBossComponent>.Instance);
        }
    }

    [Event("Daily")]
    public class Event_ZoneDailyBossDay : AEvent
    {
        public override void Run()
        {
            if (!AppTypeHelper.Is(App.AppType, AppType.CrossServer))
            {
                return;
            }
            ZoneDailyBossComponentSystem.OnDailyEvent(SingleComponent<ZoneDailyBossComponent>.Instance);
        }
    }

    [ObjectSystem]
    public class ZoneDanComponentLoadSystem : LoadSystem<ZoneDanComponent>
    {
        public override void Load(ZoneDanComponent self)
        {
            ZoneDanComponentSystem.Load(self);
        }
    }
}
