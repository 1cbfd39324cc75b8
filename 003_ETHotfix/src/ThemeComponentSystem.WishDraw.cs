/*
 * Handles player requests for several activity themes: wish and shape draws, draw-count rewards,
 * the ranked assign layout and its coin payout, display and tower battles, percent presents, red
 * packets, and the rise boss battle. Each handler looks up the role's theme by the request "id",
 * validates it with a Check helper or inline tests, and returns ResponseUtil.CommonError before
 * changing anything if validation fails. After that it mutates the theme, grants or costs items,
 * and returns a DData payload. The two draw handlers copy the theme's counters into locals, update
 * them draw by draw, and write them back only after the loop finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using MongoDB.Bson.Serialization.Attributes;
using NLog;

namespace ETHotfix
{
    /// <summary>
    /// 活动组件
    /// </summary>
    public static partial class ThemeComponentSystem
    {
        /// <summary>
        /// 许愿抽奖
        /// </summary>
        public static async ETTask<DData> CMD_THEME_WISH_DRAW(this ThemeComponent self, Role role, DData args)
        {
            ThemeWishDraw theme = role.GetTheme<ThemeWishDraw>(args.QueryInt("id"));
            int drawNum = args.QueryInt("num");
            // Validation runs before CostWishDraw, so a rejected request is never charged.
            // costDiamond is used only by the per-draw log call.
            string error = CheckWishDraw(self, role, theme, drawNum);
            if(error != null)
                return ResponseUtil.CommonError(error);
            bool costDiamond = CostWishDraw(role, theme, drawNum);
            ThemesConfig themeConfig = theme.GetConfig();

            // The pool depends on theme.ID and theme.ProgValue. The code relies on each config's
            // Index equalling its position in this list, and on configs[0] being the Index 0
            // (hero) entry: configs[item.Key], drawTimes.ContainsKey(chosen.Index) and the forced
            // pick configs[0] all use that.
            List<WishDrawPropConfig> configs = WishDrawPropConfigCategory.Instance.GetPool(theme.ID, theme.ProgValue);
            Dictionary<int, int> firstGuardTimes = null;
            for(int i = 0; i < configs.Count; i++)
            {
                if(configs[i].ItemFirstGuardTimes > 0 && !theme.CheckFirstItemGuard(configs[i].Index))
                {
                    if(firstGuardTimes == null)
                        firstGuardTimes = new Dictionary<int, int>();
                    firstGuardTimes.Add(configs[i].Index, configs[i].ItemFirstGuardTimes);
                }
            }
            // Pity counters keyed by list position, kept only for thresholded entries and the hero
            // entry. The theme stores them 1-based, hence GetDrawTimes(i + 1) here and
            // SetDrawTimes(item.Key + 1) on write-back.
            Dictionary<int, int> drawTimes = new Dictionary<int, int>();
            for(int i = 0, size = configs.Count; i < size; i++)
            {
                var config = configs[i];
                if(config.Threshold > 0 || config.Index == 0)
                    drawTimes.Add(i, theme.GetDrawTimes(i + 1));
            }
            WishDrawHeroConfig wDrawHeroConfig = WishDrawHeroConfigCategory.Instance.GetConfig(theme.ID, theme.ProgValue);
            string tlogFlowId = IdGenerater.GenerateId().UID();
            int[] tlogCenterData = new int[] { wDrawHeroConfig.Hero };
            // Stays empty for any other ThemeId. It is then passed unchanged to IsZoneServerRecord
            // and SendServer.
            string tlogAwardRecordType = string.Empty;
            switch(themeConfig.ThemeId)
            {
                case (int)ThemeType.WishDraw: tlogAwardRecordType = "p7"; break;
                case (int)ThemeType.WishDraw2: tlogAwardRecordType = "p8"; break;
                case (int)ThemeType.WishDraw3: tlogAwardRecordType = "p9"; break;
            }
            // cards receives the chosen config Index per draw. keys receives the item id actually
            // granted, which differs for hero and box entries.
            int[] cards = new int[drawNum];
            int[] keys = new int[drawNum];

            // Draws since the last hero, kept locally and saved to theme.ProgValue2 after the
            // loop.
            int progValue2 = theme.ProgValue2;
            WishDrawPropConfig chosen;
            for(int i = 0; i < drawNum; i++)
            {
                chosen = null;
                bool isHeroGuard = false;
                int lastHeroNum = theme.LastHeroGuardTimes;
                int preThresholdTimes = progValue2;

                progValue2++;
                // Hard pity. The limit is GuradTimes, lowered to NextGuardTimes when that is set.
                // Example: GuradTimes 90, NextGuardTimes 70, progValue2 was 69 → becomes 70 ≥
                // min(70, 90) → hero entry is forced.
                if(progValue2 >= (theme.NextGuardTimes > 0 ? Math.Min(theme.NextGuardTimes, wDrawHeroConfig.GuradTimes) : wDrawHeroConfig.GuradTimes))
                {
                    chosen = configs[0];
                }
                else
                {
                    // The diamond guard counter advances only on draws not forced by hero pity.
                    role.DrawInfo.AddDiamondTotalTimes(1);
                    if(role.DrawInfo.CheckDiamondGuard())
                    {
                        // Forces the entry with ItemId 1002 and Num 20000 when the diamond guard
                        // triggers. If the pool has no such entry, chosen stays null and selection
                        // falls through.
                        for(int j = 0, size2 = configs.Count; j < size2; j++)
                        {
                            if(configs[j].ItemId == 1002 && configs[j].Num == 20000)
                            {
                                chosen = configs[j];
                                break;
                            }
                        }
                    }
                    if(chosen == null && firstGuardTimes != null)
                    {
                        foreach(var item in firstGuardTimes)
                        {
                            if(theme.ProgValue3 + i + 1 >= item.Value && !theme.CheckFirstItemGuard(item.Key))
                            {
                                chosen = configs[item.Key];
                                break;
                            }
                        }
                    }
                    if(chosen == null)
                    {
                        // lucky is 1 only when the previous hero came between 1 and 49 draws into
                        // its pity, which reduces early hero weight below. It is 0 when no hero
                        // has been recorded yet or the last one took 50 or more.
                        int lucky = lastHeroNum == 0 || lastHeroNum >= 50 ? 0 : 1;
                        chosen = RandomX.I.Select(configs, (p, j) =>
                        {
                            if(p.Index == 0)
                            {
                                // Hero weight by draws since the last hero. Example with Weight
                                // 100 and lucky 1: 20 draws → 100 − 75 = 25; 50 draws → 100 − 50 =
                                // 50; up to GuradTimes − 20 → 100; beyond that → 300. With lucky 0
                                // the first two bands also give full weight.
                                if(drawTimes[j] <= 30)
                                    return p.Weight - (int)(p.Weight * 0.75f) * lucky;
                                if(drawTimes[j] < 80)
                                    return p.Weight - (int)(p.Weight * 0.5f) * lucky;
                                if(drawTimes[j] <= wDrawHeroConfig.GuradTimes - 20)
                                    return p.Weight;
                                return p.Weight * 3;
                            }
                            else
                            {
                                // Non-hero entries without a threshold, or that have reached it,
                                // get full weight. Otherwise weight ramps linearly with integer
                                // division. Example: Weight 60, Threshold 30, 10 draws → 10 × 60 /
                                // 30 = 20. A counter of 0 gives weight 0.
                                if(p.Threshold <= 0 || drawTimes[j] >= p.Threshold)
                                    return p.Weight;
                                return drawTimes[j] * p.Weight / p.Threshold;
                            }
                        });
                    }
                }
                // Every tracked counter advances by one, then the chosen entry's counter is
                // cleared. The chosen entry ends at 0 and the rest end one higher.
                foreach(int j in drawTimes.Keys)
                    drawTimes[j]++;
                if(drawTimes.ContainsKey(chosen.Index))
                    drawTimes[chosen.Index] = 0;
                // A hero hit records the pity count it was reached at and resets the counter.
                // NextGuardTimes is cleared and is re-rolled from the ThemeDrawNextGuard pair only
                // when this hit came at or past the full GuradTimes.
                if(chosen.Index == 0)
                {
                    theme.LastHeroGuardTimes = progValue2;
                    theme.NextGuardTimes = 0;
                    progValue2 = 0;
                    if(theme.LastHeroGuardTimes >= wDrawHeroConfig.GuradTimes)
                        theme.NextGuardTimes = RandomX.I.Select(CommonConfig.ThemeDrawNextGuard[0], CommonConfig.ThemeDrawNextGuard[1]);
                }
                // Resets the diamond guard whenever this entry is drawn, whether it was forced or
                // picked by weight.
                if(chosen.ItemId == 1002 && chosen.Num == 20000)
                {
                    role.DrawInfo.ResetDiamondGuardTimes();
                }
                if(chosen.ItemFirstGuardTimes > 0 && !theme.CheckFirstItemGuard(chosen.Index))
                {
                    theme.SetFirstItemGuard(chosen.Index);
                }

                cards[i] = chosen.Index;
                // Index 0 stands for the hero from the hero config, not the config's ItemId. A Num
                // of 0 or less grants one.
                int realItemId = chosen.Index == 0 ? wDrawHeroConfig.Hero : chosen.ItemId;
                int realItemNum = chosen.Num > 0 ? chosen.Num : 1;
                // Random entries are opened through UseBox. Only a single-entry result replaces
                // the reported id and count; any other result is logged, and the box id and count
                // stay in keys.
                if(chosen.IsRandom)
                {
                    Dictionary<int, int> res;
                    role.UseBox(realItemId, realItemNum, themeConfig.Name, out res);
                    if(res.Count == 1)
                    {
                        foreach(var item in res)
                        {
                            realItemId = item.Key;
                            realItemNum = item.Value;
                        }
                    }
                    else
                    {
                        Log.Error($"抽取到错误物品{realItemId},{realItemNum}");
                    }
                }
                else
                {
                    role.GiveBonus(realItemId, realItemNum, themeConfig.Name);
                }
                keys[i] = realItemId;

                if(chosen.IsBroadcast)
                {
                    // The horn type is 106 for the hero entry and 102 otherwise. The record type
                    // chooses whether the zone or the dist horn is sent.
                    HornType type = (HornType)(chosen.Index == 0 ? 106 : 102);
                    if(LogRecordType.IsZoneServerRecord(tlogAwardRecordType))
                        Api.Horn.SendZone(type, role.Name, themeConfig.Id, realItemId, realItemNum);
                    else
                        Api.Horn.SendDist(type, role.Name, themeConfig.Id, realItemId, realItemNum);
                    Api.LogRecord.SendServer(tlogAwardRecordType, themeConfig.Id, role.Name, realItemId, realItemNum);
                }
                // One log line per draw, with the 1-based draw position, the counter before this
                // draw, and the counter after it (0 after a hero hit).
                TA.LogDraw(role.Player, tlogFlowId, 99, drawNum, tlogCenterData, i + 1, realItemId, isHeroGuard, preThresholdTimes, progValue2, costDiamond);
            }
            // When the theme config lists a second item id above 0, that item is granted at 10 per
            // draw (a 10-draw gives 100) and reported as "item"/"num".
            int[] costs = themeConfig.GetItems();
            DData result = new DData();
            if(costs.Length >= 2 && costs[1] > 0)
            {
                role.GiveBonus(costs[1], drawNum * 10, themeConfig.Name);
                result.SetInt("item", costs[1]);
                result.SetInt("num", drawNum * 10);
            }
            //赋值
            theme.ProgValue2 = progValue2;
            // Counters are saved only now, converting list positions back to the theme's 1-based
            // keys.
            foreach(var item in drawTimes)
                theme.SetDrawTimes(item.Key + 1, item.Value);
            // The lifetime draw total also feeds the next request's first-item guard check and the
            // ranking insert below.
            theme.ProgValue3 += drawNum;
            //排行榜
            TryInsertRank(self, role, theme, theme.ProgValue3);
            result.Set("cards", cards);
            result.Set("keys", keys);
            return result;
        }

        /// <summary>
        /// 形状许愿抽奖
        /// </summary>
        public static async ETTask<DData> CMD_THEME_SHAPE_DRAW(this ThemeComponent self, Role role, DData args)
        {
            int type = args.QueryInt("id");
            ThemeWishDraw theme = role.GetTheme<ThemeWishDraw>(type);
            int drawNum = args.QueryInt("num");
            string error = CheckWishDraw(self, role, theme, drawNum);
            if(error != null)
                return ResponseUtil.CommonError(error);
            bool costDiamond = CostWishDraw(role, theme, drawNum);
            ThemesConfig themeConfig = theme.GetConfig();

            List<WishDrawPropConfig> configs = WishDrawPropConfigCategory.Instance.GetPool(theme.ID, theme.ProgValue);
            // Entries flagged IsTenGuard are collected here and handed to
            // DrawHelper.DrawThemeShape, which makes the actual pick.
            List<WishDrawPropConfig> tenGuardConfigs = new List<WishDrawPropConfig>();
            Dictionary<int, int> drawTimes = new Dictionary<int, int>();
            for(int i = 0, size = configs.Count; i < size; i++)
            {
                WishDrawPropConfig config = configs[i];
                if(config.Threshold > 0 || config.Index == 0)
                    drawTimes.Add(i, theme.GetDrawTimes(i + 1));
                if(config.IsTenGuard)
                    tenGuardConfigs.Add(config);
            }

            WishDrawHeroConfig wDrawHeroConfig = WishDrawHeroConfigCategory.Instance.GetConfig(type, theme.ProgValue);
            string tlogFlowId = IdGenerater.GenerateId().UID();
            int[] tlogCenterData = new int[] { wDrawHeroConfig.Hero };
            string tlogAwardRecordType = string.Empty;
            int tlogThemeType = 0;
            switch(themeConfig.ThemeId)
            {
                case (int)ThemeType.ChristmasWish: tlogAwardRecordType = "p23"; tlogThemeType = (int)ThemeType.ChristmasWish92; break;
                case (int)ThemeType.NewYearWish: tlogAwardRecordType = "p24"; tlogThemeType = (int)ThemeType.NewYearWish92; break;
            }
            int[] cards = new int[drawNum];
            int[] keys = new int[drawNum];

            // These counters are passed by ref into DrawHelper on each draw and written back to
            // the theme only after the loop.
            int progValue2 = theme.ProgValue2;
            int progValue3 = theme.ProgValue3;
            int tenGuardProp = theme.TenGuardProp;
            int guardTiems = wDrawHeroConfig.GuradTimes;
            for(int i = 0; i < drawNum; i++)
            {
                int preTenGuard2 = progValue2;
                // Unlike the wish draw, the diamond counter advances on every draw here. The guard
                // flag is checked before the pick and passed into the helper.
                role.DrawInfo.AddDiamondTotalTimes(1);
                bool diamondGuard = role.DrawInfo.CheckDiamondGuard();
                // The helper returns the chosen config and updates the three counters. isHeroGuard
                // is used only in the log call.
                WishDrawPropConfig chosen = DrawHelper.DrawThemeShape(type, wDrawHeroConfig.Hero, guardTiems,
                    drawTimes, tenGuardConfigs, ref progValue2, ref progValue3, ref tenGuardProp, out bool isHeroGuard, RandomX.I, diamondGuard);

                cards[i] = chosen.Index;
                int realItemId = chosen.Index == 0 ? wDrawHeroConfig.Hero : chosen.ItemId;
                int realItemNum = chosen.Num > 0 ? chosen.Num : 1;
                if(chosen.IsRandom)
                {
                    Dictionary<int, int> res;
                    role.UseBox(realItemId, realItemNum, themeConfig.Name, out res);
                    if(res.Count == 1)
                    {
                        foreach(var item in res)
                        {
                            realItemId = item.Key;
                            realItemNum = item.Value;
                        }
                    }
                    else
                    {
                        Log.Error($"抽取到错误物品{realItemId},{realItemNum}");
                    }
                }
                else
                {
                    role.GiveBonus(realItemId, realItemNum, themeConfig.Name);
                }
                // Drawing the ItemId 1002 / Num 20000 entry resets the diamond guard, as in the
                // wish draw.
                if(chosen.ItemId == 1002 && chosen.Num == 20000)
                {
                    role.DrawInfo.ResetDiamondGuardTimes();
                }
                keys[i] = realItemId;

                if(chosen.IsBroadcast)
                {
                    // Every broadcast here uses HornType.WishDraw, regardless of whether the hero
                    // was drawn.
                    if(LogRecordType.IsZoneServerRecord(tlogAwardRecordType))
                        Api.Horn.SendZone(HornType.WishDraw, role.Name, themeConfig.Id, realItemId, realItemNum);
                    else
                        Api.Horn.SendDist(HornType.WishDraw, role.Name, themeConfig.Id, realItemId, realItemNum);
                    Api.LogRecord.SendServer(tlogAwardRecordType, themeConfig.Id, role.Name, realItemId, realItemNum);
                }
                // preTenGuard2 and progValue2 give the counter before and after this draw.
                TA.LogDraw(role.Player, tlogFlowId, 98, drawNum, tlogCenterData, i + 1, realItemId, isHeroGuard, preTenGuard2, progValue2, costDiamond);
            }
            int[] costs = themeConfig.GetItems();
            DData result = new DData();
            if(costs.Length >= 2 && costs[1] > 0)
            {
                role.GiveBonus(costs[1], drawNum * 10, themeConfig.Name);
                result.SetInt("item", costs[1]);
                result.SetInt("num", drawNum * 10);
            }
            // Writes back every counter the helper advanced during the loop.
            theme.ProgValue2 = progValue2;
            theme.TenGuardProp = tenGuardProp;
            foreach(var item in drawTimes)
                theme.SetDrawTimes(item.Key + 1, item.Value);
            theme.ProgValue3 = progValue3;
            TryInsertRank(self, role, theme, progValue3);
            ThemesConfig addProgConfig = themeConfig.Group.GetConfigByType(tlogThemeType);
            if(addProgConfig != null)
            {
                Theme addProgTheme = role.GetTheme(addProgConfig.Id);
                //存在增加甜心值活动
                if(addProgTheme != null)
                {
                    addProgTheme.ProgValue += drawNum;
                }
            }
            result.Set("cards", cards);
            result.Set("keys", keys);
            return result;
        }

        /// <summary>
        /// 许愿抽奖次数领取
        /// </summary>
        public static async ETTask<DData> CMD_THEME_WISH_TIMES_REWARD(this ThemeComponent self, Role role, DData args)
        {
            ThemeWishDraw theme = role.GetTheme<ThemeWishDraw>(args.QueryInt("id"));
            // times names the draw-count tier being claimed. It keys both the bonused flag and the
            // reward config.
            int times = args.QueryInt("times");

            string error = CheckGetWishDrawTimesReward(self, role, theme, times);
            if(error != null)
                return ResponseUtil.CommonError(error);

            // The tier is marked claimed before the reward is granted.
            theme.SetBonused(times, true);

            ThemesConfig cfg = theme.GetConfig();
            // The reward config is looked up by theme.ID and the claimed tier.
            WishDrawTimesConfig wConfig = WishDrawTimesConfigCategory.Instance.GetConfig(theme.ID, times);

            role.GiveBonus(wConfig.GetBonusInfos(), cfg.Name);

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 排位賽设置区域
        /// </summary>
        public static async ETTask<DData> CMD_THEME_ASSIGN_SET(this ThemeComponent self, Role role, DData args)
        {
            ThemeAssign theme = role.GetTheme<ThemeAssign>(args.QueryInt("id"));
            // The "at" flag chooses whether "items" replaces the throne selection or the normal
            // selection. Each has its own validator.
            if(args.QueryBoolean("at"))
            {
                int[] thrones = args.QueryIntArray("items");
                string error = CheckThemeAssignThroneSet(self, role, theme, thrones);
                if(error != null)
                {
                    return ResponseUtil.CommonError(error);
                }
                // Balance(true) is called while the previous selection is still stored, before the
                // new array replaces it.
                theme.Balance(true);
                theme.Thrones = thrones;
            }
            else
            {
                int[] normals = args.QueryIntArray("items");
                string error = CheckThemeAssignSet(self, role, theme, normals);
                if(error != null)
                {
                    return ResponseUtil.CommonError(error);
                }
                theme.Balance(true);
                theme.Normal = normals;
            }
            // Any accumulated ProgValue is paid out as the theme's item after the layout change.
            // ProgValue and BalanceValue are zeroed and BalanceTime restarts from now. A payout of
            // 0 grants nothing.
            int moneyProg = theme.ProgValue;
            theme.ProgValue = 0;
            theme.BalanceValue = 0;
            theme.BalanceTime = DateMgr.Game.Now;
            if(moneyProg > 0)
            {
                ThemesConfig cfg = theme.GetConfig();
                role.GiveBonus(cfg.GetItem(), moneyProg, cfg.Name, 0);
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// 排位赛金币领取
        /// </summary>
        public static async ETTask<DData> CMD_THEME_ASSIGN_GET(this ThemeComponent self, Role role, DData args)
        {
            ThemeAssign theme = role.GetTheme<ThemeAssign>(args.QueryInt("id"));
            string error = CheckThemeAssignGet(self, role, theme);
            if(error != null)
                return ResponseUtil.CommonError(error);
            // Pays out and clears the accumulated ProgValue like the set handler, but leaves
            // BalanceTime and the layout untouched.
            int moneyProg = theme.ProgValue;
            theme.ProgValue = 0;
            theme.BalanceValue = 0;
            ThemesConfig cfg = theme.GetConfig();
            role.GiveBonus(cfg.GetItem(), moneyProg, cfg.Name, 0);

            // Each successful claim also adds 1 to theme progress 53.
            role.AddThemeProg(53, 1);

            return ResponseUtil.Success;
        }

        /// <summary>
        /// 展览馆选关
        /// </summary>
        public static async ETTask<DData> CMD_THEME_DISPLAY_BATTLE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int no = args.QueryInt("cond");
            ThemeDisplay theme = role.GetTheme<ThemeDisplay>(id);
            string error = CheckDisplayBattle(self, role, theme, no);
            if(error != null)
                return ResponseUtil.CommonError(error);
            // The chosen theme and chapter are stored on the player's Other data under these two
            // keys. No battle is registered, and the returned seed is always 0.
            role.Player.Other.SetInt("ThemeDisplay", theme.ID);
            role.Player.Other.SetInt("ThemeDisplayBaseChapterConfig", no);
            long seed = 0;
            return new DData("seed", seed);
        }

        /// <summary>
        /// 百分比好礼选择
        /// </summary>
        public static async ETTask<DData> CMD_THEME_PERSENT_SELECT(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int no = args.QueryInt("no");
            int group = args.QueryInt("group");
            ThemePresent theme = role.GetTheme<ThemePresent>(id);
            // Selection is allowed only while the theme is open, for an unclaimed slot, and before
            // any slot has been drawn. After the first draw the choices are locked.
            if(theme == null || !theme.IsOpening())
                return ResponseUtil.CommonError("Activity_Over");
            if(theme.IsBonused(no))
                return ResponseUtil.CommonError("Activity_Bonused");
            if(theme.TotalBonused() > 0) //之前抽过了
                return ResponseUtil.CommonError("Theme_Bonus_CantChange");

            // The group must exist in the theme's group category before it is stored for slot no.
            if(theme.GetConfig().GetCategory2<ThemePresentGroupConfigCategory>().Get(group) == null)
                return ResponseUtil.CommonError("Data_Error");
            theme.SetDrawBonus(no, group);
            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 百分比好礼抽取
        /// </summary>
        public static async ETTask<DData> CMD_THEME_PERSENT_DRAW(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            ThemePresent theme = role.GetTheme<ThemePresent>(id);
            string error = theme.CheckPresentDraw();
            if(error != null)
                return ResponseUtil.CommonError(error);

            // num is the 1-based number of the draw about to happen. It picks the draw config,
            // which supplies the cost, and filters candidates. Example: 2 prior draws → num 3.
            int num = theme.GetDrawCount() + 1;
            //抽卡配置
            IThemePresentDrawConfig drawConfig = theme.GetConfig().GetCategory3<ThemeConfigCategory>().Get(num) as IThemePresentDrawConfig;
            //候选
            List<IThemePresentConfig> candidates = new List<IThemePresentConfig>();
            foreach(IThemePresentConfig item in theme.GetConfigs().Values)
            {
                // Slots already drawn are skipped, as are slots whose MinDraw exceeds num. A slot
                // with MinDraw 5 cannot appear on draw 3.
                if(theme.IsBonused(item.No) || num < item.MinDraw)
                    continue;
                candidates.Add(item);
            }
            if(candidates.Count <= 0) //没候选者？
                return ResponseUtil.CommonError("Activity_AllBonused");

            // When the player chose a group for this slot, that group's reward is given. Otherwise
            // the slot's default (Group, 0) reward is given.
            IThemePresentConfig chosen = RandomX.I.Select(candidates, cfg => cfg.Weight);
            int drawBonus = theme.GetDrawBonus(chosen.No);
            ThemePresentGroupConfigCategory themePresents = theme.GetConfig().GetCategory2<ThemePresentGroupConfigCategory>();
            ThemePresentGroupConfig reward = null;
            if(drawBonus > 0)
            {
                reward = themePresents.Get(drawBonus);
            }
            else
            {
                reward = themePresents.GetConfig(chosen.Group, 0);
            }

            // The slot is marked drawn before the cost and the reward are applied, so it cannot be
            // drawn again.
            theme.SetBonused(chosen.No, true);
            //消耗
            role.CostItem(drawConfig.DrawItem,drawConfig.DrawNum,theme.GetConfig().Name,true);
            role.GiveBonus(reward.ItemId, reward.Num, theme.GetConfig().Name);
            DData ret = new DData();
            ret.Set("no", chosen.No);
            ret.Set("item", reward.ItemId);
            ret.Set("num", reward.Num);
            return ret;
        }

        /// <summary>
        /// 远野之塔战斗
        /// </summary>
        public static async ETTask<DData> CMD_THEME_TOHNOTOWER_BATTLE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int no = args.QueryInt("no");
            ThemeTohnoTower theme = role.GetTheme<ThemeTohnoTower>(id);
            if(theme == null || !theme.IsOpening())
                return ResponseUtil.CommonError("Activity_Over");
            // ProgValue2 counts tower battles and blocks a request once it reaches 10. It is
            // raised before the battle is registered.
            if(theme.ProgValue2 >= 10)
                return ResponseUtil.CommonError("Theme_TohnoTower_NoBattleCount");
            ThemeConfig cfg = theme.GetConfig(no);
            if(cfg == null)
                return ResponseUtil.CommonError("Data_Error");
            if(!theme.CheckTohnoTowerUnlock(no))
                return ResponseUtil.CommonError("Activity_Locked");
            theme.ProgValue2 += 1;
            //挑战BOSS战斗
            long seed = IdGenerater.GenerateId();
            BattleType type = BattleType.TohnoTower;
            role.Player.AddBattle(type, seed, TeamType.ThemeTohnoTower, true);
            return new DData("seed", seed);
        }

        /// <summary>
        /// 远野之塔连战战斗
        /// </summary>
        public static async ETTask<DData> CMD_THEME_TOHNOTOWER_BATTLE_JUPM(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int no = args.QueryInt("no");
            ThemeTohnoTower theme = role.GetTheme<ThemeTohnoTower>(id);
            if(theme == null || !theme.IsOpening())
                return ResponseUtil.CommonError("Activity_Over");
            ThemeConfig cfg = theme.GetConfig(no);
            if(cfg == null)
                return ResponseUtil.CommonError("Data_Error");
            if(!theme.CheckTohnoTowerUnlock(no))
                return ResponseUtil.CommonError("Activity_Locked");

            long batchSeed = args.QueryLong("seed");
            BattleType type = BattleType.TohnoTower;
            // The client's seed must equal the one stored for this battle type, such as the one
            // registered by CMD_THEME_TOHNOTOWER_BATTLE. Otherwise the request is rejected.
            if(batchSeed != role.Player.GetBattleSeed(type))
                return ResponseUtil.CommonError("Battle_NotMatch");
            DData sResult = new DData();
            //战斗
            var result = await BattleHelper.StartJumpBattle(type, role.Player, args, sResult);
            if(result != null)
            {
                return result;
            }
            return sResult;
        }

        /// <summary>
        /// 远野之塔扫荡挑战
        /// </summary>
        public static async ETTask<DData> CMD_THEME_TOHNOTOWER_WIPE(this ThemeComponent self, Role role, DData args)
        {
            int id = args.QueryInt("id");
            int no = args.QueryInt("no");
            ThemeTohnoTower theme = role.GetTheme<ThemeTohnoTower>(id);
            if(theme == null || !theme.IsOpening())
                return ResponseUtil.CommonError("Activity_Over");
            // The sweep reward comes from level no's config with second key 0 in the theme's
            // category.
            ThemeConfig cfg = theme.GetConfig().GetCategory2<ThemeConfigCategory>().GetConfig(no, 0);
            if(cfg == null)
                return ResponseUtil.CommonError("Data_Error");
            string error = theme.CheckTohnoTowerSweep(no);
            if(error != null)
                return ResponseUtil.CommonError(error);
            //扫荡挑战BOSS战斗
            int cost = CommonConfig.ThemeTohnoTowerCost[theme.ProgValue];
            role.UseDiamond(cost, "远野之战");
            role.GiveBonus(cfg.GetBonusInfos(), theme.GetConfig().Name);
            theme.ProgValue += 1;

            // Each sweep also adds 1 to theme progress 59.
            role.AddThemeProg(59, 1);

            return await ResponseUtil.SuccessTask();
        }

        /// <summary>
        /// 发送红包
        /// </summary>
        public static async ETTask<DData> CMD_THEME_RED_PACKET_SEND(this ThemeComponent self, Role role, DData args)
        {
            ThemeRedPacket theme = role.GetTheme<ThemeRedPacket>(args.QueryInt("id"));
            int redPacketType = args.QueryInt("p1");
            int rankType = args.QueryInt("p2");
            int summaryType = args.QueryInt("p3");

            // The packet type must exist before the send checks run, since its config supplies the
            // consumed item and the random keys.
            RedPacketConfig config = RedPacketConfigCategory.Instance.Get(redPacketType);
            if(config == null)
                return ResponseUtil.CommonError("Data_Error");
            
            string error = CheckRedPacketSend(self, role, theme, redPacketType, summaryType);
            if(error != null)
                return ResponseUtil.CommonError(error);
            //消耗
            role.Cost(config.Id, 1, "发送红包");
            // One of the config's RandomKeys is chosen and parsed with int.Parse when the packet
            // is created. A non-numeric key would throw.
            string key = RandomX.I.SelectItem(config.RandomKeys);
            string packetId = RedPacketComponentSystem.AddPacket(SingleComponent<RedPacketComponent>.Instance, role.Guid, role.Name, App.DistId,theme.ID,
                config.Id, rankType, summaryType, int.Parse(key));
            if(role.Daily.RedPacketDailyHistory == null)
                role.Daily.RedPacketDailyHistory = new DData();
            // Records the packet type in today's history, keyed by the current game time as a
            // string. History entries sent at the same time string overwrite each other.
            role.Daily.RedPacketDailyHistory.Set(DateMgr.Game.Now.ToString(), config.Id);
            // Assigning the property to itself after changing it makes the setter run again with
            // the same object.
            role.Daily.RedPacketDailyHistory = role.Daily.RedPacketDailyHistory;
            DData data = new DData();
            // The sender auto-claims its own packet only while RedPacketDailyTimes is under 10.
            // The random flag is true for summary types 3, 4 and 5, and the last argument is false
            // where the manual claim passes true. Otherwise an empty DData is returned.
            if(role.Daily.RedPacketDailyTimes < 10)
            {
                data = await RedPacketComponentSystem.TryRewardRedPacket(SingleComponent<RedPacketComponent>.Instance, role, packetId, summaryType==4||summaryType==5||summaryType==3, false);
            }
            return data;
        }

        /// <summary>
        /// 领取红包-主动
        /// </summary>
        public static async ETTask<DData> CMD_THEME_RED_PACKET_REWARD(this ThemeComponent self, Role role, DData args)
        {
            ThemeRedPacket theme = role.GetTheme<ThemeRedPacket>(args.QueryInt("id"));
            string guid = args.QueryString("p1");
            // guid and random come straight from the request and go to TryRewardRedPacket. Only
            // the theme-level check runs here.
            bool random = args.QueryBoolean("p2");

            string error = CheckRedPacketReward(self, role, theme);
            if(error != null)
                return ResponseUtil.CommonError(error);

            return await RedPacketComponentSystem.TryRewardRedPacket(SingleComponent<RedPacketComponent>.Instance, role, guid, random, true);
        }
        
        /// <summary>
        /// 启示之战
        /// </summary>
        public static async ETTask<DData> CMD_BOSS_RISE_PLAY(this ThemeComponent self, Role role, DData args)
        {
            int themeId = args.QueryInt("id");
            // The rank handler for this theme must exist and its CheckRule must pass, in addition
            // to the theme being open.
            IThemeRankHandler handler = self.GetRankHandler(themeId);
            if(handler == null)
                return ResponseUtil.CommonError("Data_Error");
            BossRiseBattle theme = role.GetTheme<BossRiseBattle>(themeId);
            if(theme == null || !theme.IsOpening())
                return ResponseUtil.CommonError("Activity_Over");
            if(!handler.CheckRule())
                return ResponseUtil.CommonError("Activity_Over");
            long seed = IdGenerater.GenerateId();
            DData sResult = new DData("seed", seed);
            // The battle is registered under BattleType.BossRise with a new seed, which is also
            // returned in sResult.
            role.Player.AddBattle(BattleType.BossRise, seed, TeamType.BossRise, true);
            // ProgValue3 stores the client-supplied burdensBit as sent.
            theme.ProgValue3 = args.QueryInt("burdensBit");
            (int bossId, int level) = theme.GetBossRiseBattleData(handler.Stage);
            args.SetInt("level", level);
            args.SetInt("boss", bossId);
            //战斗
            var result = await BattleHelper.StartJumpBattle(BattleType.BossRise, role.Player, args, sResult);
            if(result != null)
            {
                return result;
            }
            return sResult;
        }
    }
}
