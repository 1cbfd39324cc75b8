/*
 * Tracks fishing level and free bait. AddExp scales experience by 1000 and raises the level
 * against each level's threshold. Balance measures elapsed time in steps of 7200, capped at
 * BaitCount * 7200. FishingUpdate turns that time into bait without letting the amount held exceed
 * the level's BaitCount. UpdateDaily resets the daily counters and then runs that settle; task
 * reward flags go through FishingInfo.TaskBonusFlag.
 */
using ETModel;

namespace ETHotfix
{
    public static class FishingInfoExtension
    {
        /// <summary>
        /// Returns the number of levels gained. Experience is stored multiplied by 1000 and is
        /// still added at the max level, where no level is gained. Example: adding 3 stores 3000;
        /// with a threshold of 2500, the level rises by one and 500 remain.
        /// </summary>
        public static int AddExp(this FishingInfo self, int exp)
        {
            int addLevel = 0;
            FishLevelConfig config = FishLevelConfigCategory.Instance.GetConfig(self.FishingLevel);
            self.FishingExp += exp * 1000;
            if (self.FishingLevel >= FishLevelConfigCategory.Instance.MaxId)
            {
                return addLevel;
            }
            // config is read again after each level gained, so every level gained in one call uses
            // its own threshold.
            do
            {
                if (self.FishingExp < config.Exp)
                {
                    break;
                }
                addLevel++;
                self.FishingLevel++;
                self.FishingExp -= config.Exp;
                config = FishLevelConfigCategory.Instance.GetConfig(self.FishingLevel);
            } while (self.FishingLevel < FishLevelConfigCategory.Instance.Count);
            return addLevel;
        }

        /// <summary>
        /// Zeroes the accrued value, and the settle time only when asked, then refreshes the
        /// fishing push.
        /// </summary>
        public static void BaitClear(this Role self, bool resetTime = false)
        {
            var info = self.FishingInfo;
            if (resetTime)
            {
                info.BalanceTime = 0;
            }
            info.BalanceValue = 0;
            self.Player.UpdateFishingPush();
        }

        /// <summary>
        /// Gives the bait produced over `second`, but only up to the level's BaitCount minus the
        /// bait held. Example: BaitCount 10 with 8 held and 5 produced gives 2. With no room, the
        /// leftover progress is reset to 0 instead of kept. BaitClear then zeroes the accrued
        /// value.
        /// </summary>
        public static void FishingUpdate(this FishingInfo self, int second)
        {
            var product = UpdateProduct(self, self.Progress, second);
            var fileConf = FishLevelConfigCategory.Instance.Get(self.FishingLevel);
            int num = self.Domain.GetItemNum(ItemClass.Bait);
            int addBait;
            if (product.Times + num > fileConf.BaitCount)
            {
                addBait = fileConf.BaitCount - num;
            }
            else
            {
                addBait = product.Times;
            }
            if (addBait <= 0)
            {
                self.Progress = 0;
            }
            else
            {
                self.Progress = product.Progress;
                self.Domain.GiveBonus(ItemClass.Bait, addBait, "钓鱼免费鱼饵");
            }
            self.Domain.BaitClear();
        }

        static TimeProduct UpdateProduct(this FishingInfo self, int initial, int pass)
        {
            // Produces one bait per 7200 of elapsed input, starting from the stored progress.
            var p = new TimeProduct(7200, 1, initial);
            p.Update(pass);
            return p;
        }

        public static int GetBaitBuyCount(this FishingInfo self)
        {
            var fileConf = FishLevelConfigCategory.Instance.GetConfig(self.FishingLevel);
            if (fileConf == null)
            {
                return 0;
            }
            // Remaining purchases for today; returns 0 when the level has no config.
            return fileConf.DailyBuy - self.BaitBuyCount;
        }

        public static int GetBaitCost(this FishingInfo self)
        {
            var fileConf = FishLevelConfigCategory.Instance.GetConfig(self.FishingLevel);
            if (fileConf == null)
            {
                return 0;
            }
            return fileConf.CostDiamond;
        }


        public static void UpdateDaily(this FishingInfo self)
        {
            // Daily counters and the accrued value are reset before settling, so the settle starts
            // from the stored time with no carried value.
            self.BaitBuyCount = 0;
            self.FreeBait = 0;
            self.BalanceValue = 0;
            if (!self.Domain.IsUnlock(UnlockKind.Fishing))
            {
                return;
            }
            int num = self.Balance(true);
            if (num <= 0)
            {
                return;
            }
            self.FishingUpdate(num);
        }

        public static int Balance(this FishingInfo self, bool update = false)
        {
            int now = DateMgr.Game.Now;
            var factory = new TimeFactory(self.BalanceValue, self.BalanceTime);
            if (now < factory.Time)
            {
                if (update)
                {
                    self.BalanceTime = now;
                }
                return 0;
            }
            // The cap equals the time needed to fill BaitCount bait at one per 7200.
            int timesMax = FishLevelConfigCategory.Instance.Get(self.FishingLevel).BaitCount * 7200;
            const int normalGap = 7200;

            int times = factory.Balance(normalGap, normalGap, timesMax, now);
            if (update)
            {
                if (times > 0)
                {
                    self.BalanceTime = factory.Time;
                    self.BalanceValue = factory.Value;
                }
                else if (factory.Time != self.BalanceTime)
                {
                    self.BalanceTime = factory.Time;
                }
            }
            self.Domain.Player.UpdateFishingPush();
            return times;
        }

        /// <summary>
        /// 是否任务奖励已领取
        /// </summary>
        /// <param name="self"></param>
        /// <param name="no"></param>
        /// <returns></returns>
        public static bool IsTaskBonused(this FishingInfo self, int no)
        {
            return FishingInfo.TaskBonusFlag.Check(self, no);
        }

        /// <summary>
        /// 设置任务奖励领取
        /// </summary>
        /// <param name="self"></param>
        /// <param name="no"></param>
        public static void SetTaskBonused(this FishingInfo self, int no)
        {
            FishingInfo.TaskBonusFlag.Set(self, no, true);
        }
    }
}
