/*
 * Request handlers for theme activities: boss rise and boss relay battles, theme hero chapters,
 * red packet rain, gift choices, spring exchange, Halloween divination and draw, and display
 * rewards. Each handler reads its arguments, fetches the role's theme of the expected class and
 * checks it in a fixed order. Any failed check returns a CommonError key and leaves state as it
 * was; only a passing request changes theme progress, costs or bonuses. Battle activities run in
 * three steps. Start registers a battle and seed on the player, jump compares the client seed with
 * that one, and balance verifies the result and removes the battle. The theme hero start writes
 * its theme id, chapter and drop rate into Player.Other, and its balance checks and reads those
 * values, so start must come before balance.
 */
using ETModel;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    public static partial class ThemeComponentSystem
    {
        /// <summary>
        /// Scores one boss rise fight. The handler takes the checked damage, scales it by the
        /// chosen burdens, and keeps both the best score and a rank entry.
        /// </summary>
        public async static ETTask<DData> CMD_BOSS_RISE_BALANCE_GAME(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            var rank_handler = GetRankHandler(self, theme_id);
            if (rank_handler == null)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var theme = role.GetTheme<BossRiseBattle>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            if (rank_handler.CheckRule() == false)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            bool is_jump = args.QueryBoolean("isJump", false);
            // With isJump, the battle record already stored on the player is used. Without isJump,
            // or when no record is stored, the battle is queried again below.
            var check_battle = is_jump ? role.Player.GetBattleDb(BattleType.BossRise) : null;
            if (check_battle == null)
            {
                // The boss and level come from the rank handler's current stage: Item1 is the boss
                // and Item2 is the level.
                var boss_info = theme.GetBossRiseBattleData(rank_handler.Stage);
                args.SetInt("level", boss_info.Item2);
                args.SetInt("boss", boss_info.Item1);
                // The burden bitmask from ProgValue3 goes to the battle check, so it uses the same
                // burdens that the score multiplier below counts.
                args.SetInt("burdensBit", theme.ProgValue3);
                check_battle = await BattleHelper.QueryBattle(BattleType.BossRise, role.Player, args);
                if (!ErrType.IsSuccess(check_battle))
                {
                    return check_battle;
                }
            }

            long damage = check_battle.QueryLong("checkDamage");
            // The stored battle is removed once its damage is read. A repeat balance with isJump
            // therefore finds no record and falls back to a fresh query.
            role.Player.RemoveBattle(BattleType.BossRise);

            // Burden configs are fetched by id 1 to Count, and each one whose bit is set in
            // ProgValue3 adds its Score to the multiplier.
            float burden_mult = 0f;
            for (int i = 0, count = BossRiseBattleBurdenConfigCategory.Instance.Values.Count; i < count; i++)
            {
                var burden_config = BossRiseBattleBurdenConfigCategory.Instance.Get(i + 1);
                if (BitsHelper.CheckBit(theme.ProgValue3, burden_config.Id))
                    burden_mult += burden_config.Score;
            }
            // For example, damage 1,000,000 with set burdens scoring 0.1 and 0.2 gives 1,000,000 ×
            // 1.3 / 200,000 = 6.5, which the int cast truncates to 6.
            int score = (int)(damage * (1f + burden_mult) / 200000f);
            // ProgValue only ever rises to the best score seen.
            if (score > theme.ProgValue)
                theme.ProgValue = score;

            bool is_high = false;
            // The rank is written only when the score beats ProgValue2, and p3 tells the client
            // that it did.
            if (score > theme.ProgValue2)
            {
                is_high = true;
                theme.ProgValue2 = score;
                await TryInsertRankAsync(self, role, theme, score, rank_handler.RankDate);
            }
            var reply = new DData();
            var team = role.Player.GetBattleTeam(BattleType.BossRise);
            // The team and the battle version go into the reply only when Define.CheckTeam is set.
            if (team != null && Define.CheckTeam)
            {
                reply.Set("team", team);
                reply.Set("sver", BattleMgr.FVersion);
            }
            var config = theme.GetConfig();
            if (config != null)
            {
                // Only theme configs 113 and 141 add theme progress, with ids 83 and 110
                // respectively; every other theme adds none.
                switch (config.ThemeId)
                {
                    case 113: role.AddThemeProg(83); break;
                    case 141: role.AddThemeProg(110); break;
                }
            }
            // p1 is the scaled score and p2 the raw damage.
            reply.Set("p1", score);
            reply.Set("p2", damage);
            reply.Set("p3", is_high);
            return reply;
        }

        /// <summary>
        /// Picks the one group of a mutually exclusive chain gift. CMD_CUSTOMGIFT_SET refuses a
        /// chain gift until this has been done.
        /// </summary>
        public async static ETTask<DData> CMD_CHAIN_GROUP_SELECT(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            int select_group = args.QueryInt("g");

            var theme = role.GetTheme<ThemeChainGift>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            if (!theme.IsGroupMutex())
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // Any value above 0 counts as a choice already made, so a chosen group cannot be
            // changed.
            if (theme.SelectGroup > 0)
            {
                return ResponseUtil.CommonError("Theme_Gift_GroupSelected");
            }

            // The group number is stored as given.
            theme.SelectGroup = select_group;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Stores the unit the player picks for a hero boost gift. There is no guard against
        /// choosing again, so a later call replaces the earlier choice.
        /// </summary>
        public async static ETTask<DData> CMD_HERO_BOOST_SELECT(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            int select_unit = args.QueryInt("unit");

            var theme = role.GetTheme<ThemeHeroBoostGift>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            // The unit must be listed for this exact theme id in HeroBoostGiftUnitConfigCategory.
            if (!HeroBoostGiftUnitConfigCategory.Instance.Exists(theme_id, select_unit))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            theme.SelectUnit = select_unit;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// A red packet rain gives one claim per theme, with up to 8 weighted random bonuses in it.
        /// </summary>
        public async static ETTask<DData> CMD_REDPACKETRAIN_REWARD(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            var theme = role.GetTheme<RedPacketRain>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            // ProgValue counts claims, so a second claim is refused.
            if (theme.ProgValue >= 1)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            int bonus_type = args.QueryInt("t");
            var category = RedPacketRainConfigCategory.Instance.GetConfigs(bonus_type);
            if (category == null || category.Count == 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            // The claim is counted before any draw, so a request with n of 0 still uses it up.
            theme.ProgValue += 1;
            int num = args.QueryInt("n");
            // n is clamped to the range 0 to 8. For example, 12 becomes 8 and -3 becomes 0.
            if (num > 8) num = 8;
            if (num < 0) num = 0;
            int[] results = new int[num];
            for (int i = 0; i < num; i++)
            {
                // The index is drawn by the weights of this bonus type and used to index the same
                // type's config list.
                int index = RandomX.I.Select(RedPacketRainConfigCategory.Instance.GetWeight(bonus_type));
                var config = category[index];
                if (config != null)
                {
                    // A slot whose config is null stays 0 in the result array and gives no bonus.
                    results[i] = config.Id;
                    role.GiveBonus(config.GetFirstBonus(), "红包雨", 1);
                }
            }
            return new DData("result", results);
        }
        /// <summary>
        /// Sets the custom choices of one gift pack. Every check runs before any SetCustom call, so
        /// a refused request changes nothing.
        /// </summary>
        public async static ETTask<DData> CMD_CUSTOMGIFT_SET(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            int gift_no = args.QueryInt("no");
            var custom_list = args.QueryIntList("list");
            var theme = role.GetTheme<ThemeCustomGift>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            var config = theme.GetConfig(gift_no);
            if (config == null)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            if (theme.IsSellout(gift_no))
            {
                return ResponseUtil.CommonError("Activity_Purchased");
            }
            // Only packs whose config has Custom entries can be customised.
            if ((config.Custom?.Length ?? 0) <= 0)
            {
                return ResponseUtil.CommonError("GiftPack_NotCustom");
            }
            if (theme is ThemeChainGift chain && chain.SelectGroup <= 0)
            {
                return ResponseUtil.CommonError("Theme_Gift_NoSelected");
            }
            // The theme's own check sees the whole list first, and a non-null key it returns is
            // passed on as the error.
            string err = theme.CheckSetCustom(gift_no, custom_list, role.Player);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // The list is read as pairs. Each pair (list[i], list[i+1]) goes to SetCustom for this
            // pack.
            for (int i = 0; i < custom_list.Count; i += 2)
            {
                theme.SetCustom(gift_no, custom_list[i], custom_list[i + 1]);
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Does the single spring exchange, which is always config no 1. It runs once per theme,
        /// tracked by the bonused flag.
        /// </summary>
        public async static ETTask<DData> CMD_SPRING_EXCHANGE(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            var theme = role.GetTheme<SpringExchange>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            var config = theme.GetConfig(1);
            if (config == null)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            if (theme.IsBonused(config.No))
            {
                return ResponseUtil.CommonError("Activity_Bonused");
            }
            var exchange = theme.GetConfig(1) as SpringExchangeConfig;
            if ((exchange.CostItems?.Length ?? 0) <= 0)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            bool is_enough = true;
            // CostNums is read in step with CostItems. Every cost is checked before any item is
            // spent, so a shortage never leaves a cost half paid.
            for (int i = 0, len = exchange.CostItems.Length; i < len; i++)
            {
                if (role.GetItemNum(exchange.CostItems[i]) < exchange.CostNums[i])
                {
                    is_enough = false;
                    break;
                }
            }
            if (!is_enough)
            {
                return ResponseUtil.CommonError("NotEnough_Item");
            }
            for (int i = 0, len = exchange.CostItems.Length; i < len; i++)
            {
                // Costs are spent with addThemeProg set, so they can also count toward theme
                // progress.
                role.CostItem(exchange.CostItems[i], exchange.CostNums[i], config.Name, addThemeProg: true);
            }
            // The exchange is marked done before its bonus is given.
            theme.SetBonused(exchange.No, true);
            role.GiveBonus(exchange.GetBonusInfos(), config.Name);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Sells one missing exchange cost item for 500 of currency 1002.
        /// </summary>
        public async static ETTask<DData> CMD_SPRING_EXCHANGE_BUY(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            var theme = role.GetTheme<SpringExchange>(theme_id);
            if (theme == null || !theme.IsOpening())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            // Buying opens 12 days after the theme starts: 86400 × 12 = 1,036,800 seconds after
            // StartTime.
            if (DateMgr.Game.Now < (theme.StartTime + (86400L * 12)))
            {
                return ResponseUtil.CommonError("Hero_Bonus_Time");
            }
            int item_id = args.QueryInt("item");
            if (item_id <= 0)
            {
                return ResponseUtil.CommonError("Data_Error");
            }
            var exchange = theme.GetConfig(1) as SpringExchangeConfig;
            if ((exchange.CostItems?.Length ?? 0) <= 0)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }
            // Only items that the exchange itself costs can be bought.
            if (!exchange.CostItems.Contains(item_id))
            {
                return ResponseUtil.CommonError("Item_NoExist");
            }
            // A player who still holds any of the item is refused, so this only restores an item
            // the player has none of.
            if (role.Player.GetItemNum(item_id) > 0)
            {
                return ResponseUtil.CommonError("Activity_Shopout");
            }
            const int DIMOND_COST = 500;
            if (role.CheckCost(1002, DIMOND_COST) == false)
            {
                return ResponseUtil.CommonError("NotEnough_Diamond");
            }

            role.UseDiamond(DIMOND_COST, theme.GetConfig().Name);
            role.GiveBonus(item_id, 1, theme.GetConfig().Name);
            return ResponseUtil.Success;
        }
        /// <summary>
        /// Runs one Halloween divination round. Unlike the other handlers, this one tests IsExpired
        /// rather than IsOpening.
        /// </summary>
        public async static ETTask<DData> CMD_HALLOWEEN_DIVINATION(this ThemeComponent self, Role role, DData args)
        {
            int theme_id = args.QueryInt("id");
            var theme = role.GetTheme(theme_id);
            if (theme == null || theme.IsExpired())
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            // The backup is written before the checks, so it happens even when CheckBonus or
            // DoBonus then refuses the request.
            theme.ProgValue2 = theme.ProgValue; // 原始数据备份进ProgValue2
            var round = theme.ProgValue2;
            // The same round value goes to both the check and the handler's DoBonus.
            var error = CheckBonus(self, role, theme_id, round);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            error = GetHandler(self, theme_id).DoBonus(role, round);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            role.ExportBonus();
            return ResponseUtil.Success;
        }
        /// <summary>
        /// Draws num times on the Halloween pool. It then counts the draws, logs them, and returns
        /// the rank list near the role along with the bonus export.
        /// </summary>
        public async static ETTask<DData> CMD_HALLOWEEN_DRAW(this ThemeComponent self, Role role, DData args)
        {
            var theme = role.GetTheme<HalloweenDraw>(args.QueryInt("id"));
            int num = args.QueryInt("num");
            var error = CheckHalloweenDraw(self, role, theme, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }
            // DoDraw gets the extra items from CommonConfig. A false result means the draw failed
            // and returns Data_Error before any count changes.
            var result = await DoDraw(self, role, theme, num,
                CommonConfig.HalloweenDrawExtraItems, 0, 1, false); // 特殊添币
            if (result == false)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // 次数
            theme.ProgValue3 += num;

            // 刷新积分日志
            role.AddDailyRecord(1028, num);

            // The rank is looked up by the config's rank type, the theme id and the theme start
            // time.
            var datas = await Api.Rank.QueryAroundAsync(theme.GetConfig().RankType,
                theme.ID, role.Guid, 2, 1, theme.StartTime, use_random: true);
            return new DData("list", datas, "bonus", role.ExportBonus());
        }

        /// <summary>
        /// This handler always refuses with Data_Error.
        /// </summary>
        public async static ETTask<DData> CMD_HALLOWEEN_DRAW_RANK(this ThemeComponent self, Role role, DData args)
        {
            return ResponseUtil.CommonError("Data_Error");
        }

        /// <summary>
        /// Buys extra boss relay attempts at 200 per attempt. For example, num 3 spends 600, and
        /// BuyTimes rises by 3.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_BOSS_RELAY_BUY(this ThemeComponent self, Role role, DData args)
        {
            int themeId = args.QueryInt("id");
            var boss_theme = role.GetTheme<BossRelayBattle>(themeId);
            int num = args.QueryInt("num");

            // The handler checks the purchase first and the join time second. Only then does it
            // spend anything.
            var error = CheckBossRelayBuy(self, role, boss_theme, num);

            if (error != null) return ResponseUtil.CommonError(error);

            error = self.CheckJoinTime(boss_theme.ID);

            if (error != null) return ResponseUtil.CommonError(error);

            var themeConfig = boss_theme.GetConfig();
            int totalCost = num * 200;
            role.UseDiamond(totalCost, themeConfig.Name);

            boss_theme.BuyTimes += num;

            return ResponseUtil.Success;
        }

        /// <summary>
        /// This is the join time gate that every boss relay handler shares. It returns Data_Error
        /// when the theme has no rank handler and Activity_OutTime when the rank rule fails. A null
        /// result means the player may join.
        /// </summary>
        private static string CheckJoinTime(this ThemeComponent self, int themeId)
        {
            var handler = GetRankHandler(self, themeId);
            if (handler == null)
            {
                return "Data_Error";
            }
            if (handler.CheckRule() == false)
            {
                return "Activity_OutTime";
            }

            return null;
        }

        /// <summary>
        /// Registers a boss relay battle made of several teams and returns its seed.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_BOSS_RELAY_START(this ThemeComponent self, Role role, DData args)
        {
            int themeId = args.QueryInt("id");
            var boss_theme = role.GetTheme<BossRelayBattle>(themeId);

            var error = CheckBossRelayBattle(self, role, boss_theme);

            if (error != null) return ResponseUtil.CommonError(error);

            error = self.CheckJoinTime(boss_theme.ID);

            if (error != null) return ResponseUtil.CommonError(error);

            long seed = IdGenerater.GenerateId();
            var battleType = BattleType.BossRelay;
            var list = RoleTeamConfigCategory.Instance.GetConfigsByTheme(boss_theme.ID);
            // Every team listed for the theme must have at least one hero before anything is
            // registered. One empty team refuses the whole start.
            foreach (var config in list)
            {
                var team = role.GetTeam(config.Id);
                if (team == null || team.GetHerosCount() <= 0)
                {
                    return ResponseUtil.CommonError("Team_Cant_Empty");
                }
            }
            for (int i = 0; i < list.Count; i++)
            {
                var config = list[i];
                // The first team creates the battle with the seed. The later teams join that same
                // battle on the player camp.
                if (i == 0)
                {
                    role.Player.AddBattle(battleType, seed, (TeamType)config.TeamType);
                }
                else
                {
                    role.Player.AddBattleTeam(battleType, BattleCamp.Player, (TeamType)config.TeamType);
                }
            }

            return new DData("seed", seed);
        }

        /// <summary>
        /// Starts a jump battle for boss relay. This handler reads the theme from the "theme" key,
        /// not "id".
        /// </summary>
        public async static ETTask<DData> CMD_THEME_BOSS_RELAY_JUMP(this ThemeComponent self, Role role, DData args)
        {
            const BattleType type = BattleType.BossRelay;
            string error = self.CheckJoinTime(args.QueryInt("theme"));
            if (error != null)
            {
                return role.Player.CommonError(type, error);
            }
            // The seed must match the one stored at start, so a jump only proceeds for the battle
            // that start registered.
            if (args.QueryLong("seed") != role.Player.GetBattleSeed(type))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }
            // The stage's boss, as the balance and the boss rise's jump set it.
            var boss_info = role.GetTheme<BossRelayBattle>(args.QueryInt("theme")).GetBossRiseBattleData(GetRankHandler(self, args.QueryInt("theme")).Stage);
            args.SetInt("level", boss_info.Item2);
            args.SetInt("boss", boss_info.Item1);
            var response = new DData();
            var err = await BattleHelper.StartJumpBattle(type, role.Player, args, response);
            if (err != null) return err;
            return response;
        }

        /// <summary>
        /// Verifies a boss relay result and records the damage. Unlike the boss rise balance, a
        /// verification that yields no battle is refused.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_BOSS_RELAY_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            var player = role.Player;
            const BattleType battleType = BattleType.BossRelay;
            var isWin = args.QueryBoolean("isWin");

            var boss_theme = role.GetTheme<BossRelayBattle>(args.QueryInt("theme", 0));

            var error = CheckBossRelayBattle(self, role, boss_theme);

            if (error != null) return player.CommonError(battleType, error);

            error = self.CheckJoinTime(boss_theme.ID);

            if (error != null) return player.CommonError(battleType, error);

            var rank_handler = GetRankHandler(self, boss_theme.ID);

            var checkBattle = args.QueryBoolean("isJump") ? player.GetBattleDb(battleType) : null;
            if (checkBattle == null)
            {
                var boss_info = boss_theme.GetBossRiseBattleData(rank_handler.Stage);
                args.SetInt("level", boss_info.Item2);
                args.SetInt("boss", boss_info.Item1);
                checkBattle = await BattleHelper.QueryBattleAuto(battleType, player, args);
                if (checkBattle != null && !ErrType.IsSuccess(checkBattle))
                {
                    return player.CommonError(battleType, checkBattle);
                }
            }

            // The win flag from the client must match the verified result.
            if (checkBattle == null || checkBattle.QueryBoolean("iswin") != isWin)
            {
                return player.CommonError(battleType, "Battle_NotMatch");
            }
            player.RemoveBattle(battleType);

            // An attempt is counted whenever verification passes, for a win or a loss.
            boss_theme.JoinTimes++;
            var damage = checkBattle.QueryLong("checkDamage");

            // LongProgValue2 keeps the best damage, and the rank is written only when that best is
            // beaten.
            if (damage > boss_theme.LongProgValue2)
            {
                boss_theme.LongProgValue2  = damage;
                await TryInsertRankAsync(self, role, boss_theme, damage, rank_handler.RankDate);
            }
            // ProgValue holds the last damage, capped to int. For example, 3,000,000,000 becomes
            // int.MaxValue, which is 2,147,483,647.
            boss_theme.ProgValue = damage >= int.MaxValue ? int.MaxValue : (int)damage;
            return ResponseUtil.Success;
        }
        /// <summary>
        /// Starts a theme hero chapter battle and records what the balance will check.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_HERO_BATTLE(this ThemeComponent self, Role role, DData args)
        {
            var theme = role.GetTheme<ThemeHeroPlay>(args.QueryInt("id"));
            int no = args.QueryInt("no");

            var error = CheckHeroBattle(self, role, theme, no);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // The drop rate is saved now, and the balance rolls against this saved rate.
            int extra_prop = theme.GetDropItemProp();
            role.Player.Other.SetInt("ThemeHeroPlay", theme.ID);
            role.Player.Other.SetInt("ThemeHeroChapterConfig", no);
            role.Player.Other.SetInt("ThemeHeroDropConfig", extra_prop);

            long seed = IdGenerater.GenerateId();
            // A chapter with PvpId above 0 registers a ThemeHeroPVP battle; any other chapter
            // registers a ThemeHero battle. Both use the theme hero team.
            var chapter = theme.GetConfig().GetCategory2<ThemeChapterConfigCategory>().GetConfig(no);
            if (chapter != null && chapter.PvpId > 0)
            {
                role.Player.AddBattle(BattleType.ThemeHeroPVP, seed, TeamType.TeamThemeHero);
            }
            else
            {
                role.Player.AddBattle(BattleType.ThemeHero, seed, TeamType.TeamThemeHero);
            }
            return new DData("seed", seed);
        }

        /// <summary>
        /// Starts a jump battle for a theme hero chapter. It needs unlock 123.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_HERO_JUMP(this ThemeComponent self, Role role, DData args)
        {
            if (role.IsUnlock(123) == false)
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            var theme = role.GetTheme<ThemeHeroPlay>(args.QueryInt("id"));
            int no = args.QueryInt("no");

            var error = CheckHeroBattle(self, role, theme, no);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            // The battle type is derived exactly as start derives it, so the seed lookup finds the
            // battle that start registered.
            var type = BattleType.ThemeHero;
            var chapter = theme.GetConfig().GetCategory2<ThemeChapterConfigCategory>().GetConfig(no);
            if (chapter != null && chapter.PvpId > 0)
            {
                type = BattleType.ThemeHeroPVP;
            }

            var player = role.Player;
            if (args.QueryLong("seed") != player.GetBattleSeed(type))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }
            var response = new DData();
            var err = await BattleHelper.StartJumpBattle(type, player, args, response);
            if (err != null) return err;
            return response;
        }

        /// <summary>
        /// Settles a theme hero chapter. A loss only removes the battle and returns the bonus
        /// export. A win must pass verification, and it then advances progress, pays costs and
        /// bonuses, and swaps the chapter's prepared units.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_HERO_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            var isWin = args.QueryBoolean("isWin");
            var result = new DData("isWin", isWin);
            var theme = role.GetTheme<ThemeHeroPlay>(args.QueryInt("id"));
            if (theme == null)
            {
                return ResponseUtil.CommonError("Activity_Over");
            }

            var type = BattleType.ThemeHero;
            var config = theme.GetConfig();
            var theme_config = config.GetCategory2<ThemeChapterConfigCategory>();
            int no = args.QueryInt("no");
            var chapter = theme_config.GetConfig(no);
            if (chapter != null && chapter.PvpId > 0)
            {
                type = BattleType.ThemeHeroPVP;
            }

            var player = role.Player;
            // 检查战斗
            if (isWin)
            {
                // The chapter and theme id were stored in Player.Other at start. A win for any
                // other chapter is refused.
                if (no != role.Player.Other.QueryInt("ThemeHeroChapterConfig"))
                {
                    return player.CommonError(type, "Battle_NotMatch");
                }
                if (role.Player.Other.QueryInt("ThemeHeroPlay") <= 0)
                {
                    return player.CommonError(type, "Battle_NotMatch");
                }
                var checkBattle = args.QueryBoolean("isJump", false) ? player.GetBattleDb(type) : null;
                if (checkBattle == null)
                {
                    checkBattle = await BattleHelper.QueryBattleAuto(type, player, args);
                    if (checkBattle != null && !ErrType.IsSuccess(checkBattle))
                    {
                        return player.CommonError(type, checkBattle);
                    }
                }
                // A verification that yields no battle is let through here; only a verified result
                // that differs from the client's flag is refused.
                if (checkBattle != null && checkBattle.QueryBoolean("iswin") != isWin)
                {
                    return player.CommonError(type, "Battle_NotMatch");
                }

                // 消耗体力
                if (theme != null)
                {
                    // ProgValue keeps the highest chapter number won.
                    if (theme.ProgValue < no)
                    {
                        theme.ProgValue = no;
                    }
                    var cost_item_id = config.GetCostItem();
                    if (cost_item_id > 0)
                    {
                        role.CostItem(cost_item_id, 1, config.Name, addThemeProg: true);
                    }
                }

                // 首通直接给，不用等发奖
                var bonus_list = chapter.GetBonusInfos();
                // The bonus list is read from index 1 onward. The first bonus is given only by the
                // drop roll below.
                for (int i = 1; i < bonus_list.Count; i++)
                {
                    var bonus = bonus_list[i];
                    role.GiveBonus(bonus.ClassId, bonus.Amount, config.Name);
                }

                // 必掉道具
                int extra_prop = role.Player.Other.QueryInt("ThemeHeroDropConfig");
                int drop_prop = theme.GetDropItemProp();
                RandomX.I.SelectTimes(drop_prop, 1);
                // The roll is compared with the rate stored at start. For example, a stored rate
                // of 30 gives the first bonus on rolls below 30.
                var roll = RandomX.I.Next(100);
                if (roll < extra_prop)
                {
                    var first_bonus = chapter.GetFirstBonus();
                    role.GiveBonus(first_bonus, config.Name, 7);
                }

                // When the theme has prepare groups, the chapter's group is swapped for the next
                // chapter's group. For example, old units {1,2} and next units {2,3} remove unit
                // 1, keep unit 2 and add unit 3.
                if (ThemeHeroPrepareConfigCategory.Instance.CheckGroups(theme))
                {
                    var prepares = ThemeHeroPrepareConfigCategory.Instance.GetGroups(theme);
                    var old = prepares[chapter.No];
                    // Without a next chapter the new list stays empty, so every old unit is
                    // removed.
                    var next = chapter.GetNext() == null ? null : prepares[chapter.GetNext().No];

                    List<int> new_ids = new List<int>();
                    if (next != null)
                    {
                        foreach (var id in next.Units)
                        {
                            new_ids.Add(id);
                        }
                    }

                    // 处理旧的英雄
                    if (old != null)
                    {
                        foreach (var unit_id in old.Units)
                        {
                            var special_units = role.Player.GetSpecialUnitList(unit_id);
                            if (special_units != null)
                            {
                                for (int i = 0; i < special_units.Count; i++)
                                {
                                    // Special units of an old id are removed only if the next
                                    // group does not list that id.
                                    if (new_ids.Contains(unit_id) == false)
                                    {
                                        role.RemoveSpecialUnit(special_units[i], "新英雄活动");
                                    }
                                }
                            }
                            // A kept id is taken off the add list, so it is not added a second
                            // time.
                            new_ids.Remove(unit_id);
                        }
                    }

                    // 处理新的英雄
                    foreach (var id in new_ids)
                    {
                        long guid = 0;
                        // AddSpecialUnit fills guid by ref, and the new unit takes the next
                        // group's quality.
                        role.AddSpecialUnit(ref guid, id, 1, "新英雄活动", 8, 1, next.Quality);
                        var unit = role.GetUnit(guid);
                        if (unit != null && unit.Type == 8)
                        {
                            // The next group's level is applied only to units of type 8.
                            unit.Level = next.Level;
                        }
                    }
                }
            }
            // The battle is removed and the bonus exported for a win and a loss alike.
            player.RemoveBattle(type);
            result.SetData("bonus", role.ExportBonus());
            return result;
        }
        /// <summary>
        /// Sweeps a cleared chapter num times at once, with costs and bonuses scaled by num.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_HERO_QUICK_BATTLE(this ThemeComponent self, Role role, DData args)
        {
            var theme = role.GetTheme<ThemeHeroPlay>(args.QueryInt("id"));
            int no = args.QueryInt("no");
            int num = args.QueryInt("num");

            var error = CheckQuickHeroBattle(self, role, theme, no, num);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            var config = theme.GetConfig();
            var cost_item_id = config.GetCostItem();
            if (cost_item_id > 0)
            {
                // One cost item is spent per sweep.
                role.CostItem(cost_item_id, num, config.Name, addThemeProg: true);
            }

            var chapter = config.GetCategory2<ThemeChapterConfigCategory>().GetConfig(no);
            var bonus_list = chapter.GetBonusInfos();
            for (int i = 1; i < bonus_list.Count; i++)
            {
                var bonus = bonus_list[i];
                // The listed bonuses from index 1 are multiplied by num.
                role.GiveBonus(bonus.ClassId, bonus.Amount * num, config.Name);
            }


            // 必掉道具
            int extra_prop = theme.GetDropItemProp();
            // num is reused to hold the number of drop hits out of the sweeps. For example, 5
            // sweeps with 2 hits give the first bonus at twice its amount.
            num = RandomX.I.SelectTimes(extra_prop, num);
            if (num > 0)
            {
                var first_bonus = chapter.GetFirstBonus();
                role.GiveBonus(first_bonus.ClassId, first_bonus.Amount * num, config.Name, 7);
            }

            return ResponseUtil.Success;
        }
       
        /// <summary>
        /// Marks a display base chapter as finished. The cond argument must equal the chapter
        /// stored in Player.Other, and the stored theme id must be above 0.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_DISPLAY_BALANCE(this ThemeComponent self, Role role, DData args)
        {
            int baseChapter = args.QueryInt("cond");
            if (baseChapter != role.Player.Other.QueryInt("ThemeDisplayBaseChapterConfig"))
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }
            int themeId = role.Player.Other.QueryInt("ThemeDisplay");
            if (themeId <= 0)
            {
                return ResponseUtil.CommonError("Battle_NotMatch");
            }
            ThemesConfigCategory.Instance.Get(themeId);
            var theme = role.GetTheme<ThemeDisplay>(themeId);
            // The flag is set only once. A theme that is null or already flagged is left
            // unchanged, and the request still succeeds.
            if (theme != null && ThemeDisplay.FinishFlag.Check(theme, baseChapter) == false)
            {
                ThemeDisplay.FinishFlag.Set(theme, baseChapter, true);
            }

            return ResponseUtil.Success;
        }
        /// <summary>
        /// Pays one display reward once CheckGetDisplayReward passes, through the theme's handler.
        /// </summary>
        public async static ETTask<DData> CMD_THEME_DISPLAY_REWARD(this ThemeComponent self, Role role, DData args)
        {
            var theme = role.GetTheme<ThemeDisplay>(args.QueryInt("id"));
            int id = args.QueryInt("no");
            var error = CheckGetDisplayReward(self, role, theme, id);
            if (error != null)
            {
                return ResponseUtil.CommonError(error);
            }

            var handler = GetHandler(self, theme.ID);
            if (handler == null)
            {
                // A theme with no handler is refused with an empty error key.
                return ResponseUtil.CommonError("");
            }

            handler.DoBonus(role, id);
            return ResponseUtil.Success;
        }
    }
}
