/*
 * Tracks the current daily boss period on game servers as Version, the boss start time from
 * DailyBossConfig, and keeps each role's DailyBossInfo aligned with it. Awake seeds Version. The
 * daily event, a backward time shift or ResetAsync recompute it through UpdateVersion, which
 * re-syncs every online player only when the value actually changed. Roles are also synced when
 * they enter the world. TryAddDamageAsync records one boss fight: its counters, rewards, a zone
 * post and, except for sweeps, the role's best step and damage plus rank entries.
 */
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class DailyBossComponentAwakeSystem : AwakeSystem<DailyBossComponent>
    {
        public override void Awake(DailyBossComponent self)
        {
            self.Awake();
        }
    }

    [Event("Daily")]
    public class Event_DailyBoss_Day : AEvent
    {
        public override void Run()
        {
            // Only game processes handle the daily roll: the component and the players it syncs
            // live there (the zone's roll is Event_ZoneDailyBossDay).
            if (!App.AppType.Is(AppType.GameServer))
                return;
            DailyBossComponent.Instance.OnDailyEvent();
        }
    }

    public static class DailyBossComponentSystem
    {
        public static void Awake(this DailyBossComponent self)
        {
            self.Version = DailyBossConfig.GetBossStartTime();
        }

        public static async ETTask ResetAsync(this DailyBossComponent self)
        {
            // Both rankings are dropped under the old Version before UpdateVersion replaces it;
            // doing it afterwards would target the new period.
            await Api.Rank.DropAsync(18, self.Version);
            await Api.Rank.DropAsync(1017, self.Version);
            self.UpdateVersion();
        }

        public static void Broadcast(this DailyBossComponent self)
        {
            PlayerComponent.Instance.BroadcastAction(role => { self.Sync(role); }, "DailyBossInfo");
        }

        public static void Sync(this DailyBossComponent self, Role role)
        {
            // A Version of zero or less leaves the role untouched.
            long version = self.Version;
            if (version > 0)
            {
                DailyBossInfo info = role.DailyBossInfo;
                if (info.StartTime > 0)
                {
                    // A role already holding a start time is only refreshed when it belongs to a
                    // different period.
                    if (info.StartTime != version)
                    {
                        info.StartTime = version;
                        info.UpdateInfo();
                    }
                }
                else
                {
                    // A role with no start time adopts the current one. A stored balance time is
                    // then compared with the one derived from Version, UpdateInfo runs only on a
                    // mismatch, and the balance time is cleared in either case.
                    info.StartTime = version;
                    if (info.BalanceTime > 0)
                    {
                        var balance = DailyBossConfig.ToBalanceTime(version);
                        if (info.BalanceTime != balance)
                        {
                            info.UpdateInfo();
                        }
                        info.BalanceTime = 0;
                    }
                }
            }
        }

        public static async ETTask TryAddDamageAsync(this DailyBossComponent self, Role role, int step, long damage, bool isSweep = false)
        {
            var info = role.DailyBossInfo;
            info.AccuDamage += damage;
            info.BattleUse++;
            role.AddTaskRecord(1023, 1);
            role.AddWeeklyTaskProg(2006, 1);

            role.AddThemeProg(11, 1);

            #region 发奖励

            // Every step from 1 up to the one reached pays its own reward, so reaching step 3 pays
            // configs 1, 2 and 3. The loop stops at the first step with no config. Reward is read
            // as id and count pairs.
            for (int n = 1; n <= step; n++)
            {
                var config = DailyBossConfigCategory.Instance.GetConfig(n);
                if (config == null)
                    break;
                var reward = config.Reward;
                for (int i = 0; i < reward.Length; i += 2)
                {
                    role.GiveBonus(reward[i], reward[i + 1], "每日Boss");
                }
            }

            #endregion

            Api.Zone.PostZone(self.Version, IMSGID.MSG_G2CS_ZONE_DAILYBOSS_ADD_DAMAGE
                , new DData("damage", damage, "version", self.Version));
            // 扫荡不统计
            if (!isSweep)
            {
                if (info.BossStep < step)
                    info.BossStep = step;
                // Ranks are only written when this fight beats the role's stored best, so they
                // hold each role's best single damage.
                if (info.BossDamage < damage)
                {
                    info.BossDamage = damage;
                    // 更新排行榜
                    await Api.Rank.TryInsertAsync(role, 18, damage, info.StartTime);
                    if (info.IsZoneOpen(App.OpenTime))
                    {
                        await Api.Rank.TryInsertAsync(role, 1017, damage, info.StartTime);
                    }
                }
                TA.LogDailyBoss(role, 500, new DData("damage", damage));
            }
            else
            {
                TA.LogDailyBoss(role, 501, null);
            }
        }

        public static void OnShiftTime(this DailyBossComponent self, bool backward)
        {
            // A forward shift leaves Version unchanged here.
            if (backward)
                self.UpdateVersion();
        }

        public static void OnDailyEvent(this DailyBossComponent self)
        {
            self.UpdateVersion();
        }

        static void UpdateVersion(this DailyBossComponent self)
        {
            var version = DailyBossConfig.GetBossStartTime();
            // The comparison keeps repeated triggers within the same period from re-broadcasting
            // to every player.
            if (self.Version != version)
            {
                self.Version = version;
                self.Broadcast();
            }
        }
    }

    #region 事件

    [AsyncEventAttribute]
    public class EnterWorld_DailyBoss : AAsyncEvent<AsyncEvent.EnterWorld>
    {
        protected override async ETTask Run(AsyncEvent.EnterWorld arg)
        {
            DailyBossComponent.Instance.Sync(arg.Role);
            await ETTask.CompletedTask;
        }
    }

    #endregion
}
