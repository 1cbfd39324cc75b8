/*
 * Settles idle exploration for a role and turns the elapsed time into item rewards. Balance
 * measures the time since the last settle point, capped at the role's max explore time.
 * ExploreUpdate then runs each enabled config group for the role's chapter and level through a
 * TimeProduct built from that group's stored progress. AddReward and AddItem expand the produced
 * counts into concrete items, which are collected in ExploreInfo.Rewards and mirrored into Items.
 * ExploreBonus grants that collected set, mails board points above the idle cap and clears it. The
 * quick and ahead variants compute a one-off reward set for a given time and grant it at once.
 */
using System;

using ETModel;
using static ETHotfix.ExploreConfigCategory;

namespace ETHotfix
{
    public static class ExploreInfoExtension
    {
        /// <summary>
        /// Localized once, when the class is first used; ExploreBonus uses both for the board point
        /// overflow mail.
        /// </summary>
        static readonly string Mail_BoardPointsFullTitle = Mail.Localize("Mail_BoardPointsFullTitle");
        static readonly string Mail_BoardPointsFullContent = Mail.Localize("Mail_BoardPointsFullContent");

        /// <summary>
        /// Settles pending idle time into Rewards before checking, so the answer covers rewards
        /// accrued up to now and not only those from the last settle.
        /// </summary>
        public static bool IsEmpty(this ExploreInfo self)
        {
            self.Domain.ExploreBalance();
            return self.Rewards.Count == 0;
        }

