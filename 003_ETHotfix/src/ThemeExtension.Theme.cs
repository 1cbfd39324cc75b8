/*
 * Extension methods that run the lifecycle and per-player state of timed event themes owned by a
 * role. OnStart, OnStop, OnStep and the daily pass (UpdateDaily into the private OnDaily) switch
 * on the concrete theme subclass and seed or reset its counters, bit flags, teams and items;
 * RemoveTheme runs OnStop before it removes the theme. Progress lives in ProgValue, ProgValue2 and
 * ProgValue3 plus indexed stores (ProgFragValue, BonusFlag, TaskBonusFlag, TaskProgValue and named
 * ints) keyed by a config "no" or task id. The Is/Has/Get queries compare those stores against
 * static config tables looked up by the theme ID. Mini-game subtypes such as the card match, the
 * quiz, assignment balancing and the void clash battle get helpers that pack several values into
 * one integer or key, and rewards that are not granted directly are posted as personal mail.
 */
using ETModel;
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace ETHotfix
{
    /// <summary>
    /// 活动器
    /// </summary>
    public static class ThemeExtension
    {
        /// <summary>
        /// The title is localized once, when the static class is first initialized; the content
        /// field on the next line holds only a key, which WelcomeBackOver localizes each time it
        /// builds the mail.
        /// </summary>
        private static string Mail_ThemeWelcomeBackSignTitle = Mail.Localize("Mail_ThemeWelcomeBackSignTitle");
        private static string Mail_ThemeWelcomeBackSignContent = "Mail_ThemeWelcomeBackSignContent";

        /// <summary>
        /// 活动初始触发
        /// </summary>
        public static void OnStart(this ETModel.Theme self)
        {
            // The first matching case wins and subtypes without a case are left untouched, so a
            // subtype must be listed before any base type that would also match it.
            switch (self)
            {
                case ThemeSign _:
                case ThemeVipLogin _:
                case ThemeStepCharge _:
                case ThemeFavorLoginPass _:
                    {
                        // For these sign and login themes ProgValue is set to the local day index
                        // of StartTime rather than a count, so later code can compare it against
                        // the current local day.
                        self.ProgValue = DateMgr.Game.GetLocalDay(self.StartTime);
                    }
                    break;
                case ThemeHeroGrade _:
                    {
                        // ProgValue becomes the role's power-rank record for a reference config;
                        // the group's hero-favor entry, when present, overrides RefConfig with the
                        // first hero in its list.
                        var themeConfig = self.GetConfig();
                        var refConfig = themeConfig.RefConfig;
                        var heroFavorConfig = ThemeHeroFavorConfigCategory.Instance.Get(themeConfig.GroupId);
                        if (heroFavorConfig != null)
                        {
                            // Requires HeroList to hold at least one entry whenever a hero-favor
                            // config exists for the group.
                            refConfig = heroFavorConfig.HeroList[0];
                        }
                        self.ProgValue = self.Domain.GetRecord(GameRecordType.PowerRank, refConfig);
                    }
                    break;
                case ThemeHeroPlay t1:
                    {
                        // Runs the ThemeHeroPlay daily step so the cost item is topped up to five
                        // on the first day as well, not only after the first daily rollover.
                        t1.OnDaily();
                        t1.ProgValue3 = 0;
                        // Event heroes left from an earlier run are removed before new ones are
                        // added, so after this block the roster holds only this run's prepared
                        // units.
                        var dic = self.Domain.SpecialUnit.GetUnitEnsList(UnitEnsType.ThemeHero);
                        if (dic != null)
                        {
                            foreach (var unit in dic)
                            {
                                self.Domain.RemoveSpecialUnit(unit.IID, "新英雄活动");
                            }
                        }

                        TeamEns themeTeam = null;
                        int autoUnitSolt = 0;
                        UnitEns autoUnit = null;
                        // Only the first group returned by GetGroups is used; any further prepare
                        // groups are ignored here.
                        if (ThemeHeroPrepareConfigCategory.Instance.CheckGroups(t1))
                        {
                            var group = ThemeHeroPrepareConfigCategory.Instance.GetGroups(t1).First();
                            var prepare = group.Value;
                            if (prepare != null)
                            {
                                foreach (var id in prepare.Units)
                                {
                                    long iid = 0;
                                    // AddSpecialUnit writes the id of the new unit into iid, which
                                    // is then used to fetch the unit and set its level.
                                    self.Domain.AddSpecialUnit(ref iid, id, 1, "新英雄活动", (int)UnitEnsType.ThemeHero, 1, prepare.Quality);
                                    var u = self.Domain.GetUnit(iid);
                                    // The level is applied only when the unit was found and really
                                    // is of the ThemeHero type.
                                    if (u != null && u.Type == (int)UnitEnsType.ThemeHero)
                                    {
                                        u.Level = prepare.Level;
                                    }
                                    // If several prepared ids equal AutoUnit, the last of them is
                                    // the one kept as autoUnit.
                                    if (prepare.AutoUnit == id)
                                    {
                                        autoUnit = u;
                                        autoUnitSolt = prepare.AutoUnitSolt;
                                    }
                                }
                            }
                        }
                        // The team is created only when missing, so the auto unit is placed only
                        // into a freshly created team; an AutoUnitSolt of 0 counts as no slot and
                        // leaves the team empty.
                        if (!self.Domain.ExistTeam(TeamType.ThemeHero))
                        {
                            themeTeam = self.Domain.Teams.Create(TeamType.ThemeHero);
                            if (autoUnit != null && autoUnitSolt != 0)
                            {
                                themeTeam.UnitUp(autoUnitSolt, autoUnit);
                            }
                        }
                    }
                    break;
                case CarnivalDungeon t2:
                    {
                        // The starting dungeon level comes from the role's MaxPower through the
                        // power-to-level table.
                        int abyssLevel = CarnivalDungeonPowerConfigCategory.Instance.GetPowerToLevel(self.Domain.MaxPower);
                        t2.ProgValue = abyssLevel;
                    }
                    break;
                case RallyRush t3:
                    // Six bet coins per run; ResetDaily for RallyRush puts the same value back
                    // every step.
                    t3.BetCoin = 6;
                    break;
                case RallyPuzzle _:
                    {
                        // Any of the theme's item still held from before is dropped so the puzzle
                        // starts from zero.
                        int cfgID = self.GetConfig().GetItem();
                        if (self.Domain.GetItemNum(cfgID) > 0)
                            self.Domain.DropItem(cfgID, "活动过期");
                    }
                    break;
                case BossRelayBattle t5:
                    {
                        // One team is created per role-team config tied to this theme, with the
                        // config Id cast to the team type; a null list leaves the switch through
                        // the break inside the block.
                        var configs = RoleTeamConfigCategory.Instance.GetConfigsByTheme(self.ID, true);
                        if (configs == null)
                        {
                            break;
                        }
                        foreach (var conf in configs)
                        {
                            self.Domain.Teams.Create((TeamType)conf.Id);
                        }
                    }
                    break;
                case BossRiseBattle t6:
                    {
                        // The boss-rise team is created only when missing, so restarting the theme
                        // keeps an existing team.
                        if (self.Domain.ExistTeam(TeamType.BossRise))
                            break;
                        self.Domain.Teams.Create(TeamType.BossRise);
                    }
                    break;
                case IceSnowHouse house:
                    {
                        // Each GetRandomTask call reads the slots as written so far and gives
                        // weight 0 to tasks already in them, so the three slots get different
                        // tasks as long as the pool has enough entries.
                        for (int taskIndex = 1; taskIndex <= 3; taskIndex++)
                        {
                            IceSnowHouse.DiamondTaskFlag.Set(self, taskIndex, house.GetRandomTask(0).Item2);
                        }
                    }
                    break;
                case IceSnowVip _:
                    {
                        // ProgValue starts at the first bonus amount times (Step + 1); with amount
                        // 50 and Step 2 that is 150, and the IceSnowVip daily step then adds one
                        // more amount per day.
                        var configs = self.GetConfig()?.GetCategory2<ThemeConfigCategory>();
                        var cfg = configs?.GetConfig(0, 0);
                        if (cfg == null)
                        {
                            break;
                        }
                        self.ProgValue = cfg.GetFirstBonus().Amount * (self.Step + 1);
                    }
                    break;
                case ThemeGodFall _:
                    // The role joins the god-fall area only when the theme is unlocked for it and
                    // it has not already joined.
                    if (self.GetConfig().IsUnlock(self.Domain) && !self.Domain.GodFallInfo.IsJoin())
                    {
                        self.Domain.Player.JoinAreaGodFall();
                    }
                    break;
                case ThemeLuckyCode _:
                    {
                        // ProgValue starts at 100; the lucky-code daily reset later replaces it
                        // with the role's last activity value.
                        self.ProgValue = 100;
                    }
                    break;
                case ThemeWelcomeBackBase theme:
                    // Runs the same welcome-back check that OnStep uses, so a return window can
                    // open on the first day.
                    theme.OnDailyUpdateWelcomeBack();
                    break;
                case ThemeNewSpringSign sign:
                    {
                        // Grants three retroactive signs, then OnSign marks today's flag.
                        sign.Retroactive = 3;
                        sign.OnSign();
                    }
                    break;
                case SpringAppointment theme:
                    // Whole days since StartTime, dividing seconds by 24, 60 and 60; 90000 seconds
                    // elapsed gives day 1.
                    long activeDay = (DateMgr.Game.Now - theme.StartTime) / 24 / 60 / 60;
                    foreach (var item in theme.GetConfigs())
                    {
                        // The group with key 0 is skipped; only non-zero groups receive the
                        // start-up progress.
                        if (item.Key != 0)
                        {
                            // Every non-zero entry is expected to be a SpringAppointmentConfig;
                            // the cast result is used without a null check.
                            var config = item.Value as SpringAppointmentConfig;
                            var list = theme.GetTaskCategory().GetTasks(item.Key);
                            // prog is AddProg[activeDay] when that index exists and the day is not
                            // negative, otherwise 0; with AddProg {10, 20} and activeDay 1, prog
                            // is 20.
                            int prog = config.AddProg != null && config.AddProg.Length > activeDay && activeDay >= 0 ? config.AddProg[activeDay] : 0;
                            foreach (var task in list)
                            {
                                // Each task gets at most its own Cond, so with prog 20 a task with
                                // Cond 15 receives 15 and never more than needed to finish.
                                theme.AddTaskProgress(task.Id, Math.Min(task.Cond, prog), task.Task);
                            }
                        }
                    }
                    break;
                case VoidClashBattle theme:
                    {
                        Log.Warning($"{self.Domain.Name}活动开始：{DateMgr.Game.NowStdFormat}");
                        // Drops the leftover star item, makes sure the three battle teams exist,
                        // and resets each lane to the encoded level 100 (wave 1, level 0) with
                        // zero scores for both the current and the best values.
                        int abyss_star_id = self.GetConfig().GetItem();
                        if (self.Domain.GetItemNum(abyss_star_id) > 0)
                            self.Domain.DropItem(abyss_star_id, "魔渊鏖战");
                        if (!self.Domain.ExistTeam(TeamType.Battle_0))
                            self.Domain.Teams.Create(TeamType.Battle_0);
                        if (!self.Domain.ExistTeam(TeamType.Battle_1))
                            self.Domain.Teams.Create(TeamType.Battle_1);
                        if (!self.Domain.ExistTeam(TeamType.Battle_2))
                            self.Domain.Teams.Create(TeamType.Battle_2);
                        theme.NewLevel1 = 100;
                        theme.NewLevel2 = 100;
                        theme.NewLevel3 = 100;
                        theme.NewScore1 = 0;
                        theme.NewScore2 = 0;
                        theme.NewScore3 = 0;
                        theme.MaxLevel1 = 100;
                        theme.MaxLevel2 = 100;
                        theme.MaxLevel3 = 100;
                        theme.MaxScore1 = 0;
                        theme.MaxScore2 = 0;
                        theme.MaxScore3 = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// 活动结束触发
        /// </summary>
        public static void OnStop(this ETModel.Theme self)
        {
            // End-of-theme cleanup, run by RemoveTheme before the theme leaves the role's
            // container; subtypes without a case need no cleanup.
            switch (self)
            {
                case ThemeMain _:
                    {
                        // Each held event item is converted: with an expired-item config the role
                        // gets ItemId at n times ItemNum, otherwise n of class 1001; three items
                        // with ItemNum 20 give 60 of ItemId. The items are dropped and all
                        // compensation goes out in one mail.
                        var cfg = self.GetConfig();
                        var items = cfg.Items;
                        if (items == null)
                        {
                            break;
                        }
                        var bonus = BonusInfos.Create();
                        foreach (var i in items)
                        {
                            int n = self.Domain.GetItemNum(i);
                            if (n <= 0)
                            {
                                continue;
                            }
                            var exItemCfg = ExpiredItemConfigCategory.Instance.Get(i);
                            if (exItemCfg != null)
                            {
                                bonus.AddToClass(exItemCfg.ItemId, n * exItemCfg.ItemNum, 0);
                            }
                            else
                            {
                                bonus.AddToClass(1001, n, 0);
                            }
                            self.Domain.DropItem(i, "活动过期");
                        }
                        // No mail is posted when none of the listed items were held.
                        if (bonus.IsEmpty)
                        {
                            break;
                        }
                        MailComponentSystem.Post(Mail.Personal.Create(ActivitiesConfig.GetMailExpiredTitle(cfg.Name), ActivitiesConfig.GetMailExpiredContent(cfg.Name)).SetAttach(bonus.ToArray(), "活动过期"), self.Domain.Guid);
                    }
                    break;
                case ThemeHeroPlay _:
                    // Removes the hero team created by OnStart together with its units' placement.
                    self.Domain.Teams.Drop(TeamType.ThemeHero);
                    break;
                case ThemeRedPacket _:
                    // The keys of this theme's config category are used as item ids, and each one
                    // is dropped whether or not it is held.
                    foreach (var configId in self.GetCategory().Keys)
                    {
                        self.Domain.DropItem(configId, "活动过期");
                    }
                    break;
                case BossRelayBattle t2:
                    {
                        // The same role-team lookup as in OnStart but with the false flag, and
                        // every team it lists is dropped.
                        var configs = RoleTeamConfigCategory.Instance.GetConfigsByTheme(self.ID, false);
                        if (configs == null)
                        {
                            break;
                        }
                        foreach (var conf in configs)
                        {
                            self.Domain.Teams.Drop((TeamType)conf.Id);
                        }
                    }
                    break;
                case ThemeGodFall g:
                    // The expiry bonus is only attempted for roles that joined the god-fall area.
                    if (g.Domain.GodFallInfo.IsJoin())
                    {
                        g.Domain.GodFallInfo.TryDoExpireBonus();
                    }
                    break;
                // Explicitly does nothing, so the boss-rise team created in OnStart stays with the
                // role.
                case BossRiseBattle _:
                    break;
                case VoidClashBattle t5:
                    {
                        // Drops the three battle teams and the remaining star item, mirroring what
                        // OnStart set up.
                        Log.Warning($"{self.Domain.Name}活动结束：{DateMgr.Game.NowStdFormat}");
                        self.Domain.Teams.Drop(TeamType.Battle_0);
                        self.Domain.Teams.Drop(TeamType.Battle_1);
                        self.Domain.Teams.Drop(TeamType.Battle_2);
                        int abyss_star_id = self.GetConfig().GetItem();
                        if (self.Domain.GetItemNum(abyss_star_id) > 0)
                            self.Domain.DropItem(abyss_star_id, "魔渊鏖战");
                    }
                    break;
            }
        }

        /// <summary>
        /// 每日重置活动的触发
        /// </summary>
        public static void OnStep(this ETModel.Theme self)
        {
            // Per-step reset, called when a theme enters a new step; most cases clear daily
            // counters and group-0 task flags through the private ResetDaily overloads below.
            switch (self)
            {
                case ThemeDailyCharged theme:
                    theme.ProgValue = 0;
                    theme.ClearBonused();
                    break;
                case ThemeGiftDailyTask theme:
                    theme.ProgValue = 0;
                    theme.ClearTaskBonused();
                    break;
                case ThemeTask _:
                    // Task themes clear progress and bonus flags only for tasks configured with
                    // Reset == 1.
                    self.ResetDailyTask();
                    break;
                case ThemeKuroshioJoy _:
                case ThemeKuroshio _:
                    self.ResetDailyTask();
                    break;
                case CarnivalCard t1:
                    t1.ResetDaily();
                    break;
                case YummyFlappy t2:
                    t2.ResetDaily();
                    break;
                case RallyRush t3:
                    // RecycleRushCoin must run before ResetDaily, which overwrites BetCoin with 6;
                    // in the other order the fresh six coins would be converted instead of the
                    // unspent ones.
                    t3.RecycleRushCoin();
                    t3.ResetDaily();
                    break;
                case RallyMatch t4:
                    t4.ResetDaily();
                    break;
                case IceSnowDraw t5:
                    t5.ResetDaily();
                    break;
                case HalloweenDraw t6:
                    t6.ResetDaily();
                    break;
                case SpringOutingDraw t7:
                    t7.ResetDaily();
                    break;
                case ValentineQuestion t8:
                    t8.ResetDaily();
                    break;
                case ThemeGroupTask t9:
                    t9.ResetDaily();
                    break;
                case CarnivalDungeon t10:
                    // The dungeon uses ResetStep, which also moves its difficulty degree from the
                    // damage dealt.
                    t10.ResetStep();
                    break;
                case YummySynthesis t11:
                    t11.ResetDaily();
                    break;
                case DodgeBall t12:
                    t12.ResetDaily();
                    break;
                case BubbleDragon t13:
                    t13.ResetDaily();
                    break;
                case ThemeWelcomeBackBase theme:
                    // Welcome-back themes run the same window check here as on start, keeping or
                    // closing the return window.
                    theme.OnDailyUpdateWelcomeBack();
                    break;
                case ThemeJumpMapGame theme:
                    theme.ResetDaily();
                    break;
                case PaperKite theme:
                    theme.ResetDaily();
                    break;
            }
        }

        /// <summary>
        /// 设置活动阶段
        /// </summary>
        public static void SetStep(this ETModel.Theme self, int step)
        {
            self.Step = step;
        }

        /// <summary>
        /// 移除活动
        /// </summary>
        public static void RemoveTheme(this Role self, ETModel.Theme theme)
        {
            // OnStop runs first so its handlers can still reach the theme's config, items and
            // teams; only then is the theme removed from Themes by its Index.
            theme.OnStop();
            self.Themes.Remove(theme.Index);
        }

        /// <summary>
        /// 增加活动进度
        /// </summary>
        public static void AddProgress(this ETModel.Theme self, int no, int num = 1)
        {
            // no 0 is the theme's main counter; any other no is a separate counter in
            // ProgFragValue, which the shop and limit checks read through GetQuantity.
            if (no == 0)
            {
                self.ProgValue += num;
            }
            else
            {
                self.ProgFragValue.Add(self, no, num);
            }
        }

        /// <summary>
        /// 减少活动进度
        /// </summary>
        public static void SubProgress(this ETModel.Theme self, int no, int num = 1)
        {
            if (no == 0)
            {
                // The main counter is clamped at zero; removing 5 from 3 leaves 0.
                self.ProgValue = Math.Max(0, self.ProgValue - num);
            }
            else
            {
                self.ProgFragValue.Sub(self, no, num);
            }
        }

        /// <summary>
        /// 增加活动进度
        /// </summary>
        public static void AddProgressValue(this ETModel.Theme self, int value)
        {
            // Adds straight to the main counter without the no switch or any clamp.
            self.ProgValue += value;
        }

        /// <summary>
        /// 增加活动任务进度
        /// </summary>
        public static void AddTaskProgress(this ETModel.Theme self, int key, int value, ThemeTaskPoolConfig config)
        {
            // A task pool entry with a DataKey keeps its progress as a named int on the theme,
            // accumulated here; otherwise it goes to TaskProgValue under key. GetTaskProgValue and
            // ResetDailyTask read and clear the same two places.
            if (!string.IsNullOrEmpty(config.DataKey))
            {
                value += self.GetInt(config.DataKey, 0);
                self.SetInt(config.DataKey, value);
            }
            else
            {
                Theme.TaskProgValue.Add(self, key, value);
            }
        }

        /// <summary>
        /// 增加活动进度
        /// </summary>
        public static void AddThemeProg(this Role self, int id, int value = 1, int arg = 0)
        {
            // Task progress routing by id and arg is done by the ThemeComponent singleton.
            SingleComponent<ThemeComponent>.Instance.AddTaskProg(self, id, value, arg);
        }

        /// <summary>
        /// 设置小于VIP等级的VIP礼包已购买
        /// </summary>
        public static void SetBuyGroupVip(this ETModel.Theme self, int no)
        {
            // no 0 is ignored. The bit is set on a local copy and then written back, so the change
            // is stored through the property setter.
            if (no == 0)
            {
                return;
            }
            var value = self.BuyGroupVip;
            value.SetBit(no, true);
            self.BuyGroupVip = value;
        }

        /// <summary>
        /// 设置小于VIP等级的VIP礼包已购买
        /// </summary>
        public static void SetGroupVip(this ETModel.Theme self, int no)
        {
            // Same copy, set and write-back pattern as SetBuyGroupVip, on GroupVip; IsGroupVip
            // reads these bits.
            if (no == 0)
            {
                return;
            }
            var value = self.GroupVip;
            value.SetBit(no, true);
            self.GroupVip = value;
        }

        /// <summary>
        /// 增加活动道具
        /// </summary>
        public static void AddThemeItem(this Role self, int classId, int amount, string logFrom, int magicType = 0)
        {
            // An item mapped to event themes is credited to the ProgValue of the first such theme
            // the role has, recorded as a reward and logged with the new total; if the role has
            // none of them nothing is granted.
            var themeSet = ThemesConfigCategory.Instance.GetIDByItem(classId);
            if (themeSet != null)
            {
                foreach (var theme in themeSet)
                {
                    var Theme = self.GetTheme(theme);
                    if (Theme != null)
                    {
                        Theme.ProgValue += amount;
                        int num = Theme.ProgValue;
                        self.AddReward(classId, amount, magicType);
                        self.LogItem(classId, num, amount, logFrom);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 增加周卡道具
        /// </summary>
        public static void AddWeekCard(this Role self, int classId, int amount, string logFrom, int magicType = 0)
        {
            // Each card becomes its own item entry with num 1 and the current daily day as start,
            // so three cards give three entries; non-positive amounts do nothing.
            if (amount > 0)
            {
                int time = self.Daily.Day;
                for (int i = 0; i < amount; i++)
                {
                    var item = self.Items.Add(self.BuildGUID(), new DData("ClassId", classId, "num", 1));
                    item.SetWeekCardStartTime(time);
                }
                self.AddReward(classId, amount, magicType);
                // The log receives the role's total count of this class after the new entries are
                // added.
                int num = self.GetItemNum(classId);
                self.LogItem(classId, num, amount, logFrom);
            }
        }

        /// <summary>
        /// 设置第X抽的刷新次数
        /// </summary>
        public static void SetDrawTimes(this ThemeWishDraw self, int index, int times)
        {
            // Per-draw refresh counters keyed by the draw index.
            ThemeWishDraw.DrawTimesValue.Set(self, index, times);
        }

        /// <summary>
        /// 获取第X抽的刷新次数
        /// </summary>
        public static int GetDrawTimes(this ThemeWishDraw self, int index)
        {
            return ThemeWishDraw.DrawTimesValue.Get(self, index);
        }

        /// <summary>
        /// 设置第X抽保底机制
        /// </summary>
        public static void SetFirstItemGuard(this ThemeWishDraw self, int index)
        {
            // Marks the guarantee for draw index as used; CheckFirstItemGuard reads the same flag.
            ThemeWishDraw.FirstItemGuardValue.Set(self, index, true);
        }

        /// <summary>
        /// 检查第X抽是否已经保底
        /// </summary>
        public static bool CheckFirstItemGuard(this ThemeWishDraw self, int index)
        {
            return ThemeWishDraw.FirstItemGuardValue.Check(self, index);
        }

        /// <summary>
        /// 增加通关嘉年华时间
        /// </summary>
        public static void TryAddTime(this CarnivalCard self, int time)
        {
            // Extra time is capped at 1800 seconds after PlayTime. With PlayTime 1000 the limit is
            // 2800; OverTime 2750 plus 100 becomes 2800, and any later call returns early.
            var limit = self.PlayTime + 1800;
            var more = self.OverTime;
            if (more >= limit)
            {
                return;
            }
            more += time;
            if (more > limit)
            {
                more = limit;
            }
            self.OverTime = more;
        }

        /// <summary>
        /// 试图结算嘉年华
        /// </summary>
        public static bool TryBalance(this CarnivalCard self, bool force = false)
        {
            // Level 0 or below means no round is running, which IsBalanced also treats as
            // finished.
            int level = self.Level;
            if (level <= 0)
            {
                return false;
            }
            // num is the card count for the level, indexed straight into CommonConfig, so level
            // must be a valid index.
            int num = CommonConfig.CarnivalCardLevelNum[level];
            int now = DateMgr.Game.Now;
            long stop = self.OverTime;
            // Unless forced, the round stays open while time remains and some cards are still
            // unmatched; once time is up or every card is done it settles.
            if (now < stop && !force && self.GetCardTotalFinish(num) < num)
            {
                return false;
            }
            // Level 3 is the scored final round; lower levels give a one-time bonus instead.
            if (level == 3)
            {
                int score = self.Score;
                if (score > 0)
                {
                    // MaxScore keeps the best raw score, before time is factored in.
                    if (score > self.MaxScore)
                    {
                        self.MaxScore = score;
                    }
                    long start = self.PlayTime;
                    int timeused = 0;
                    // Time used is now minus start when settled inside the window, otherwise the
                    // full window; start 1000 and stop 1600 give 300 at now 1300 and 600 at now
                    // 1700.
                    if (now > start && now < stop)
                    {
                        timeused = (int)(now - start);
                    }
                    else
                    {
                        timeused = (int)(stop - start);
                    }
                    score = CarnivalCard.BuildScore(score, timeused);
                    self.ProgValue = score;
                    // ProgValue2 keeps the best built score, and the rank is only updated when
                    // that best improves.
                    if (score > self.ProgValue2)
                    {
                        self.ProgValue2 = score;
                        SingleComponent<ThemeComponent>.Instance.TryInsertRank(self.Domain, self, score);
                    }
                }
            }
            else
            {
                // The level bonus is paid once, only when every card was matched before the
                // deadline.
                if (!self.IsBonused(level) && now <= stop && self.GetCardTotalFinish(num) >= num)
                {
                    SingleComponent<ThemeComponent>.Instance.DoBonus(self.Domain, self.ID, level);
                }
            }
            // Every successful settle clears the round, so the next round must be started by
            // Generate(level).
            self.Cleanup(num);
            return true;
        }

        /// <summary>
        /// 清理嘉年华
        /// </summary>
        public static void Cleanup(this CarnivalCard self, int num)
        {
            // Resets the round fields and clears the first num card flags and values, which
            // returns Level to 0 so IsBalanced becomes true.
            self.Level = 0;
            self.Score = 0;
            self.PlayTime = 0;
            self.OverTime = 0;
            self.SerialTimes = 0;
            CarnivalCard.CardFlag.Clear(self, num);
            CarnivalCard.CardValue.Clear(self, num);
        }

        /// <summary>
        /// 试图继续下一轮嘉年华
        /// </summary>
        public static bool TryContinue(this CarnivalCard self)
        {
            // Continuing needs every card of the current level matched; it then adds 10 seconds
            // (capped by TryAddTime) and deals a new set at the same level.
            int level = self.Level;
            int num = CommonConfig.CarnivalCardLevelNum[level];
            if (self.GetCardTotalFinish(num) < num)
            {
                return false;
            }
            self.TryAddTime(10);
            if (DateMgr.Game.Now >= self.OverTime)
            {
                return false;
            }
            self.Generate();
            return true;
        }

        /// <summary>
        /// 生成新的嘉年华
        /// </summary>
        public static void Generate(this CarnivalCard self, int level)
        {
            // Opens a round: the deadline is PlayTime plus the per-level play time, then Generate
            // deals the cards.
            int now = DateMgr.Game.Now;

            self.Level = level;
            self.ProgValue = 0;
            self.PlayTime = now;
            self.OverTime = now + CommonConfig.CarnivalCardPlayTime[level];
            self.Generate();
        }

        /// <summary>
        /// 生成新的嘉年华
        /// </summary>
        public static void Generate(this CarnivalCard self)
        {
            // Deals num cards as num/2 pairs. The prop table chooses how many cards come from each
            // pool; pools with too few configs pass their overflow to pool 0.
            int level = self.Level;
            int num = CommonConfig.CarnivalCardLevelNum[level];
            var config = level == 3 ? CommonConfig.CarnivalCardFinalProp : CommonConfig.CarnivalCardNormalProp;
            // SelectMulti returns a count per pool key, num/2 in total; with num 12, six picks are
            // spread over the pools.
            var select = RandomX.I.SelectMulti(config, num / 2);
            int extra = 0;
            foreach (var kv in select)
            {
                int total = CarnivalCardPoolConfigCategory.Instance.GetConfigs(kv.Key).Count;
                // If pool 5 drew 4 but holds only 3 configs, it keeps 3 and 1 is added to extra
                // for pool 0.
                if (kv.Value > total)
                {
                    extra += kv.Value - total;
                    select[kv.Key] = total;
                }
            }
            if (extra > 0)
            {
                // Pool 0 is expected to hold enough configs to absorb the overflow.
                CollectionHelper.AddValue(select, 0, extra);
            }
            List<int> prop = new List<int>(num);
            foreach (var kv in select)
            {
                var props = CarnivalCardPoolConfigCategory.Instance.GetConfigs(kv.Key);
                RandomX.I.SelectItems(props, kv.Value, prop);
            }
            // The first num/2 ids are copied once more, so each card id appears exactly twice
            // before shuffling; this expects the selections to have produced num/2 ids.
            for (int i = 0, cnt = num / 2; i < cnt; i++)
            {
                prop.Add(prop[i]);
            }
            RandomX.I.Disorder(prop);
            CarnivalCard.CardFlag.Clear(self, 1);
            for (int i = 0; i < num; i++)
            {
                // Cards are stored at 1-based positions 1..num, matching the indexes used by
                // IsMatch and SetCardFinish.
                self.SetCardValue(i + 1, prop[i]);
            }
        }

        /// <summary>
        /// 试图结算周卡
        /// </summary>
        private static void BalanceWeekCard(this Role role)
        {
            // Pays daily week-card rewards by mail for each day since the last payout, up to today
            // or the card's deadline, whichever comes first.
            int dayTime = DateMgr.Game.GetDayStartTime();
            foreach (var kv in ThemeWeekCardConfigCategory.Instance.Values)
            {
                var deadLime = role.Charge.GetWeekCardDeadLine(kv.DeadLine);
                // A deadline of 0 or below means the role has no card of this kind.
                if (deadLime <= 0)
                {
                    continue;
                }
                var final = deadLime;
                if (dayTime < final)
                {
                    final = dayTime;
                }
                var balance = role.Charge.GetWeekCardBalance(kv.Balance);
                // Nothing to pay when the last payout time already reached the cut-off.
                if (balance >= final)
                {
                    continue;
                }
                // total is the number of days already paid: deadline D+7d and balance D give 0;
                // after three days are paid, balance D+3d gives 4 remaining and total 3.
                var total = 7 - (int)(deadLime - balance) / 86400;
                // The payout mark is moved to the cut-off before the mails are built, so each day
                // is paid only once.
                role.Charge.SetWeekCardBalance(kv.Balance, final);
                var day = (final - balance) / 86400;
                // With balance D and cut-off D+3d this posts three mails, numbered
                // total+1..total+3, with send times D+1d, D+2d and D+3d.
                for (int i = 1; i <= day; i++)
                {
                    MailComponentSystem.Post(Mail.Personal.Create(ActivitiesConfig.GetMailDailyTitle(kv.Name), ThemesConfig.GetMailWeekCard(kv.Name, total + i)).SetAttach(BonusInfo.Build(kv.Item, kv.Daily), kv.Name).SetSendTime(balance + i * 86400), role.Guid);
                }
            }
        }

        /// <summary>
        /// Marks the daily purchase flag at index; GetKuroshioJoyDailyValue reads it back.
        /// </summary>
        public static void SetKuroshioJoyDailyValue(this ThemeKuroshioJoy self, int index)
        {
            ThemeKuroshioJoy.DailyValue.Set(self, index, true);
        }

        /// <summary>
        /// 设置每日购买标记
        /// </summary>
        public static void SetKuroshioDailyValue(this ThemeKuroshio self, int index)
        {
            ThemeKuroshio.DailyValue.Set(self, index, true);
        }

        /// <summary>
        /// 外设道具奖励
        /// </summary>
        public static void SetDrawBonus(this ThemePresent self, int index, int item)
        {
            // Stores the chosen bonus item for draw slot index; CheckPresentDraw requires one for
            // groups with several options.
            ThemePresent.BonusItemValue.Set(self, index, item);
        }

        /// <summary>
        /// 回收下注币
        /// </summary>
        public static void RecycleRushCoin(this RallyRush self)
        {
            // Each unspent bet coin adds 400 to ProgValue2, so six coins add 2400; the rank is
            // offered the new total even when BetCoin is 0.
            if (self.BetCoin < 0)
            {
                return;
            }
            self.ProgValue2 += self.BetCoin * 400;
            SingleComponent<ThemeComponent>.Instance.TryInsertRank(self.Domain, self, self.ProgValue2);
        }

        /// <summary>
        /// 试图结算情景问答
        /// </summary>
        public static bool TryBalance(this ValentineQuestion self, bool init = false)
        {
            // IsBalanced makes this run once per round; GenerateAll clears it for the next round.
            if (self.IsBalanced)
            {
                return false;
            }
            int score = self.Score;
            if (score > 0)
            {
                if (score > self.MaxScore)
                {
                    self.MaxScore = score;
                }
                // ProgValue holds the latest score and ProgValue2 the best, and the rank is
                // updated only on a new best, with the step time passed along.
                self.ProgValue = score;
                if (score > self.ProgValue2)
                {
                    self.ProgValue2 = score;
                    var time = self.GetConfig().GetStepTime(self);
                    SingleComponent<ThemeComponent>.Instance.TryInsertRank(self.Domain, self, score, time);
                }
            }
            // With init set the settle skips the bonus task, for example when a round is closed
            // without a normal finish.
            if (!init)
            {
                var task = SingleComponent<ThemeComponent>.Instance.CheckBonusTask(self.Domain, self.ID, self.StepDays);
                // The handler's bonus task is run only when CheckBonusTask returns null.
                if (task == null)
                    SingleComponent<ThemeComponent>.Instance.GetHandler(self.ID).DoBonusTask(self.Domain, self.StepDays);
            }
            // Question flags and values are cleared up to the pool's highest index for this theme.
            self.Cleanup(ThemeQuestionPoolConfigCategory.Instance.GetMaxIndex(self.ID));
            self.IsBalanced = true;
            return true;
        }

        /// <summary>
        /// 清理情景问答
        /// </summary>
        public static void Cleanup(this ValentineQuestion self, int num)
        {
            // Puts the round back at question 1 with no score or timer, and clears the first num
            // question flags and values.
            self.QuestionIndex = 1;
            self.Score = 0;
            self.PlayTime = 0;
            self.OverTime = 0;
            ValentineQuestion.QuestionFlag.Clear(self, num);
            ValentineQuestion.QuestionValue.Clear(self, num);
        }

        /// <summary>
        /// 试图继续下一轮情景问答
        /// </summary>
        public static bool TryContinue(this ValentineQuestion self, int index, int max)
        {
            // Reaching max ends the round. Fewer than 10 answered questions give 11 seconds for
            // the next; at index 10 a score of at least 130 is needed and gives 9 seconds; later
            // questions get 6.
            if (index >= max)
            {
                return false;
            }
            if (self.GetQuestionTotalFinish(max) < 10)
            {
                self.TryAddTime(11);
            }
            else if (index == 10)
            {
                if (self.Score < 130)
                {
                    return false;
                }
                self.TryAddTime(9);
            }
            else
            {
                self.TryAddTime(6);
            }
            // TryAddTime sets the deadline from now, so this check only fails if the time given
            // was not positive.
            if (DateMgr.Game.Now >= self.OverTime)
            {
                return false;
            }
            // The four answer positions are reshuffled for the next question, stored 1-based in
            // slots 1..4.
            var indexs = RandomX.I.SelectNFromM(4, 4);
            for (int i = 0; i < indexs.Length; i++)
            {
                self.SetRandomList(i + 1, indexs[i] + 1);
            }
            return true;
        }

        /// <summary>
        /// 生成新的情景问答
        /// </summary>
        public static void GenerateAll(this ValentineQuestion self)
        {
            // Starts a new round with 10 seconds for the first question; ProgValue is cleared but
            // the best score in ProgValue2 is kept.
            int now = DateMgr.Game.Now;

            self.QuestionIndex = 1;
            self.IsBalanced = false;
            self.ProgValue = 0;
            self.PlayTime = now;
            self.OverTime = now + 10;
            self.Generate();
        }

        /// <summary>
        /// 生成新的情景问答
        /// </summary>
        public static void Generate(this ValentineQuestion self)
        {
            // Question ids are this theme's group keys in random order, written to positions
            // 1..count.
            List<int> indexs = ThemeQuestionPoolConfigCategory.Instance.GetGroupKeys(self.ID);
            int level = indexs.Count;
            RandomX.I.Disorder(indexs);
            ValentineQuestion.QuestionFlag.Clear(self, 1);
            for (int i = 0; i < level; i++)
            {
                self.SetQuestionValue(i + 1, indexs[i]);
            }
            var rand = RandomX.I.SelectNFromM(4, 4);
            for (int i = 0; i < rand.Length; i++)
            {
                self.SetRandomList(i + 1, rand[i] + 1);
            }
        }

        /// <summary>
        /// Replaces the deadline with now plus time rather than adding to it, unlike the
        /// CarnivalCard version.
        /// </summary>
        public static void TryAddTime(this ValentineQuestion self, int time)
        {
            self.OverTime = DateMgr.Game.Now + time;
        }

        /// <summary>
        /// Maps each assignment subtype to the config group for its ID; other subtypes get null.
        /// </summary>
        public static ThemeAssignCategory GetGroupCategory(this ThemeAssign self)
        {
            switch (self)
            {
                case CarnivalDisplay _:
                    return CarnivalDisplayConfigCategory.Instance.GetGroup(self.ID);
                case RallyAssign _:
                    return RallyAssignConfigCategory.Instance.GetGroup(self.ID);
                case MarketDisplay _:
                    return MarketDisplayConfigCategory.Instance.GetGroup(self.ID);
                case YummyDisplay _:
                    return YummyDisplayConfigCategory.Instance.GetGroup(self.ID);
                default: return null;
            }
        }

        /// <summary>
        /// Current output rate from the group config, the role, and the Normal and Thrones values.
        /// </summary>
        public static int GetProduct(this ThemeAssign self)
        {
            return ThemeAssignConfig.CalcProduct(self.Domain, self.GetGroupCategory(), self.Normal, self.Thrones);
        }

        /// <summary>
        /// 结算
        /// </summary>
        public static bool Balance(this ThemeAssign self, bool update = true)
        {
            // MarketDisplay goes through its own overload; every other subtype is settled with its
            // current product.
            switch (self)
            {
                case MarketDisplay m:
                    return m.Balance(update);
                default:
                    return self.Balance(self.GetProduct(), update);
            }
        }

        /// <summary>
        /// 结算
        /// </summary>
        public static bool Balance(this MarketDisplay self, bool update = true)
        {
            return ((ThemeAssign)self).Balance(self.GetProduct(), update);
        }

        /// <summary>
        /// 结算
        /// </summary>
        public static bool Balance(this ThemeAssign self, int product, bool update = true)
        {
            // An exception inside DoBalance is logged and counted as no output, so the theme keeps
            // its previous balance state.
            int result = 0;
            try
            {
                result = self.DoBalance(product, update);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            // Only a positive result is added to ProgValue and reported as true.
            if (result > 0)
            {
                self.ProgValue += result;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works out output since the last balance through a TimeFactory built from the stored
        /// BalanceValue and BalanceTime.
        /// </summary>
        private static int DoBalance(this ThemeAssign self, int product, bool update)
        {
            int now = DateMgr.Game.Now;
            var factory = new TimeFactory(self.BalanceValue, self.BalanceTime);
            // A clock earlier than the factory's time yields nothing; with update set, BalanceTime
            // is moved to now.
            if (now < factory.Time)
            {
                if (update)
                    self.BalanceTime = now;
                return 0;
            }
            int step = 60;
            int result;
            // With no product the factory is still advanced, with zero rates.
            if (product <= 0)
            {
                result = factory.Balance(step, 0, 0, now);
            }
            else
            {
                result = factory.Balance(step, step, 86400, now);
                // The factory result is counted in 60-unit steps and each step yields product; a
                // result of 180 with product 5 gives 180 / 60 * 5 = 15, and a partial step is
                // dropped.
                result = result / step * product;
            }
            // Without update the state is left as it was, so the call only previews the result.
            if (update)
            {
                // On output both time and value are saved; otherwise only a moved time is saved.
                if (result > 0)
                {
                    self.BalanceTime = factory.Time;
                    self.BalanceValue = factory.Value;
                }
                else if (factory.Time != self.BalanceTime)
                {
                    self.BalanceTime = factory.Time;
                }
            }
            return result;
        }

        /// <summary>
        /// 设置猜拳卡牌
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCardValue(this CarnivalCard self, int index, int card)
        {
            // Card positions are 1-based, as written by Generate.
            CarnivalCard.CardValue.Set(self, index, card);
        }

        /// <summary>
        /// 获取猜拳卡牌
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetCardValue(this CarnivalCard self, int index)
        {
            return CarnivalCard.CardValue.Get(self, index);
        }

        /// <summary>
        /// 设置猜拳卡牌完成
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetCardFinish(this CarnivalCard self, int index)
        {
            // Marks position index as matched; GetCardTotalFinish counts these flags.
            CarnivalCard.CardFlag.Set(self, index, true);
        }

        /// <summary>
        /// 检查猜拳卡牌是否完成
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsCardFinish(this CarnivalCard self, int index)
        {
            return CarnivalCard.CardFlag.Check(self, index);
        }

        /// <summary>
        /// 计算猜拳卡牌完成数量
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetCardTotalFinish(this CarnivalCard self, int num)
        {
            // Counts finished flags over the first num positions, the total that TryBalance and
            // TryContinue compare with num.
            return CarnivalCard.CardFlag.TotalTrue(self, num);
        }

        /// <summary>
        /// 检查猜拳已结束
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsBalanced(this CarnivalCard self)
        {
            // Level 0 or below means no round is running, the state Cleanup leaves behind.
            return self.Level <= 0;
        }

        /// <summary>
        /// 检查猜拳已超时
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsTimeout(this CarnivalCard self)
        {
            // Timed out only strictly after OverTime; at OverTime itself the round is still live.
            return self.OverTime < DateMgr.Game.Now;
        }

        /// <summary>
        /// 检查猜拳是否匹配
        /// </summary>
        public static bool IsMatch(this CarnivalCard self, int lhs, int rhs)
        {
            // Positions 0 or below never match, so an unset selection cannot pair with anything.
            if (lhs <= 0 || rhs <= 0)
            {
                return false;
            }
            return self.GetCardValue(lhs) == self.GetCardValue(rhs);
        }

        /// <summary>
        /// 获取下一轮猜拳难度
        /// </summary>
        public static int GetNextLevel(this CarnivalCard self)
        {
            // The next level is the first one whose bonus is unclaimed; once all are claimed the
            // final level 3 is offered.
            int next = self.FirstUnBonus();
            if (next <= 0)
            {
                return 3;
            }
            return next;
        }

        /// <summary>
        /// 获取猜拳最大次数
        /// </summary>
        public static int GetMaxTimes(this CarnivalCard self)
        {
            // Three base plays plus any bought today; ResetDaily clears BuyTimes.
            return 3 + self.BuyTimes;
        }

        /// <summary>
        /// 获取猜拳最后参与时间
        /// </summary>
        public static long GetJoinLimitTime(this CarnivalCard self)
        {
            // Joining closes 10800 seconds (three hours) before EndTime.
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 设置猜拳每日次数
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddDailyCardNum(this CarnivalCard self, int type, int value)
        {
            // Counters are stored at type + 1, so type 0 lands in slot 1.
            CarnivalCard.DailyCardNum.Add(self, type + 1, value);
        }

        /// <summary>
        /// 获取猜拳每日次数
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetDailyCardNum(this CarnivalCard self, int type)
        {
            return CarnivalCard.DailyCardNum.Get(self, type + 1);
        }

        /// <summary>
        /// 清理猜拳每日次数
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ClearDailyCardNum(this CarnivalCard self)
        {
            CarnivalCard.DailyCardNum.Clear(self);
        }

        /// <summary>
        /// 设置猜拳总次数
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddTotalCardNum(this CarnivalCard self, int type, int value)
        {
            CarnivalCard.TotalCardNum.Add(self, type + 1, value);
        }

        /// <summary>
        /// 获取猜拳总次数
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetTotalCardNum(this CarnivalCard self, int type)
        {
            return CarnivalCard.TotalCardNum.Get(self, type + 1);
        }

        /// <summary>
        /// 获取猜拳重置时间
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetResetTime(this CarnivalDungeon self)
        {
            // Resets follow the theme's next step time.
            return self.GetNextStepTime();
        }

        /// <summary>
        /// 每日更新活动
        /// </summary>
        public static void UpdateDaily(this ThemeContainer self)
        {
            // Runs each theme's daily step, then pays week-card mails owed to the owning role.
            foreach (ETModel.Theme theme in self.Values)
            {
                theme.OnDaily();
            }
            self.Domain.BalanceWeekCard();
        }

        /// <summary>
        /// 前端活动每日更新
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_CLIENT")]
        private static void OnDailyClient(this ETModel.Theme self)
        {
            // The ConditionalAttribute removes calls to this method unless UNITY_CLIENT is defined
            // where they are compiled; the cases mirror the client-visible resets done in OnStep.
            switch (self)
            {
                case ThemeDailyCharged theme:
                    theme.ProgValue = 0;
                    theme.ClearBonused();
                    break;
                case ThemeGiftDailyTask theme:
                    theme.ProgValue = 0;
                    theme.ClearTaskBonused();
                    break;
                case ThemeTask _:
                    self.ResetDailyTask();
                    break;
                case CarnivalCard t1:
                    t1.ResetDaily();
                    break;
                case RallyRush t2:
                    t2.ResetDaily();
                    break;
                case YummyFlappy t3:
                    t3.ResetDaily();
                    break;
                case ValentineQuestion t4:
                    t4.ResetDaily();
                    break;
                case ThemeGroupTask t5:
                    t5.ResetDaily();
                    break;
                case YummySynthesis t6:
                    t6.ResetDaily();
                    break;
                case DodgeBall t7:
                    t7.ResetDaily();
                    break;
                case RedPacketRain _:
                    self.ProgValue = 0;
                    break;
                case BubbleDragon t8:
                    t8.ResetDaily();
                    break;
                case ThemeJumpMapGame theme:
                    theme.ResetDaily();
                    break;
                case PaperKite t9:
                    t9.ResetDaily();
                    break;
            }
        }

        /// <summary>
        /// 活动日更新
        /// </summary>
        private static void OnDaily(this ETModel.Theme self)
        {
            // Daily rollover for each theme; this is separate from OnStep, and a subtype may
            // appear in both.
            switch (self)
            {
                case ThemeMain _:
                    {
                        // The gift-pack push happens only while the theme is open.
                        if (!self.IsOpening())
                        {
                            break;
                        }
                        SingleComponent<GiftPackComponent>.Instance.TryPushActiveDate(self.Domain, self, self.ID, self.StartTime, self.EndTime, self.GetConfig().Duration);
                    }
                    break;
                case ThemeDailyCharged _:
                    break;
                case ThemeDaysCharged _:
                    // When today's day index in ProgValue2 was completed it moves on one day;
                    // ProgValue2 2 with ProgValue 30 meeting Cond 30 becomes 3, and IsFinish then
                    // reports day 2 done for good.
                    if (self.IsFinish(self.ProgValue2))
                    {
                        self.ProgValue2++;
                    }
                    self.ProgValue = 0;
                    // Clears the claim flag for no 0, the daily reward slot, so it can be claimed
                    // again.
                    self.SetBonused(0, false);
                    break;
                case ThemeCharged _:
                    self.SetBonused(0, false);
                    break;
                case ThemeHeroDraw t1:
                    t1.OnDaily();
                    break;
                case ThemeShop _:
                case ThemeGift _:
                    // Shop and gift purchase counts are cleared for configs marked Reset == 1.
                    self.ResetDaily();
                    break;
                case ThemeDailyGift _:
                    {
                        // The VIP state is daily and must be bought again each day.
                        self.IsVip = false;
                        self.IsBuyVip = false;
                        self.ResetDaily();
                        break;
                    }
                case ThemeHeroPlay t5:
                    t5.OnDaily();
                    break;
                case ThemeRank _:
                    self.ProgValue = 0;
                    break;
                case ThemeTohnoTower t7:
                    t7.ProgValue = 0;
                    t7.ProgValue2 = 0;
                    break;
                case ThemeBoss t8:
                    t8.BattleUse = 0;
                    t8.BattleBuy = 0;
                    break;
                case MarketDraw t9:
                    // The exchange flag of every config in the category is set back to 0.
                    foreach (var cfg in t9.GetCategory().Values)
                    {
                        MarketDraw.ExchangeFlag.Set(t9, cfg.No, 0);
                    }
                    break;
                case Rift _:
                    self.ResetDailyTask();
                    break;
                case IceSnowHouse t10:
                    // Deals three new diamond tasks and clears task progress and claims.
                    t10.OnDaily();
                    break;
                case IceSnowVip t11:
                    t11.OnDaily();
                    break;
                case RedPacketRain _:
                    self.ProgValue = 0;
                    break;
                case BossRelayBattle t13:
                    t13.ResetDaily();
                    break;
                case ThemeLuckyCode t14:
                    t14.ResetDaily();
                    break;
                case ThemeNewSpringSign sign:
                    // Marks today's sign flag, the same as on start.
                    sign.OnSign();
                    break;
            }
        }

        /// <summary>
        /// 重置活动每日完成标识
        /// </summary>
        private static void ResetDaily(this ETModel.Theme self)
        {
            // Only configs with Reset == 1 are cleared, and No 0 is skipped because its progress
            // is the main ProgValue (see AddProgress).
            var configs = self.GetConfigs();
            if (configs == null)
            {
                return;
            }
            foreach (var conf in configs.Values)
            {
                if (conf.Reset != 1)
                {
                    continue;
                }
                if (conf.No == 0)
                {
                    continue;
                }
                self.ProgFragValue.Set(self, conf.No, 0);
            }
        }

        /// <summary>
        /// 重置活动每日任务完成标识
        /// </summary>
        public static void ResetDailyTask(this ETModel.Theme self)
        {
            // For each task with Reset == 1, clears the claim flag and the progress in the same
            // store AddTaskProgress wrote to: the named int for a DataKey, otherwise
            // TaskProgValue.
            var tasks = self.GetTasks();
            if (tasks == null)
            {
                return;
            }
            foreach (var task in tasks.Values)
            {
                if (task.Reset != 1)
                {
                    continue;
                }
                self.SetTaskBonused(task.Id, false);
                var config = task.Task;
                if (!string.IsNullOrEmpty(config.DataKey))
                {
                    self.SetInt(config.DataKey, 0);
                }
                else
                {
                    Theme.TaskProgValue.Set(self, task.Id, 0);
                }
            }
        }

        /// <summary>
        /// 重置活动阶段任务完成标识
        /// </summary>
        private static void ResetStepTask(this ETModel.Theme self)
        {
            // Clears ProgValue and the claim flags of every task id within the bounds of task
            // group 0; other groups keep their flags.
            self.ProgValue = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        private static void ResetDaily(this ThemeGroupTask self)
        {
            // A group-task theme with NoResetGroupTask set keeps its progress across steps.
            if (self.NoResetGroupTask)
                return;
            self.ResetStepTask();
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this RallyRush self)
        {
            // Restores the six bet coins given on start; OnStep converts the old ones first with
            // RecycleRushCoin.
            self.BetCoin = 6;
            self.ProgValue = 0;
            self.DailyTimes = 0;
            self.ClearBetting();
            // Only group-0 task claims are cleared, the same bounds loop as ResetStepTask but
            // without clearing ProgValue.
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this RallyMatch self)
        {
            // Clears the two daily match counters and group-0 task claims; arena stars and weaken
            // counts are kept.
            self.ProgValue2 = 0;
            self.ProgValue3 = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this CarnivalCard self)
        {
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore = 0;
            // Per-type daily card counts are cleared; totals in TotalCardNum are kept.
            self.ClearDailyCardNum();
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        private static void ResetDaily(this YummyFlappy self)
        {
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 重置活动阶段完成标识（特殊）
        /// </summary>
        private static void ResetStep(this CarnivalDungeon self)
        {
            // The finished step's level is saved in LastLevel and the level restarts at 1. When
            // damage was dealt, the degree moves by GetNextDegree and is clamped to 0..9, so 8
            // plus 2 gives 9.
            self.LastLevel = self.ProgValue2;
            self.ProgValue2 = 1;
            if (self.MaxDamage > 0)
            {
                int nextDegree = ((CarnivalDungeonConfigCategory)self.GetCategory()).GetNextDegree(self.MaxDamage);
                self.ProgValue += nextDegree;
                self.ProgValue = UnityEngine.Mathf.Clamp(self.ProgValue, 0, 9);
            }
            // Damage and claim flags are cleared so the new step starts fresh.
            self.MaxDamage = 0;
            self.ClearBonused();
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this DodgeBall self)
        {
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        public static void ResetDaily(this BossRelayBattle self)
        {
            self.JoinTimes = 0;
            self.BuyTimes = 0;
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        public static void ResetDaily(this ThemeLuckyCode self)
        {
            // ProgValue takes the role's last activity value, and task claims and codes up to the
            // highest task id are cleared.
            self.ProgValue = self.Domain.Profile.LastActive;
            self.ClearTaskBonused();
            self.ClearCode(self.GetMaxTaskId());
        }

        private static void ResetDaily(this IceSnowDraw self)
        {
            self.ProgValue = 0;
            self.ProgValue2 = 0;
        }

        private static void ResetDaily(this HalloweenDraw self)
        {
            self.ProgValue = 0;
            self.ResetStepTask();
        }

        private static void ResetDaily(this SpringOutingDraw self)
        {
            self.ProgValue = 0;
            self.ProgValue2 = 0;
        }

        private static void ResetDaily(this ValentineQuestion self)
        {
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore = 0;
            self.ProgValue = 0;
            self.ProgValue2 = 0;
        }

        private static void OnSign(this ThemeNewSpringSign sign)
        {
            // Day index 0 is the start day, computed from day starts so the time of day does not
            // matter; a day before the start is not marked.
            sign.IsAdd = false;
            int now = DateMgr.Game.GetDayStartTime();
            int start = DateMgr.Game.GetDayStartTime(sign.StartTime);
            int day = (now - start) / 86400;
            if (day >= 0)
            {
                ThemeNewSpringSign.DailyValue.Set(sign, day, true);
            }
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this PaperKite self)
        {
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 获取每日购买标记
        /// </summary>
        public static bool GetKuroshioJoyDailyValue(this ThemeKuroshioJoy self, int index)
        {
            return ThemeKuroshioJoy.DailyValue.Check(self, index);
        }

        /// <summary>
        /// 获取每日购买标记
        /// </summary>
        public static bool GetKuroshioDailyValue(this ThemeKuroshio self, int index)
        {
            return ThemeKuroshio.DailyValue.Check(self, index);
        }

        /// <summary>
        /// 获取时空裂痕永久难度
        /// </summary>
        public static int GetRiftStepLevel(this Rift self)
        {
            // The permanent level is the configured start level for the current Step or the level
            // reached, whichever is higher; Step must be a valid index into RiftStartLevel.
            return Math.Max(CommonConfig.RiftStartLevel[self.Step], self.ProgValue);
        }

        /// <summary>
        /// 检查赠礼时间
        /// </summary>
        public static bool CheckGiftInBattleTime(this Theme self)
        {
            // Gifts are allowed until 10800 seconds (three hours) before the next step begins.
            long now = DateMgr.Game.Now;
            long at = self.GetNextStepTime() - 10800;
            return now < at;
        }

        /// <summary>
        /// 检查通天塔PVP
        /// </summary>
        public static bool CheckTowerCompetitionInTime(this Theme self)
        {
            long now = DateMgr.Game.Now;
            long at = self.GetNextStepTime() - 10800;
            return now < at;
        }

        /// <summary>
        /// 检查通天塔PVP下阶段
        /// </summary>
        public static bool CheckTowerCompetitionInNextTime(this Theme self)
        {
            long now = DateMgr.Game.Now;
            long next = self.GetNextStepTime();
            long at = next - 10800;
            // True only in the last three hours before the next step and only for steps 0 and 1.
            return now >= at && now < next && self.Step < 2;
        }

        /// <summary>
        /// 获取大胃王最大次数
        /// </summary>
        public static int GetMaxTimes(this YummyFlappy self)
        {
            return 3 + self.BuyTimes;
        }

        /// <summary>
        /// 获取大胃王最后参与时间
        /// </summary>
        public static long GetJoinLimitTime(this YummyFlappy self)
        {
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 检查通天塔活动是否解锁
        /// </summary>
        public static bool CheckTohnoTowerUnlock(this Theme self, int no)
        {
            // Cond is a day count after StartTime; Cond 2 unlocks 172800 seconds after start. A
            // missing config stays locked.
            var config = self.GetConfig(no);
            if (config == null)
            {
                return false;
            }
            return DateMgr.Game.Now - self.StartTime >= config.Cond * 86400;
        }

        /// <summary>
        /// 获取通天塔评价
        /// </summary>
        public static int GetTohnoTowerFlagValue(this Theme self, int no)
        {
            return ThemeTohnoTower.StarFlagValue.Get(self, no);
        }

        /// <summary>
        /// 设置通天塔评价
        /// </summary>
        public static void SetTohnoTowerFlagValue(this Theme self, int no, int flagValue)
        {
            ThemeTohnoTower.StarFlagValue.Set(self, no, flagValue);
        }

        /// <summary>
        /// 检查通天塔可扫荡
        /// </summary>
        public static string CheckTohnoTowerSweep(this ETModel.Theme self, int no)
        {
            // Returns null when a sweep is allowed, or an error key: fewer than three star bits
            // set, ten sweeps already used today, or not enough diamonds.
            var value = self.GetTohnoTowerFlagValue(no);
            if (value.GetBitsCount(true) < 3)
            {
                return "Theme_TohnoTower_NoFullStar";
            }
            int count = self.ProgValue;
            if (count >= 10)
            {
                return "Theme_TohnoTower_NoCount";
            }
            // The cost rises with sweeps used today, so ThemeTohnoTowerCost needs at least ten
            // entries; ProgValue is cleared in the daily step.
            int cost = CommonConfig.ThemeTohnoTowerCost[count];
            if (!self.Domain.CheckDiamond(cost))
            {
                return "NotEnough_Diamond";
            }
            return null;
        }

        /// <summary>
        /// 获取争锋球最大次数
        /// </summary>
        public static int GetMaxTimes(this YummySynthesis self)
        {
            // Three base plays plus any bought today.
            return 3 + self.BuyTimes;
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this YummySynthesis self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 60, 61 and 62 read join count, today's score and the all-time score summed
            // over the three modes; any other id gives 0.
            switch (config.Id)
            {
                case 60: return self.JoinTimes;
                case 61: return self.DailyScore1 + self.DailyScore2 + self.DailyScore3;
                case 62: return self.TotalScore1 + self.TotalScore2 + self.TotalScore3;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取争锋球最后参与时间
        /// </summary>
        public static long GetJoinLimitTime(this YummySynthesis self)
        {
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this YummySynthesis self)
        {
            // Clears daily plays, purchases and the three daily scores plus group-0 task claims;
            // the best and total scores are kept.
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore1 = 0;
            self.DailyScore2 = 0;
            self.DailyScore3 = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 检查争锋球是否可领奖
        /// </summary>
        public static bool CheckCanBonus(this YummySynthesis self, int id)
        {
            // A level is claimable once, when the best score of its group reaches the level's
            // Score; unknown ids or groups are not claimable.
            if (self.IsBonused(id))
            {
                return false;
            }
            var cfg = YummySynthesisLevelConfigCategory.Instance.Get(id);
            if (cfg == null)
            {
                return false;
            }
            switch (cfg.Group)
            {
                case 1: return self.MaxScore1 >= cfg.Score;
                case 2: return self.MaxScore2 >= cfg.Score;
                case 3: return self.MaxScore3 >= cfg.Score;
                default: return false;
            }
        }

        /// <summary>
        /// 获取增援挑战最大次数
        /// </summary>
        public static int GetMaxTimes(this ThemeBoss self)
        {
            // Three base attempts plus those bought today; the daily step clears both counters.
            return 3 + self.BattleBuy;
        }

        /// <summary>
        /// 获取已开放天数
        /// </summary>
        public static int GetPassDay(this ThemeBoss self, int now = 0)
        {
            // now 0 means the current time. The start day counts as day 1, so the next day is day
            // 2.
            if (now == 0)
            {
                now = DateMgr.Game.Now;
            }
            return DateMgr.Game.GetDaySpan(self.StartTime, now) + 1;
        }

        /// <summary>
        /// 重置BOSS阶段
        /// </summary>
        public static void ResetStage(this ThemeBoss self)
        {
            // Resets the boss progress and today's attempts and clears step-task progress.
            self.BossDamage = 0;
            self.BossStep = 0;
            self.BattleUse = 0;
            self.BattleBuy = 0;
            self.AccuDamage = 0;
            self.ResetStepTask();
        }

        /// <summary>
        /// 获取世界BOSS阶梯BOSS信息
        /// </summary>
        public static (int bossID, int bossLevel) GetBossRiseBattleData(this BossRiseBattle self, int state)
        {
            var cfg = BossRiseBattleConfigCategory.Instance.Get(self.ID);
            if (cfg != null)
            {
                // state is 1-based; state 1 reads the first boss and level, so state must be in
                // range of both arrays.
                return (cfg.BossId[state - 1], cfg.BossLevel[state - 1]);
            }
            return (0, 0);
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this BubbleDragon self)
        {
            // Clears daily counts and the three daily scores plus group-0 task claims.
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore1 = 0;
            self.DailyScore2 = 0;
            self.DailyScore3 = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        public static int GetMaxTimes(this BubbleDragon self)
        {
            return 3 + self.BuyTimes;
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this BubbleDragon self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 89, 90 and 91 map to join count, summed daily score and summed total score.
            switch (config.Id)
            {
                case 89: return self.JoinTimes;
                case 90: return self.DailyScore1 + self.DailyScore2 + self.DailyScore3;
                case 91: return self.TotalScore1 + self.TotalScore2 + self.TotalScore3;
                default: return 0;
            }
        }

        public static long GetJoinLimitTime(this BubbleDragon self)
        {
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 检查万圣节跳一跳是否可领奖
        /// </summary>
        public static bool CheckCanBonus(this BubbleDragon self, int id)
        {
            // Same rule as the other level checks: unclaimed, and the group's best score at least
            // the level's Score.
            if (self.IsBonused(id))
            {
                return false;
            }
            var cfg = HalloweenBubbleLevelConfigCategory.Instance.Get(id);
            if (cfg == null)
            {
                return false;
            }
            switch (cfg.Group)
            {
                case 1: return self.MaxScore1 >= cfg.Score;
                case 2: return self.MaxScore2 >= cfg.Score;
                case 3: return self.MaxScore3 >= cfg.Score;
                default: return false;
            }
        }

        /// <summary>
        /// 获取世界BOSS最大次数
        /// </summary>
        public static int GetMaxTimes(this BossRelayBattle self)
        {
            // Five base attempts plus any bought.
            return 5 + self.BuyTimes;
        }

        public static int GetMaxTimes(this ThemeJumpMapGame self)
        {
            return 3 + self.BuyTimes;
        }

        private static int GetTaskProgValue(this ThemeJumpMapGame self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 96, 97 and 98 map to join count, summed daily score and summed total score.
            switch (config.Id)
            {
                case 96: return self.JoinTimes;
                case 97: return self.DailyScore1 + self.DailyScore2 + self.DailyScore3;
                case 98: return self.TotalScore1 + self.TotalScore2 + self.TotalScore3;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取最后参与时间
        /// </summary>
        public static long GetJoinLimitTime(this ThemeJumpMapGame self)
        {
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this ThemeJumpMapGame self)
        {
            // Clears daily counts and the three daily scores plus group-0 task claims.
            self.BuyTimes = 0;
            self.JoinTimes = 0;
            self.DailyScore1 = 0;
            self.DailyScore2 = 0;
            self.DailyScore3 = 0;
            var group = self.GetTaskCategory().GetBounds(0);
            int min = group.min;
            int max = group.max;
            for (int i = min; i <= max; i++)
            {
                self.SetTaskBonused(i, false);
            }
        }

        /// <summary>
        /// 检查地图小游戏是否可领奖
        /// </summary>
        public static bool CheckCanBonus(this ThemeJumpMapGame self, int id)
        {
            // Claimable when unclaimed and the group's best score reaches the level's Score.
            if (self.IsBonused(id))
            {
                return false;
            }
            var cfg = JumpMapGameLevelConfigCategory.Instance.Get(id);
            if (cfg == null)
            {
                return false;
            }
            switch (cfg.Group)
            {
                case 1: return self.MaxScore1 >= cfg.Score;
                case 2: return self.MaxScore2 >= cfg.Score;
                case 3: return self.MaxScore3 >= cfg.Score;
                default: return false;
            }
        }

        /// <summary>
        /// 检查是否可领每日奖励
        /// </summary>
        public static bool CheckDailyReward(this ThemeNewSpringSign sign, int day)
        {
            // A day not signed still counts when the role was created after that day began, so
            // days before the role existed need no sign.
            bool result = ThemeNewSpringSign.DailyValue.Check(sign, day);
            if (!result)
            {
                long time = sign.StartTime + day * 86400;
                if (DateMgr.Game.GetDayStartTime(sign.Domain.CreateTime) > time)
                {
                    return true;
                }
            }
            return result;
        }

        /// <summary>
        /// 检查是否可领环节奖励
        /// </summary>
        public static bool CheckStepReward(this ThemeNewSpringSign sign, int day)
        {
            // Counts days 0 to max-1 that are signed or claimed (claims use 1-based no i + 1), and
            // compares the count with the day threshold.
            int count = 0;
            int max = sign.GetCategory().GetMaxNo(0);
            for (int i = 0; i < max; i++)
            {
                if (sign.CheckDailyReward(i))
                {
                    count++;
                    continue;
                }
                if (sign.IsBonused(i + 1))
                {
                    count++;
                    continue;
                }
            }
            return count >= day;
        }

        /// <summary>
        /// 检查开服驾到
        /// </summary>
        public static bool CanJoin(this ThemeLuckyCode self)
        {
            // From server day 4 on, roles below 600000 max power can no longer join.
            if (self.Domain.Daily.ServerDay >= 4 && self.Domain.MaxPower < 600000)
                return false;
            return true;
        }

        /// <summary>
        /// 获取魔渊鏖战BOSSId
        /// </summary>
        public static int GetVoidClashBossId(this VoidClashBattle battle, int state, int index)
        {
            var cfg = VoidClashBattleConfigCategory.Instance.Get(battle.ID);
            if (cfg != null)
            {
                // Boss ids are stored three per state; state 2, index 3 reads entry (2 - 1) * 3 +
                // 3 - 1 = 5.
                return cfg.BossId[(state - 1) * 3 + index - 1];
            }
            return 0;
        }

        /// <summary>
        /// 获取魔渊鏖战BOSSId
        /// </summary>
        public static int GetVoidClashBossId(this VoidClashBattle battle, int index)
        {
            var cfg = VoidClashBattleConfigCategory.Instance.Get(battle.ID);
            if (cfg != null)
            {
                // index is 1-based into the flat boss list.
                return cfg.BossId[index - 1];
            }
            return 0;
        }

        /// <summary>
        /// 获取魔渊鏖战进度
        /// </summary>
        public static (int wave, int level) GetVoidClashNewLevel(this VoidClashBattle battle, int index)
        {
            // Levels are encoded as wave * 100 + level, so 203 splits into wave 2, level 3; an
            // index outside 1..3 gives (0, 0).
            var level = (wave: 0, level: 0);
            switch (index)
            {
                case 1: level = (battle.NewLevel1 / 100, battle.NewLevel1 % 100); break;
                case 2: level = (battle.NewLevel2 / 100, battle.NewLevel2 % 100); break;
                case 3: level = (battle.NewLevel3 / 100, battle.NewLevel3 % 100); break;
            }
            return level;
        }

        /// <summary>
        /// 增加魔渊鏖战当前进度
        /// </summary>
        public static void AddVoidClashNewLevel(this VoidClashBattle battle, int index, int wave)
        {
            // Finishing wave 5 rolls over to the next hundred: 203 with wave 5 becomes 300, with
            // wave 4 it becomes 204. The best level follows any higher value; an index outside
            // 1..3 changes nothing.
            int num = 0;
            switch (index)
            {
                case 1:
                    num = battle.NewLevel1 / 100;
                    if (wave == 5)
                    {
                        battle.NewLevel1 = (num + 1) * 100;
                    }
                    else
                    {
                        battle.NewLevel1 = num * 100 + wave;
                    }
                    if (battle.NewLevel1 > battle.MaxLevel1)
                    {
                        battle.MaxLevel1 = battle.NewLevel1;
                    }
                    break;
                case 2:
                    num = battle.NewLevel2 / 100;
                    if (wave == 5)
                    {
                        battle.NewLevel2 = (num + 1) * 100;
                    }
                    else
                    {
                        battle.NewLevel2 = num * 100 + wave;
                    }
                    if (battle.NewLevel2 > battle.MaxLevel2)
                    {
                        battle.MaxLevel2 = battle.NewLevel2;
                    }
                    break;
                case 3:
                    num = battle.NewLevel3 / 100;
                    if (wave == 5)
                    {
                        battle.NewLevel3 = (num + 1) * 100;
                    }
                    else
                    {
                        battle.NewLevel3 = num * 100 + wave;
                    }
                    if (battle.NewLevel3 > battle.MaxLevel3)
                    {
                        battle.MaxLevel3 = battle.NewLevel3;
                    }
                    break;
            }
        }

        /// <summary>
        /// 获取魔渊鏖战当前分数
        /// </summary>
        public static int GetVoidClashNewScore(this VoidClashBattle battle, int index)
        {
            switch (index)
            {
                case 1: return battle.NewScore1;
                case 2: return battle.NewScore2;
                case 3: return battle.NewScore3;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取魔渊鏖战当前分数
        /// </summary>
        public static int GetVoidClashNewScore(this VoidClashBattle battle)
        {
            // Sum of the three lanes' current scores.
            return battle.NewScore1 + battle.NewScore2 + battle.NewScore3;
        }

        /// <summary>
        /// 设置魔渊鏖战当前分数
        /// </summary>
        public static bool SetVoidClashNewScore(this VoidClashBattle battle, int index, int score)
        {
            // Stores the lane score and returns true only when it beats the lane's best, which is
            // then updated.
            switch (index)
            {
                case 1: battle.NewScore1 = score;
                    if (battle.MaxScore1 < battle.NewScore1)
                    {
                        battle.MaxScore1 = battle.NewScore1;
                        return true;
                    }
                    break;
                case 2: battle.NewScore2 = score;
                    if (battle.MaxScore2 < battle.NewScore2)
                    {
                        battle.MaxScore2 = battle.NewScore2;
                        return true;
                    }
                    break;
                case 3: battle.NewScore3 = score;
                    if (battle.MaxScore3 < battle.NewScore3)
                    {
                        battle.MaxScore3 = battle.NewScore3;
                        return true;
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// 获取魔渊鏖战历史最高进度
        /// </summary>
        public static (int wave, int level) GetVoidClashMaxLevel(this VoidClashBattle battle, int index)
        {
            var level = (wave: 0, level: 0);
            switch (index)
            {
                case 1: level = (battle.MaxLevel1 / 100, battle.MaxLevel1 % 100); break;
                case 2: level = (battle.MaxLevel2 / 100, battle.MaxLevel2 % 100); break;
                case 3: level = (battle.MaxLevel3 / 100, battle.MaxLevel3 % 100); break;
            }
            return level;
        }

        /// <summary>
        /// 获取魔渊鏖战历史最高分数
        /// </summary>
        public static int GetVoidClashMaxScore(this VoidClashBattle battle, int index)
        {
            switch (index)
            {
                case 1: return battle.MaxScore1;
                case 2: return battle.MaxScore2;
                case 3: return battle.MaxScore3;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取魔渊鏖战历史最高分数
        /// </summary>
        public static int GetVoidClashMaxScore(this VoidClashBattle battle)
        {
            // Sum of the three lanes' best scores.
            return battle.MaxScore1 + battle.MaxScore2 + battle.MaxScore3;
        }

        /// <summary>
        /// 获取魔渊鏖战商店列表
        /// </summary>
        public static List<ThemeConfig> GetVoidClashShops(this VoidClashBattle battle, int index)
        {
            List<ThemeConfig> shops = new List<ThemeConfig>();
            // An absent group gives an empty list rather than null.
            var configs = battle.GetCategory().GetConfigs(index);
            if (configs != null)
            {
                foreach (var conf in configs.Values)
                {
                    shops.Add(conf);
                }
            }
            return shops;
        }

        /// <summary>
        /// 检查魔渊鏖战购买道具能满足的最多数量
        /// </summary>
        public static string VoidClashCheckShop(this VoidClashBattle theme, Role role, int no, int num, int rank = 0)
        {
            // Returns null when the purchase may go ahead, or a text key explaining why not; the
            // checks run in order and the first failure is returned.
            if (theme == null || !theme.IsOpening())
            {
                return "Activity_Expired";
            }
            var config = theme.GetConfig(no);
            // A non-positive count or a locked entry returns string.Empty, which callers see as a
            // non-null result.
            if (num <= 0 || !config.IsUnlock(role, theme))
            {
                return string.Empty;
            }
            // A limit of -1 means unlimited; otherwise both a sold-out stock and a request over
            // the remaining stock are refused.
            int limit = theme.GetShopLimit(no);
            if (limit != -1)
            {
                int quantity = theme.GetQuantity(no);
                if (quantity >= limit)
                {
                    return "Activity_Shopout";
                }
                if (quantity + num > limit)
                {
                    return "Activity_ShopLimit";
                }
            }
            // Limit type 1 needs a rank no worse than BuyLimetValue, and a rank of 0 is refused;
            // type 2 needs at least BuyLimetValue of item 1336.
            int limetType = config.QueryInt("BuyLimet");
            if (limetType == 1)
            {
                if (rank == 0)
                {
                    return "Data_Error";
                }
                if (rank > config.QueryInt("BuyLimetValue"))
                {
                    return "Data_Error";
                }
            }
            else if (limetType == 2)
            {
                if (role.GetItemNum(1336) < config.QueryInt("BuyLimetValue"))
                {
                    return "Draw_NotEnough_RaceToken";
                }
            }
            string result = null;
            var items = config.CostItems;
            var nums = config.CostNums;
            // Each cost is multiplied by the count, so buying 3 of an item costing 50 checks 150.
            for (int i = 0; i < items.Length; i++)
            {
                result = role.CheckCostX(items[i], nums[i] * num);
                if (result != null)
                {
                    return result;
                }
            }
            // Finally the role must be able to receive the reward.
            return role.CheckBonus(config.GetFinalBonusInfos());
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        public static int GetTaskProgValue(this VoidClashBattle self, int task)
        {
            // Pool id 109 sums the three encoded best levels, so 300, 204 and 100 give 604.
            switch (task)
            {
                case 108: return self.JoinTimes;
                case 109: return self.MaxLevel1 + self.MaxLevel2 + self.MaxLevel3;
                default: return 0;
            }
        }

        /// <summary>
        /// 检查魔渊鏖战打过的阵容
        /// </summary>
        public static string CheckVoidClashRule(this TeamEns teamEns)
        {
            // Maps the team to lane 1, 2 or 3 by comparing its Index with the string form of each
            // battle team; any other team passes.
            int teamIndex = 0;
            if (teamEns.Index == TeamConfig.GetTeam(TeamType.Battle_0).ToString())
            {
                teamIndex = 1;
            }
            else if (teamEns.Index == TeamConfig.GetTeam(TeamType.Battle_1).ToString())
            {
                teamIndex = 2;
            }
            else if (teamEns.Index == TeamConfig.GetTeam(TeamType.Battle_2).ToString())
            {
                teamIndex = 3;
            }
            if (teamIndex == 0)
            {
                return null;
            }
            var self = teamEns.Domain.GetVoidClash();
            if (self == null || !self.IsOpening())
            {
                return null;
            }
            // Once a lane has a score its lineup is locked and an error key is returned.
            if (self.GetVoidClashNewScore(teamIndex) > 0)
            {
                return "VoidClash_Unit";
            }
            return null;
        }

        /// <summary>
        /// 活动中心日更新
        /// </summary>
        private static void OnDaily(this ThemeHeroPlay self)
        {
            // Tops the cost item up to five each day; holding 2 adds 3, holding 5 or more adds
            // nothing.
            var cfg = self.GetConfig();
            int itemId = cfg.GetCostItem();
            if (itemId > 0)
            {
                int num = self.Domain.GetItemNum(itemId);
                if (num < 5)
                {
                    self.Domain.AddItem(itemId, 5 - num, cfg.Name, 1);
                }
            }
        }

        /// <summary>
        /// 活动章节是否解锁
        /// </summary>
        public static bool IsChapterUnlock(this ThemeHeroPlay self, int chpater)
        {
            var cfg = self.GetConfig().GetCategory2<ThemeChapterConfigCategory>();
            int delay = cfg.GetUnlockDelay(chpater);
            // A chapter with a positive delay opens that many seconds after StartTime.
            if (delay > 0 && DateMgr.Game.Now < self.StartTime + delay)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 增加前缀道具掉率
        /// </summary>
        public static int GetDropItemProp(this ThemeHeroPlay self)
        {
            // Adds the drop weight of each unit in the hero team that has a drop config, capped at
            // 100.
            int prop = 0;
            var heroTeam = self.Domain.GetTeam(TeamType.ThemeHero);
            if (heroTeam != null)
            {
                var configs = ThemeHeroDropConfigCategory.Instance.GetGroups(self);
                if (configs != null)
                {
                    foreach (var kv in heroTeam.ID2Unit)
                    {
                        if (configs.TryGetValue(kv.Key, out var config))
                        {
                            prop += config.Weight;
                        }
                    }
                }
            }
            return Math.Min(prop, 100);
        }

        /// <summary>
        /// 活动中心日更新
        /// </summary>
        private static void OnDaily(this ThemeHeroDraw self)
        {
            // Days holds the last local day processed; 0 means not yet set and skips the
            // carry-over.
            int start = self.Days;
            if (start > 0)
            {
                int end = DateMgr.Game.GetLocalDay();
                int span = end - start;
                if (span > 0)
                {
                    self.Days = end;
                    if (self.IsVip)
                    {
                        // VIP holders gain 10 extra draws for every day passed.
                        self.VipDrawTimes += 10 * span;
                    }
                    // Of the 20 daily draws, the unused ones from the last active day carry into
                    // LeftDrawTimes, and each fully missed day adds 20 more, all capped at 140;
                    // days 100 to 103 with 5 used gives 15 plus 40.
                    int left = 20 - self.DailyDrawTimes;
                    if (left > 0)
                    {
                        self.LeftDrawTimes = Math.Min(left + self.LeftDrawTimes, 140);
                    }
                    span--;
                    if (span > 0)
                    {
                        self.LeftDrawTimes = Math.Min(self.LeftDrawTimes + span * 20, 140);
                    }
                }
            }
            // Today's counters restart after the carry-over.
            self.DailyDrawTimes = 0;
            self.FreeDraw = false;
            self.ResetDaily();
        }

        public static int GetLeftDrawTimes(this ThemeHeroDraw self)
        {
            if (self is ThemeWishDraw3)
            {
                return 0;
            }
            // Carried draws plus VIP draws plus what is left of today's 20.
            return self.LeftDrawTimes + self.VipDrawTimes + (20 - self.DailyDrawTimes);
        }

        public static int GetVipBonusDrawTimes(this ThemeHeroDraw self)
        {
            // Ten per day since the start day counting the start day; the third day gives 30, and
            // before the start it is 0.
            int day = DateMgr.Game.GetLocalDay() - DateMgr.Game.GetLocalDay(self.StartTime);
            if (day >= 0)
            {
                return (day + 1) * 10;
            }
            return 0;
        }

        /// <summary>
        /// 获取高能飞靶最大次数
        /// </summary>
        public static int GetMaxTimes(this DodgeBall self)
        {
            // Three base plays plus any bought today.
            return 3 + self.BuyTimes;
        }

        /// <summary>
        /// 获取高能飞靶最后参与时间
        /// </summary>
        public static long GetJoinLimitTime(this DodgeBall self)
        {
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this DodgeBall self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 74, 75 and 76 map to join count, daily score and total score.
            switch (config.Id)
            {
                case 74: return self.JoinTimes;
                case 75: return self.DailyScore;
                case 76: return self.TotalScore;
                default: return 0;
            }
        }

        /// <summary>
        /// 新冰雪巨龙愿望锁定状态
        /// </summary>
        public static bool CheckBonusLock(this IceSnowWish self, int id)
        {
            // A wish is locked when its config has HasLock and it has not been selected; other
            // config types never lock.
            bool hasLock = false;
            switch (self.GetCategory().Get(id))
            {
                case IceSnowWishConfig cofnig:
                    hasLock = cofnig.HasLock;
                    break;
                case HalloweenWishConfig config:
                    hasLock = config.HasLock;
                    break;
                default:
                    break;
            }
            if (!hasLock)
            {
                return false;
            }
            return !BitsHelper.CheckBit(self.SelectBonus, id);
        }

        /// <summary>
        /// 选择选中状态
        /// </summary>
        public static bool CheckBonusSelect(this IceSnowWish self, int id)
        {
            // Selections are bits of SelectBonus indexed by config id.
            return BitsHelper.CheckBit(self.SelectBonus, id);
        }

        /// <summary>
        /// 选择选中状态
        /// </summary>
        public static void SetBonusSelect(this IceSnowWish self, int id, bool flag)
        {
            // Same local-copy and write-back pattern as the group VIP bits.
            int value = self.SelectBonus;
            value.SetBit(id, flag);
            self.SelectBonus = value;
        }

        /// <summary>
        /// 获取可领取数量
        /// </summary>
        public static int GetSelectBonusCount(this IceSnowWish self)
        {
            // One base pick plus one more when the role's daily activity is at least 100.
            int vip = 1;
            int wl = self.Domain.Daily.Active >= 100 ? 1 : 0;
            return vip + wl;
        }

        /// <summary>
        /// 获取已领取数量
        /// </summary>
        public static int GetSelectedCount(this IceSnowWish self)
        {
            int count = 0;
            // Counts selected wishes among configs without HasLock only.
            foreach (var kv in self.GetConfigs())
            {
                switch (kv.Value)
                {
                    case IceSnowWishConfig config:
                        count += config.HasLock ? 0 : (BitsHelper.CheckBit(self.SelectBonus, kv.Key) ? 1 : 0);
                        break;
                    case HalloweenWishConfig config:
                        count += config.HasLock ? 0 : (BitsHelper.CheckBit(self.SelectBonus, kv.Key) ? 1 : 0);
                        break;
                    default:
                        break;
                }
            }
            return count;
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this IceSnowWish self)
        {
            self.SelectBonus = 0;
        }

        /// <summary>
        /// Clears the stored progress of one diamond task id.
        /// </summary>
        public static void ClearDiamondTasskProg(this IceSnowHouse self, int id)
        {
            Theme.TaskProgValue.Set(self, id, 0);
        }

        /// <summary>
        /// 随机一个钻石任务
        /// </summary>
        public static (int oldID, int newID) GetRandomTask(this IceSnowHouse self, int id)
        {
            // oldID is the slot (1..3) holding id, or 0 when absent; if several slots match, the
            // last wins, so id 0 finds an empty slot.
            int oldID = 0;
            var tasks = new List<int>();
            for (int taskIndex = 1; taskIndex <= 3; taskIndex++)
            {
                int tmpTaskId = IceSnowHouse.DiamondTaskFlag.Get(self, taskIndex);
                tasks.Add(tmpTaskId);
                if (tmpTaskId == id)
                {
                    oldID = taskIndex;
                }
            }

            var categorys = self.GetTaskCategory().GetTasks(0);
            // Tasks already in a slot get weight 0, so the new task differs from all three current
            // ones as long as other tasks remain.
            var config = RandomX.I.Select(categorys, (v, w) => tasks.Contains(v.Id) ? 0 : 1);
            return (oldID, config.Id);
        }

        /// <summary>
        /// 活动中心日更新
        /// </summary>
        private static void OnDaily(this IceSnowHouse self)
        {
            // The slots are cleared before refilling, so the new draw only avoids tasks dealt
            // earlier in this loop.
            IceSnowHouse.DiamondTaskFlag.Clear(self, 3);
            for (int taskIndex = 1; taskIndex <= 3; taskIndex++)
            {
                IceSnowHouse.DiamondTaskFlag.Set(self, taskIndex, self.GetRandomTask(0).Item2);
            }
            self.ResetDailyTask();
            self.ClearTaskBonused();
        }

        /// <summary>
        /// 活动中心日更新
        /// </summary>
        private static void OnDaily(this IceSnowVip self)
        {
            // Adds one first-bonus amount per day on top of the start value set in OnStart.
            var configs = self.GetConfig()?.GetCategory2<ThemeConfigCategory>();
            var cfg = configs?.GetConfig(0, 0);
            if (cfg != null)
            {
                self.ProgValue += cfg.GetFirstBonus().Amount;
            }
        }

        /// <summary>
        /// 新冰雪惊喜获得道具
        /// </summary>
        public static BonusInfos GetSurpriseBonus(this IceSnowSurprise self, int unlockKind, int count)
        {
            BonusInfos result = BonusInfos.Create();
            // A missing game config yields an empty bonus.
            var config = (self.GetCategory() as IceSnowSurpriseConfigCategory)?.GetGameConfig(unlockKind);
            if (config == null)
            {
                return result;
            }
            int left = 0;
            // Each of the count rolls succeeds when Next(100) is at most Rate; only the number of
            // successes matters.
            for (int i = 0; i < count; i++)
            {
                if (RandomX.I.Next(100) <= config.Rate)
                {
                    left++;
                }
            }
            if (left > 0)
            {
                var propConfig = self.GetConfig().GetCategory2<IceSnowSurprisePropConfigCategory>();
                var configs = propConfig.GetConfigs(config.No);
                var weights = propConfig.GetWeights(config.No);
                // Successful rolls are spread over the prop entries by weight, and each entry's
                // item is granted its count times its Num.
                var selected = RandomX.I.SelectMulti(weights, left);
                foreach (var kv in selected)
                {
                    var cfg = configs[kv.Key];
                    result.AddToClass(cfg.ItemId, kv.Value * cfg.Num);
                }
            }
            return result;
        }

        /// <summary>
        /// 雪人派对（中庭）惊喜获得道具
        /// </summary>
        public static BonusInfos GetSurpriseBonus(this SpringOutingSurprise self, int unlockKind, int count)
        {
            BonusInfos result = BonusInfos.Create();
            // Same roll and weighted spread as the IceSnowSurprise version, using the
            // spring-outing tables.
            var config = (self.GetCategory() as SpringOutingSurpriseConfigCategory)?.GetGameConfig(unlockKind);
            if (config == null)
            {
                return result;
            }
            int left = 0;
            for (int i = 0; i < count; i++)
            {
                if (RandomX.I.Next(100) <= config.Rate)
                {
                    left++;
                }
            }
            if (left > 0)
            {
                var propConfig = self.GetConfig().GetCategory2<SpringOutingSurprisePropConfigCategory>();
                var configs = propConfig.GetConfigs(config.No);
                var weights = propConfig.GetWeights(config.No);
                var selected = RandomX.I.SelectMulti(weights, left);
                foreach (var kv in selected)
                {
                    var cfg = configs[kv.Key];
                    result.AddToClass(cfg.ItemId, kv.Value * cfg.Num);
                }
            }
            return result;
        }

        /// <summary>
        /// 雪人派对（中庭）愿望锁定状态
        /// </summary>
        public static bool CheckBonusLock(this SpringOutingWish self, int id)
        {
            var config = self.GetCategory().Get(id);
            // Locked only for a SpringOutingWishConfig with HasLock that is not selected.
            return config is SpringOutingWishConfig && (config as SpringOutingWishConfig).HasLock && !BitsHelper.CheckBit(self.SelectBonus, id);
        }

        /// <summary>
        /// 愿望选中状态
        /// </summary>
        public static bool CheckBonusSelect(this SpringOutingWish self, int id)
        {
            return BitsHelper.CheckBit(self.SelectBonus, id);
        }

        /// <summary>
        /// 愿望选中状态
        /// </summary>
        public static void SetBonusSelect(this SpringOutingWish self, int id, bool flag)
        {
            int value = self.SelectBonus;
            value.SetBit(id, flag);
            self.SelectBonus = value;
        }

        /// <summary>
        /// 获取可领取数量
        /// </summary>
        public static int GetSelectBonusCount(this SpringOutingWish self)
        {
            // One base pick plus one when daily activity is at least 100.
            int vip = 1;
            int wl = self.Domain.Daily.Active >= 100 ? 1 : 0;
            return vip + wl;
        }

        /// <summary>
        /// 获取已领取数量
        /// </summary>
        public static int GetSelectedCount(this SpringOutingWish self)
        {
            int count = 0;
            // Counts selected wishes among non-lock spring-outing configs.
            foreach (var kv in self.GetConfigs())
            {
                if (kv.Value is SpringOutingWishConfig)
                {
                    SpringOutingWishConfig config = kv.Value as SpringOutingWishConfig;
                    count += config.HasLock ? 0 : (BitsHelper.CheckBit(self.SelectBonus, kv.Key) ? 1 : 0);
                }
            }
            return count;
        }

        /// <summary>
        /// 重置活动每日完成标识（特殊）
        /// </summary>
        private static void ResetDaily(this SpringOutingWish self)
        {
            self.SelectBonus = 0;
        }

        /// <summary>
        /// 获取纸鸢最大次数
        /// </summary>
        public static int GetMaxTimes(this PaperKite self)
        {
            // Three base plays plus any bought today.
            return 3 + self.BuyTimes;
        }

        /// <summary>
        /// 获取纸鸢最后参与时间
        /// </summary>
        public static long GetJoinLimitTime(this PaperKite self)
        {
            return self.EndTime - 10800;
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this PaperKite self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 104, 105 and 106 map to join count, daily score and total score.
            switch (config.Id)
            {
                case 104: return self.JoinTimes;
                case 105: return self.DailyScore;
                case 106: return self.TotalScore;
                default: return 0;
            }
        }

        /// <summary>
        /// Ordinary and senior bet coins together.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool HasBetCoin(this RallyRush self)
        {
            return self.BetCoin + self.SeniorBetCoin > 0;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetTotalBetCoin(this RallyRush self)
        {
            return self.BetCoin + self.SeniorBetCoin;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetBetting(this RallyRush self, int round, int value)
        {
            // One bet per round, keyed by round.
            RallyRush.Bettings.Set(self, round, value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetBetting(this RallyRush self, int round)
        {
            return RallyRush.Bettings.Get(self, round);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetTotalBetting(this RallyRush self)
        {
            // Number of rounds with a non-zero bet among the first 30.
            return RallyRush.Bettings.GetNonZeroCount(self, 30);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ClearBetting(this RallyRush self)
        {
            // Clears the first 30 round bets.
            RallyRush.Bettings.Clear(self, 30);
        }

        public static int GetMatchRoundStar(this RallyMatch self, int round)
        {
            // Sums the stars of ranks 1..7 within the round.
            int star = 0;
            for (int i = 1; i <= 7; i++)
            {
                star += self.GetArena(round, i);
            }
            return star;
        }
        /// <summary>
        /// Weaken counts are keyed by the same round and rank key as the arena stars.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void AddWeaken(this RallyMatch self, int round, int rank, int amount = 1)
        {
            int key = GetArenaKey(round, rank);
            RallyMatch.Weaken.Add(self, key, amount);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetWeaken(this RallyMatch self, int round, int rank)
        {
            int key = GetArenaKey(round, rank);
            return RallyMatch.Weaken.Get(self, key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ClearWeaken(this RallyMatch self, int rank)
        {
            // Clears weaken entries with the chapter table's MaxId as the bound.
            RallyMatch.Weaken.Clear(self, RallyMatchChapterConfigCategory.Instance.MaxId);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetArenaKey(int round, int rank)
        {
            // Key is round * 100 + rank, so round 3 rank 5 is 305; rank has to stay below 100 to
            // avoid overlapping the next round.
            return round * 100 + rank;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetArena(this RallyMatch self, int round, int rank, int value)
        {
            // Only a better result is stored, so the arena keeps the best stars.
            var old = self.GetArena(round, rank);
            if (value > old)
            {
                int key = GetArenaKey(round, rank);
                RallyMatch.Arena.Set(self, key, value);
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetArena(this RallyMatch self, int round, int rank)
        {
            int key = GetArenaKey(round, rank);
            return RallyMatch.Arena.Get(self, key);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetChallengeCost(this RallyMatch self)
        {
            // Cost rises with attempts and stays at the last entry once JoinTimes passes the
            // table.
            if (self.JoinTimes >= CommonConfig.RallyMatchCost.Length)
            {
                return CommonConfig.RallyMatchCost[CommonConfig.RallyMatchCost.Length - 1];
            }
            else
            {
                return CommonConfig.RallyMatchCost[self.JoinTimes];
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetWeakenCost(this RallyMatch self, int amount = 0)
        {
            // amount 0 means the count stored under "wt"; the cost is clamped to the last table
            // entry.
            if (amount == 0)
            {
                amount = self.GetInt("wt");
            }
            if (amount >= CommonConfig.RallyMatchCard.Length)
            {
                return CommonConfig.RallyMatchCard[CommonConfig.RallyMatchCard.Length - 1];
            }
            else
            {
                return CommonConfig.RallyMatchCard[amount];
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool CheckRoundUnlock(this RallyMatch self, int round)
        {
            // A round opens after Day days from start and once the previous round's stars reach
            // Star; round 1 reads round 0's stars.
            int lastStar = self.GetMatchRoundStar(round - 1);
            var cfg = self.GetConfig().GetCategory().Get(round) as RallyMatchConfig;
            if (DateMgr.Game.Now < self.StartTime + cfg.Day * 86400)
            {
                return false;
            }
            if (cfg.Star > lastStar)
            {
                return false;
            }
            return true;
        }

        public static bool IsCrossMatch(this RallyMatch self)
        {
            // Every RallyMatch that is not a RallySingleMatch counts as cross.
            return !(self is RallySingleMatch);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetQuestionValue(this ValentineQuestion self, int index, int card)
        {
            // Question ids by 1-based position, written by Generate.
            ValentineQuestion.QuestionValue.Set(self, index, card);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetQuestionValue(this ValentineQuestion self, int index)
        {
            return ValentineQuestion.QuestionValue.Get(self, index);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetQuestionFinish(this ValentineQuestion self, int index)
        {
            ValentineQuestion.QuestionFlag.Set(self, index, true);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsQuestionFinish(this ValentineQuestion self, int index)
        {
            return ValentineQuestion.QuestionFlag.Check(self, index);
        }

        /// <summary>
        /// Counts answered flags over the first num positions.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetQuestionTotalFinish(this ValentineQuestion self, int num)
        {
            return ValentineQuestion.QuestionFlag.TotalTrue(self, num);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsTimeout(this ValentineQuestion self)
        {
            // Strictly after OverTime, matching the CarnivalCard check.
            return self.OverTime < DateMgr.Game.Now;
        }

        public static bool IsMatch(this ValentineQuestion self, int lhs, int rhs)
        {
            // Positions 0 or below never match.
            if (lhs <= 0 || rhs <= 0)
            {
                return false;
            }
            return self.GetQuestionValue(lhs) == self.GetQuestionValue(rhs);
        }

        public static int GetMaxTimes(this ValentineQuestion self)
        {
            // One base play plus any bought.
            return 1 + self.BuyTimes;
        }

        public static long GetJoinLimitTime(this ValentineQuestion self)
        {
            // Joining closes three hours before EndTime.
            return self.EndTime - 10800;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SetRandomList(this ValentineQuestion self, int index, int random)
        {
            // Answer order slot index, 1..4, holds a shuffled position.
            ValentineQuestion.RandomList.Set(self, index, random);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static int GetRandomList(this ValentineQuestion self, int index)
        {
            return ValentineQuestion.RandomList.Get(self, index);
        }

        /// <summary>
        /// 获取指标进度
        /// </summary>
        public static int GetProgress(this ETModel.Theme self, int no)
        {
            // Train themes measure progress by held count of their item; every other theme uses
            // ProgValue, whatever no is given.
            switch (self)
            {
                case ThemeTrain _:
                    {
                        var cfg = self.GetConfig();
                        return self.Domain.GetItemNum(cfg.GetItem());
                    }
            }
            return self.ProgValue;
        }

        /// <summary>
        /// 检查指标
        /// </summary>
        public static bool IsFinish(this ETModel.Theme self, int no)
        {
            // Per-subtype rule for whether config no is met; the fallback compares progress with
            // the config Cond.
            switch (self)
            {
                case ThemeHeroGrade _:
                    {
                        // Progress and condition are compared as qualities, not plain numbers.
                        return self.GetProgress(no).IsQualityGreaterOrEqual(self.GetCondition(no));
                    }
                case ThemeDaysCharged _:
                    {
                        // Days before ProgValue2 are done; the current day needs ProgValue to
                        // reach its Cond; later days are not done.
                        if (no < self.ProgValue2)
                        {
                            return true;
                        }
                        if (self.ProgValue2 != no)
                        {
                            return false;
                        }
                        if (self.ProgValue < self.GetCondition(no))
                        {
                            return false;
                        }
                        return true;
                    }
                case ThemeWishDraw3 _:
                    {
                        // Draw milestones are met once ProgValue3 reaches no.
                        return self.ProgValue3 >= no;
                    }
                case ThemeDisplay t1:
                    {
                        var config = t1.GetConfig()?.GetCategory()?.GetConfig(no, 0);
                        if (config == null)
                        {
                            return false;
                        }
                        // Checks the finish flag at the config's Cond, not at no.
                        return ThemeDisplay.FinishFlag.Check(self, config.Cond);
                    }
                case ThemeWelcomeBackSign theme:
                    {
                        // A sign day is done when the login flag for that day is set.
                        return ThemeWelcomeBackSign.LogInFlag.Check(theme, no);
                    }
                case ThemeLevelVip theme:
                    {
                        // no packs group * 1000 + key; 3025 reads key 25 in group 3.
                        var group = theme.GetVipGroup(no);
                        var key = theme.GetVipNo(no);
                        theme.GetConfig().GetCategory2<ThemeVipPassGroupConfigCategory>().GetConfigs(group).TryGetValue(key, out var config);
                        return self.GetProgress(no) >= config.Cond;
                    }
            }
            // A missing config gives int.MaxValue as condition, so it is not finished.
            return self.GetProgress(no) >= self.GetCondition(no);
        }

        /// <summary>
        /// 获取限量
        /// </summary>
        public static int GetQuantity(this ETModel.Theme self, int no)
        {
            // Purchases recorded for no in ProgFragValue.
            return self.ProgFragValue.Get(self, no);
        }

        /// <summary>
        /// 获取限制
        /// </summary>
        public static int GetShopLimit(this ETModel.Theme self, int no)
        {
            switch (self)
            {
                case ThemeMixed _:
                    // Mixed themes keep the purchase limit in Cond2; -1 means unlimited.
                    return self.GetCondition2(no);
            }
            return self.GetCondition(no);
        }

        /// <summary>
        /// 获取打折商店限制
        /// </summary>
        public static string CheckShopLimitExt(this ETModel.Theme self, int no)
        {
            int unbonus;
            switch (self)
            {
                case ThemeShopLevel _:
                    {
                        // A level shop item needs its level (Cond2) no higher than the first
                        // unclaimed task; with tasks 1..5 and 1..3 claimed, level 5 is refused.
                        // With all claimed, MaxId + 1 is used.
                        int level = self.GetCondition2(no);
                        if ((unbonus = self.FirstUnBonusTask()) == -1)
                        {
                            unbonus = self.GetTaskCategory().MaxId + 1;
                        }
                        if (level > unbonus)
                        {
                            return "Activity_ShopLevel";
                        }
                    }
                    break;
                case ThemeWelcomeBackBase theme:
                    {
                        // Welcome-back shops sell only during the ten-day return window.
                        if (!theme.IsInStartupState())
                        {
                            return "Activity_Expired";
                        }
                    }
                    break;
            }
            return null;
        }

        /// <summary>
        /// 检查是否卖完
        /// </summary>
        public static bool IsSellout(this ETModel.Theme self, int no)
        {
            // Once-only shops use the claim flag; others compare purchases with the limit, where
            // -1 never sells out.
            if (self.IsSellOnce())
            {
                return Theme.BonusFlag.Check(self, no);
            }
            int shopCondition = self.GetShopLimit(no);
            if (shopCondition == -1)
            {
                return false;
            }
            return self.ProgFragValue.Get(self, no) >= shopCondition;
        }

        /// <summary>
        /// 获取是否只能购买一次的类型
        /// </summary>
        public static bool IsSellOnce(this ETModel.Theme self)
        {
            return self is IShopSaleOnce;
        }

        /// <summary>
        /// 检查是否卖完（拥有道具也算）
        /// </summary>
        public static bool IsSelloutWithBonus(this ETModel.Theme self, int no)
        {
            // Also counts as sold out when any dress in the bonus is already owned.
            if (self.IsSellout(no))
            {
                return true;
            }
            foreach (var item in self.GetBonusInfos(no))
            {
                var config = UnitDressConfigCategory.Instance.Get(item.ClassId);
                if (config != null && self.Domain.Profile.GetHaveDress(config.SaveKey))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查是否从没参与过
        /// </summary>
        public static bool DidNotJoin(this ETModel.Theme self)
        {
            // A theme counts as untouched with no claim flags set and, for mixed themes, no
            // purchase counts.
            int total = self.GetMaxNo();
            if (Theme.BonusFlag.TotalTrue(self, total) > 0)
            {
                return false;
            }
            if (self is ThemeMixed theme && !theme.ProgFragValue.IsEmpty(theme, total))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查是否领取
        /// </summary>
        public static bool IsBonused(this ETModel.Theme self, int no)
        {
            return Theme.BonusFlag.Check(self, no);
        }

        /// <summary>
        /// 尝试是否全部领取
        /// </summary>
        public static bool IsAllBonused(this ETModel.Theme self)
        {
            int total = self.GetMaxNo();
            // All claimed once the set flags up to GetMaxNo reach that count.
            return Theme.BonusFlag.TotalTrue(self, total) >= total;
        }

        /// <summary>
        /// 获取轮数
        /// </summary>
        public static int GetLoopsType(this ETModel.Theme self)
        {
            // Favor pass and hero grade themes keep their loop in ProgValue2; others use Loops
            // modulo MaxLoops, so 5 with MaxLoops 3 gives 2, and 0 stays 0.
            if (self is ThemeFavorPass || self is ThemeHeroGrade)
            {
                return self.ProgValue2;
            }
            int loops = self.Loops;
            if (loops == 0)
            {
                return 0;
            }
            return loops % self.GetCategory().MaxLoops;
        }

        /// <summary>
        /// 获取环节进行时间
        /// </summary>
        public static long GetStepTime(this ETModel.Theme self)
        {
            return self.GetConfig().GetStepTime(self);
        }

        /// <summary>
        /// 计算环节结束时间
        /// </summary>
        public static long GetNextStepTime(this ETModel.Theme self)
        {
            return self.GetConfig().GetNextStepTime(self);
        }

        /// <summary>
        /// 获取未达成错误
        /// </summary>
        public static string GetUnfinishError(this ETModel.Theme self, int no)
        {
            // Every theme reports the same not-finished key, whatever no is.
            return "Activity_NotFinish";
        }

        /// <summary>
        /// 获取重复支付错误
        /// </summary>
        public static string GetRepeatChargeError(this ETModel.Theme self)
        {
            return "Activity_Sellout";
        }

        /// <summary>
        /// 设置是否领取免费奖励
        /// </summary>
        public static void SetFreeBonused(this ETModel.Theme self, int no, bool flag = true)
        {
            Theme.FreeBonusFlag.Set(self, no, flag);
        }

        /// <summary>
        /// 检查是否领取免费奖励
        /// </summary>
        public static bool IsFreeBonused(this ETModel.Theme self, int no)
        {
            return Theme.FreeBonusFlag.Check(self, no);
        }

        /// <summary>
        /// 检查首个未领取的免费进度
        /// </summary>
        public static int FirstUnBonusFree(this ETModel.Theme self, int maxNo = -1)
        {
            // -1 means up to GetMaxNo. First unclaimed free no from 1, or -1 when all up to maxNo
            // are claimed; with maxNo 5 all set, -1.
            if (maxNo == -1)
            {
                maxNo = self.GetMaxNo();
            }
            int first = Theme.FreeBonusFlag.FirstFalse(self, maxNo, 1);
            if (maxNo >= first)
            {
                return first;
            }
            return -1;
        }

        /// <summary>
        /// 设置是否领取
        /// </summary>
        public static void SetBonused(this ETModel.Theme self, int no, bool flag = true)
        {
            Theme.BonusFlag.Set(self, no, flag);
        }

        /// <summary>
        /// 设置是否领取VIP
        /// </summary>
        public static void SetVipBonused(this ETModel.Theme self, int no, bool flag = true)
        {
            Theme.VipBonusFlag.Set(self, no, flag);
        }

        /// <summary>
        /// 检查是否领取VIP额外奖励
        /// </summary>
        public static bool IsVipBonused(this ETModel.Theme self, int no)
        {
            return Theme.VipBonusFlag.Check(self, no);
        }

        /// <summary>
        /// 尝试是否全部领取VIP额外奖励
        /// </summary>
        public static bool IsAllVipBonused(this ETModel.Theme self)
        {
            int total = self.GetMaxNo();
            return Theme.VipBonusFlag.TotalTrue(self, total) >= total;
        }

        /// <summary>
        /// 检查领取进度
        /// </summary>
        public static int TotalBonused(this ETModel.Theme self)
        {
            return Theme.BonusFlag.TotalTrue(self, self.GetMaxNo());
        }

        /// <summary>
        /// 检查领取进度
        /// </summary>
        public static int TotalBonused(this ETModel.Theme self, int maxNo)
        {
            return Theme.BonusFlag.TotalTrue(self, maxNo);
        }

        /// <summary>
        /// 检查首个未领取的进度
        /// </summary>
        public static int FirstUnBonus(this ETModel.Theme self, int maxNo = -1)
        {
            if (maxNo == -1)
            {
                maxNo = self.GetMaxNo();
            }
            // First unclaimed no from 1, or -1 when every no up to maxNo is claimed.
            int first = Theme.BonusFlag.FirstFalse(self, maxNo, 1);
            if (maxNo >= first)
            {
                return first;
            }
            return -1;
        }

        /// <summary>
        /// 检查首个未领取的进度
        /// </summary>
        public static int FirstUnBonusVip(this ETModel.Theme self)
        {
            int total = self.GetMaxNo();
            // Same search on the VIP claim flags, bounded by GetMaxNo.
            int first = Theme.VipBonusFlag.FirstFalse(self, total, 1);
            if (total >= first)
            {
                return first;
            }
            return -1;
        }

        /// <summary>
        /// 获取任务状态
        /// </summary>
        public static int GetBonusState(this ETModel.Theme self, int no)
        {
            // 2 = not finished, 1 = claimed, 0 = ready to claim.
            if (!self.IsFinish(no))
            {
                return 2;
            }
            if (self.IsBonused(no))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// 获取任务状态
        /// </summary>
        public static int GetTaskBonusState(this ETModel.Theme self, int no, bool isRed = true)
        {
            // As GetBonusState for tasks, except a claimable task gives 4 when isRed is set and 0
            // otherwise.
            if (!self.IsTaskFinish(no))
            {
                return 2;
            }
            if (self.IsTaskBonused(no))
            {
                return 1;
            }
            if (isRed)
            {
                return 4;
            }
            return 0;
        }

        /// <summary>
        /// 检查是否可领取
        /// </summary>
        public static bool HasBonus(this ETModel.Theme self, int no)
        {
            return !self.IsBonused(no) && self.IsFinish(no);
        }

        /// <summary>
        /// 检查是否可领取VIP额外
        /// </summary>
        public static bool HasVipBonus(this ETModel.Theme self, int no)
        {
            // The VIP extra also needs the theme's VIP state.
            return self.IsVip && !self.IsVipBonused(no) && self.IsFinish(no);
        }

        /// <summary>
        /// 清除已领取标记
        /// </summary>
        public static void ClearBonused(this ETModel.Theme self)
        {
            // Clears claim flags up to GetMaxNo.
            Theme.BonusFlag.Clear(self, self.GetMaxNo());
        }

        /// <summary>
        /// 清除已VIP领取标记
        /// </summary>
        private static void ClearVipBonused(this ETModel.Theme self)
        {
            Theme.VipBonusFlag.Clear(self, self.GetMaxNo());
        }

        /// <summary>
        /// 获取奖励
        /// </summary>
        public static List<BonusInfo> GetBonusInfos(this ETModel.Theme self, int no)
        {
            // Rewards configured for no.
            var config = self.GetConfig(no);
            return config.GetBonusInfos();
        }

        /// <summary>
        /// 检查是否开始
        /// </summary>
        public static bool IsOpening(this ETModel.Theme self)
        {
            // Open means configured and enabled, inside the time window and unlocked for the role.
            var themesConfig = ThemesConfigCategory.Instance.Get(self.ID);
            if (themesConfig == null || themesConfig.Disable)
            {
                return false;
            }
            if (self.IsExpired())
            {
                return false;
            }
            if (!themesConfig.IsUnlock(self.Domain))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 检查是否过期
        /// </summary>
        public static bool IsExpired(this ETModel.Theme self)
        {
            long now = DateMgr.Game.Now;
            // A StartTime or EndTime of 0 or below leaves that side open; StartTime 0 with a
            // future EndTime is open now.
            if (self.StartTime > 0 && now < self.StartTime)
            {
                return true;
            }
            if (self.EndTime > 0 && self.EndTime <= now)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查是否可溢出升级
        /// </summary>
        public static bool CanUpgrade(this ETModel.Theme self)
        {
            return ThemesConfigCategory.Instance.CanUpgrade(self.ID);
        }

        /// <summary>
        /// 获取溢出奖励
        /// </summary>
        public static List<BonusInfo> GetUpgradeBonus(this ETModel.Theme self)
        {
            // Buying every non-free entry: each adds 1 to its progress counter (the main ProgValue
            // for No 0) and its rewards are collected, so the call changes state as it builds the
            // list.
            BonusInfos result = BonusInfos.Create();
            foreach (var cfg in self.GetConfigs().Values)
            {
                if (cfg.IsFree())
                {
                    continue;
                }
                self.AddProgress(cfg.No, 1);
                result.Add(cfg.GetBonusInfos());
            }
            return result.Export();
        }

        /// <summary>
        /// 获取条件
        /// </summary>
        public static int GetCondition(this ETModel.Theme self, int no)
        {
            // A missing config gives int.MaxValue so it cannot be met.
            var config = self.GetConfig(no);
            if (config != null)
            {
                return config.Cond;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// 获取条件2
        /// </summary>
        public static int GetCondition2(this ETModel.Theme self, int no)
        {
            // A missing config gives 1.
            var config = self.GetConfig(no);
            if (config != null)
            {
                return config.Cond2;
            }
            return 1;
        }

        /// <summary>
        /// 获取活动配置表
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ThemeConfigCategory GetCategory(this ETModel.Theme self)
        {
            // Expects a themes config for the ID; GetCategory is called on it without a null
            // check.
            return ThemesConfigCategory.Instance.Get(self.ID).GetCategory();
        }

        /// <summary>
        /// 获取活动静态配置
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ThemesConfig GetConfig(this ETModel.Theme self)
        {
            return ThemesConfigCategory.Instance.Get(self.ID);
        }

        /// <summary>
        /// 获取活动静态配置
        /// </summary>
        public static ThemeConfig GetConfig(this ETModel.Theme self, int no)
        {
            // Null when no category exists.
            return self.GetCategory()?.GetConfig(self, no);
        }

        /// <summary>
        /// 获取活动静态配置
        /// </summary>
        public static ThemeConfig GetFirstConfig(this ETModel.Theme self)
        {
            return self.GetCategory()?.GetFirst(self);
        }

        /// <summary>
        /// 获取活动静态配置
        /// </summary>
        public static ThemeConfig GetLastConfig(this ETModel.Theme self)
        {
            return self.GetCategory()?.GetLast(self);
        }

        /// <summary>
        /// 获取活动静态配置全体
        /// </summary>
        public static Dictionary<int, ThemeConfig> GetConfigs(this ETModel.Theme self)
        {
            return self.GetCategory()?.GetConfigs(self);
        }

        /// <summary>
        /// 获取最大标签
        /// </summary>
        public static int GetMaxNo(this ETModel.Theme self)
        {
            // 0 when no category exists, so flag counts over it are empty.
            return self.GetCategory()?.GetMaxNo(self) ?? 0;
        }

        /// <summary>
        /// 获取任务进度
        /// </summary>
        public static int GetTaskProg(this ETModel.Theme self, int taskId)
        {
            // Per-subtype source of a task's progress; subtypes without a case, and null task
            // configs in the mini-game cases, fall to the generic reader below.
            switch (self)
            {
                case ThemeGiftTask _:
                case ThemeHomoTask _:
                case ThemeShopLevel _:
                case ThemeBlindBox _:
                    return self.ProgValue;
                case ThemeStepCharge _:
                    // Step charge progress is the number of claimed steps.
                    return self.TotalBonused();
                case ThemeRush _:
                    return self.ShareProgValue;
                case RallyMatch _:
                    {
                        // RallyMatch uses the generic Theme reader, since no RallyMatch overload
                        // exists here.
                        var task = self.GetTaskConfig(taskId);
                        return self.GetTaskProgValue(task, task.Task);
                    }
                case CarnivalCard t1:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t1.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case ValentineQuestion t2:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t2.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case YummyFlappy t3:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t3.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case IceSnowDraw _:
                case SpringOutingDraw _:
                    return self.ProgValue3;
                case ThemeGroupTask _:
                    {
                        var tc = self.GetTaskConfig(taskId);
                        // Group 0 tasks read ProgValue, others ProgValue2.
                        if (tc.Group == 0)
                            return self.ProgValue;
                        return self.ProgValue2;
                    }
                case YummySynthesis t4:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t4.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case DodgeBall t5:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t5.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case PaperKite t6:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t6.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case BubbleDragon t7:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t7.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
                case ThemeJumpMapGame t8:
                    {
                        var task = self.GetTaskConfig(taskId);
                        if (task != null)
                        {
                            return t8.GetTaskProgValue(task, task.Task);
                        }
                    }
                    break;
            }
            var config = self.GetTaskConfig(taskId);
            if (config != null)
            {
                return self.GetTaskProgValue(config, config.Task);
            }
            return 0;
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this CarnivalCard self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 38 and 40 read per-type card counts using the task's TaskArg; 39, 43 and 41
            // read scores and the best streak.
            switch (config.Id)
            {
                case 38: return self.GetDailyCardNum(task.TaskArg);
                case 39: return self.DailyScore;
                case 43: return self.TotalScore;
                case 40: return self.GetTotalCardNum(task.TaskArg);
                case 41: return self.MaxSerialTimes;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this ValentineQuestion self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Only pool id 88 (join count) is tracked.
            switch (config.Id)
            {
                case 88: return self.JoinTimes;
                default: return 0;
            }
        }

        /// <summary>
        /// 获取活动任务进度
        /// </summary>
        private static int GetTaskProgValue(this YummyFlappy self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Pool ids 55, 56 and 57 map to join count, daily score and total score.
            switch (config.Id)
            {
                case 55: return self.JoinTimes;
                case 56: return self.DailyScore;
                case 57: return self.TotalScore;
                default: return 0;
            }
        }

        private static int GetTaskProgValue(this ETModel.Theme self, ThemeTaskConfig task, ThemeTaskPoolConfig config)
        {
            // Specific pools read role-wide state directly, such as level, VIP level or records;
            // unknown specific ids give 0.
            if (config.IsSpecific)
            {
                int taskId = config.Id;
                switch (taskId)
                {
                    case 1001: return self.StepDays;
                    case 1002: return self.Domain.TotalPassLevel;
                    case 2010: return self.Domain.VipLevel;
                    case 1003: return self.Domain.Level;
                    // Tower progress is TowerLevel minus one.
                    case 1011: return self.Domain.Profile.TowerLevel - 1;
                    case 1014: return self.Domain.GetRecord(1518, task.TaskArg);
                    case 1028: return self.Domain.SecretMapInfo.GetFinishValue(task.TaskArg);
                    case 2003: return self.Domain.PowerChip.Level;
                    case 2001: return self.Domain.GetRecord(1051);
                    case 2002: return 0;
                    case 2004: return self.Domain.Profile.IsExercisePveBeginnerFinish() ? 1 : 0;
                    case 2005: return self.Domain.Profile.IsExercisePveAdvanceFinish() ? 1 : 0;
                    case 2006: return self.Domain.Profile.IsExercisePvpBeginnerFinish() ? 1 : 0;
                    case 2007: return self.Domain.Profile.IsExercisePvpAdvanceFinish() ? 1 : 0;
                    case 2008: return self.Domain.Legion.IsJoin ? 1 : 0;
                    case 2009: return self.Domain.EngineTalentInfo.Level;
                }
                return 0;
            }
            int no = config.Id;
            switch (no)
            {
                // Pool id 1 always reports 1, so such tasks are met once Cond is 1 or less.
                case 1: return 1;
                case 18: return self.StepDays > 1 ? 1 : 0;
                case 20:
                    {
                        int min = self.GetTaskCategory().MaxId;
                        // Counts claimed tasks up to the highest task id.
                        return Theme.TaskBonusFlag.TotalTrue(self, min);
                    }
                case 19: return self.Domain.IsInSeasonCard() ? 1 : 0;
                case 21: return self.Domain.IsInMonthCard() ? 1 : 0;
                case 30:
                case 32: return self.ProgLong3 > 0 ? 1 : 0;
                case 31:
                // ProgLong2 is capped to int.MaxValue before narrowing.
                case 33: return self.ProgLong2 < int.MaxValue ? (int)self.ProgLong2 : int.MaxValue;
                case 34:
                    {
                        // Claimed tasks within the bounds of group TaskArg: the gap to the first
                        // unclaimed id plus claimed ids after it; min 10, max 15 with 10, 11 and
                        // 13 claimed gives 2 + 1 = 3.
                        var (min, max) = self.GetTaskCategory().GetBounds(task.TaskArg);
                        int unbonus = Theme.TaskBonusFlag.FirstFalse(self, max, min);
                        int result = unbonus - min;
                        for (int i = unbonus + 1; i <= max; i++)
                        {
                            if (Theme.TaskBonusFlag.Check(self, i)) result++;
                        }
                        return result;
                    }
                case 51: return self.ProgValue3;
                case 49: return self.ProgValue2;
                case 50:
                case 69: return self.ProgValue;
                case 63: return self.Domain.GetDailyRecord(GameRecordType.DiyBonus);
                case 64: return self.Domain.GetDailyTaskProg((int)DailyTaskType.Skill);
                case 65: return self.Domain.GetDailyTaskProg((int)DailyTaskType.Formation);
                case 66: return self.Domain.GetDailyTaskProg((int)DailyTaskType.TinyOrder);
                // Met when ProgValue3 holds today's start time, meaning done today.
                case 70: return self.ProgValue3 == DateMgr.Game.GetDayStartTime() ? 1 : 0;
                case 71:
                    {
                        // Counts only while the theme is at the step named by TaskArg.
                        if (self.Step != task.TaskArg)
                        {
                            return 0;
                        }
                        return self.ProgValue;
                    }
                case 72:
                case 94:
                    {
                        if (self.ProgValue <= 0)
                        {
                            return 0;
                        }
                        return 1;
                    }
                case 73:
                case 95:
                    {
                        return self.ProgValue;
                    }
                case 77:
                case 112: return self.ProgValue2;
                case 87: return self.Domain.GetDailyRecord(1022);
                case 111: return self.Domain.GetDailyRecord(1027);
                case 93: return self.ProgValue2;
                case 92: return self.Domain.GetDailyRecord(1028);
                case 99: return self.ProgValue;
                default:
                    {
                        int taskId = task.Id;
                        // Train themes key progress by TaskId instead of the task's Id.
                        if (self is ThemeTrain)
                        {
                            taskId = task.TaskId;
                        }
                        // Reads from the same store AddTaskProgress writes to.
                        if (string.IsNullOrEmpty(config.DataKey))
                        {
                            return Theme.TaskProgValue.Get(self, taskId);
                        }
                        return self.GetInt(config.DataKey);
                    }
            }
        }

        /// <summary>
        /// 检查是否完成任务
        /// </summary>
        public static bool IsTaskFinish(this ETModel.Theme self, int taskId)
        {
            // A missing task config is never finished; otherwise each subtype compares its own
            // progress source with Cond.
            var config = self.GetTaskConfig(taskId);
            if (config == null)
            {
                return false;
            }
            switch (self)
            {
                case ThemeGiftTask _:
                case ThemeHomoTask _:
                case ThemeShopLevel _:
                case ThemeBlindBox _:
                    return self.ProgValue >= config.Cond;
                case ThemeRush _:
                    return self.ShareProgValue >= config.Cond;
                case ThemeHeroPlay _:
                case ThemeStepCharge _:
                    // Hero play and step charge tasks count claimed entries.
                    return self.TotalBonused() >= config.Cond;
                case CarnivalCard t1:
                    return t1.GetTaskProgValue(config, config.Task) >= config.Cond;
                case ValentineQuestion t2:
                    return t2.GetTaskProgValue(config, config.Task) >= config.Cond;
                case YummyFlappy t3:
                    return t3.GetTaskProgValue(config, config.Task) >= config.Cond;
                case RallyMatch _:
                    return self.GetTaskProgValue(config, config.Task) >= config.Cond;
                case IceSnowDraw _:
                case SpringOutingDraw _:
                    return self.ProgValue3 >= config.Cond;
                case ThemeGroupTask _:
                    var tc = self.GetTaskConfig(taskId);
                    var progValue = tc.Group == 0 ? self.ProgValue : self.ProgValue2;
                    return progValue >= config.Cond;
                case ThemeTrain _:
                    // Train tasks of a later group stay unfinished until StepDays reaches that
                    // group.
                    if (config.Group > self.StepDays)
                    {
                        return false;
                    }
                    return self.GetTaskProgValue(config, config.Task) >= config.Cond;
                // Free hero task 58 reads ProgValue; other free hero tasks use the default path.
                case ThemeFreeHero _ when config.TaskId == 58:
                    return self.ProgValue >= config.Cond;
                case YummySynthesis t4:
                    return t4.GetTaskProgValue(config, config.Task) >= config.Cond;
                case DodgeBall t5:
                    return t5.GetTaskProgValue(config, config.Task) >= config.Cond;
                case PaperKite t6:
                    return t6.GetTaskProgValue(config, config.Task) >= config.Cond;
                case BubbleDragon t7:
                    return t7.GetTaskProgValue(config, config.Task) >= config.Cond;
                case ThemeJumpMapGame t8:
                    return t8.GetTaskProgValue(config, config.Task) >= config.Cond;
                default:
                    return self.GetTaskProgValue(config, config.Task) >= config.Cond;
            }
        }

        /// <summary>
        /// 检查任务是否有待领取
        /// </summary>
        public static bool HasTaskBonus(this ETModel.Theme self, int taskId)
        {
            // Claimable when not yet claimed and finished.
            return !self.IsTaskBonused(taskId) && self.IsTaskFinish(taskId);
        }

        /// <summary>
        /// 检查任务完成结束
        /// </summary>
        public static bool IsTaskBonused(this ETModel.Theme self, int taskId)
        {
            return Theme.TaskBonusFlag.Check(self, taskId);
        }

        /// <summary>
        /// 检查任务VIP额外完成结束
        /// </summary>
        public static bool IsTaskVipBonused(this ETModel.Theme self, int taskId)
        {
            return Theme.TaskVipBonusFlag.Check(self, taskId);
        }

        /// <summary>
        /// 检查任务尝试全部完成
        /// </summary>
        public static bool IsTaskAllBonused(this ETModel.Theme self)
        {
            int total = self.GetTaskCategory().MaxId;
            // Counts claimed task flags up to MaxId.
            return Theme.TaskBonusFlag.TotalTrue(self, total) >= total;
        }

        /// <summary>
        /// 检查任务数量
        /// </summary>
        public static int TotalTaskBonused(this ETModel.Theme self)
        {
            int total = self.GetTaskCategory().MaxId;
            return Theme.TaskBonusFlag.TotalTrue(self, total);
        }

        /// <summary>
        /// 检查任务首个未领取的
        /// </summary>
        public static int FirstUnBonusTask(this ETModel.Theme self, int maxId = -1)
        {
            // Negative maxId means the category MaxId. Returns the first unclaimed task id from 1,
            // or -1 when all are claimed.
            if (maxId < 0)
            {
                maxId = self.GetTaskCategory().MaxId;
            }
            int first = Theme.TaskBonusFlag.FirstFalse(self, maxId, 1);
            if (maxId >= first)
            {
                return first;
            }
            return -1;
        }

        /// <summary>
        /// 设置任务完成结束
        /// </summary>
        public static void SetTaskBonused(this ETModel.Theme self, int taskId, bool flag = true)
        {
            Theme.TaskBonusFlag.Set(self, taskId, flag);
        }

        /// <summary>
        /// 设置任务VIP额外完成结束
        /// </summary>
        public static void SetTaskVipBonused(this ETModel.Theme self, int taskId, bool flag = true)
        {
            Theme.TaskVipBonusFlag.Set(self, taskId, flag);
        }

        /// <summary>
        /// 清除任务完成标识
        /// </summary>
        public static void ClearTaskBonused(this ETModel.Theme self)
        {
            // Clears task claims up to the highest task id.
            Theme.TaskBonusFlag.Clear(self, self.GetMaxTaskId());
        }

        /// <summary>
        /// 获取任务配置表
        /// </summary>
        public static ThemeTaskConfigCategory GetTaskCategory(this ETModel.Theme self)
        {
            return ThemesConfigCategory.Instance.Get(self.ID).GetTaskCategory();
        }

        /// <summary>
        /// 获取任务配置
        /// </summary>
        public static ThemeTaskConfig GetTaskConfig(this ETModel.Theme self, int taskId)
        {
            return self.GetTaskCategory()?.Get(taskId);
        }

        /// <summary>
        /// 获取任务配置
        /// </summary>
        public static Dictionary<int, ThemeTaskConfig> GetTasks(this ETModel.Theme self)
        {
            return self.GetTaskCategory()?.GetTasks();
        }

        /// <summary>
        /// 获取任务配置
        /// </summary>
        public static Dictionary<int, List<ThemeTaskConfig>> GetGroupTasks(this ETModel.Theme self)
        {
            return self.GetTaskCategory()?.GetGroupTasks();
        }

        /// <summary>
        /// 获取最大任务ID
        /// </summary>
        public static int GetMaxTaskId(this ETModel.Theme self)
        {
            return self.GetTaskCategory().MaxId;
        }

        public static int GetDrawCount(this ThemePresent self)
        {
            // Number of config entries already claimed, used as the count of draws done.
            int index = 0;
            foreach (var conf in self.GetConfigs().Values)
            {
                index += self.IsBonused(conf.No) ? 1 : 0;
            }
            return index;
        }

        /// <summary>
        /// Returns null when a draw may go ahead, otherwise the first failing key in order.
        /// </summary>
        public static string CheckPresentDraw(this ThemePresent self)
        {
            if (self == null || !self.IsOpening())
            {
                return "Activity_Expired";
            }
            int index = self.GetDrawCount();
            var presentDraw1 = self.GetConfig().GetCategory3<ThemeConfigCategory>();
            if (index >= presentDraw1.Count)
            {
                return "Theme_AllBonused";
            }
            var config = self.GetConfigs();
            var groupConfigs = self.GetConfig().GetCategory2<ThemePresentGroupConfigCategory>();
            foreach (var kv in config.Values)
            {
                // Groups with a single option need no selection; multi-option groups need a chosen
                // item.
                if (groupConfigs.GetConfigs(kv.Group).Count <= 1)
                {
                    continue;
                }
                if (ThemePresent.BonusItemValue.Get(self, kv.No) <= 0)
                {
                    return "Theme_Bonus_NoSelected";
                }
            }
            // The next draw uses the draw config at index + 1, and its cost must be affordable.
            var drawConfig = presentDraw1.Get(index + 1) as IThemePresentDrawConfig;
            if (!self.Domain.CheckCost(drawConfig.DrawItem, drawConfig.DrawNum))
            {
                return "Theme_TrainPoint_NotEnough";
            }
            return null;
        }

        public static int GetDrawBonus(this ThemePresent self, int index)
        {
            return ThemePresent.BonusItemValue.Get(self, index);
        }

        /// <summary>
        /// 获取推荐等阶（-1为不许改变）
        /// </summary>
        public static int GetThemeHeroHolyItemLv(this Theme self)
        {
            // Returns the prepare group's holy item level for the next chapter after ProgValue, or
            // -1 when no such chapter or group exists.
            var chapter = self.GetConfig().GetCategory2<ThemeChapterConfigCategory>();
            var cfg = chapter.GetNextConfig(self.ProgValue);
            if (cfg != null && ThemeHeroPrepareConfigCategory.Instance.CheckGroups(self))
            {
                var group = ThemeHeroPrepareConfigCategory.Instance.GetGroups(self)[cfg.No];
                if (group != null)
                {
                    return group.HolyItemLv;
                }
            }
            return -1;
        }

        /// <summary>
        /// 是否同组互斥
        /// </summary>
        public static bool IsGroupMutex(this ThemeChainGift self)
        {
            // Mutual exclusion comes from the theme config.
            return self.GetConfig().Mutex;
        }

        /// <summary>
        /// 英雄养成的额外奖励
        /// </summary>
        public static List<BonusInfo> GetHeroBoostBonus(this ThemeHeroBoostGift self, int id)
        {
            var result = new List<BonusInfo>();
            foreach (var i in self.GetCategory().Get(id).GetBonusInfos())
            {
                // Each bonus is cloned so the shared config is not changed; entries with ClassId 1
                // get the selected unit's piece id.
                var info = i.Clone();
                if (info.ClassId == 1)
                {
                    info.ClassId = SingleComponent<ItemHelper>.Instance.GetUnitPieceID(self.SelectUnit);
                }
                result.Add(info);
            }
            return result;
        }

        /// <summary>
        /// 获取自选奖励
        /// </summary>
        public static BonusInfo GetCustomBonus(this ThemeCustomGift self, int no, int index)
        {
            // Selections are stored in SelectCustom under "{no}_{index}"; a missing selection
            // resolves to pool 0.
            var poolId = self.SelectCustom?.QueryInt($"{no}_{index}") ?? 0;
            var cfg = ThemeGiftCustomPoolConfigCategory.Instance.Get(poolId);
            return cfg?.GetFirstBonus();
        }

        /// <summary>
        /// 获取自选配置
        /// </summary>
        public static ThemeGiftCustomPoolConfig GetCustomPool(this ThemeCustomGift self, int no, int index)
        {
            // Index 0 or below gives null.
            if (index <= 0)
            {
                return null;
            }
            return ThemeGiftCustomPoolConfigCategory.Instance.Get(self.GetCustom(no, index));
        }

        /// <summary>
        /// 检查是否全部自选
        /// </summary>
        public static bool CheckFillCustom(this ThemeCustomGift self, int no)
        {
            // Every slot 1..Custom.Length must have a positive selection; a config without Custom
            // counts as filled.
            int count = self.GetConfig(no).Custom?.Length ?? 0;
            for (int i = 1; i <= count; i++)
            {
                if (self.GetCustom(no, i) <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 自选奖励
        /// </summary>
        public static string CheckSetCustom(this ThemeCustomGift self, int no, IList<int> list, Player player)
        {
            // Validates without storing: the list alternates slot number and pool id, so it must
            // hold an even count.
            if (list == null || list.Count == 0)
            {
                return "Data_Error";
            }
            var config = self.GetConfig(no);
            if (config == null || config.Custom == null || config.Custom.Length == 0)
            {
                return "Data_Error";
            }
            int cnt = config.Custom?.Length ?? 0;
            for (int i = 0; i < list.Count; i += 2)
            {
                int poolId = list[i];
                int pool = list[i + 1];
                // Slot numbers are 1-based up to Custom.Length.
                if (poolId <= 0 || poolId > cnt)
                {
                    return "Data_Error";
                }
                var poolCfg = ThemeGiftCustomPoolConfigCategory.Instance.Get(pool);
                // The pool must match the slot's configured type and the player's level and unlock
                // state.
                if (poolCfg == null || poolCfg.Type != config.Custom[poolId - 1] || player.Level < poolCfg.LevelLimit || (poolCfg.UnlockKind != 0 && !player.IsUnlock(poolCfg.UnlockKind)))
                {
                    return "Data_Error";
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static int GetCustom(this ThemeCustomGift self, int no, int index)
        {
            // 0 when nothing is selected.
            return self.SelectCustom?.QueryInt($"{no}_{index}") ?? 0;
        }

        public static void SetCustom(this ThemeCustomGift self, int no, int index, int value)
        {
            // Created on first use, then the value is set in place.
            if (self.SelectCustom == null)
            {
                self.SelectCustom = new DData();
            }
            self.SelectCustom.SetInt($"{no}_{index}", value);
            // Assigns the same object back, running the property setter again after the in-place
            // SetInt.
            self.SelectCustom = self.SelectCustom; //加一行
        }

        /// <summary>
        /// 获取强化等级
        /// </summary>
        public static int GetThemeLevel(this ThemeLimitedPassShop self)
        {
            // Level is the index of the first threshold above ProgValue; with {0, 100, 300}, 150
            // gives 2 and 50 gives 1, and beyond the last threshold it stays at the last index.
            int max = CommonConfig.LimitedPassShopExp.Length - 1;
            for (int i = 0; i < CommonConfig.LimitedPassShopExp.Length; i++)
            {
                if (self.ProgValue < CommonConfig.LimitedPassShopExp[i])
                {
                    return i;
                }
            }
            return max;
        }

        /// <summary>
        /// 回归活动登录活跃日更新
        /// </summary>
        public static void OnDailyUpdateWelcomeBack(this ThemeWelcomeBackBase theme)
        {
            // Inside the return window the daily login is recorded; otherwise any finished window
            // is closed and a new one may open.
            if (theme.IsInStartupState())
            {
                theme.WelcomeBackDaily();
            }
            else
            {
                theme.WelcomeBackOver();
                theme.WelcomeBackEnter();
            }
        }

        /// <summary>
        /// 回归七日登录活跃日更新
        /// </summary>
        public static void WelcomeBackDaily(this ThemeWelcomeBackBase theme)
        {
            // d is the 1-based day of the window; the start day is 1.
            int d = (int)((DateMgr.Game.GetDayStartTime() - theme.StartupTime) / 86400) + 1;
            switch (theme)
            {
                case ThemeWelcomeBackSign t1:
                    ThemeWelcomeBackSign.LogInFlag.Set(t1, d, true);
                    break;
                case ThemeWelcomeBackCharged t2:
                    // Clears the daily charge claim.
                    t2.SetBonused(0, false);
                    break;
                case ThemeWelcomeBackDaily t4:
                    ThemeWelcomeBackDaily.LogInFlag.Set(t4, d, true);
                    break;
            }

        }

        /// <summary>
        /// 回归活动结束日更新
        /// </summary>
        public static void WelcomeBackOver(this ThemeWelcomeBackBase theme)
        {
            // StartupTime 0 means no window is open, so closing runs once per window.
            if (theme.StartupTime == 0)
            {
                return;
            }
            theme.StartupTime = 0;
            switch (theme)
            {
                case ThemeWelcomeBackSign t1:
                    {
                        var counter = new Dictionary<int, int>();
                        // Unclaimed days 1..10 that were logged in are marked claimed and their
                        // rewards summed per class into one mail; a day is marked even when its
                        // config or bonus is missing.
                        for (int i = 1; i <= 10; i++)
                        {
                            if (t1.IsBonused(i) || !ThemeWelcomeBackSign.LogInFlag.Check(t1, i))
                            {
                                continue;
                            }
                            t1.SetBonused(i);
                            var config = t1.GetConfig(i);
                            if (config == null)
                            {
                                continue;
                            }
                            var bonus = config.GetBonusInfos();
                            if (bonus == null)
                            {
                                continue;
                            }
                            foreach (var info in bonus)
                            {
                                counter.TryGetValue(info.ClassId, out var old);
                                counter[info.ClassId] = old + info.Amount;
                            }
                        }
                        if (counter.Count <= 0)
                        {
                            break;
                        }
                        var list = new List<BonusInfo>();
                        foreach (var kv in counter)
                        {
                            list.Add(BonusInfo.Build(kv.Key, kv.Value, 0));
                        }
                        MailComponentSystem.Post(Mail.Personal.Create(Mail_ThemeWelcomeBackSignTitle, Mail.Localize(Mail_ThemeWelcomeBackSignContent)).SetAttach(list, "回归活动").SetSendTime(DateMgr.Game.Now), theme.Domain.Guid);
                    }
                    break;
            }
        }

        /// <summary>
        /// 回归活动进入日更新
        /// </summary>
        public static void WelcomeBackEnter(this ThemeWelcomeBackBase theme)
        {
            // A new window needs a returning role at level 60 or above, at least ten days (864000
            // seconds) offline, and an offline time newer than the one already used.
            if (theme.Domain.Figure.LastOfflineTime <= 0)
            {
                //新角色
                return;
            }
            if (theme.Domain.Level < 60)
            {
                //等级不足
                return;
            }
            if (DateMgr.Game.GetDayStartTime(theme.Domain.Figure.LastOfflineTime) + 864000 > DateMgr.Game.GetDayStartTime())
            {
                //不足10天
                return;
            }
            if (theme.Domain.Figure.LastOfflineTime <= theme.DownTime)
            {
                //已更新
                return;
            }
            // Opens the window today and remembers the offline time so the same absence cannot
            // open it again.
            theme.StartupTime = DateMgr.Game.GetDayStartTime();
            theme.DownTime = theme.Domain.Figure.LastOfflineTime;
            switch (theme)
            {
                case ThemeWelcomeBack t1:
                    t1.ClearBonused();
                    break;
                case ThemeWelcomeBackSign t2:
                    t2.ClearBonused();
                    // The login flags are cleared and day 1 is marked.
                    ThemeWelcomeBackSign.LogInFlag.Clear(t2, 1);
                    ThemeWelcomeBackSign.LogInFlag.Set(t2, 1, true);
                    break;
                case ThemeWelcomeBackOnlyGift _: //独立赠礼
                case ThemeWelcomeBackShop _: //独立商店
                case ThemeWelcomeBackGift _: //满赠赠礼
                    {
                        var theConfig = theme.GetConfig()?.GetCategory();
                        if (theConfig == null)
                        {
                            break;
                        }
                        foreach (var config in theConfig.Values)
                        {
                            // Purchase counts are cleared for every config in the category.
                            theme.ProgFragValue.Set(theme, config.Id, 0);
                        }
                    }
                    break;
                case ThemeWelcomeBackCharged t3:
                    {
                        t3.ProgValue = 0;
                        t3.ClearBonused();
                    }
                    break;
                case ThemeWelcomeBackDaily t4:
                    {
                        // The battle progress at return is saved; daily idle rewards are computed
                        // from it.
                        t4.BattleChapter = t4.Domain.Profile.BattleChapter;
                        t4.BattleLevel = t4.Domain.Profile.BattleLevel;
                        ThemeWelcomeBackDaily.LogInFlag.Clear(t4, 1);
                        ThemeWelcomeBackDaily.LogInFlag.Set(t4, 1, true);
                        t4.ClearBonused();
                    }
                    break;
            }
        }

        /// <summary>
        /// 检查是否处于开始不足10天
        /// </summary>
        public static bool IsInStartupState(this ThemeWelcomeBackBase theme)
        {
            // Inside the window for ten days from StartupTime; StartupTime D is still inside on
            // D+9d and outside on D+10d.
            return theme.StartupTime + 864000 > DateMgr.Game.GetDayStartTime();
        }

        /// <summary>
        /// 检查领取日（签到）
        /// </summary>
        public static string CheckSignReward(this ThemeWelcomeBackSign theme, int day)
        {
            // Returns null when claimable, else the window, claimed or unfinished key.
            if (!theme.IsInStartupState())
            {
                return "NoWelcomeBack";
            }
            if (theme.IsBonused(day))
            {
                return "Activity_Bonused";
            }
            if (theme.IsFinish(day))
            {
                return null;
            }
            return "Data_Error";
        }

        /// <summary>
        /// 检查是否在周年回归活动期间
        /// </summary>
        public static bool IsInThemeWelcomeBack(this Player player)
        {
            var theme = player.Role.GetThemeWelcomeBackMain();
            // The main welcome-back theme is cast to the base type to test its window.
            return theme != null && (theme as ThemeWelcomeBackBase).IsInStartupState();
        }

        /// <summary>
        /// 获取周年回归每日获得道具
        /// </summary>
        public static List<BonusInfo> GetWelcomeBackDailyBonusOneDay(this ThemeWelcomeBackDaily theme)
        {
            List<BonusInfo> result = new List<BonusInfo>();
            // One day in minutes, the multiplier for the per-minute output.
            int minute = 24 * 60;
            var groups = ExploreConfigCategory.Instance.GetGroups();
            foreach (var group in groups)
            {
                if (group.Disable)
                {
                    continue;
                }
                var config = group.GetConfig(theme.BattleChapter, theme.BattleLevel);
                if (config == null)
                {
                    continue;
                }
                // Only gold, hero experience and unit experience groups count.
                if (config.Type != (int)ExploreType.Gold && config.Type != (int)ExploreType.HeroExp && config.Type != (int)ExploreType.UnitExp)
                {
                    continue;
                }
                int value = config.GetProduct(theme.BattleChapter, theme.BattleLevel);
                int total = minute * value;
                // Groups with no raw output are skipped before the role's per-minute value is
                // applied.
                if (total <= 0)
                {
                    continue;
                }
                total = minute * GetExploreOnceValue(theme.Domain, config, value);
                switch ((ExploreType)config.Type)
                {
                    case ExploreType.Gold: result.Add(BonusInfo.Build((int)RecommentdType.Gold, total)); break;
                    case ExploreType.UnitExp: result.Add(BonusInfo.Build((int)RecommentdType.Unitex, total)); break;
                    case ExploreType.HeroExp: result.Add(BonusInfo.Build((int)RecommentdType.Exp, total)); break;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取周年回归每日获得道具
        /// </summary>
        public static List<BonusInfo> GetWelcomeBackDailyBonus(this ThemeWelcomeBackDaily theme)
        {
            var result = theme.GetWelcomeBackDailyBonusOneDay();
            // Today's reward is multiplied by the number of logged-in unclaimed days so far; days
            // 1..3 logged with day 1 claimed gives 2.
            int day = (int)((DateMgr.Game.GetDayStartTime() - theme.StartupTime) / 86400) + 1;
            int cnt = 0;
            for (int i = 1; i <= day; i++)
            {
                if (!theme.IsBonused(i) && ThemeWelcomeBackDaily.LogInFlag.Check(theme, i))
                {
                    cnt++;
                }
            }
            foreach (var i in result)
            {
                i.Amount *= cnt;
            }
            return result;
        }

        /// <summary>
        /// 获取VIP等级码
        /// </summary>
        public static int GetLevelVipNo(this ThemeLevelVip self, int level, int no)
        {
            // Packs level * 1000 + no, so level 3, no 25 is 3025; GetVipGroup and GetVipNo split
            // it back.
            return level * 1000 + no;
        }

        /// <summary>
        /// 获取VIP组码
        /// </summary>
        public static int GetVipGroup(this ThemeLevelVip self, int no)
        {
            return no / 1000;
        }

        /// <summary>
        /// 获取VIP编码
        /// </summary>
        public static int GetVipNo(this ThemeLevelVip self, int no)
        {
            return no % 1000;
        }
        /// <summary>
        /// 检查VIP组礼包是否购买
        /// </summary>
        public static bool IsGroupVip(this Theme self, int themeNo)
        {
            // Bit themeNo in GroupVip, as set by SetGroupVip.
            return self.GroupVip.CheckBit(themeNo);
        }

        /// <summary>
        /// 计算挂机单次产出
        /// </summary>
        internal static int GetExploreOnceValue(Role role, ExploreConfig config, int value)
        {
            // Applies the role's once-value rule for the idle type; other types pass value
            // through.
            switch ((ExploreType)config.Type)
            {
                case ExploreType.Gold: return role.GetExploreOnceGold(value);
                case ExploreType.HeroExp: return role.GetExploreOnceExp(value);
                case ExploreType.UnitExp: return role.GetExploreOnceUnitExp(value);
                default: return value;
            }
        }
    }
}
