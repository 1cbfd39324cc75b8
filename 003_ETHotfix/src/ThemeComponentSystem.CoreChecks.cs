/*
 * Validates a role's theme (activity) requests before rewards are claimed, purchases are made,
 * draws are taken or battles are started. Each Check method returns null when the request may go
 * ahead, a message key when it is refused, and string.Empty for some refused cases. Most checks
 * begin by looking up the theme, either through role.GetTheme or from the argument, and refuse it
 * when it is missing, not opening or expired. The CheckBonus overloads test theme types and hand
 * VIP and level-VIP themes to private overloads. Two async handlers change state themselves: one
 * rewrites rally-rush bets and one settles a tower battle and pays its rewards.
 */
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 主题检查系统
    /// </summary>
    public static partial class ThemeComponentSystem
    {
        /// <see cref="ThemeComponent.CheckBonusFree(Role, int, int)"/>
        public static string CheckBonusFree(this ThemeComponent self, Role role, int themeId, int no)
        {
            // The theme comes from the role, so a themeId the role does not hold is reported the
            // same way as a theme that is closed.
            Theme theme = role.GetTheme(themeId);
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }

            // Themes without IFreeRewardable get string.Empty. That is still non-null, so the
            // request is refused with no message key.
            if (!(theme is IFreeRewardable))
            {
                return string.Empty;
            }

            // The claimed check comes before the config lookup, so a number already claimed gives
            // Activity_Bonused even when it has no config.
            if (theme.IsFreeBonused(no))
            {
                return "Activity_Bonused";
            }

            ThemeConfig config = theme.GetConfig(no);
            if (config == null)
            {
                return string.Empty;
            }

            // IsUnlock decides, from the role and theme state, whether the free reward's condition
            // is met. Null is returned only when every earlier test has passed.
            if (!config.IsUnlock(role, theme))
            {
                return "Activity_NotFinish";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckBonus(Role, int)"/>
        public static string CheckBonus(this ThemeComponent self, Role role, int themeId)
        {
            // Passing a null list selects the single-claim mode of the ref overload. It stops at
            // the first claimable number and returns role.CheckBonus for that number's rewards,
            // instead of collecting numbers.
            List<int> queryNo = null;
            return self.CheckBonus(role, themeId, ref queryNo);
        }

        /// <see cref="ThemeComponent.CheckBonus(Role, int, ref List{int})"/>
        public static string CheckBonus(this ThemeComponent self, Role role, int themeId, ref List<int> result)
        {
            // There are two modes. When result is null, the first finished, unclaimed number
            // decides the outcome through role.CheckBonus. When result is a list, every claimable
            // number up to the first unfinished one is appended to it, and null means at least one
            // was found.
            Theme theme = role.GetTheme(themeId);
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }

            if (!(theme is IPlayRewardable))
            {
                return string.Empty;
            }

            // VIP themes keep separate basic and VIP claim flags, so they go to the private
            // overload before the shared all-claimed test runs.
            if (theme is ThemeVip)
            {
                return CheckBonus(role, theme as ThemeVip, ref result);
            }

            if (theme.IsAllBonused())
            {
                return "Activity_AllBonused";
            }

            int maxNo = theme.GetMaxNo();
            // The scan starts from the number returned by BonusFlag.FirstFalse and walks upward
            // through maxNo inclusive.
            int no = Theme.BonusFlag.FirstFalse(theme, maxNo, 1);
            while (no <= maxNo)
            {
                if (!theme.IsBonused(no))
                {
                    // The loop stops at the first number that is unclaimed and unfinished, so
                    // finished numbers after it are not reached. For example, with numbers 1 to 5,
                    // 1 claimed, 2 and 3 finished, 4 unfinished and 5 finished, the list collects
                    // 2 and 3 and stops at 4.
                    if (!theme.IsFinish(no))
                    {
                        break;
                    }
                    else
                    {
                        if (result == null)
                        {
                            // In single-claim mode only the first claimable number's final bonus
                            // list is checked against the role.
                            return role.CheckBonus(theme.GetConfig(no).GetFinalBonusInfos());
                        }
                        result.Add(no);
                    }
                }
                no += 1;
            }

            // Reaching this point in single-claim mode means no claimable number was found,
            // because result is still null.
            if (result == null || result.Count <= 0)
            {
                return "Activity_NoBonus";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckBonus(Role, ThemeVip, ref List{int})"/>
        private static string CheckBonus(Role role, ThemeVip theme, ref List<int> result)
        {
            // A role that is not VIP walks the basic claim flags and checks only the basic bonus
            // info.
            if (!theme.IsVip)
            {
                if (theme.IsAllBonused())
                {
                    return "Activity_AllBonused";
                }

                int maxNo = theme.GetMaxNo();
                int no = Theme.BonusFlag.FirstFalse(theme, maxNo, 1);
                while (no <= maxNo)
                {
                    if (!theme.IsBonused(no))
                    {
                        if (!theme.IsFinish(no))
                        {
                            break;
                        }
                        else
                        {
                            if (result == null)
                            {
                                return role.CheckBonus(theme.GetConfig(no).GetBasicBonusInfo());
                            }
                            result.Add(no);
                        }
                    }
                    no += 1;
                }
            }
            else
            {
                // A VIP role walks the separate VIP flags, starting from VipBonusFlag.FirstFalse,
                // so numbers whose basic reward was already claimed can still be claimable here.
                if (theme.IsAllVipBonused())
                {
                    return "Activity_AllBonused";
                }

                int maxNo = theme.GetMaxNo();
                int no = Theme.VipBonusFlag.FirstFalse(theme, maxNo, 1);
                while (no <= maxNo)
                {
                    if (!theme.IsVipBonused(no))
                    {
                        if (!theme.IsFinish(no))
                        {
                            break;
                        }
                        else
                        {
                            if (result == null)
                            {
                                ThemeConfig config = theme.GetConfig(no);
                                // If the basic reward for this number was already claimed, only
                                // the VIP bonus list is checked. Otherwise GetBonusInfos is
                                // checked.
                                List<BonusInfo> infos = theme.IsBonused(no) ? config.GetVipBonusInfos() : config.GetBonusInfos();
                                return role.CheckBonus(infos);
                            }
                            result.Add(no);
                        }
                    }
                    no += 1;
                }
            }

            if (result == null || result.Count <= 0)
            {
                return "Activity_NoBonus";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckBonus(Role, int, int)"/>
        public static string CheckBonus(this ThemeComponent self, Role role, int themeId, int no)
        {
            // This overload checks one specific number. Finish is tested before the type-specific
            // rules, and the error text comes from the theme itself.
            Theme theme = role.GetTheme(themeId);
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }

            if (!(theme is IPlayRewardable))
            {
                return string.Empty;
            }

            if (!theme.IsFinish(no))
            {
                return theme.GetUnfinishError(no);
            }

            // Cases are tried in order. A welcome-back theme that is in its startup state matches
            // no case and falls through to the generic claimed test below.
            switch (theme)
            {
                case ThemeVip themeVip:
                    return CheckBonus(role, themeVip, no);
                case ThemeWelcomeBackBase themeWelcomeBack when !themeWelcomeBack.IsInStartupState():
                    return "Activity_Expired";
                case ThemeLevelVip themeLevelVip:
                    return CheckBonus(role, themeLevelVip, no);
            }

            if (theme.IsBonused(no))
            {
                return "Activity_Bonused";
            }

            return role.CheckBonus(theme.GetConfig(no).GetFinalBonusInfos());
        }

        /// <see cref="ThemeComponent.CheckBonus(Role, ThemeVip, int)"/>
        private static string CheckBonus(Role role, ThemeVip theme, int no)
        {
            // A role that is not VIP can claim only the basic reward. If that is already claimed,
            // Activity_NoVip2 is returned rather than Activity_Bonused.
            if (!theme.IsVip)
            {
                // 福利
                if (theme.IsBonused(no))
                {
                    return "Activity_NoVip2";
                }

                return role.CheckBonus(theme.GetConfig(no).GetBasicBonusInfo());
            }
            else
            {
                // VIP福利
                if (theme.IsVipBonused(no))
                {
                    return "Activity_Bonused";
                }

                ThemeConfig config = theme.GetConfig(no);
                // As in the list overload, the VIP list is checked when the basic reward for this
                // number is already taken, and the full list is checked otherwise.
                List<BonusInfo> infos = theme.IsBonused(no) ? config.GetVipBonusInfos() : config.GetBonusInfos();
                return role.CheckBonus(infos);
            }
        }

        /// <see cref="ThemeComponent.CheckBonus(Role, ThemeLevelVip, int)"/>
        private static string CheckBonus(Role role, ThemeLevelVip levelVip, int no)
        {
            // Configs are walked in dictionary order. The entry whose No is 0 stands for the basic
            // reward at level no. Each entry passing IsGroupVip stands for a VIP reward, whose
            // flag is found through GetLevelVipNo. The first unclaimed reward found decides the
            // result, and Activity_Bonused is returned only when none is left.
            Dictionary<int, ThemeConfig> configs = levelVip.GetConfigs();
            var category = levelVip.GetConfig().GetCategory2<ThemeVipPassGroupConfigCategory>();
            foreach (var item in configs)
            {
                // 基础奖励
                if (item.Value.No == 0 && !levelVip.IsBonused(no))
                {
                    // The basic reward test depends only on no and not on the entry, so its
                    // position in the walk depends on where the No 0 entry falls in iteration
                    // order.
                    return role.CheckBonus(category.GetConfig(no).GetBonusInfos());
                }

                // VIP奖励
                if (levelVip.IsGroupVip(item.Value.No) && !levelVip.IsVipBonused(levelVip.GetLevelVipNo(item.Value.No, no)))
                {
                    var config = category.GetConfig(no, item.Value.No);
                    return role.CheckBonus(config.GetBonusInfos());
                }
            }
            return "Activity_Bonused";
        }

        /// <see cref="ThemeComponent.CheckBonusTask(Role, int, int)"/>
        public static string CheckBonusTask(this ThemeComponent self, Role role, int themeId, int taskId)
        {
            Theme theme = role.GetTheme(themeId);
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }

            // Finish is tested before claimed, so an unfinished task reports Activity_NotFinish
            // even if its flag is set.
            if (!theme.IsTaskFinish(taskId))
            {
                return "Activity_NotFinish";
            }

            if (theme.IsTaskBonused(taskId))
            {
                return "Activity_Bonused";
            }

            var config = theme.GetTaskConfig(taskId);
            return role.CheckBonus(config.GetBonusInfos());
        }

        /// <see cref="ThemeComponent.CheckBonusGroupTasks(Role, int, int)"/>
        public static string CheckBonusGroupTasks(this ThemeComponent self, Role role, int themeId, int group)
        {
            Theme theme = role.GetTheme(themeId);
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }

            // Rewards of every finished, unclaimed, non-free task in the group are merged, so
            // role.CheckBonus judges the combined total once rather than each task on its own.
            BonusInfos infos = BonusInfos.Create();
            List<ThemeTaskConfig> tasks = theme.GetTaskCategory().GetTasks(group);
            if (tasks != null)
            {
                foreach (var item in tasks)
                {
                    if (item.IsFree || theme.IsTaskBonused(item.Id) || !theme.IsTaskFinish(item.Id))
                    {
                        continue;
                    }
                    infos.Add(item.GetBonusInfos());
                }
            }

            // A group with no tasks, or with nothing claimable, gives Activity_NotFinish.
            if (infos.IsEmpty)
            {
                return "Activity_NotFinish";
            }
            return role.CheckBonus(infos.Export());

        }

        /// <see cref="ThemeComponent.CheckBonusTasks(Role, int)"/>
        public static string CheckBonusTasks(this ThemeComponent self, Role role, int themeId)
        {
            Theme theme = role.GetTheme(themeId);
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }

            BonusInfos infos = BonusInfos.Create();
            // These tasks are keyed by task id, and that key is what the finish and claimed tests
            // receive.
            Dictionary<int, ThemeTaskConfig> tasks = theme.GetTasks();
            if (tasks != null)
            {
                foreach (var item in tasks)
                {
                    if (item.Value.IsFree || theme.IsTaskBonused(item.Key) || !theme.IsTaskFinish(item.Key))
                    {
                        continue;
                    }

                    infos.Add(item.Value.GetBonusInfos());
                }
            }

            if (infos.IsEmpty)
            {
                return "Activity_NotFinish";
            }
            return role.CheckBonus(infos.Export());
        }


        #region 与主题逻辑相关

        /// <see cref="ThemeComponent.CheckRushUse(Role, Theme, int)"/>
        public static string CheckRushUse(this ThemeComponent self, Role role, Theme theme, int count)
        {
            // These theme-logic checks use IsExpired and report Activity_Over, unlike the reward
            // checks above, which use IsOpening.
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            ThemesConfig config = theme.GetConfig();
            return role.CheckCostX(config.GetItem(), count);
        }

        /// <see cref="ThemeComponent.CheckBuyScore(Role, Theme, int)"/>
        public static string CheckBuyScore(this ThemeComponent self, Role role, Theme theme, int num)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // Buying is allowed only when EndTime is at most 3 * 86400 = 259200 units after
            // DateMgr.Game.Now. If both are in seconds, that is the last three days.
            if (theme.EndTime - DateMgr.Game.Now > 3 * 86400)
            {
                return "Data_Error";
            }

            int curStep = 0;
            int score = theme.ProgValue;
            // curStep becomes the key of the first config, in dictionary order, whose Cond is
            // above the current score. It stays 0 if the score already meets every config.
            foreach (var item in theme.GetConfigs())
            {
                if (score < item.Value.Cond)
                {
                    curStep = item.Key;
                    break;
                }
            }

            // The target is num steps on from the current one. For example, with Conds of 100, 200
            // and 300 on keys 1 to 3, a score of 150 gives curStep 2. With num 2 the target is key
            // 3, and the cost is 300 - 150 = 150 diamonds.
            ThemeConfig config = theme.GetConfig(curStep + num - 1);
            if (config == null || score >= config.Cond)
            {
                // A missing target config, or a target already reached, returns string.Empty.
                return string.Empty;
            }

            int cost = config.Cond - score;
            if (!role.CheckDiamond(cost))
            {
                return "NotEnough_Diamond";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckBuyLevelScore(Role, Theme, int)"/>
        public static string CheckBuyLevelScore(this ThemeComponent self, Role role, Theme theme, int num)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            if (theme.EndTime - DateMgr.Game.Now > 3 * 86400)
            {
                return "Data_Error";
            }

            int curStep = 0;
            int score = theme.ProgValue;
            Dictionary<int, ThemeConfig>.KeyCollection configs = theme.GetConfigs().Keys;

            ThemeVipPassGroupConfigCategory category = theme.GetConfig().GetCategory2<ThemeVipPassGroupConfigCategory>();
            // Group 0 of the VIP pass category is walked in order, and the first entry whose No is
            // not finished becomes the current step.
            foreach (var item in category.GetConfigs(0))
            {
                if (!theme.IsFinish(item.Value.No))
                {
                    curStep = item.Value.No;
                    break;
                }
            }

            ThemeConfig config = category.GetConfig(curStep + num - 1, 0);
            if (config == null || score >= config.Cond)
            {
                return string.Empty;
            }

            int cost = config.Cond - score;
            // Level score costs half the missing points, rounded down by integer division. For
            // example, Cond 300 with a score of 151 costs 149 / 2 = 74 diamonds.
            cost = cost / 2;
            if (!role.CheckDiamond(cost))
            {
                return "NotEnough_Diamond";
            }

            return null;
        }


        /// <see cref="ThemeComponent.CheckBuyPuzzle(Role, Theme, int)"/>
        public static string CheckBuyPuzzle(this ThemeComponent self, Role role, Theme theme, int num)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            if (theme.EndTime - DateMgr.Game.Now > 3 * 86400)
            {
                return "Data_Error";
            }

            int max = 25;
            // At most 25 claimed entries are counted. Once all 25 are claimed, buying returns
            // string.Empty.
            int cur = theme.TotalBonused(max);
            if (cur >= 25)
            {
                return string.Empty;
            }

            ThemesConfig t = theme.GetConfig();
            // The cap is 100 items per unclaimed entry, minus the items already held. For example,
            // 20 claimed and 300 held gives (25 - 20) * 100 - 300 = 200. The num asked for must
            // not exceed that, and the role must hold num diamonds.
            int cost = (max - cur) * 100 - role.GetItemNum(t.GetItem());
            if (cost <= 0 || num > cost)
            {
                return string.Empty;
            }
            if (!role.CheckDiamond(num))
            {
                return "NotEnough_Diamond";
            }
            return null;
        }

        /// <see cref="ThemeComponent.CheckHeroDraw(Role, ThemeHeroDraw, int)"/>
        public static string CheckHeroDraw(this ThemeComponent self, Role role, ThemeHeroDraw theme, int times)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // Only 1 and 10 draws are accepted. Any other count returns string.Empty.
            switch (times)
            {
                case 1:
                case 10:
                    {
                        if (role.UnitContainer.GetHerosCount() >= role.GetHeroBagLimit())
                        {
                            return "Unit_HeroBagFull";
                        }

                        if (times == 1 && !theme.FreeDraw)
                        {

                        }
                        else
                        {
                            // The draw item is checked first. If it is short and times exceeds
                            // GetLeftDrawTimes, the item message is returned. Otherwise diamonds
                            // can pay at 270 per draw, so 10 draws need 2700.
                            ThemesConfig config = theme.GetConfig();
                            string message = role.CheckCostX(config.GetItem(), times);
                            if (message != null)
                            {
                                if (times > theme.GetLeftDrawTimes())
                                {
                                    return message;
                                }
                                int diamond = times * 270;
                                if (!role.CheckDiamond(diamond))
                                {
                                    return "NotEnough_Diamond";
                                }
                            }
                        }
                        return null;
                    }
            }
            return string.Empty;
        }

        /// <see cref="ThemeComponent.CheckHeroBattle(Role, ThemeHeroPlay, int)"/>
        public static string CheckHeroBattle(this ThemeComponent self, Role role, ThemeHeroPlay theme, int no)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            ThemesConfig themeConfig = theme.GetConfig();
            ThemeChapterConfigCategory tc = themeConfig.GetCategory2<ThemeChapterConfigCategory>();

            // 找到当前章节
            ThemeChapterConfig config = tc.GetConfig(no);
            if (config == null)
            {
                return string.Empty;
            }

            // 队伍不能为空
            TeamEns team = role.GetTeam(TeamType.ThemeHeroPlay);
            // A missing team and a team with no guards are refused alike.
            if (team == null || team.GetGuardCount() <= 0)
            {
                return "Team_Cant_Empty";
            }

            // 根据进度检测是否存在该关卡
            int progValue = theme.ProgValue;
            // A chapter at or below the current progress is a replay, and it is allowed only for
            // chapters marked Repeat.
            if (progValue >= no)
            {
                // 目前的进度已经大于当前章节，检查并返回当前章节是否可重复抉择
                if (!config.Repeat)
                {
                    return "Activity_NoRepeatChapter";
                }
            }
            else
            {
                // 不是下一关卡则抛出异常
                if (tc.GetNextConfig(progValue) != config)
                {
                    return string.Empty; ;
                }

                // 检查是否到达下一关的解锁时间
                int unlock = tc.GetUnlockDelay(config.Chapter);
                // The unlock delay is counted from the theme's StartTime, and it is applied only
                // to new chapters, not to replays.
                if (unlock > 0 && DateMgr.Game.Now < theme.StartTime + unlock)
                {
                    return string.Empty;
                }
            }

            // 是否有消耗道具
            int costItem = themeConfig.GetCostItem();
            // Themes without a cost item, where the value is not positive, need no item check.
            if (costItem > 0)
            {
                return role.CheckCostX(costItem, 1);
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckQuickHeroBattle(Role, ThemeHeroPlay, int, int)"/>
        public static string CheckQuickHeroBattle(this ThemeComponent self, Role role, ThemeHeroPlay theme, int no, int times)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // 1. 次数不足，不检测道具不足
            if (times <= 0 || no > theme.ProgValue)
            {
                return string.Empty;
            }

            // 2. 找到当前章节
            ThemesConfig themeConfig = theme.GetConfig();
            ThemeChapterConfig config = themeConfig.GetCategory2<ThemeChapterConfigCategory>().GetConfig(no);
            if (config == null)
            {
                return string.Empty;
            }

            // 3. 不匹配的类型、不重复的关卡
            if (!config.Repeat)
            {
                return "Activity_NoRepeatChapter";
            }

            int costItem = themeConfig.GetCostItem();
            if (costItem > 0)
            {
                // 4. 判断道具是否足够（不存在的话，没必要判定）
                return role.CheckCostX(costItem, times);
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckRankThumb(Role, Theme)"/>
        public static string CheckRankThumb(this ThemeComponent self, Role role, Theme theme)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // A positive ProgValue means this action was already taken in this theme.
            if (theme.ProgValue > 0)
            {
                return "Rank_Worshiped_Players";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckSetWishDraw(Role, Theme, int)"/>
        public static string CheckSetWishDraw(this ThemeComponent self, Role role, Theme theme, int wish)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }


            // The wish must exist for this theme's ID in the wish hero config.
            if (!WishDrawHeroConfigCategory.Instance.Exists(theme.ID, wish))
            {
                return "Data_Error";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckWishDraw(Role, ThemeWishDraw, int)"/>
        public static string CheckWishDraw(this ThemeComponent self, Role role, ThemeWishDraw theme, int times)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // 1. 参数检查
            switch (times)
            {
                case 1:
                case 10:
                    {
                        // 2. 心愿设置
                        if (!WishDrawHeroConfigCategory.Instance.Exists(theme.ID, theme.ProgValue))
                        {
                            return "Data_Error";
                        }

                        // 3. 心愿奖池
                        if (WishDrawPropConfigCategory.Instance.GetPool(theme.ID, theme.ProgValue, 0) == null)
                        {
                            return "Data_Error";
                        }

                        // 3. 背包是否满
                        if (role.UnitContainer.GetHerosCount() >= role.GetHeroBagLimit())
                        {
                            return "Unit_HeroBagFull";
                        }

                        if (times == 1 && !theme.FreeDraw)
                        {

                        }
                        else
                        {
                            ThemesConfig config = theme.GetConfig();
                            // The cost handling matches CheckHeroDraw: the item first, then a
                            // diamond fallback of 270 per draw while times does not exceed the
                            // draws left.
                            string message = role.CheckCostX(config.GetItem(), times);
                            if (message != null)
                            {
                                if (times > theme.GetLeftDrawTimes())
                                {
                                    return message;
                                }
                                int diamond = times * 270;
                                if (!role.CheckDiamond(diamond))
                                {
                                    return "NotEnough_Diamond";
                                }
                            }
                        }
                        return null;
                    }
            }
            return string.Empty;
        }

        /// <see cref="ThemeComponent.CheckGetWishDrawTimesReward(Role, Theme, int)"/>
        public static string CheckGetWishDrawTimesReward(this ThemeComponent self, Role role, Theme theme, int times)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // Here times is a reward key in the wish draw times config, not a draw count.
            if (!WishDrawTimesConfigCategory.Instance.Exists(theme.ID, times))
            {
                return "Data_Error";
            }

            // The reward is also refused unless the theme's config ThemeId equals 47.
            if (theme.GetConfig().ThemeId != 47)
            {
                return "Data_Error";
            }

            // Claimed is tested before finished, the reverse of CheckBonusTask.
            if (theme.IsBonused(times))
            {
                return "Activity_Bonused";
            }

            if (!theme.IsFinish(times))
            {
                return "Activity_NotFinish";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckDisplayBattle(Role, ThemeDisplay, int)"/>
        public static string CheckDisplayBattle(this ThemeComponent self, Role role, ThemeDisplay theme, int cond)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            ThemeChapterConfigCategory tc = theme.GetConfig().GetCategory2<ThemeChapterConfigCategory>();
            // 找到当前章节
            ThemeChapterConfig config = tc.GetConfig(cond);
            if (config == null)
            {
                return string.Empty;
            }

            // 根据进度检测是否存在该关卡
            int progValue = theme.ProgValue;
            // Here a replay is detected from the per-chapter finish flag, not from the progress
            // value, and it requires Repeat.
            if (ThemeDisplay.FinishFlag.Check(theme, cond))
            {
                // 目前的进度已经大于当前章节，检查并返回当前章节是否可重复抉择
                if (!config.Repeat)
                {
                    return "Activity_NoRepeatChapter";
                }
            }

            // 检查是否到达下一关的解锁时间
            int unlock = tc.GetUnlockDelay(config.Chapter);
            // Unlike CheckHeroBattle, the unlock delay is applied on every request, replays
            // included.
            if (unlock > 0 && DateMgr.Game.Now < theme.StartTime + unlock)
            {
                return string.Empty;
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckGetDisplayReward(Role, Theme, int)"/>
        public static string CheckGetDisplayReward(this ThemeComponent self, Role role, Theme theme, int no)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            if (!theme.HasBonus(no))
            {
                return "Data_Error";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckSetFavorPass(Theme, int)"/>
        public static string CheckSetFavorPass(this ThemeComponent self, Theme theme, int index)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // The index must fall in [0, MaxLoops) of the theme's category. A negative index or
            // one equal to MaxLoops gives Data_Error.
            if (index < 0 || index >= theme.GetCategory().MaxLoops)
            {
                return "Data_Error";
            }

            // Setting the favor is allowed only while DidNotJoin is still true.
            if (!theme.DidNotJoin())
            {
                return "Theme_Favor_Pass_Bonused";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckSetFavorHeroGrade(Theme, int)"/>
        public static string CheckSetFavorHeroGrade(this ThemeComponent self, Theme theme, int index)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // This check has the same rules as CheckSetFavorPass, so both keep the same range and
            // join tests.
            if (index < 0 || index >= theme.GetCategory().MaxLoops)
            {
                return "Data_Error";
            }

            if (!theme.DidNotJoin())
            {
                return "Theme_Favor_Pass_Bonused";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckRedPacketSend(Role, Theme, int, int)"/>
        public static string CheckRedPacketSend(this ThemeComponent self, Role role, Theme theme, int packetId, int rangeId)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // A rangeId of 3 requires the role to belong to a legion, meaning a non-empty
            // Legion.Guid.
            if(rangeId==3 && string.IsNullOrEmpty(role.Legion.Guid))
            {
                return "Legion_NotJoin";
            }

            // The packetId is used as the item to cost, one unit per send.
            if(!role.CheckCost(packetId, 1))
            {
                return "NotEnough_Item";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckRedPacketReward(Role, Theme)"/>
        public static string CheckRedPacketReward(this ThemeComponent self, Role role, Theme theme)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            // Receiving stops once the daily count reaches 10.
            if(role.Daily.RedPacketDailyTimes >= 10)
            {
                return "Data_Error";
            }

            return null;
        }

        /// <see cref="ThemeComponent.CheckThemeBossStart(ThemeBoss, bool)"/>
        public static string CheckThemeBossStart(this ThemeComponent self, ThemeBoss theme, bool isSweep)
        {
            if (theme == null || theme.IsExpired())
            {
                return "Activity_Over";
            }

            int max = theme.GetMaxTimes();
            int use = theme.BattleUse;
            // The check fails once BattleUse reaches GetMaxTimes.
            if (max - use <= 0)
            {
                return "Daily_Boss_Challenged";
            }

            // Sweeping needs a positive BossStep. A normal start does not.
            if (isSweep && theme.BossStep <= 0)
            {
                return "Daily_Boss_CantSweep";
            }

            return null;
        }

        /// <summary>
        /// Pays a group bonus once every number from start to end, stepping by step, is claimed.
        /// The number no, which is being claimed now, counts as claimed.
        /// </summary>
        private static void DoGroupBonus(Role role, Theme theme, IThemeHandler handler, (int bonus, int start, int end, int step) value, int no)
        {
            // A bonus of zero or less means the group has no reward, so nothing is checked.
            if (value.bonus <= 0)
            {
                return;
            }

            bool allBonused = true;
            int current = value.start;
            // value.step must be positive. With step 0 the loop never moves past start unless it
            // breaks there. For example, with start 1, end 5, step 2 and no 3, numbers 1 and 5
            // must already be claimed.
            while (current <= value.end)
            {
                if (current != no && !theme.IsBonused(current))
                {
                    allBonused = false;
                    break;
                }
                current += value.step;
            }

            if (allBonused)
            {
                // The bonus is paid through the handler when no unclaimed number is left in the
                // group.
                handler.DoBonus(role, value.bonus);
            }
        }
        #endregion


        #region 抢红包相关

        public static async ETTask<DData> SetRallyRushBettings(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id", 0);
            RallyRush theme = role.GetTheme<RallyRush>(id);
            Theme_RallyRush handler = self.GetHandler<Theme_RallyRush>(id);
            // The handler must exist and have a live Timer, or the bets are refused.
            if (handler == null || handler.Timer == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // 2. 参数检查
            int[] arr = args.QueryIntArray("list");
            // Validation happens before any theme field is changed, so a refused request leaves
            // the bets as they were.
            string m = self.CheckRallyRushEasy(role, theme, handler.Timer, arr);
            if (m != null)
            {
                return ResponseUtil.CommonError(m);
            }

            // 3. 调整下注顺序
            FragmentArray32 indexs = new FragmentArray32(arr, 4);
            // The count of non-zero entries in the 4-wide fragment array is the new number of
            // bets.
            int count = indexs.GetNonZeroCount();
            int dailyTimes = theme.DailyTimes;
            if (count != dailyTimes)
            {
                // The coins are split so that BetCoin + SeniorBetCoin always equals maxTimes -
                // count. For example, with DailyTimes 4 and a total of 4, maxTimes is 8. A count
                // of 5 gives BetCoin 1 and SeniorBetCoin 2. A count of 7 gives 0 and 1.
                int maxTimes = dailyTimes + theme.GetTotalBetCoin();
                if (count >= 6)
                {
                    theme.BetCoin = 0;
                    theme.SeniorBetCoin = maxTimes - count;
                }
                else
                {
                    theme.BetCoin = 6 - count;
                    theme.SeniorBetCoin = maxTimes - 6;
                }
                // DailyTimes is updated only when the count changed, so it always matches the
                // number of bets saved next.
                theme.DailyTimes = count;
            }

            // 3. 修改
            RallyRush.Bettings.Copy(theme, ref indexs);

            // 4. 更新
            RallyRushModule module = self.GetModule<RallyRushModule>("RallyRush");
            // The module receives the raw array, while the theme stores the fragment copy.
            module.SetBetting(role, theme, arr);

            return ResponseUtil.Success;
        }

        #endregion

        #region 远野之战
        public static async ETTask<DData> TohnoTowerBattleEnd(this ThemeComponent self, Role role, DData args)
        {
            bool isWin = args.QueryBoolean("isWin");
            int themeId = args.QueryInt("id");
            int no = args.QueryInt("no");
            // B is read as a bitmask of the floors cleared in this run. It is merged into the
            // stored flags below.
            int isSweep = args.QueryInt("B");
            BattleType battleType = BattleType.TohnoTower;

            if (!(role.GetTheme(themeId) is ThemeTohnoTower theme))
            {
                return role.Player.CommonError(battleType, "Data_Error");
            }

            // 关卡
            ThemeConfig config = theme.GetConfig(no);
            if (config == null)
            {
                return role.Player.CommonError(battleType, "Data_Error");
            }

            // The level must exist and be unlocked before the battle result is accepted.
            if (!theme.CheckTohnoTowerUnlock(no))
            {
                return role.Player.CommonError(battleType, "Activity_Locked");
            }

            // 获取服务端
            DData process = args.QueryBoolean("isJump") ? role.Player.GetBattleDb(battleType) : null;
            if (process == null)
            {
                process = await BattleHelper.QueryBattleAuto(battleType, role.Player, args);
                if (process != null && !ErrType.IsSuccess(process))
                {
                    return role.Player.CommonError(battleType, process);
                }
            }
            // When a server result exists, the win flag from the client must match it.
            if (process != null && process.QueryBoolean("iswin") != isWin)
            {
                return role.Player.CommonError(battleType, "Battle_NotMatch");
            }

            // The battle record is removed before rewards are paid, so a loss also clears it.
            role.Player.RemoveBattle(battleType);
            DData result = new DData();
            if (isWin)
            {
                //通关次数-1
                --theme.ProgValue2;
                int old = theme.GetTohnoTowerFlagValue(no);
                int bitOld = BitsHelper.GetBitsCount(old);

                int now = 0;
                for (int i = 0; i < 3 /*目前 只有3个层数 0 1 2*/; i++)
                {
                    // For each of bits 0 to 2, the new flags are the old flags OR the swept bits.
                    // For example, old 0b001 with B 0b110 gives 0b111.
                    BitsHelper.SetBit(ref now, i, BitsHelper.CheckBit(old, i) | BitsHelper.CheckBit(isSweep, i));
                }
                int bitNow = BitsHelper.GetBitsCount(now);

                //领取过了不用再给了
                if (bitOld != 3)
                {
                    List<BonusInfo> infos = config.GetBonusInfos();
                    bool isBonus = false;
                    // Rewards are picked by bit count, not by bit position. Going from 1 set bit
                    // to 3 pays infos[1] and infos[2]. Indexes beyond the config's list are
                    // skipped.
                    for (int i = bitOld; i < bitNow; i++)
                    {
                        if (infos.Count > i)
                        {
                            role.Player.GiveBonus(infos[i].Type, infos[i].ClassId, infos[i].Amount, "远野之战");
                            isBonus = true;
                        }
                    }
                    // The flags are saved only when some reward was paid. A win that adds no new
                    // floor leaves them unchanged.
                    if (isBonus)
                    {
                        DData bonus = role.ExportBonus();
                        result.Set("bonus", bonus);
                        theme.SetTohnoTowerFlagValue(no, now);
                    }

                }
            }
            // isWin is always returned, and bonus is set only when rewards were given.
            result.Set("isWin", isWin);
            return result;
        }
        #endregion
    }
}