        /// <summary>
        /// Returns false while exploration is locked. Balance(true) moves the stored settle point
        /// forward. With force set, the update runs even when nothing accrued, and the method then
        /// returns true whatever the count.
        /// </summary>
        public static bool ExploreBalance(this Role self, bool force = true)
        {
            if (!self.IsUnlock(UnlockKind.Explore))
            {
                return false;
            }

            int times = self.Explore.Balance(true);
            // The non-short-circuit | evaluates both sides; both are plain values here, so it
            // behaves like ||.
            if (times > 0 | force)
            {
                self.ExploreUpdate(times);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the rewards earned over `second` (the count returned by Balance) to the stored
        /// reward set and advances each group's progress. A group whose config needs a theme is
        /// skipped while that theme is missing or expired. An exception stops the loop and is only
        /// logged; groups handled before it keep their added rewards and new progress.
        /// </summary>
        public static void ExploreUpdate(this Role self, int second)
        {
            bool addItem = false;
            var explore = self.Explore;
            var rewards = explore.Rewards;

            try
            {
                var (chapter, level) = explore.GetChapterLevel();
                foreach (var group in ExploreConfigCategory.Instance.GetGroups())
                {
                    if (group.Disable) continue;

                    var config = group.GetConfig(chapter, level);
                    if (null == config) continue;

                    if (config.UnlockTheme > 0)
                    {
                        var theme = self.GetThemeByType(config.UnlockTheme);
                        if (null == theme || theme.IsExpired()) continue;
                    }

                    // Each group keeps its own leftover progress, so a partial interval carries
                    // over to the next settle instead of being lost.
                    var initial = explore.GetProgress(group.Id);
                    var product = self.Update(config, chapter, level, initial, second);
                    if (self.AddReward(config, rewards, ref product))
                    {
                        addItem = true;
                    }

                    // Progress is written back only when it changed.
                    if (explore.GetProgress(group.Id) != product.Progress)
                    {
                        explore.SetProgress(group.Id, product.Progress);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            // Items is refreshed once after all groups, and only if at least one group produced a
            // reward.
            if (addItem)
            {
                explore.SyncItems();
            }
        }

        /// <summary>
        /// Mirrors Rewards into Items, reusing the existing DData when one is present and creating
        /// it only when Items is null.
        /// </summary>
        public static void SyncItems(this ExploreInfo self)
        {
            var items = self.Items ?? new DData();
            self.Rewards.Export(items);
            self.Items = items;
        }

        /// <summary>
        /// Pass sync as false to add several rewards and then call SyncItems once at the end.
        /// </summary>
        public static void AddReward(this ExploreInfo self, int classId, int num, bool sync = true)
        {
            self.Rewards.Add(classId, num);
            if (sync)
            {
                self.SyncItems();
            }
        }

        /// <summary>
        /// Grants the collected idle rewards and then resets them. Board points above the idle cap
        /// are mailed only once BalanceValue has reached 28800 (3600 * 8). Counters, theme progress
        /// and the log run after the grant. The log reads BalanceValue before ExploreClear zeroes
        /// it, so clearing must stay after them.
        /// </summary>
        public static void ExploreBonus(this Role self)
        {
            var info = self.Explore;

            const long threshold = 3600L * 8;
            if (info.BalanceValue >= threshold)
            {
                //此次探索获得
                long num = info.Rewards.GetAmount(ItemClass.BoardPoints);
                int max = self.Player.GetMaxRewardBoardPoints();//挂机能领取的最大
                // The part of the claimed board points that the grant below, capped at the idle
                // cap, does not give: stored plus claimed above the cap, at most the claimed
                // amount. For example, holding 900 with 300 pending and a cap of 1000 mails 200
                // (100 are given); holding 1200 mails all 300.
                long total = Math.Min(self.GetItemNum(ItemClass.BoardPoints) + num - max, num);
                if (total > 0)
                {
                    var mail = Mail.Personal.Create(Mail_BoardPointsFullTitle, Mail_BoardPointsFullContent);
                    var config = ItemConfigCategory.Instance.GetItemType(ItemClass.BoardPoints);
                    mail.SetAttach(BonusInfo.Build(config, Convert.ToInt32(total), ItemClass.BoardPoints), "背包溢出");
                    MailComponentSystem.Post(mail, self.Guid);
                }
            }

            // The full reward set is still given here; the board points in it only up to the
            // idle cap, so the mail above carries the rest.
            GiveBonus(self, info.Rewards, "探索");
            self.AddDailyTaskProg(TaskPoolConfig.DailyExploreBonus, 1);
            self.AddRecord(DataRecordType.ExploreTimes, 1);

            // Read before ExploreClear resets BalanceValue; reaching the role's max explore time
            // is logged as a flag.
            int times = info.BalanceValue;
            int maxTimes = self.GetExploreMaxTime();
            var (chapter, level) = info.GetChapterLevel();
            TA.LogExplore(self.Player, chapter, level, times, info.ReceiveTime, times >= maxTimes);
            self.AddThemeProg(WelfareTypes.OnlineTimes, 1); ;
            // resetTime false keeps BalanceTime, so accrual continues from the last settle point
            // instead of restarting.
            self.ExploreClear(false);
            self.Player.UpdateExploreBonusPush();
        }

        /// <summary>
        /// 清空
        /// </summary>
        /// <param name="self"></param>
        /// <param name="resetTime"></param>
        public static void ExploreClear(this Role self, bool resetTime = false)
        {
            var info = self.Explore;
            // With resetTime the settle point is zeroed too; otherwise only the accrued value and
            // the rewards are dropped.
            if (resetTime)
            {
                info.BalanceTime = 0;
            }

            info.BalanceValue = 0;
            info.Rewards.Clear();

            // Items is emptied in place rather than replaced, so it stays non-null if it was set.
            var items = self.Explore.Items;
            if (items != null)
            {
                items.Clear();
                self.Explore.Items = items;
            }
        }

        /// <summary>
        /// Grants `time` worth of exploration at the current chapter and level right away. Pending
        /// idle time is settled first, without forcing, so the stored progress read below is
        /// current. The quick rewards continue from that stored progress and write it back, but
        /// they go straight to the role instead of into Explore.Rewards.
        /// </summary>
        public static void ExploreQuick(this Role self, int time, string logFrom)
        {
            self.ExploreBalance(false);

            var rewards = new RewardInfos();
            var info = self.Explore;
            var (chapter, level) = info.GetChapterLevel();

            foreach (var group in ExploreConfigCategory.Instance.GetGroups())
            {
                if (group.Disable) continue;

                var config = group.GetConfig(chapter, level);
                if (null == config) continue;

                var initial = info.GetProgress(group.Id);
                var product = self.Update(config, chapter, level, initial, time);
                self.AddReward(config, rewards, ref product);

                if (product.Progress != initial)
                {
                    info.SetProgress(group.Id, product.Progress);
                }
            }

            GiveBonus(self, rewards, logFrom);
            // The local reward set is disposed once granted and is not kept after this call.
            rewards.Dispose();
            self.OnExploreQuick(chapter, level, time, false);
        }

        /// <summary>
        /// 快速探索完成
        /// </summary>
        /// <param name="self"></param>
        /// <param name="chapter"></param>
        /// <param name="level"></param>
        /// <param name="time"></param>
        /// <param name="bypast">是否补网探索</param>
        public static void OnExploreQuick(this Role self, int chapter, int level, int time, bool bypast)
        {
            // Counts the quick exploration for daily tasks, records, theme progress and global
            // attributes; bypast only selects which log entry is written.
            self.AddDailyTaskProg(TaskPoolConfig.DailyExploreQuick, 1);
            self.AddTaskRecord(DataRecordType.ExploreQuick, 1);
            self.AddThemeProg(WelfareTypes.ExploreQuickTimes, 1); ;
            self.AddThemeProg(WelfareTypes.AheadExploreTimes, 1); ;
            self.Player.AddGlobalAttrRecord(GlobalAttrRequire.UseQuickExplore, 1);
            self.Player.RefreshRecordPowerChip("ExtBonus", GlobalAttrRequire.UseQuickExplore);
            if (bypast)
            {
                TA.LogQuickExplore2(self.Player, chapter, level, time);
            }
            else
            {
                TA.LogQuickExplore(self.Player, chapter, level, time);
            }
        }

        /// <summary>
        /// Computes rewards for an explicit chapter and level starting from zero progress and
        /// leaves the stored per-group progress untouched, so partial intervals never carry over
        /// between calls. With noExp, configs of type 2 are skipped; BaseProduct maps that type to
        /// GetExploreOnceExp.
        /// </summary>
        public static void ExploreQuick(this Role self, int chapter, int level, int time, string logFrom, bool noExp = false)
        {
            var rewards = new RewardInfos();
            foreach (var group in ExploreConfigCategory.Instance.GetGroups())
            {
                if (group.Disable) continue;

                var config = group.GetConfig(chapter, level);
                if (null == config) continue;

                //跳过经验
                if (noExp && config.Type == 2) continue;

                // Starting from 0 means a leftover fraction of an interval pays out only through
                // the Random bonus in Update.
                var product = self.Update(config, chapter, level, 0, time);
                self.AddReward(config, rewards, ref product);
            }

            GiveBonus(self, rewards, logFrom);
            rewards.Dispose();
        }

        /// <summary>
        /// Runs the same one-off computation as ExploreQuick with experience skipped, then writes
        /// its own log entry.
        /// </summary>
        public static void ExploreAhead(this Role self, int chapter, int level, int time, string logFrom)
        {
            self.ExploreQuick(chapter, level, time, logFrom, true);
            TA.LogAheadExplore(self.Player, chapter, level, time);
        }

        /// <summary>
        /// Grants both the base and the extra reward maps, casting each amount to int.
        /// </summary>
        static void GiveBonus(this Role self, RewardInfos rewards, string logFrom)
        {
            foreach (var info in rewards.Rewards.Values)
            {
                self.GiveBonus(info.Id, (int)info.Num, logFrom, info.MagicType, info.IID);
            }
            foreach (var info in rewards.ExtRewards.Values)
            {
                self.GiveBonus(info.Id, (int)info.Num, logFrom, info.MagicType, info.IID);
            }
        }


        /// <summary>
        /// 增加奖励
        /// </summary>
        /// <param name="self"></param>
        /// <param name="config"></param>
        /// <param name="rewards"></param>
        /// <param name="product"></param>
        /// <returns></returns>
        static bool AddReward(this Role self, ExploreConfig config, RewardInfos rewards, ref TimeProduct product)
        {
            // Adds the base amount, times * Product, with magicType 0. For a config not tied to a
            // theme, a profit chance can repeat some of the times, and count *
            // BaseProduct(Product) minus the base amount is added as MagicType.Free. Example: 5
            // times at 10 each gives 50; if 2 extra rolls succeed and BaseProduct(10) returns 12,
            // then 7 * 12 - 50 = 34 is added free. Returns true once the base amount is added,
            // even when there is no extra.
            int times = product.Times;
            if (times == 0) return false;

            //额外加成
            int count = times;
            // Runs a per-time amount through the role's modifier for the config type. Other types
            // keep the value unchanged, so their extra is just (count - times) * Product.
            int BaseProduct(Role role, ExploreConfig i, int value)
            {
                switch (i.Type)
                {
                    case 1: return role.GetExploreOnceGold(value);
                    case 2: return role.GetExploreOnceExp(value);
                    case 3: return role.GetExploreOnceUnitExp(value);
                    case 4: return role.GetExploreOnceDust(value);
                    case 5: return role.GetExploreOnceDiamond(value);
                    case 6: return role.GetExploreOnceBoxChip(value);
                    default: return value;
                }
            }

            string prop = null;
            int value1 = times * product.Product;
            // A non-positive product adds nothing, so the caller's addItem flag stays unset.
            if (value1 <= 0) return false;

            self.AddItem(config, rewards, value1, 0);
            if (config.UnlockTheme <= 0)
            {
                //额外掉落
                prop = ExploreItemType.GetDoubleAttrib(config.Type);
                // Without a doubling attribute for this type, count stays at times and only the
                // BaseProduct difference is added.
                if (null != prop)
                {
                    Fix64 extra = self.GetProfit(prop);
                    count += SelectTimes(extra, times);
                }

                int value2 = count * BaseProduct(self, config, product.Product) - value1;
                if (value2 > 0)
                {
                    self.AddItem(config, rewards, value2, MagicType.Free);
                }
            }

            return true;
        }

        /// <summary>
        /// Counts how many of `times` trials succeed for a chance value. Up to 10 trials are rolled
        /// one by one with random.True against 10000. More trials use a single random.SelectTimes
        /// call on the float value. A zero or negative chance returns 0 without rolling. A failure
        /// is logged, and the count reached so far is returned.
        /// </summary>
        static int SelectTimes(Fix64 prop, int times, RandomX random = null)
        {
            if (prop <= Fix64.zero) return 0;

            if (null == random)
            {
                random = RandomX.I;
            }

            int count = 0;
            try
            {
                if (times <= 10)
                {
                    for (int i = 0; i < times; i++)
                    {
                        if (random.True(prop, 10000))
                        {
                            count++;
                        }
                    }
                }
                else
                {
                    count = random.SelectTimes(prop.flt_value, times);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }

            return count;
        }

        /// <summary>
        /// Turns an amount into concrete reward entries, chosen by the config type.
        /// </summary>
        static void AddItem(this Role self, ExploreConfig config, RewardInfos rewards, int amount, int magicType)
        {
            switch (config.Type)
            {
                case ExploreItemType.Random:
                    {
                        // Rolls `amount` random items from the table of config.Item, with chargers
                        // included.
                        int num = amount;
                        var config1 = ItemConfigCategory.Instance.Get(config.Item);
                        var randItems = ItemConfigCategory.Instance.GetRandomItems(config1, num, containCharger: true);
                        foreach (var k in randItems)
                        {
                            rewards.Add(k.Key, k.Value, magicType);
                        }
                    }
                    break;
                // Each unit gets one roll at the green-to-blue profit chance. Converted units
                // become BlueStardust, always granted as Free, and the rest stay green. Example: 8
                // units with 3 successes give 3 blue and 5 green.
                case ExploreItemType.GreenStardust:
                    {
                        int stardusts = SelectTimes(self.GetProfit(ProfitKey.ExploreGreenStardustToBlue), amount);
                        if (stardusts > 0)
                        {
                            amount -= stardusts;
                            rewards.Add(ItemClass.BlueStardust, stardusts, MagicType.Free);
                        }

                        if (amount > 0)
                        {
                            rewards.Add(config.Item, amount, magicType);
                        }
                    }
                    break;
                // Makes one weighted item draw per full config.Num units, each draw worth
                // config.Num, and drops the remainder of the division. Example: 25 units with Num
                // 10 make 2 draws of 10 and drop 5. A negative index from Select adds nothing for
                // that draw.
                case ExploreItemType.RandomBoardChip:
                    {
                        int mod = config.Num;
                        int chips = amount / mod;
                        if (chips > 0)
                        {
                            for (int j = 0; j < chips; j++)
                            {
                                var weights = config.ItemWeights;
                                int index = RandomX.I.Select(weights, -1);
                                if (index >= 0)
                                {
                                    int item = config.Items[index];
                                    AddReward(self, rewards, item, mod, magicType);
                                }
                            }
                        }
                    }
                    break;
                // The theme found for UnlockTheme is tried as IceSnowSurprise and as
                // SpringOutingSurprise; each unexpired match adds its surprise bonus for the
                // amount.
                case ExploreItemType.ThemeIce:
                    {
                        var theme = self.GetThemeByType(config.UnlockTheme) as IceSnowSurprise;
                        if (theme != null && !theme.IsExpired())
                        {
                            var bonus = theme.GetSurpriseBonus(5, amount);
                            foreach (var info in bonus.Export())
                            {
                                rewards.Add(info.ClassId, info.Amount, magicType);
                            }
                        }

                        var theme2 = self.GetThemeByType(config.UnlockTheme) as SpringOutingSurprise;
                        if (theme2 != null && !theme2.IsExpired())
                        {
                            var bonus = theme2.GetSurpriseBonus(5, amount);
                            foreach (var info in bonus.Export())
                            {
                                rewards.Add(info.ClassId, info.Amount, magicType);
                            }
                        }
                    }
                    break;
                case ExploreItemType.ThemeSpringOuting:
                    {
                        var theme = self.GetThemeByType(config.UnlockTheme) as SpringOutingSurprise;
                        if (theme != null && !theme.IsExpired())
                        {
                            var bonus = theme.GetSurpriseBonus(5, amount);
                            foreach (var info in bonus.Export())
                            {
                                rewards.Add(info.ClassId, info.Amount, magicType);
                            }
                        }
                    }
                    break;
                // Other types give config.Item through the helper below, which may still roll it
                // into random items.
                default:
                    {
                        AddReward(self, rewards, config.Item, amount, magicType);
                        break;
                    }
            }
        }

        /// <summary>
        /// 添加道具
        /// 会做指定类型道具的转换
        /// </summary>
        /// <param name="role"></param>
        /// <param name="rewards"></param>
        /// <param name="item"></param>
        /// <param name="amount"></param>
        /// <param name="magicType"></param>
        static void AddReward(Role role, RewardInfos rewards, int item, int amount, int magicType)
        {
            // Tile items always roll random items with chargers. Chip items include chargers only
            // once the role's third board slot is unlocked. Any other item is added as it is.
            var itemConf = ItemConfigCategory.Instance.Get(item);
            //礦石随机掉落
            if (CompareUtil.Is(itemConf.ItemType, ItemType.Tile))
            {
                var randItems = ItemConfigCategory.Instance.GetRandomItems(itemConf, amount, containCharger: true);
                foreach (var k in randItems)
                {
                    rewards.Add(k.Key, k.Value, magicType);
                }
            }
            //棋盘随机掉落
            else if (CompareUtil.Is(itemConf.ItemType, ItemType.Chip))
            {
                bool index = role.IsSlotUnlock(BoardSlotIndex.Third);
                var randItems = ItemConfigCategory.Instance.GetRandomItems(itemConf, amount, containCharger: index);
                foreach (var k in randItems)
                {
                    rewards.Add(k.Key, k.Value, magicType);
                }
            }
            else
            {
                rewards.Add(item, amount, magicType);
            }
        }

        /// <summary>
        /// Builds a TimeProduct from the config's interval for this role and its product for the
        /// chapter and level, starts it at `initial` and advances it by `pass`. For a Random
        /// config, the leftover progress becomes a chance at one more time. With a Period of 600
        /// and 150 left, a draw below 150 resets progress to 0 and adds a time.
        /// </summary>
        static TimeProduct Update(this Role self, ExploreConfig config, int chapter, int level, int initial, int pass, bool additional = true)
        {
            var p = new TimeProduct(config.GetInterval(self, additional), config.GetProduct(chapter, level), initial);
            p.Update(pass);
            //随机给额外奖励
            if (config.Random && p.Progress > 0)
            {
                if (RandomX.I.Next(p.Period) < p.Progress)
                {
                    p.Progress = 0;
                    p.Times++;
                }
            }
            return p;
        }

        /// <summary>
        /// 获取上次记录的
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static (int chapter, int level) GetChapterLevel(this ExploreInfo self)
        {
            //最新当前打开的
            int chapter = self.Domain.Profile.BattleChapter;
            int level = self.Domain.Profile.BattleLevel;
            //如果当前未通过则使用上次记录的
            if (level > 1)
            {
                // Example: BattleLevel 5 gives level 4. Level 1 stays 1, and the chapter is never
                // changed.
                level--;
            }
            return (chapter, level);
        }

        /// <summary>
        /// 获取未领取的探索时间
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static int Balance(this ExploreInfo self, bool update = false)
        {
            // When the game clock is behind the stored time, the settle point is pulled back to
            // now (only with update) and nothing accrues. Otherwise TimeFactory.Balance runs with
            // a gap of 60, capped at the role's max explore time. With update, time and value are
            // stored when something accrued; otherwise only a moved time is stored. The push
            // refresh runs even without update, but the early return skips it.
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

            int timesMax = self.Domain.GetExploreMaxTime();
            const int normalGap = 60;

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
            self.Domain.Player.UpdateExploreBonusPush();
            return times;
        }


        /// <summary>
        /// These getters read the collected, not yet granted amount of one currency from Rewards.
        /// </summary>
        public static long GetGoldNum(this ExploreInfo self)
        {
            return self.Rewards.GetAmount(ItemClass.Gold);
        }

        public static long GetExpNum(this ExploreInfo self)
        {
            return self.Rewards.GetAmount(ItemClass.RoleExp);
        }
        public static long GetUnitExpNum(this ExploreInfo self)
        {
            return self.Rewards.GetAmount(ItemClass.UnitExp);
        }
        public static long GetDustNum(this ExploreInfo self)
        {
            return self.Rewards.GetAmount(ItemClass.Dust);
        }
        public static long GetDiamondNum(this ExploreInfo self)
        {
            return self.Rewards.GetAmount(ItemClass.Diamond);
        }

        /// <summary>
        /// Snapshots the previous day's quick exploration use before the daily reset. Counts carry
        /// over only when the stored daily record is at most one day behind `day`. Limits are
        /// queried for the last second of the previous day (day start - 1).
        /// </summary>
        public static void PreUpdateDaily(this ExploreInfo self, DailyData daily, int day)
        {
            if (self.Domain.IsUnlock(UnlockKind.QuickExplore))
            {
                bool continuous = day - daily.Day <= 1;
                int now = DateMgr.Game.GetDayStartTime() - 1;
                int quickTimes = continuous ? daily.ExploreQuickTimes : 0;
                int quickMaxTimes = self.Domain.GetExploreQuickMaxTimes(now);

                self.LastQuickTimes = quickTimes;
                self.LastMaxQuickTimes = quickMaxTimes;
                // Free times and the chapter are recorded only when some quick times were left
                // unused.
                if (quickTimes < quickMaxTimes)
                {
                    //免费次数
                    self.LastQuickFreeTimes = continuous ? daily.ExploreQuickFreeTimes : 0;
                    self.LastMaxQuickFreeTimes = self.Domain.GetExploreQuickFreeTimes(now);
                    var (chapter, level) = self.GetChapterLevel();
                    // Packs chapter and level into one int: chapter 3 and level 12 give 30012.
                    self.LastQuickChapter = chapter * 10000 + level;
                }
            }
        }
    }
}
