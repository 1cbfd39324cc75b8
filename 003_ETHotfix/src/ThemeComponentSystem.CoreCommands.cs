/*
 * Static extension methods on ThemeComponent that handle theme purchases, reward claims, draws and
 * rank updates for a Role. Each CMD_THEME_* command reads integer arguments from a DData and runs
 * a Check* validator. It then calls the theme's handler from GetHandler, and any error string
 * becomes ResponseUtil.CommonError, while a null error means success. Private Bonus* helpers build
 * the reward list for a paid receipt and, when the receipt is not shipped by mail, apply the
 * purchase at once through a Consume* method. Rank work goes through the IThemeRankHandler
 * registered for a theme id and Api.Rank. Draw counters and progress live on the Theme object
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using ETModel;

namespace ETHotfix
{
    public static partial class ThemeComponentSystem
    {
        #region 赠送礼包

        /// <summary>
        /// Pays out the VIP part of every task of the role's type-206 theme that has already been
        /// bonused. It works on that type-206 theme, not on the theme argument, and does nothing
        /// when that theme is missing, expired or has no tasks.
        /// </summary>
        private static void ConsumeSpringVip(Role role, Theme theme)
        {
            Theme vip = role.GetThemeByType(206);
            // v1.7 中多种基金活动存在，排除已过期的春天旅行
            if (vip == null || vip.IsExpired())
                return;
            // Task values are cast to SpringAppointmentTaskConfig below, so every entry in this
            // map must be of that config type.
            var tasks = vip.GetTasks();
            if (tasks == null)
                return;
            bool isUpgrade = role.GetThemeByType(211)?.IsVip ?? false;
            // Rewards are collected into one BonusInfos and granted in a single GiveBonus call,
            // logged under the VIP theme's own config name.
            var bonus = BonusInfos.Create();
            foreach (var kv in tasks)
            {
                // Only tasks already claimed in their normal form earn the VIP reward here;
                // unclaimed tasks are skipped.
                if (vip.IsTaskBonused(kv.Key))
                {
                    var cfg = kv.Value as SpringAppointmentTaskConfig;
                    bonus.Add(BonusInfo.Build(cfg.VipBonus, cfg.VipNum));
                }
            }
            // When no task has been claimed yet, the empty batch is not granted at all.
            if (!bonus.IsEmpty)
            {
                role.GiveBonus(bonus.Export(), vip.GetConfig().Name);
            }
        }
        
        /// <summary>
        /// Returns the theme name and the rewards of config group 0 for the receipt. When the
        /// receipt is not shipped by mail, the purchase is also applied at once through
        /// ConsumeIceSnowVip.
        /// </summary>
        private static (string, List<BonusInfo>) BonusIceSnowVip(Role role, Theme theme, in PayReceipt receipt)
        {
            var themeConfig = theme.GetConfig();
            var groupCfg = theme.GetConfig(0);
            if (!receipt.ShipViaMail)
            {
                ConsumeIceSnowVip(role, theme);
            }
            // The reward list is null when the theme has no group-0 config.
            return (themeConfig.Name, groupCfg?.GetBonusInfos());
        }

        /// <summary>
        /// Same pattern as the ice-snow variant: it returns the name and group-0 rewards, and for a
        /// direct (non-mail) receipt it pays out the already-claimed task rewards through
        /// ConsumeSpringVip.
        /// </summary>
        private static (string, List<BonusInfo>) BonusSpringVip(Role role, Theme theme, in PayReceipt receipt)
        {
            var themeConfig = theme.GetConfig();
            var groupCfg = theme.GetConfig(0);
            if (!receipt.ShipViaMail)
            {
                ConsumeSpringVip(role, theme);
            }
            return (themeConfig.Name, groupCfg?.GetBonusInfos());
        }

        /// <summary>
        /// The receipt and role are not read; the result depends only on the theme config and
        /// VER.UseVipFakeItem.
        /// </summary>
        private static (string, List<BonusInfo>) BonusThemeVip(Role role, Theme theme, in PayReceipt receipt)
        {
            var cfg = theme.GetConfig();
            // With the flag on and a positive Card id, the purchase yields exactly one of that
            // card item. For example, Card = 5001 gives the list [5001 x1]. Otherwise the name
            // comes back with a null list.
            if (VER.UseVipFakeItem && cfg.Card > 0)
            {
                var temp = new List<BonusInfo>() { BonusInfo.Build(cfg.Card, 1) };
                return (cfg.Name, temp);
            }
            return (cfg.Name, null);
        }

        /// <summary>
        /// For a mail receipt, group `no` is only marked as bought through SetBuyGroupVip, and its
        /// rewards are returned for mailing. For a direct receipt, the group VIP is set and paid
        /// out at once, so null is returned and there is nothing left for the caller to ship.
        /// </summary>
        private static List<BonusInfo> BonusSpringLevelPass(Role role, Theme theme, int no, in PayReceipt receipt)
        {
            if (receipt.ShipViaMail)
            {
                var groupCfg = theme.GetConfig(no);
                theme.SetBuyGroupVip(no);
                return groupCfg?.GetBonusInfos();
            }
            theme.SetGroupVip(no);
            // shipViaMail is left at its default of false here, so ConsumeLevelVip takes its
            // handler DoBonus branch.
            ConsumeLevelVip(role, theme, no);
            return null;
        }

        /// <summary>
        /// Applies or defers a front-gift purchase and returns what to deliver.
        /// </summary>
        private static List<BonusInfo> BonusFrontGift(Role role, ThemeFrontGift theme, in PayReceipt receipt, ThemeConfig config)
        {
            // A direct receipt advances the gift's progress at once. A mail receipt only sets
            // IsBuyVip, which ConsumeFrontGift clears later when called with shipViaMail.
            if (!receipt.ShipViaMail)
            {
                ConsumeFrontGift(role, theme, receipt.GiftId);
            }
            else
            {
                ((Theme)theme).IsBuyVip = true;
            }
            // Hero boost gifts have their own reward table keyed by GiftId and skip the config
            // lists below.
            if (theme is ThemeHeroBoostGift boost)
            {
                return ((ThemeHeroBoostGift)theme).GetHeroBoostBonus(receipt.GiftId);
            }
            // Other gifts deliver the config's fixed rewards first, followed by the custom rewards
            // chosen for this GiftId.
            var result = new List<BonusInfo>();
            result.AddRange(config.GetBonusInfos());
            result.AddRange(config.GetCustomBonusInfos(theme, receipt.GiftId));
            return result;
        }

        /// <summary>
        /// 购买自选礼包进度 +1 并赠送奖励信息
        /// </summary>
        /// <param name="role"></param>
        /// <param name="theme"></param>
        /// <param name="no"></param>
        /// <param name="shipViaMail"></param>
        private static void ConsumeFrontGift(Role role, Theme theme, int no, bool shipViaMail = false)
        {
            // On the mail path, the IsBuyVip flag set when the mailed receipt was handled is
            // cleared before progress is added.
            if (shipViaMail)
            {
                theme.IsBuyVip = false;
            }
            // Progress is added for gift `no` on both paths.
            theme.AddProgress(no);
        }

        /// <summary>
        /// Undoes only the pending-mail flag; progress already added is not touched.
        /// </summary>
        private static void RefundFrontGift(Role role, Theme theme)
        {
            theme.IsBuyVip = false;
        }

        /// <summary>
        /// With shipViaMail, the pending purchase recorded in BuyGroupVip is turned into a set bit
        /// `no` in GroupVip. Otherwise the theme's handler pays out item 0 through DoBonus.
        /// </summary>
        private static void ConsumeLevelVip(Role role, Theme theme, int no, bool shipViaMail = false)
        {
            if (shipViaMail)
            {
                // The bit update runs on a local copy of GroupVip, which is then written back to
                // the theme.
                int groupVip = theme.GroupVip;
                groupVip.SetBit(no, true);
                theme.GroupVip = groupVip;
                // The pending marker is reset to 0 once the bit is stored.
                theme.BuyGroupVip = 0;
            }
            else
            {
                // If no handler is registered for the theme's config id, the null-conditional call
                // makes this a no-op.
                SingleComponent<ThemeComponent>.Instance.GetHandler(theme.GetConfig().Id)?.DoBonus(role, 0);
            }
        }

        #endregion

        #region 主题库底层逻辑

        /// <summary>
        /// Sends the same theme charge event to both LogUtil and TA, keyed by the role's player,
        /// theme id and item number.
        /// </summary>
        private static void LogCharge(this ThemeComponent self, Role role, int themeId, int no)
        {
            LogUtil.LogTheme(role.Player, themeId, no);
            TA.LogTheme(role.Player, themeId, no);
        }

        /// <summary>
        /// Broadcasts task progress to every subscriber of TaskReceivers. Exceptions are caught and
        /// logged, so a failing subscriber never reaches the caller, but later subscribers in the
        /// same invoke are skipped.
        /// </summary>
        public static void AddTaskProg(this ThemeComponent self, Role role, int taskId, int value, int taskArg = 0)
        {
            try
            {
                self.TaskReceivers?.Invoke(role, taskId, value, taskArg);
                // Task 16 is reported a second time as task 22 with the same value and argument.
                // For example, AddTaskProg(role, 16, 3) notifies receivers with (16, 3) and then
                // with (22, 3).
                if (taskId == 16)
                {
                    self.TaskReceivers?.Invoke(role, 22, value, taskArg);
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Looks up the role's theme by pool type and starts the rank insert without waiting; a
        /// missing theme is silently ignored.
        /// </summary>
        public static void TryInsertRankByType(this ThemeComponent self, Role role, int themePoolId, long score)
        {
            var theme = role.GetThemeByType(themePoolId);
            if (theme == null)
                return;
            self.TryInsertRankAsync(role, theme, score).Coroutine();
        }

        /// <summary>
        /// Fire-and-forget wrapper: Coroutine starts the async insert and returns at once, so
        /// callers cannot see when or whether it finished.
        /// </summary>
        public static void TryInsertRank(this ThemeComponent self, Role role, Theme theme, long score, long rankDate = 0)
        {
            self.TryInsertRankAsync(role, theme, score, rankDate).Coroutine();
        }
        /// <summary>
        /// A theme with no registered IThemeRankHandler is logged as an error and skipped rather
        /// than thrown.
        /// </summary>
        public static async ETTask TryInsertRankAsync(this ThemeComponent self, Role role, Theme theme, long score, long rankDate = 0)
        {
            if (theme == null)
                return;
            IThemeRankHandler rankHandler = self.GetRankHandler(theme.ID);
            if (rankHandler == null)
            {
                Log.Error($"{theme.GetConfig().Name}/{theme.ID}未实现活动排行调度器{nameof(IThemeRankHandler)}");
                return;
            }
            // rankDate is passed through unchanged; the handler decides how a value of 0 is
            // interpreted.
            await rankHandler.TryInsertAsync(role, score, rankDate);
        }

        /// <summary>
        /// Fire-and-forget wrapper for adding to an existing rank score.
        /// </summary>
        public static void TryIncrementRankScore(this ThemeComponent self, int type, int subType, string guid, long score, long rankDate)
        {
            self.TryIncrementRankScoreAsync(type, subType, guid, score, rankDate).Coroutine();
        }

        public static async ETTask TryIncrementRankScoreAsync(this ThemeComponent self, int type, int subType, string guid, long score, long rankDate)
        {
            // The handler and the error-message config are both looked up by subType, so subType
            // is the theme id, while type is passed on as the rank type.
            IThemeRankHandler rankHandler = self.GetRankHandler(subType);
            if (rankHandler == null)
            {
                var cfg = ThemesConfigCategory.Instance.Get(subType);
                Log.Error($"{cfg.Name}/{subType}未实现活动排行调度器{nameof(IThemeRankHandler)}");
                return;
            }
            // The handler's CheckRule gates the update; when it fails, the score is dropped
            // without logging.
            if (!rankHandler.CheckRule())
                return;
            // ####################################
            // 此处代码将集中调度Rank Server
            // ####################################
            await Api.Rank.TryIncrementAsync(type, subType, guid, score, rankHandler.GetRankDate(rankDate));
        }

        /// <summary>
        /// Returns the Api.Rank task directly without awaiting it. The rank type and the resolved
        /// date both come from the theme's handler, so a handler must be registered for themeId.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<RankRecord[]> QueryRankRecordsAsync(this ThemeComponent self, int themeId, int from, int count, long rankDate = 0)
        {
            IThemeRankHandler rankHandler = self.GetRankHandler(themeId);
            return Api.Rank.QueryRecordsAsync(rankHandler.RankType, themeId, from, count, rankHandler.GetRankDate(rankDate));
        }

        /// <summary>
        /// Same shape as QueryRankRecordsAsync but returns member entries instead of records.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ETTask<RankMember[]> QueryRankMembersAsync(this ThemeComponent self, int themeId, int from, int count, long rankDate = 0)
        {
            IThemeRankHandler rankHandler = self.GetRankHandler(themeId);
            return Api.Rank.QueryMembersAsync(rankHandler.RankType, themeId, from, count, rankHandler.GetRankDate(rankDate));
        }

        /// <summary>
        /// Drops the current rank of one theme, using the date GetRankDate(0) resolves to; themes
        /// without a rank handler are ignored.
        /// </summary>
        public static void DropRank(this ThemeComponent self, int themeId)
        {
            IThemeRankHandler rankHandler = self.GetRankHandler(themeId);
            if (rankHandler != null)
            {
                // ####################################
                // 此处代码将集中调度Rank Server
                // ####################################
                Api.Rank.Drop(rankHandler.RankType, themeId, rankHandler.GetRankDate(0));
            }
        }

        /// <summary>
        /// Drops the current rank of every registered handler that implements IThemeRankHandler and
        /// reports Support; other handlers are skipped.
        /// </summary>
        public static void DropRank(this ThemeComponent self)
        {
            foreach (var kv in self.Handlers)
            {
                var rankHandler = kv.Value as IThemeRankHandler;
                if (rankHandler != null && rankHandler.Support)
                {
                    // ####################################
                    // 此处代码将集中调度Rank Server
                    // ####################################
                    Api.Rank.Drop(rankHandler.RankType, rankHandler.ID, rankHandler.GetRankDate(0));
                }
            }
        }

        /// <summary>
        /// Delegates a reward payout to the handler for theme id; an unknown id does nothing.
        /// </summary>
        public static void DoBonus(this ThemeComponent self, Role role, int id, int no)
        {
            self.GetHandler(id)?.DoBonus(role, no);
        }

        /// <summary>
        /// Calls Balance(true) on each ThemeAssign of the role whose Normal or Thrones array
        /// contains classId. A theme listing the class in both arrays is still balanced once, and
        /// null arrays count as not containing it.
        /// </summary>
        public static void AssignBalance(this ThemeComponent self, Role role, int classId)
        {
            foreach (var obj in role.Themes.Values)
            {
                if (!(obj is ThemeAssign assign))
                    continue;
                var normal = assign.Normal;
                var thrones = assign.Thrones;
                if ((normal != null && Array.IndexOf(normal, classId) >= 0) || (thrones != null && Array.IndexOf(thrones, classId) >= 0))
                {
                    assign.Balance(true);
                }
            }
        }
        #endregion

        #region 命令集合
        /// <summary>
        /// Runs `num` draws on a theme's prize pool. It returns false only when the theme has no
        /// ThemeDrawPropConfigCategory, and in that case nothing is charged. Cost, counters, extra
        /// items and drawn rewards are all applied before the rank update.
        /// </summary>
        private static async ETTask<bool> DoDraw(this ThemeComponent self, Role role, Theme theme,
            int num, int[] extraItems, int pool = 0, int scoreValue = 1, bool isAsync = false)
        {
            var cfg = theme.GetConfig();
            var propCfg = cfg.GetCategory3<ThemeDrawPropConfigCategory>();
            if (propCfg == null)
            {
                return false;
            }

            // The pool number itself is charged as the cost item only when the theme lists more
            // than one item and a pool was given. Otherwise the theme's main item is charged.
            var costItem = cfg.GetItems().Length > 1 && pool > 0 ? pool : cfg.GetItem();
            role.CostItem(costItem, num, cfg.Name, true);
            // ProgValue counts draws, and ProgValue2 accumulates score weighted by scoreValue. For
            // example, num = 10 with scoreValue = 2 adds 10 and 20. ProgValue2 is the value sent
            // to the rank.
            theme.ProgValue += num;
            theme.ProgValue2 += num * scoreValue;
            
            // 定制道具形式的掉落
            var items = cfg.GetItems();
            {
                // Extra items pair up by index with the theme's item list, and only the shorter
                // length is used. With 3 items and extraItems [0, 2], index 1 grants 2 * num of
                // items[1].
                var length = Math.Min(items.Length, extraItems.Length);
                for (int i = 0; i < length; i++)
                {
                    if (extraItems[i] > 0)
                    {
                        role.GiveBonus(items[i], extraItems[i] * num, cfg.Name);
                    }
                }
            }
            
            // A pool of 0 or less falls back to the theme's own ID as the key into the draw
            // config.
            pool = pool > 0 ? pool : theme.ID;
            var configs = propCfg.GetConfigs(pool);
            var weights = propCfg.GetWeights(pool);
            // SelectMulti picks `num` times by weight and groups the results. Each entry maps a
            // config index to how often it was hit, so 3 hits on an entry with Num 5 grant 15 of
            // its item.
            foreach (var kv in RandomX.I.SelectMulti(weights, num))
            {
                var config = configs[kv.Key];
                role.GiveBonus(config.ItemId, kv.Value * config.Num, cfg.Name);
            }
            // With isAsync, the caller waits for the rank insert; otherwise it is started in the
            // background.
            if (isAsync)
            {
                await self.TryInsertRankAsync(role, theme, theme.ProgValue2);
            }
            else
            {
                self.TryInsertRank(role, theme, theme.ProgValue2);
            }
            return true;
        }
        
        /// <summary>
        /// Grants a surprise bonus from an active theme of the given type. Only types 116 and 139
        /// are handled, each with its own theme class; any other type, a missing theme or an
        /// expired theme does nothing.
        /// </summary>
        public static void TryGiveSurpriseBonus(this ThemeComponent self, Role role, int unlockKind, int amount, string logFrom, int type)
        {
            var theme = role.GetThemeByType(type);
            if (theme == null || theme.IsExpired())
                return;

            switch (type)
            {
                case 116:
                    // The constant 5 and the amount are passed as they stand to the theme's
                    // GetSurpriseBonus; an empty export grants nothing.
                    var data1 = (theme as IceSnowSurprise).GetSurpriseBonus(5, amount);
                    var list1 = data1.Export();
                    if (list1.Count > 0)
                    {
                        role.GiveBonus(list1, logFrom);
                    }
                    break;
                case 139:
                    var data2 = (theme as SpringOutingSurprise).GetSurpriseBonus(5, amount);
                    var list2 = data2.Export();
                    if (list2.Count > 0)
                    {
                        role.GiveBonus(list2, logFrom);
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Summary:购买某个主题的某个项目
        /// URI:/theme/buy
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "no":int,     //项目序号
        ///   "num":int,    //所需数量
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_BUY(this ThemeComponent self, Role role, DData args)
        {
            // Missing arguments are read through QueryInt; validation of the values is left to
            // CheckBuy.
            var id = args.QueryInt("id");
            var no = args.QueryInt("no");
            var num = args.QueryInt("num");

            // Validation runs before the handler, so DoBuy is only reached once CheckBuy has
            // returned null.
            var err = self.CheckBuy(role, id, no, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            err = self.GetHandler(id).DoBuy(role, no, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // No real await happens; the awaited completed task only keeps the method async.
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:领取某个主题的进度礼包
        /// URI:/theme/bonus
        /// Arguments:
        /// {
        ///   "id":int,     //主题Id
        ///   "no":int,     //序号 不填表示领取当前可领取的所有奖励
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_BONUS(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            // Without a "no" argument, every claimable item is collected into a pooled list and
            // claimed in turn.
            if (!args.ContainsKey("no"))
            {
                bool state = false;
                List<int> pool = Pools.GetList<int>();
                // CheckBonus fills the pool with claimable numbers; each number is then checked
                // again right before its payout.
                var err = self.CheckBonus(role, id, ref pool);
                if (err == null)
                {
                    var handler = self.GetHandler(id);
                    foreach (int no in pool)
                    {
                        err = self.CheckBonus(role, id, no);
                        // The loop stops at the first failed check or payout. Items claimed before
                        // it stay claimed.
                        if (err != null)
                            break;
                        err = handler.DoBonus(role, no);
                        if (err != null)
                            break;
                        // state records that at least one item was paid.
                        state = true;
                    }
                }
                // The pooled list is returned on every path, before any response is built.
                Pools.Release(pool);
                // The response is an error only if nothing was claimed, and then it carries the
                // last error, which is null when the list was empty. A partial claim followed by a
                // failure still reports success.
                if (!state)
                {
                    return ResponseUtil.CommonError(err);
                }
            }
            else
            {
                // With "no" given, exactly that one item is checked and claimed.
                var no = args.QueryInt("no");
                var err = self.CheckBonus(role, id, no);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
                err = self.GetHandler(id).DoBonus(role, no);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
            }
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:领取某个主题的签到奖励
        /// URI:/theme/task
        /// Arguments:
        /// {
        ///   "id":int,         //主题Id
        ///   "task":int,       //任务序号
        ///   "isAll":bool,     //为true时领取所有的任务奖励，忽略task
        ///   "isGroup":bool,   //为true时领取所有的任务奖励，忽略task
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_TASK(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            var isAll = args.QueryBoolean("isAll");
            var isGroup = args.QueryBoolean("isGroup");
            // isAll wins over isGroup when both are true; in that case the group argument is never
            // read.
            if (isAll)
            {
                var err = self.CheckBonusTasks(role, id);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
                err = self.GetHandler(id).DoBonusTasks(role);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
            }
            else if (isGroup)
            {
                // The group number is read from the "group" argument, not from "task".
                var no = args.QueryInt("group");
                var err = self.CheckBonusGroupTasks(role, id, no);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
                err = self.GetHandler(id).DoBonusGroupTasks(role, no);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
            }
            else
            {
                // When neither flag is set, a single task is claimed by its "task" number.
                var task = args.QueryInt("task");
                var err = self.CheckBonusTask(role, id, task);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
                err = self.GetHandler(id).DoBonusTask(role, task);
                if (err != null)
                {
                    return ResponseUtil.CommonError(err);
                }
            }
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:购买某个商店的某项物品
        /// URI:/theme/shop
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "no":int,     //序号
        ///   "num":int,    //购买数量
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_SHOP(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            var no = args.QueryInt("no");
            var num = args.QueryInt("num");

            // CheckShop validates the purchase first, then the handler's DoShop performs it for
            // `num` units of item `no`.
            var err = self.CheckShop(role, id, no, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            err = self.GetHandler(id).DoShop(role, no, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:领取某个主题的免费奖励
        /// URI:/theme/bonus_free
        /// Arguments:
        /// {
        ///   "id":int,     //主题Id
        ///   "no":int,     //类型 见FreeType 不填表示领取当前可领取的所有奖励
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_BONUS_FREE(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            var no = args.QueryInt("no");
            // CheckBonusFree validates the free reward type `no` before the handler's DoFreeBonus
            // pays it.
            var err = self.CheckBonusFree(role, id, no);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            err = self.GetHandler(id).DoFreeBonus(role, no);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:将某个主题设置为看过
        /// URI:/theme/set_new
        /// Arguments:
        /// {
        ///   "id":int,
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_SET_NEW(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            // An unknown theme id yields an error with an empty message.
            var theme = role.GetTheme(id);
            if (theme == null)
            {
                return ResponseUtil.CommonError("");
            }
            // NewFlag set to true is what marks the theme as seen.
            theme.NewFlag = true;
            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:将某个自选直购礼包主题设置为看过并选择奖励
        /// URI:/theme/set_favor_pass
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "index":int, //0~2 对应VUE中的1~3
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_SET_FAVOR_PASS(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            var theme = role.GetTheme<ThemeFavorPass>(id);
            var index = args.QueryInt("index");
            // CheckSetFavorPass receives the theme as returned by GetTheme<ThemeFavorPass>
            // together with the client's index, before either is used.
            var err = self.CheckSetFavorPass(theme, index);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            theme.NewFlag = true;
            // The chosen reward index is stored in ProgValue2, and the client's 0..2 maps to 1..3
            // in the UI.
            theme.ProgValue2 = index;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:将某个角色收藏活动主题设置为已看过且保存奖励
        /// URI:/theme/hero_grade_favor
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "index":int,
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_HERO_GRADE_FAVOR(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            var theme = role.GetTheme<ThemeHeroGrade>(id);
            var index = args.QueryInt("index");
            // The index is validated first; it is later used to pick from cfg.HeroList, so it must
            // fall inside that list.
            var err = self.CheckSetFavorHeroGrade(theme, index);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            // The favor config is found through the theme's GroupId; a missing entry returns
            // Data_Error and changes nothing.
            var cfg = ThemeHeroFavorConfigCategory.Instance.Get(theme.GetConfig().GroupId);
            if (cfg == null)
            {
                return ResponseUtil.CommonError(nameof(ErrorCode.Data_Error));
            }
            theme.NewFlag = true;
            // The chosen index goes into ProgValue2, and ProgValue takes the role's current value
            // of record 1507 for the chosen hero.
            theme.ProgValue2 = index;
            theme.ProgValue = role.GetRecord(1507, cfg.HeroList[index]);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:消耗剩余数量购买获得积分
        /// URI:/theme/buy_score
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "num":int,
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_BUY_SCORE(this ThemeComponent self, Role role, DData args)
        {
            var id = args.QueryInt("id");
            var theme = role.GetTheme(id);
            var num = args.QueryInt("num");
            string err = null;
            // Level VIP themes use their own validator; every other theme uses CheckBuyScore. Both
            // are followed by the same DoBuyScore call.
            if (theme is ThemeLevelVip levelVip)
            {
                err = self.CheckBuyLevelScore(role, theme, num);
            }
            else
            {
                err = self.CheckBuyScore(role, theme, num);
            }
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            err = self.GetHandler(id).DoBuyScore(role, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:角色抽卡活动抽卡
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "num":int,    //抽卡次数
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_HERO_DRAW(this ThemeComponent self, Role role, DData args)
        {
            // Runs a hero draw. Payment is taken first, then TryDraw runs with the theme's saved
            // counters, and the updated counters are written back to the theme.
            var theme = role.GetTheme<ThemeHeroDraw>(args.QueryInt("id"));
            var num = args.QueryInt("num");
            var err = self.CheckHeroDraw(role, theme, num);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            // 是否免费
            bool isFree = false;
            var cfg = theme.GetConfig();
            // A single draw uses the one free draw while FreeDraw is still false and charges
            // nothing.
            if (num == 1 && !theme.FreeDraw)
            {
                isFree = true;
                theme.FreeDraw = true;
            }
            else
            {
                var costItem = cfg.GetItem();
                // Draw items pay when the role holds at least `num` of them; partial coverage is
                // not mixed with diamonds.
                if (role.GetItemNum(costItem) >= num)
                {
                    role.CostItem(costItem, num, cfg.Name, true);
                }
                else
                {
                    // The diamond path costs 270 per draw and then debits draw allowances in
                    // order: the daily count up to 20, then LeftDrawTimes, then VipDrawTimes. For
                    // example, num = 10 with DailyDrawTimes = 15 and LeftDrawTimes = 3 charges
                    // 2700 diamonds, raises the daily count to 20, uses all 3 left draws and takes
                    // the last 2 from VipDrawTimes.
                    role.UseDiamond(num * 270, cfg.Name);
                    var remain = num;
                    var dailyLeft = 20 - theme.DailyDrawTimes;
                    if (dailyLeft > 0)
                    {
                        var used = Math.Min(num, dailyLeft);
                        theme.DailyDrawTimes += used;
                        remain -= used;
                    }
                    if (remain > 0)
                    {
                        var used = Math.Min(remain, theme.LeftDrawTimes);
                        if (used > 0)
                        {
                            theme.LeftDrawTimes -= used;
                            remain -= used;
                        }
                    }
                    if (remain > 0)
                    {
                        theme.VipDrawTimes -= remain;
                    }
                }
            }

            // ProgValue2 feeds the normal counter and ProgValue the special counter, with the 20
            // and 120 thresholds passed as they stand. TryDraw updates both counters through the
            // ref parameter.
            var drawParam = new DrawParam(theme.ProgValue2, 20, theme.ProgValue, 120, cfg.RefConfig);
            drawParam.SetExtra(90, HornType.ThemeDraw, isFree);
            var result = PlayerExtension.TryDraw(role, DrawType.Theme, num, ref drawParam, cfg.Name, UnitRace.None);
            // Writing the counters back carries them over to the next draw call.
            theme.ProgValue = drawParam.SpecialTimes;
            theme.ProgValue2 = drawParam.NormalTimes;
            // Each draw also grants one of the theme's second item, on free draws as well.
            role.AddItem(cfg.GetItem2(), num, cfg.Name);
            // Rewards gathered on the role during the draw are exported into the response under
            // "bonus".
            result.Set("bonus", role.ExportBonus());
            return result;
        }

        /// <summary>
        /// Summary:领取排行榜之星
        /// URI:/theme/rank_thumb
        /// Arguments:
        /// {
        ///   "id":int,
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_RANK_THUMB(this ThemeComponent self, Role role, DData args)
        {
            // CheckRankThumb validates the claim; each accepted claim increments ProgValue and
            // grants 30 of item 1002.
            var theme = role.GetTheme<ThemeRank>(args.QueryInt("id"));
            var err = self.CheckRankThumb(role, theme);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }
            theme.ProgValue++;
            var cfg = theme.GetConfig();
            role.GiveBonus(1002, 30, cfg.Name);
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Summary:抽卡活动神卡许愿道具设置
        /// URI:/theme/wish_draw_set
        /// Arguments:
        /// {
        ///   "id":int,
        ///   "wish":int,
        /// }
        /// </summary>
        /// <param name="self"></param>
        /// <param name="role"></param>
        /// <param name="args"></param>
        public static async ETTask<DData> CMD_THEME_WISH_DRAW_SET(this ThemeComponent self, Role role, DData args)
        {
            var theme = role.GetTheme<ThemeWishDraw>(args.QueryInt("id"));
            var wish = args.QueryInt("wish");

            // CheckSetWishDraw validates the wish value before it is stored in ProgValue.
            var err = self.CheckSetWishDraw(role, theme, wish);
            if (err != null)
            {
                return ResponseUtil.CommonError(err);
            }

            theme.ProgValue = wish;
            return ResponseUtil.Success;
        }

        /// <summary>
        /// Charges for `times` wish draws with the same rules as the hero draw. One free single
        /// draw is allowed while FreeDraw is false. After that, draw items are used when enough are
        /// held, or otherwise 270 diamonds per draw while debiting the daily allowance of 20, then
        /// LeftDrawTimes, then VipDrawTimes. The return value tells the caller whether the free
        /// draw was used.
        /// </summary>
        private static bool CostWishDraw(Role role, ThemeWishDraw theme, int times)
        {
            // 是否免费
            bool isFree = false;
            var cfg = theme.GetConfig();
            if (times == 1 && !theme.FreeDraw)
            {
                isFree = true;
                theme.FreeDraw = true;
            }
            else
            {
                var costItem = cfg.GetItem();
                if (role.GetItemNum(costItem) >= times)
                {
                    role.CostItem(costItem, times, cfg.Name, true);
                }
                else
                {
                    // For example, times = 5 with DailyDrawTimes = 18 and LeftDrawTimes = 0 costs
                    // 1350 diamonds, fills the daily count to 20 and takes the other 3 from
                    // VipDrawTimes.
                    var costNum = times * 270;
                    role.UseDiamond(costNum, cfg.Name);
                    var costTimes = times;
                    var leftDaily = 20 - theme.DailyDrawTimes;
                    if (leftDaily > 0)
                    {
                        var subed = Math.Min(times, leftDaily);
                        theme.DailyDrawTimes += subed;
                        costTimes -= subed;
                    }
                    if (costTimes > 0)
                    {
                        var subed = Math.Min(costTimes, theme.LeftDrawTimes);
                        if (subed > 0)
                        {
                            theme.LeftDrawTimes -= subed;
                            costTimes -= subed;
                        }
                    }
                    if (costTimes > 0)
                    {
                        theme.VipDrawTimes -= costTimes;
                    }
                }
            }
            return isFree;
        }
        #endregion
    }
}
