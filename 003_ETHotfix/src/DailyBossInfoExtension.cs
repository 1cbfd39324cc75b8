/*
 * Daily boss helpers: picking the next boss in the configured rotation, daily and per-round
 * counter resets, time until balance, and open checks based on weekday and server open time.
 */
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static class DailyBossInfoExtension
    {
        /// <summary>
        /// 获得下一个齐天大圣BossId
        /// </summary>
        public static int NextDailyBossID(this Player self, long time = 0)
        {
            int index = DailyBossConfig.GetBossIndex(time);
            int num = CommonConfig.DailyBossList.Length;
            // Wraps around the list: with 5 bosses and current index 4 the next index is 0.
            return DailyBossConfig.GetDailyBossId((index + 1) % num);
        }

        /// <summary>
        /// 检查每日BOSS是否开启
        /// </summary>
        public static bool IsDailyBossOpen(this Player self)
        {
            if (self.DailyBossInfo == null) return false;
            return self.DailyBossInfo.IsOpen();
        }

        public static void UpdateDaily(this DailyBossInfo self)
        {
            self.BattleUse = 0;
            self.BattleBuy = 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetBalanceTime(this DailyBossInfo self)
        {
            return DailyBossConfig.ToBalanceTime(self.StartTime);
        }

        public static int GetLeftTime(this DailyBossInfo self, long time = -1)
        {
            // Any negative time, including the default -1, means the current game time.
            if (time < 0) time = DateMgr.Game.Now;
            return (int)(self.GetBalanceTime() - time);
        }

        public static void UpdateInfo(this DailyBossInfo self)
        {
            self.AccuDamage = 0;
            // The server reward id is dropped only when the round ended with no boss damage.
            if (self.BossDamage == 0 && self.ServerRewardId > 0) self.ServerRewardId = 0;
            self.BossDamage = 0;
            self.BossStep = 0;
        }


        /// <summary>
        /// Boss是否开始，每周一不开启
        /// </summary>
        public static bool IsOpen(this DailyBossInfo self)
        {
            // Depends only on the game date; the day numbered 1 is closed.
            return DateMgr.Game.GetDayOfWeek() != 1;
        }

        /// <summary>
        /// 判断齐天大圣是否可开启（和齐天大圣开启时间有关）
        /// </summary>
        public static bool IsZoneOpen(this DailyBossInfo self, long serverOpenTime)
        {
            var config = SingleComponent<UnlockHelper>.Instance.GetConfig(UnlockKind.DailyBoss);
            // Example: UnlockValue 3 needs serverOpenTime plus 2 days (172800 seconds) to fall
            // before the balance time.
            return serverOpenTime + (config.UnlockValue - 1) * 86400 < self.GetBalanceTime();
        }
    }
}
