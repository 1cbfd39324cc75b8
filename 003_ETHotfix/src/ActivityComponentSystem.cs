/*
 * Extension methods on ActivityComponent that build one handler per enabled activity config, track
 * which handlers are open, and route payments, mail-delivered purchases, refunds, login correction
 * and client commands to a role's activities and their handlers. Load stores a constructor-based
 * Creator and then reloads handlers, creating each one by reflection from the handler type name in
 * its config. Purchases enter Charge, which either treats them as a rebuy or applies them through
 * GiveBonus. Mail shipment leaves IsBuyVip or a bonused flag pending for Consume or Refund to
 * settle. Each CMD_ method runs a Check* method first; null means go ahead, any other string
 * becomes the error response, and only then does the handler's Do* method act.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace ETHotfix
{

    public static partial class ActivityComponentSystem
    {
        /// <summary>
        /// Upper bound on DailyTimes in CheckDailySign: a day number that is already bonused can be
        /// signed again only while DailyTimes is below it. With 2, a third sign of the current
        /// number returns "Activity_Bonused". The field is public and writable, so changing it at
        /// run time changes the limit.
        /// </summary>
        public static int DAILY_SIGN_MAX_TIMES = 2;

        #region Load/Unload/Refresh/Destroy

        /// <summary>
        /// Declared async but awaits nothing, so the returned task completes once Load has run with
        /// reload left at false.
        /// </summary>
        public static async ETModel.ETTask Init(this ETModel.ActivityComponent self)
        {
            self.Load();
        }

        /// <summary>
        /// Only a backward time shift resets handlers; every registered handler, open or not, gets
        /// Reset, and a forward shift does nothing here.
        /// </summary>
        public static void OnShiftTime(this ETModel.ActivityComponent self, bool backward)
        {
            if(backward)
            {
                foreach(var handler in self.Handlers)
                {
                    handler.Value.Reset();
                }
            }
        }

        /// <summary>
        /// Unload has to run first because LoadActivities registers handlers with Dictionary.Add by
        /// config id, which throws when an id is already present.
        /// </summary>
        public static void LoadHandlers(this ETModel.ActivityComponent self, bool reload)
        {
            self.Unload();
            self.LoadActivities(reload);
        }

        /// <summary>
        /// Returns null for an id with no registered handler, which includes any config marked
        /// Disable, since LoadActivities skips those.
        /// </summary>
        public static ETModel.IActivityHandler GetHandler(this ETModel.ActivityComponent self, int id)
        {
            if(self.Handlers.TryGetValue(id, out ETModel.IActivityHandler handlers))
                return handlers;
            return null;
        }

        /// <summary>
        /// Returns null both when the id has no handler and when the handler is not a T, because of
        /// the as cast.
        /// </summary>
        public static T GetHandler<T>(this ETModel.ActivityComponent self, int id) where T : AActivityHandler
        {
            if (self.Handlers.TryGetValue(id, out ETModel.IActivityHandler handlers))
                return handlers as T;
            return default;
        }

        /// <summary>
        /// Builds handlers from ActivitiesConfigCategory. The reload flag is only passed on to each
        /// handler's Initialize.
        /// </summary>
        private static void LoadActivities(this ETModel.ActivityComponent self, bool reload)
        {
            Dictionary<string, Type> typeDict = new Dictionary<string, Type>();
            // Keys every AActivityHandler subclass by its short type name; Add throws if two
            // subclasses in different namespaces share a name.
            foreach(var type in ETModel.Game.EventSystem.GetSubclass(typeof(AActivityHandler)))
            {
                typeDict.Add(type.Name, type);
            }

            // Disabled configs get no handler, so GetHandler returns null for them and
            // OnEnterWorld removes the matching role activities.
            foreach(var config in ActivitiesConfigCategory.Instance.Values)
            {
                if(config.Disable) continue;
                // A config with no Handler name falls back to the "Activity_Common" handler type.
                var handlerName = config.Handler ?? "Activity_Common";
                // The indexer throws KeyNotFoundException when the name matches no subclass, which
                // aborts the rest of the loading loop.
                var handler = Activator.CreateInstance(typeDict[handlerName]) as AActivityHandler;
                self.Handlers.Add(config.Id, handler);
                // Initialize runs only after the handler has been stored under its config id, so
                // it can already be found through GetHandler.
                handler.Initialize(config, reload);
            }
        }

        // 开启的活动才计入
        public static void RefreshState(this ETModel.ActivityComponent self, AActivityHandler handler)
        {
            // Opening is keyed by handler ID and written with the indexer, so calling this again
            // for an open handler only replaces the same entry. Remove on a closed handler that
            // was never added does nothing.
            if(handler.IsOpening())
            {
                self.Opening[handler.ID] = handler;
            }
            else
            {
                self.Opening.Remove(handler.ID);
            }
        }

        #endregion

        #region 充值返利

        /// <summary>
        /// Entry point for a paid receipt. receipt is passed by ref because GiveBonus takes it that
        /// way.
        /// </summary>
        public static void Charge(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, ChargeConfig product, ref ETModel.PayReceipt receipt, string logFrom)
        {
            // CheckCharge gets no product here, so only the activity state decides. Any non-null
            // answer, empty string included, is handled as a rebuy rather than a fresh purchase.
            if(self.CheckCharge(role, activityId, receipt.GiftId) != null)
            {
                // 成长商品已获得但活动没记录的情况 重复购买则返还钻石
                self.ProcessReby(role, activityId, product, receipt, logFrom);
            }
            else
            {
                self.GiveBonus(role, activityId, product, ref receipt, logFrom);
            }
        }

        /// <summary>已拥有相应商品，尝试活动返利</summary>
        private static void ProcessReby(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, ChargeConfig product, in ETModel.PayReceipt receipt, string logFrom)
        {
            // context is the activity name, or null when no config exists for activityId.
            var activity = role.GetActivity(activityId);
            var activitiesConfig = ActivitiesConfigCategory.Instance.Get(activityId);
            string context = activitiesConfig?.Name;
            // A role that still has the activity, or an activity that can be upgraded, is passed
            // in full to ChargeComponent.ProcessRebuy with no gift-level handling.
            if(activity != null || ActivitiesConfigCategory.Instance.CanUpgrade(activityId))
            {
                ETModel.SingleComponent<ETModel.ChargeComponent>.Instance.ProcessRebuy(role, product, receipt, context, logFrom);
            }
            else
            {
                // Otherwise the gift config is looked up through the activity's category. Without
                // one, the purchase falls back to ProcessRebuy as well.
                var actConfig = activitiesConfig?.GetCategory()?.GetConfig(receipt.GiftId);
                if(actConfig == null)
                {
                    ETModel.SingleComponent<ETModel.ChargeComponent>.Instance.ProcessRebuy(role, product, receipt, context, logFrom);
                    return;
                }

                // When shipping by mail, the gift's own name becomes the context and
                // ChargeComponent sends the bonuses. The direct branch below also writes the
                // charge log, and this one does not.
                if(receipt.ShipViaMail)
                {
                    context = actConfig.Name;
                    ETModel.SingleComponent<ETModel.ChargeComponent>.Instance.SendBonus(role, product, receipt, actConfig.GetBonusInfos(), context, logFrom);
                }
                else
                {
                    // Direct shipping titles the mail with the gift name; the overflow text is
                    // built from the same name.
                    role.SendBonus(actConfig.GetBonusInfos(), ActivitiesConfig.GetMailTitle(actConfig.Name), ActivitiesConfig.GetMailOverflow(actConfig.Name), logFrom: logFrom);
                    self.LogCharge(role, activityId, receipt.GiftId);
                }
            }
        }

        /// <summary>
        /// Charge calls this only when CheckCharge returned null. That needs the role to own an
        /// open IShopPurchasable activity, because a missing activity gives string.Empty, so
        /// activity is not null here.
        /// </summary>
        private static void GiveBonus(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, ChargeConfig product, ref ETModel.PayReceipt receipt, string logFrom)
        {
            int giftId = receipt.GiftId;
            var activity = role.GetActivity(activityId);

            // Gift number 0 on an upgradable activity is the upgrade tier. Mail shipment only sets
            // IsBuyVip as pending, and Consume later turns it into IsVip. Direct shipment sets
            // IsVip at once.
            if(giftId == 0 && activity.CanUpgrade()) // 第一档送货
            {
                // 标记已购买
                if(receipt.ShipViaMail) activity.IsBuyVip = true;
                else activity.IsVip = true;

                string title = null;
                List<ETModel.BonusInfo> bonuses = null;
                // Each case returns a title and bonus list. BonusPromotio also checks for
                // ActivitySupply and ActivityPass. The default case supplies a title and no
                // bonuses.
                switch(activity)
                {
                case ETModel.ActivityPromotio promo: (title, bonuses) = BonusPromotio(role, activity, product, receipt); break;
                case ETModel.ActivityDailyCharge daily: (title, bonuses) = BonusDailyCharge(role, daily, receipt); break;
                case ETModel.ActivityFirstCharge first: (title, bonuses) = BonusFirstCharge(role, first, receipt); break;
                default: title = activity.GetConfig().Name; break;
                }
                // && binds tighter than ||, so a non-null title alone passes. Mail shipment then
                // calls SendBonus even with null bonuses, while direct shipment needs a non-empty
                // list. For example, the default case with title "X" goes to the mail path, and on
                // the direct path it sends nothing.
                if(title != null || bonuses != null && bonuses.Count > 0)
                {
                    // 背包不足 转邮箱
                    if(receipt.ShipViaMail)
                        ETModel.SingleComponent<ETModel.ChargeComponent>.Instance.SendBonus(role, product, receipt, bonuses, title, logFrom);
                    else if(bonuses != null && bonuses.Count > 0)
                        role.SendBonus(bonuses, ActivitiesConfig.GetMailTitle(title), ActivitiesConfig.GetMailOverflow(title), logFrom: logFrom);
                }
            }
            else
            {
                // Other gift numbers use that gift's config. Card and daily-charge cases keep
                // their own flags. The default case marks an IShopSaleOnce gift bonused or adds 1
                // progress to the gift, and Refund undoes exactly this.
                var config = activity.GetConfig(giftId);
                var bonuses = config.GetBonusInfos();
                // A fund purchase can replace the bonus list with one that begins with a card
                // item.
                switch(activity)
                {
                case ETModel.ActivityCard card: BonusActivityCard(role, card, receipt); break;
                case ETModel.ActivityDailyCharge daily: BonusDailyCharge(role, activity, receipt, giftId); break;
                case ETModel.ActivityFund fund: bonuses = BonusActivityFund(role, activity, config, receipt); break;
                default:
                    if(activity is ETModel.IShopSaleOnce) activity.SetBonused(giftId, true);
                    else activity.AddProgress(giftId, 1);
                    break;
                }

                // 合计免费钻石
                if(config.IsFree())
                {
                    string decorateAttr = string.Empty;
                    // Only activity ids 3 and 4 select a profit attribute name for free gifts.
                    switch(activity.ID)
                    {
                    case 3: decorateAttr = "FreeDayDiamondInc"; break;
                    case 4: decorateAttr = "FreeWeekDiamondInc"; break;
                    }

                    int decorateValue = role.GetProfitInt(decorateAttr);
                    if(decorateValue > 0)
                    {
                        // The extra amount is granted once for each matching entry, whether its
                        // type is Diamond or its class id is 1002. With decorateValue 5 and two
                        // matching entries, the role gets 5 twice and two artifact messages.
                        for(int i = 0, n = bonuses.Count; i < n; i++)
                        {
                            if(bonuses[i].Type == ETModel.ItemType.Diamond || bonuses[i].ClassId == 1002)
                            {
                                role.GiveBonus(ETModel.ItemType.Diamond, decorateValue, "收藏品属性", 3);
                                role.AddArtifactMsg(decorateAttr);
                            }
                        }
                    }
                }

                // Mail shipment goes through ChargeComponent titled with the gift name. Direct
                // shipment needs a non-empty bonus list.
                if(receipt.ShipViaMail)
                    ETModel.SingleComponent<ETModel.ChargeComponent>.Instance.SendBonus(role, product, receipt, bonuses, config.Name, logFrom);
                else if(bonuses != null && bonuses.Count > 0) 
                    role.SendBonus(bonuses, ActivitiesConfig.GetMailTitle(config.Name), ActivitiesConfig.GetMailOverflow(config.Name), logFrom: logFrom);
            }

            // Handler notification and the charge log happen only for direct shipment. For mail
            // shipment, Consume does both once the purchase is applied.
            if(!receipt.ShipViaMail)
            {
                self.GetHandler(activityId)?.OnCharged(role, activity, giftId);
                self.LogCharge(role, activityId, giftId);
            }
        }

        /// <summary>
        /// Applies what GiveBonus deferred for a mail-shipped purchase: it clears IsBuyVip or the
        /// card's pending flag and runs the type-specific effects.
        /// </summary>
        public static void Consume(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, in ETModel.PayReceipt receipt)
        {
            int giftId = receipt.GiftId;
            var activity = role.GetActivity(activityId);
            // If the activity has expired, the purchase is still logged and an error is recorded
            // on the role, but nothing is applied.
            if(activity == null)
            {
                self.LogCharge(role, activityId, giftId);
                role.LogError($"{nameof(Consume)}常规活动({activityId}/{giftId})已过期");
                return;
            }

            // The upgrade tier moves from pending (IsBuyVip) to owned (IsVip) before the
            // daily-charge step or first-charge day is updated.
            if(giftId == 0 && activity.CanUpgrade())
            {
                // 完成活动
                activity.IsVip = true;
                activity.IsBuyVip = false;
                switch(activity)
                {
                case ETModel.ActivityDailyCharge daily: ConsumeDailyCharge(role, activity); break;
                case ETModel.ActivityFirstCharge first: ConsumeFirstCharge(role, first); break;
                }
            }
            else
            {
                // Card and fund pass true so they clear the pending marker GiveBonus set. Other
                // types need nothing here, because GiveBonus already applied their progress on
                // both paths.
                switch(activity)
                {
                case ETModel.ActivityCard card: ConsumeActivityCard(role, card, giftId, true); break;
                case ETModel.ActivityDailyCharge daily: ConsumeDailyCharge(role, activity); break;
                case ETModel.ActivityFund fund: ConsumeActivityFund(role, activity, giftId, true); break;
                }
            }

            // Matches the direct branch of GiveBonus, so every applied purchase notifies its
            // handler once.
            self.GetHandler(activityId)?.OnCharged(role, activity, giftId);

            // 记录日志
            self.LogCharge(role, activityId, giftId);
        }

        // 退款
        public static void Refund(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, in ETModel.PayReceipt receipt)
        {
            // A role without the activity gets no rollback at all.
            var activity = role.GetActivity(activityId);
            if(activity == null) return;
            int giftId = receipt.GiftId;
            // The upgrade tier only clears the pending IsBuyVip (and daily-charge purchase flags).
            // IsVip is left as it is.
            if(giftId == 0 && activity.CanUpgrade())
            {
                switch(activity)
                {
                // 每日累充 送货一定是邮箱 退款回退之前领取过的奖励
                case ETModel.ActivityDailyCharge daily: RefundDailyCharge(role, activity); break;
                }
                activity.IsBuyVip = false;
                return;
            }

            // Gift-level rollback: cards clear the bonused flag, funds clear IsBuyVip, and other
            // types reverse the default branch of GiveBonus by clearing the once-only flag or
            // removing one progress.
            switch(activity)
            {
            case ETModel.ActivityCard card: RefundActivityCard(role, card, giftId); break;
            case ETModel.ActivityFund fund: RefundActivityFund(role, activity, giftId); break;
            default:
                if(activity is ETModel.IShopSaleOnce) activity.SetBonused(giftId, false);
                else activity.SubProgress(giftId, 1);
                break;
            }
        }

        /// <summary>
        /// Returns a null list when none of the extras apply, which GiveBonus accepts as long as
        /// the title is set.
        /// </summary>
        private static (string title, List<ETModel.BonusInfo> bonuses) BonusPromotio(ETModel.Role role, ETModel.Activity activity, ChargeConfig product, in ETModel.PayReceipt receipt)
        {
            var config = activity.GetConfig();
            List<ETModel.BonusInfo> bonuses = null;
            // 特权卡替代品 1个
            if(VER.UseVipFakeItem && config.Card > 0)
            {
                // Capacity 2 leaves room for the entry that the supply branch below may add.
                bonuses = new List<ETModel.BonusInfo>(2);
                bonuses.Add(ETModel.BonusInfo.Build(config.Card, 1));
            }

            // 次元星盘直接给附赠
            if(activity is ETModel.ActivitySupply)
            {
                if(bonuses == null) bonuses = new List<ETModel.BonusInfo>(1);
                // The amount added with class id 1002 is the product's price value.
                bonuses.Add(ETModel.BonusInfo.Build(1002, product.GetPriceValue()));
            }
            else if(activity is ETModel.ActivityPass)
            {
                // The pass activity adds the bonuses of its gift number 0 config. It uses that
                // list on its own when no card item was added, and appends it otherwise.
                var base_no = activity.GetConfig(0);
                if(base_no != null)
                {
                    if(bonuses == null)
                        bonuses = base_no.GetBonusInfos();
                    else
                        bonuses.AddRange(base_no.GetBonusInfos());
                }
            }

            // The title is always the activity config name, whichever extras were added.
            return (config.Name, bonuses);
        }

        #region 每日累充

        /// <summary>
        /// Upgrade-tier daily charge. Direct shipment advances the step check now, and mail
        /// shipment leaves it to Consume.
        /// </summary>
        private static (string title, List<ETModel.BonusInfo> bonuses) BonusDailyCharge(ETModel.Role role, ETModel.ActivityDailyCharge activity, in ETModel.PayReceipt receipt)
        {
            var title = activity.GetConfig().Name;
            var bonuses = activity.GetUpgradeBonus();
            if(!receipt.ShipViaMail)
            {
                ConsumeDailyCharge(role, activity);
            }
            return (title, bonuses);
        }

        /// <summary>
        /// The gift is marked bonused on both paths, so a mail-shipped gift already counts as sold
        /// for the step check in Consume.
        /// </summary>
        private static void BonusDailyCharge(ETModel.Role role, ETModel.Activity activity, in ETModel.PayReceipt receipt, int no)
        {
            activity.SetBonused(no, true);
            if(!receipt.ShipViaMail)
            {
                ConsumeDailyCharge(role, activity);
            }
        }

        /// <summary>
        /// Step grows only when every paid config is sold out; free configs are ignored. For
        /// configs 1 (free), 2 and 3 (paid), Step rises once 2 and 3 are both sold out. If there
        /// are no paid configs, every call adds to Step.
        /// </summary>
        private static void ConsumeDailyCharge(ETModel.Role role, ETModel.Activity activity)
        {
            bool addDays = true;
            foreach(var pair in activity.GetConfigs())
            {
                if(!pair.Value.IsFree() && !activity.IsSellout(pair.Value.No))
                {
                    addDays = false;
                    break;
                }
            }

            if(addDays)
            {
                activity.Step++;
            }
        }

        /// <summary>
        /// Works only while a mail purchase is still pending (IsBuyVip). It clears the bonused flag
        /// of every paid config and leaves Step unchanged.
        /// </summary>
        private static void RefundDailyCharge(ETModel.Role role, ETModel.Activity activity)
        {
            if(activity.IsBuyVip)
            {
                foreach(var pair in activity.GetConfigs())
                {
                    if(!pair.Value.IsFree())
                    {
                        // 清理购买记录 但因已领取所以无法撤回进度记录
                        activity.SetBonused(pair.Value.No, false);
                    }
                }
            }
        }

        #endregion

        #region 首充特惠

        /// <summary>
        /// The first-charge day is recorded now only for direct shipment. The bonus list is a
        /// single card item when that option is enabled, and null otherwise.
        /// </summary>
        private static (string title, List<ETModel.BonusInfo> bonuses) BonusFirstCharge(ETModel.Role role, ETModel.ActivityFirstCharge activity, in ETModel.PayReceipt receipt)
        {
            if(!receipt.ShipViaMail)
            {
                ConsumeFirstCharge(role, activity);
            }

            var config = activity.GetConfig();
            // 特权卡替代品 1个
            if(VER.UseVipFakeItem && config.Card > 0)
            {
                return (config.Name, new List<ETModel.BonusInfo> { ETModel.BonusInfo.Build(config.Card, 1) });
            }
            return (config.Name, null);
        }

        private static void ConsumeFirstCharge(ETModel.Role role, ETModel.ActivityFirstCharge activity)
        {
            // Records the role's current daily day for charge slot 1.
            activity.SetChargeDay(1, role.Daily.Day);
        }

        #endregion

        #region 通用特辑

        /// <summary>
        /// Direct shipment grants the feature card at once. Mail shipment marks the gift bonused as
        /// pending, and ConsumeActivityCard or RefundActivityCard clears that mark.
        /// </summary>
        private static void BonusActivityCard(ETModel.Role role, ETModel.ActivityCard activity, in ETModel.PayReceipt receipt)
        {
            if(!receipt.ShipViaMail)
                ConsumeActivityCard(role, activity, receipt.GiftId);
            else
                activity.SetBonused(receipt.GiftId, true);
        }

        /// <summary>
        /// Consume passes true to clear the pending mark before the card is granted. The direct
        /// path leaves the flag untouched.
        /// </summary>
        private static void ConsumeActivityCard(ETModel.Role role, ETModel.ActivityCard activity, int no, bool shipViaMail = false)
        {
            if(shipViaMail)
                activity.SetBonused(no, false);
            activity.BonusFeatureCard(no);
        }

        /// <summary>
        /// Only the bonused flag is cleared. Nothing granted by BonusFeatureCard is taken back
        /// here.
        /// </summary>
        private static void RefundActivityCard(ETModel.Role role, ETModel.Activity activity, int no)
        {
            activity.SetBonused(no, false);
        }

        #endregion

        #region 豪华礼包

        /// <summary>
        /// When the card option applies, a new list is built with the card first and the gift
        /// bonuses after it. Otherwise the gift bonus list is returned as it is.
        /// </summary>
        private static List<ETModel.BonusInfo> BonusActivityFund(ETModel.Role role, ETModel.Activity activity, ActivityConfig config, in ETModel.PayReceipt receipt)
        {
            List<ETModel.BonusInfo> bonuses = config.GetBonusInfos();

            var activitiesConfig = activity.GetConfig();
            // 特权卡替代品 1个
            if(VER.UseVipFakeItem && activitiesConfig.Card > 0)
            {
                bonuses = new List<ETModel.BonusInfo>();
                bonuses.Add(ETModel.BonusInfo.Build(activitiesConfig.Card, 1));
                if(config.GetBonusInfos() != null)
                {
                    bonuses.AddRange(config.GetBonusInfos());
                }
            }

            // Mail shipment sets IsBuyVip. CheckCharge then answers "Activity_RepeatMail" for any
            // further purchase on this activity until Consume or Refund clears it.
            if(!receipt.ShipViaMail)
                ConsumeActivityFund(role, activity, receipt.GiftId, false);
            else
                activity.IsBuyVip = true;
            return bonuses;
        }

        /// <summary>
        /// Both paths mark the gift bonused. Only the Consume path, with true, also clears
        /// IsBuyVip.
        /// </summary>
        private static void ConsumeActivityFund(ETModel.Role role, ETModel.Activity activity, int no, bool shipViaMail = false)
        {
            if(shipViaMail)
                activity.IsBuyVip = false;
            activity.SetBonused(no, true);
        }

        /// <summary>
        /// Only the pending IsBuyVip is cleared. A bonused flag set by ConsumeActivityFund stays.
        /// </summary>
        private static void RefundActivityFund(ETModel.Role role, ETModel.Activity activity, int no)
        {
            activity.IsBuyVip = false;
        }

        #endregion

        #endregion

        #region Sync

        /// <summary>登录时矫正活动状态</summary>
        public static void OnEnterWorld(this ETModel.ActivityComponent self, ETModel.Role role)
        {
            // 已关闭的活动
            List<ETModel.Activity> closed = null;
            // Closed activities are gathered first, so that Stop or RemoveActivity, which may
            // change role.Activities, does not run while that dictionary is being enumerated.
            foreach(ETModel.Activity activity in role.Activities.Values)
            {
                if(!self.Opening.ContainsKey(activity.ID))
                {
                    closed ??= new List<ETModel.Activity>();
                    closed.Add(activity);
                }
            }
            if(closed != null)
            {
                foreach(var activity in closed)
                {
                    // A closed activity whose handler still exists is stopped by that handler. One
                    // with no handler, for example a disabled config, is removed from the role.
                    var handler = self.GetHandler(activity.ID);
                    if(handler != null)
                    {
                        handler.Stop(role, activity);
                    }
                    else role.RemoveActivity(activity);
                }
            }

            // 刷新开启中的活动
            foreach(var pair in self.Opening)
            {
                // Syncing happens after closed activities are handled, and covers every handler
                // currently in Opening.
                pair.Value.Sync(role);
            }
        }

        /// <summary>
        /// Syncs a single handler for the role. Nothing happens for an id with no handler.
        /// </summary>
        public static void Refresh(this ETModel.ActivityComponent self, ETModel.Role role, int id)
        {
            self.GetHandler(id)?.Sync(role);
        }

        #endregion

        #region Utils

        /// <summary>记录购买日志</summary>
        public static void LogCharge(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, int taskId)
        {
            // The same record goes to both logs. taskId is the gift number, which is 0 for an
            // upgrade tier.
            LogUtil.LogActivity(role.Player, activityId, taskId);
            TA.LogActivity(role.Player, activityId, taskId);
        }

        #endregion

        #region CMD

        /// <summary>
        /// Buys gift "no" of activity "id" with diamonds or an item. CheckBuy covers openness,
        /// stock, unlock, cost and bag room before DoBuy runs.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_BUY(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int activityId = args.QueryInt("id");
            int no = args.QueryInt("no");
            string result = self.CheckBuy(role, activityId, no);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            // A role without the activity makes CheckBuy return string.Empty, so execution only
            // gets here for activities the role owns.
            var handler = self.GetHandler(activityId);
            result = handler.DoBuy(role, no);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            // Awaiting a completed task keeps the async signature, and the method finishes
            // synchronously.
            await ETModel.ETTask.CompletedTask;
            return ETModel.ResponseUtil.Success;
        }
        /// <summary>
        /// With no "no" argument, this claims in batch every reward number that CheckBonus or the
        /// paged CheckBonusEx collects. With "no", it claims only that number.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_BONUS(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int activityId = args.QueryInt("id");

            if(!args.ContainsKey("no"))
            {
                bool bonus = false;
                // The pooled list is released further down on every batch path, because nothing in
                // between returns early.
                List<int> list = ETModel.Pools.GetList<int>();
                int num = args.QueryInt("num");
                // A positive "num" selects the paged scan, with "page" as a zero-based page index.
                // Otherwise every claimable number is collected.
                string result = num > 0 ? self.CheckBonusEx(role, activityId, ref list, args.QueryInt("page"), num) : self.CheckBonus(role, activityId, ref list);
                if(result == null)
                {
                    var handler = self.GetHandler(activityId);
                    // Each number is checked again just before it is claimed, since earlier claims
                    // change bag room and flags. The loop stops at the first failure and keeps
                    // what was already claimed. For [3,4,5] with 5 failing, 3 and 4 are granted
                    // and Success is returned.
                    foreach(int no in list)
                    {
                        result = self.CheckBonus(role, activityId, no);
                        if(result != null) break;
                        result = handler.DoBonus(role, no);
                        if(result != null) break;
                        bonus = true;
                    }
                }
                ETModel.Pools.Release(list);
                // An error is reported only if nothing was claimed. In that case result holds the
                // scan's error or the first per-number failure.
                if(!bonus) return ETModel.ResponseUtil.CommonError(result);
            }
            else
            {
                // The single-number path runs CheckBonus and then DoBonus, returning either error
                // directly.
                int no = args.QueryInt("no");

                string result = self.CheckBonus(role, activityId, no);
                if(result != null) return ETModel.ResponseUtil.CommonError(result);
                var handler = self.GetHandler(activityId);
                result = handler.DoBonus(role, no);
                if(result != null) return ETModel.ResponseUtil.CommonError(result);
            }

            await ETModel.ETTask.CompletedTask;
            return ETModel.ResponseUtil.Success;
        }
        /// <summary>
        /// "num" is an amount here, not a reward number.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_BUY_SCORE(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int activityId = args.QueryInt("id");
            int no = args.QueryInt("num");
            // A non-positive amount is rejected with "Data_Error" before CheckBuyScore, whose own
            // amount check would report a diamond shortage.
            if(no <= 0) return ETModel.ResponseUtil.CommonError("Data_Error");
            string result = self.CheckBuyScore(role, activityId, no);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            var handler = self.GetHandler(activityId);
            result = handler.DoBuyScore(role, no);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            await ETModel.ETTask.CompletedTask;
            return ETModel.ResponseUtil.Success;
        }
        /// <summary>
        /// Works on activity 13. no 0 claims all unclaimed numbers in a row, paying one item 1016
        /// for each claim. A positive no claims that single number and pays the item only when
        /// ticket is set.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_VIEW_ADS(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int no = args.QueryInt("no");
            bool ticket = args.QueryBoolean("ticket");

            // The activity id is fixed, so the client's id argument is not read.
            int activityId = 13;
            var activity = role.GetActivity(activityId);
            string result = self.CheckViewAds(role, activity, no, ticket);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            var handler = self.GetHandler(activityId);
            
            if(no == 0) // 一键领取
            {
                // Numbers 1 through GetAdsBonusCount are walked in order and already-bonused ones
                // are skipped. With max 3, number 2 bonused and one item held, only number 1 is
                // claimed, and the loop stops at 3 for lack of items.
                int max = role.GetAdsBonusCount();
                for(int no2 = 1; no2 <= max; no2++)
                {
                    if(!activity.IsBonused(no2))
                    {
                        // Stopping when the item runs out leaves the claims already made in place.
                        // DoBonus results are not checked on this path.
                        if(role.GetItemNum(1016) < 1) break;
                        role.CostItem(1016, 1, "广告", true);
                        activity.ProgValue++;
                        activity.AddProgress(no2, 1);
                        role.Player.AddGlobalAttrRecord(GlobalAttrRequire.WatchAds, 1);
                        role.AddDailyTaskProg(13, 1);
                        handler.DoBonus(role, no2);
                    }
                }
            }
            else
            {
                // Progress is added before CheckBonus so that its IsFinish(no) check sees this
                // view counted. If the check fails, both increments are undone before the error is
                // returned.
                activity.ProgValue++;
                activity.AddProgress(no, 1);

                // CheckBonus also rejects a number that is already bonused, so one ad cannot be
                // claimed twice.
                result = self.CheckBonus(role, activityId, no);
                if(result != null)
                {
                    activity.SubProgress(no, 1);
                    activity.ProgValue--;
                    return ETModel.ResponseUtil.CommonError(result);
                }
                // CheckViewAds already confirmed at least one item 1016 when ticket is set and no
                // is positive.
                if(ticket) role.CostItem(1016, 1, "广告", true);
                role.Player.AddGlobalAttrRecord(GlobalAttrRequire.WatchAds, 1);
                role.AddDailyTaskProg(13, 1);
                handler.DoBonus(role, no);
            }

            await ETModel.ETTask.CompletedTask;
            return ETModel.ResponseUtil.Success;
        }

        /// <summary>
        /// Works on activity 14 as ActivityDailySign; CheckDailySign rejects a missing activity.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_DAILY_SIGN(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int no = args.QueryInt("no");

            int activityId = 14;
            var activity = role.GetActivity<ETModel.ActivityDailySign>(activityId);
            string result = self.CheckDailySign(role, activity, no);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            // every n times 的循环天数需要特殊处理
            if(activity.DailyTimes == 0 || no < activity.ProgValue)
            {
                role.AddWeeklyTaskProg(2004, 1);
            }

            var handler = self.GetHandler(activityId);
            // The result of DoBonus is not checked, so Success is returned either way.
            handler.DoBonus(role, no);

            await ETModel.ETTask.CompletedTask;
            return ETModel.ResponseUtil.Success;
        }
        /// <summary>
        /// Claims one task reward: CheckBonusTask covers openness, unlock, completion and claimed
        /// state before DoBonusTask.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_TASK(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int activityId = args.QueryInt("id");
            int taskId = args.QueryInt("task");

            string result = self.CheckBonusTask(role, activityId, taskId);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            var handler = self.GetHandler(activityId);
            result = handler.DoBonusTask(role, taskId);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            await ETModel.ETTask.CompletedTask;
            return ETModel.ResponseUtil.Success;
        }

        /// <summary>
        /// No separate check step here. The handler's DoBonusTaskAll validates and claims every
        /// task in the group.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_TASK_ALL(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int activityId = args.QueryInt("id");
            int group = args.QueryInt("group");

            // A missing handler, or one that is not an AActivityHandler, returns Server_Error.
            var handler = self.GetHandler<AActivityHandler>(activityId);
            if(handler == null) return ETModel.ResponseUtil.CommonError(ErrorMsg.Server_Error);

            string result = handler.DoBonusTaskAll(role, group);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            return ETModel.ResponseUtil.Success;
        }

        /// <summary>
        /// CheckResetManual rejects a null or closed activity, so activity.ID below is safe to
        /// read.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_RESET(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            int activityId = args.QueryInt("id");
            var activity = role.GetActivity(activityId);

            string result = self.CheckResetManual(role, activity);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            // The handler is looked up by the activity's own id, which comes from the same "id"
            // argument.
            var handler = self.GetHandler(activity.ID);
            handler.DoReset(role, activity);

            return await ETModel.ResponseUtil.SuccessTask();
        }

        /// <summary>每日特卖 手动刷新</summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_SET_DAILY_SALE(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            // 功能停用
            return ETModel.ResponseUtil.CommonError("Data_Error");
        }

        // 兑换遗迹
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_REMNANT_EXCHANGE(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            // Exchanges 4000 of item 1130 for one unit of the chosen item, with the limit checked
            // by CheckRemnantExchange.
            int activityId = args.QueryInt("id");
            int item = args.QueryInt("item");

            var activity = role.GetActivity(activityId);
            string result = self.CheckRemnantExchange(role, activity, item);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            // The item and amount here must stay the same as those in CheckRemnantExchange, since
            // that check is the only guard on having enough.
            role.CostItem(1130, 4000, "遗迹商店", true);
            role.GiveBonus(item, 1, "遗迹商店", 0, 0);
            // Progress is recorded under the item id. CheckRemnantExchange caps GetQuantity(item)
            // at 3.
            activity.AddProgress(item, 1);

            return ETModel.ResponseUtil.Success;
        }

        /// <summary>
        /// Claims supply rewards. no &lt;= 0 claims every reachable non-optional VIP reward, and a
        /// positive no claims one reward, with item selecting among optional contents.
        /// </summary>
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_SUPPLY_BONUS(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            var activity = role.GetActivity<ETModel.ActivitySupply>(args.QueryInt("id"));
            int no = args.QueryInt("no");
            int item = args.QueryInt("item");

            string result = self.CheckSupplyBonus(role, activity, no, item);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            // CheckSupplyBonus already rejected a null activity, so activity.ID is safe here.
            var handler = self.GetHandler<AActivityHandler>(activity.ID);
            if(handler == null) return ETModel.ResponseUtil.CommonError(ErrorMsg.Server_Error);

            if(no <= 0)
            {
                // 直接领取所有
                var bonuses = activity.GetConfigs();

                // The scan starts at the first VIP number not yet claimed and skips numbers that
                // have no config. It stops at the first config whose Cond is above ProgValue. With
                // ProgValue 25, Conds 10, 20 and 30 on numbers 1 to 3, and a start at 2, only 2 is
                // claimed.
                int prog = activity.ProgValue;
                int end = activity.GetMaxNo();
                int time = activity.FirstUnBonusVip();
                while(time <= end)
                {
                    if(bonuses.TryGetValue(time, out ActivityConfig config))
                    {
                        // Stopping here treats Cond as rising with the number, so later numbers
                        // are not examined.
                        if(prog < config.Cond) break;

                        if(!activity.IsVipBonused(time) && !activity.IsOptional(config))
                        {
                            handler.DoBonus(role, activity, config, 0);
                        }
                    }
                    time++;
                }
            }
            else
            {
                // Optional rewards are claimed one at a time with the item the client chose, which
                // CheckSupplyBonus checked against the box's custom list.
                handler.DoBonus(role, activity, activity.GetConfig(no), item);
            }

            return ETModel.ResponseUtil.Success;
        }

        // 分享任务
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_SHARE_TASK(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            // The world is passed to the check because share-task progress is read through it for
            // the group.
            var world = ETModel.GameWorld.I;
            var activity = role.GetActivity(args.QueryInt("id"));
            int group = args.QueryInt("group");

            // CheckBonusShareTask looks only at the first unclaimed task in the group. The handler
            // then claims the whole group.
            string result = self.CheckBonusShareTask(role, world, activity, group);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            var handler = self.GetHandler<AActivityHandler>(activity.ID);
            if(handler == null) return ETModel.ResponseUtil.CommonError(ErrorMsg.Server_Error);

            result = handler.DoBonusShareTaskAll(role, activity, group);
            if(result != null) return ETModel.ResponseUtil.CommonError(result);

            return ETModel.ResponseUtil.Success;
        }

        // 钻石月卡服务端自动发放
        public static async ETModel.ETTask<ETModel.DData> CMD_DIAMOND_MONTHLY_CARD_GIVE(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            // Activity 43 must exist as ActivityDiamondMonthlyCard and be open.
            var activity = role.GetActivity(43) as ETModel.ActivityDiamondMonthlyCard;
            if(activity == null || !activity.IsOpening(true))
            {
                return ETModel.ResponseUtil.CommonError("Data_Error");
            }

            // 没领取过，距离购买当天最后一天。
            if(activity.IsActivation && !activity.IsReceive && ETModel.DateMgr.Game.GetDayStartTime() <= activity.TheLastDay)
            {
                // The flag and counter are set before the grant, so a second call while IsReceive
                // is still set grants nothing and still returns Success.
                activity.IsReceive = true;
                activity.ReceiveCount++;
                // Grants 120 of class id 1002 per claim.
                role.GiveBonus(1002, 120, "钻石月卡", 0, 0);
            }

            return ETModel.ResponseUtil.Success;
        }

        // Qq群签到
        public static async ETModel.ETTask<ETModel.DData> CMD_ACTIVITY_TAP_SIGN(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.DData args)
        {
            // IsVip marks the sign-in as done. A second call returns Server_Error and grants
            // nothing.
            var activity = role.GetActivity<ETModel.ActivityQQGroup>(args.QueryInt("id"));
            if(activity == null || !activity.IsOpening(true))
            {
                return ETModel.ResponseUtil.CommonError("Activity_NoOpen");
            }

            // Checked before the flag is set, so each activity grants its diamonds at most once
            // while IsVip stays true.
            if(activity.IsVip) return ETModel.ResponseUtil.CommonError(ErrorMsg.Server_Error);

            // 签到。
            activity.IsVip = true;

            // 加钻石。
            var cfg = activity.GetConfig();
            // A null config makes the lifted comparison false, so nothing is granted in that case.
            if(cfg?.FreeDiamond > 0)
            {
                role.GiveBonus(1002, cfg.FreeDiamond, cfg.Name, 0, 0);
            }

            return ETModel.ResponseUtil.Success;
        }
        #endregion

        #region Load

        /// <summary>
        /// 加载
        /// </summary>
        public static void Load(this ETModel.ActivityComponent self, bool reload = false)
        {
            // Constructors have to be loaded before Construct can be used through Creator, and
            // handlers are rebuilt last with reload passed on.
            self.LoadConstructors();
            // The lambda captures this component, so Creator always builds through its
            // Constructors table.
            self.Creator = (container, index, entityDB) => self.Construct(container, index, entityDB);
            self.LoadHandlers(reload);
        }

        /// <summary>
        /// 活动构造器
        /// </summary>
        private static ETModel.Activity Construct(this ETModel.ActivityComponent self, ETModel.ActivityContainer container, string index, ETModel.DData entityDB)
        {
            // index is the activity id as text; int.Parse throws when it is not numeric.
            ActivitiesConfig config = ActivitiesConfigCategory.Instance.Get(int.Parse(index));
            string entityType = "ActivityCommon";
            // A missing config or an empty Entity name falls back to the "ActivityCommon" type.
            if(config != null && !string.IsNullOrEmpty(config.Entity)) entityType = config.Entity;
            // An unknown entity type is logged and null is returned, so that activity is not
            // built.
            if(!self.Constructors.TryGetValue(entityType, out ConstructorInfo constructor))
            {
                ETModel.Log.Error("Can't find the activity type of " + config.Entity);
                return null;
            }

            // Every registered constructor must accept the container, the index string and the
            // stored DData, in that order.
            return constructor.Invoke(new object[] { container, index, entityDB }) as ETModel.Activity;
        }

        #endregion

        #region Check

        /// <summary>
        /// null means the purchase can go ahead. string.Empty marks a silent mismatch, such as a
        /// non-purchasable activity, the wrong product or a locked gift. Any other value is an
        /// error key.
        /// </summary>
        public static string CheckCharge(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, int no, string giftType = null, string product = null)
        {
            var activity = role.GetActivity(activityId);
            // A role without the activity fails this type test, so it gets string.Empty and not
            // "Activity_Expired".
            if(!(activity is ETModel.IShopPurchasable)) return string.Empty;

            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            // Upgrade-tier checks: product match, then owned (IsVip), then pending mail
            // (IsBuyVip), then a daily-charge flag test.
            if(no == 0 && activity.CanUpgrade())
            {
                #region 升级系统活动

                // 可升级活动通过商品区分邮箱还是直接角色
                if(product != null)
                {
                    // The expected product depends on giftType, and a different product gives
                    // string.Empty, not an error.
                    var config = ActivitiesConfigCategory.Instance.Get(activityId);
                    if(config.GetChargeItem(giftType) != product)
                        return string.Empty;
                }

                // 已领取活动奖励
                if(activity.IsVip)
                    return activity.GetRepeatChargeError();

                // 已领取邮件奖励 重复购买
                if(activity.IsBuyVip)
                    return "Activity_RepeatMail";

                // Only a daily-charge activity has an extra upgrade-tier rule.
                switch(activity)
                {
                case ETModel.ActivityDailyCharge daily:
                    var config = activity.GetFirstConfig();
                    // type is 2 when the first config is free and 1 otherwise. A non-negative
                    // FirstTrue result over 31 with that type is reported as
                    // "Activity_SalesSingle".
                    int type = config.IsFree() ? 2 : 1;
                    // 成长商品已售出
                    if(ETModel.Activity.BonusFlag.FirstTrue(activity, 31, type) >= 0)
                        return "Activity_SalesSingle";
                    break;
                }

                #endregion

                // An upgrade tier that passes every test may be purchased.
                return null;
            }

            #region 达标奖励

            // 已领取邮件 重复购买
            if(activity.IsBuyVip)
                return "Activity_RepeatMail";

            // Gift-tier product check: a match on Product passes. Otherwise Product2 must match
            // and the gift must be on sale. A locked gift gives string.Empty either way.
            if(product != null)
            {
                var config = activity.GetConfig(no);
                if(config.Product != product)
                {
                    // 专属适配
                    if(config.Product2 != product)
                        return string.Empty;
                    // The on-sale test applies only when the purchase matched through Product2.
                    if(!config.IsInSale()) return "Activity_Expired";
                }

                // Without a product, the unlock test is skipped and only stock decides.
                if(!config.IsUnlock(role)) return string.Empty;
            }

            // A sold-out card gift is reported as a repeat mail purchase, while other types say
            // sold out.
            if(activity.IsSellout(no))
            {
                return activity is ETModel.ActivityCard ? "Activity_RepeatMail" : "Activity_Sellout";
            }

            return null;
            #endregion
        }

        /// <summary>
        /// Validates a non-charge gift bought with diamonds or an item. Charge-only gifts and
        /// locked gifts give string.Empty.
        /// </summary>
        public static string CheckBuy(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, int no)
        {
            var activity = role.GetActivity(activityId);
            if(!(activity is ETModel.IShopPurchasable)) return string.Empty;

            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            if(activity.IsSellout(no))
                return "Activity_Sellout";

            var config = activity.GetConfig(no);
            // Paid gifts (IsCharge) are bought through Charge, not here.
            if(config.IsCharge || !config.IsUnlock(role)) return string.Empty;

            // The VIP price applies only if VipCheck is set, VipPrice is positive and the role has
            // that feature card. With Price 100 and VipPrice 80, a card holder pays 80.
            int cost = config.Price;
            if(!string.IsNullOrEmpty(config.VipCheck) && config.VipPrice > 0 && role.IsInFeatureCard(config.VipCheck))
                cost = config.VipPrice;
            // CostItem 0 means payment in diamonds. Any other value names the item that is spent.
            if(config.CostItem == 0)
            {
                if(!role.CheckDiamond(cost))
                    return "NotEnough_Diamond";
            }
            else
            {
                if(!role.CheckCost(config.CostItem, cost))
                    return "NotEnough_Item";
            }
            // Last step: role.CheckBonus decides if the final bonuses can be received, returning
            // null when they can.
            return role.CheckBonus(config.GetFinalBonusInfos());
        }

        /// <summary>检查强化属性购买</summary>
        public static string CheckBuyScore(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, int amount)
        {
            // Validates buying score for an open activity that has a reset time.
            var activity = role.GetActivity(activityId);
            if(activity == null || !activity.IsOpening(true))
                return "Activity_Expired";
            // A reset time of zero or less means there is no reset to buy score for.
            long resetTime = activity.GetResetTime();
            if(resetTime <= 0)
                return "Data_Error";
            // Sales open only when the reset is at most 4 * 86400 ahead of DateMgr.Game.Now, which
            // is four days counted at 86400 per day.
            if(resetTime - ETModel.DateMgr.Game.Now > 4 * 86400)
                return "Data_Error";
            if(amount <= 0)
                return "NotEnough_Diamond";
            // Costs 10 diamonds per unit, so 5 units cost 50.
            int cost = amount * 10;
            if(!role.CheckDiamond(cost))
                return "NotEnough_Diamond";
            return null;
        }

        /// <summary>
        /// 检查看广告
        /// </summary>
        public static string CheckViewAds(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.Activity activity, int no, bool ticket)
        {
            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            // A single claim needs an unclaimed number, and with ticket at least one item 1016.
            if(no > 0)
            {
                if(activity.IsBonused(no))
                    return "Activity_Bonused";
                if(ticket && role.GetItemNum(1016) < 1)
                    return "NotEnough_Item";
            }
            else // 一键领取
            {
                // Claim-all needs the role's permission, at least one unclaimed number up to
                // GetAdsBonusCount and one item 1016.
                if(!role.CanAdsAllReceive())
                    return "Data_Error";
                int max = role.GetAdsBonusCount();
                // A FirstFalse result above max is read as every number from 1 to max already
                // bonused.
                if(ETModel.Activity.BonusFlag.FirstFalse(activity, max, 1) > max)
                    return "Activity_AllBonused";
                if(role.GetItemNum(1016) < 1)
                    return "NotEnough_Item";
            }
            return null;
        }

        /// <summary>
        /// 检查活动签到
        /// </summary>
        public static string CheckDailySign(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.ActivityDailySign activity, int no)
        {
            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            // Day numbers 40 and above are refused outright.
            if(no >= 40) return "Activity_NotFinish";

            // An already-bonused number may be signed again only when it is the current ProgValue
            // and DailyTimes is below DAILY_SIGN_MAX_TIMES.
            if(activity.IsBonused(no))
            {
                if(no != activity.ProgValue
                    || activity.DailyTimes >= DAILY_SIGN_MAX_TIMES)
                {
                    return "Activity_Bonused";
                }
                // A repeat sign also needs a nonzero daily charge on the activity's domain.
                // Otherwise the activity's own unfinished error is returned.
                if(activity.Domain.Daily.Charge == 0)
                {
                    return activity.GetUnfinishError(no);
                }
            }

            // Numbers behind the current progress are treated as claimed.
            if(no < activity.ProgValue) return "Activity_Bonused";

            // The final check is whether the role can receive that day's bonuses.
            return role.CheckBonus(activity.GetConfig(no).GetBonusInfos());
        }

        /// <summary>
        /// Passing a null list asks only whether the first claimable number can be received.
        /// </summary>
        public static string CheckBonus(this ETModel.ActivityComponent self, ETModel.Role role, int activityId)
        {
            List<int> list = null;
            return self.CheckBonus(role, activityId, ref list);
        }

        /// <summary>检查领取活动奖励</summary>
        public static string CheckBonus(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, ref List<int> result)
        {
            // With result null, this returns the bag check for the first claimable number. With a
            // list, it fills in every claimable number and returns null if there is at least one.
            var activity = role.GetActivity(activityId);
            if(!(activity is ETModel.IPlayRewardable))
                return string.Empty;

            // 已结束
            if(activity == null || !activity.IsOpening(false))
                return "Activity_Expired";

            // Reward activities use IsOpening(false), while purchase checks use IsOpening(true).
            var config = activity.GetConfig();
            // 未解锁
            if(!activity.IsUnlock(config)) return config.GetUnlockError();

            // Promotion activities split basic and VIP rewards, so they have their own scan.
            switch(activity)
            {
            // 特供
            case ETModel.ActivityPromotio promo:
                return CheckBonus(role, promo, ref result);
            }

            // 已领取所有
            if(activity.IsAllBonused())
                return "Activity_AllBonused";

            int max = activity.GetMaxNo();
            // The scan starts at the first unbonused number and stops at the first unfinished one.
            // With 1 and 2 bonused, 3 and 4 finished, 5 unfinished and max 6, the list becomes
            // [3,4].
            for(int i = ETModel.Activity.BonusFlag.FirstFalse(activity, max, 1); i <= max; i++)
            {
                if(!activity.IsBonused(i))
                {
                    if(!activity.IsFinish(i))
                    {
                        // 之后都是未完成
                        break;
                    }

                    if(result == null) return role.CheckBonus(activity.GetConfig(i).GetFinalBonusInfos());

                    result.Add(i);
                }
            }

            // In null-list mode, reaching this point means nothing was claimable.
            if(result == null || result.Count <= 0)
                return "Activity_NoBonus";
            return null;
        }

        /// <summary>
        /// Same contract as the list form of CheckBonus. Login activities are scanned one page at a
        /// time, and other types scan the full range.
        /// </summary>
        public static string CheckBonusEx(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, ref List<int> result, int page, int num)
        {
            var activity = role.GetActivity(activityId);
            if(!(activity is ETModel.IPlayRewardable))
                return string.Empty;

            // 已结束
            if(activity == null || !activity.IsOpening(false))
                return "Activity_Expired";

            var config = activity.GetConfig();
            // 未解锁
            if(!activity.IsUnlock(config)) return config.GetUnlockError();

            // Only ActivityLogin uses page and num; promotions take the normal promotion scan.
            switch(activity)
            {
            // 登录累计领取
            case ETModel.ActivityLogin login:
                return CheckBonusPage(role, login, ref result, page, num);
            // 特供
            case ETModel.ActivityPromotio promo:
                return CheckBonus(role, promo, ref result);
            }

            // 已领取所有
            if(activity.IsAllBonused())
                return "Activity_AllBonused";

            int max = activity.GetMaxNo();
            for(int i = ETModel.Activity.BonusFlag.FirstFalse(activity, max, 1); i <= max; i++)
            {
                if(!activity.IsBonused(i))
                {
                    if(!activity.IsFinish(i))
                    {
                        // 之后都是未完成
                        break;
                    }

                    if(result == null) return role.CheckBonus(activity.GetConfig(i).GetFinalBonusInfos());

                    result.Add(i);
                }
            }

            if(result == null || result.Count <= 0)
                return "Activity_NoBonus";
            return null;
        }

        /// <summary>检查领取特供活动奖励</summary>
        private static string CheckBonus(ETModel.Role role, ETModel.ActivityPromotio activity, ref List<int> result)
        {
            // Before VIP, only basic rewards count and they need HasBasicBonus. After VIP, the
            // separate VIP flags are scanned.
            if(!activity.IsVip)
            {
                if(!activity.HasBasicBonus) return "Activity_NoVip";

                // 已领取所有
                if(activity.IsAllBonused())
                    return "Activity_AllBonused";

                int max = activity.GetMaxNo();
                for(int i = ETModel.Activity.BonusFlag.FirstFalse(activity, max, 1); i <= max; i++)
                {
                    if(!activity.IsBonused(i))
                    {
                        if(!activity.IsFinish(i))
                        {
                            // 之后都是未完成
                            break;
                        }

                        if(result == null) return role.CheckBonus(activity.GetConfig(i).GetBasicBonusInfo());

                        result.Add(i);
                    }
                }
            }
            else
            {
                // 已领取所有
                if(activity.IsAllVipBonused())
                    return "Activity_AllBonused";

                int max = activity.GetMaxNo();
                // VIP claims are tracked with their own flag set, so a number can hold a basic
                // claim and a VIP claim.
                for(int i = ETModel.Activity.VipBonusFlag.FirstFalse(activity, max, 1); i <= max; i++)
                {
                    if(!activity.IsVipBonused(i))
                    {
                        if(!activity.IsFinish(i))
                        {
                            // 之后都是未完成
                            break;
                        }

                        if(result == null)
                        {
                            var config = activity.GetConfig(i);
                            // If the basic part was already taken, only the VIP part is checked.
                            // Otherwise the full bonus is checked.
                            return role.CheckBonus(activity.HasBasicBonus && activity.IsBonused(i) ? config.GetVipBonusInfos() : config.GetBonusInfos());
                        }

                        result.Add(i);
                    }
                }
            }

            if(result == null || result.Count <= 0)
                return "Activity_NoBonus";
            return null;
        }

        /// <summary>
        /// Same split as the promotion scan, limited to one page of login days.
        /// </summary>
        private static string CheckBonusPage(ETModel.Role role, ETModel.ActivityLogin activity, ref List<int> result, int page, int num)
        {
            if(!activity.IsVip)
            {
                // 已领取所有
                if(activity.IsAllBonused())
                    return "Activity_AllBonused";

                // The page covers numbers page*num+1 through (page+1)*num, so page 1 with num 7
                // covers 8 to 14.
                int max = (page + 1) * num;
                int first = page * num + 1;
                for(int i = ETModel.Activity.BonusFlag.FirstFalse(activity, max, first); i <= max; i++)
                {
                    if(!activity.IsBonused(i))
                    {
                        if(!activity.IsFinish(i))
                        {
                            // 之后都是未完成
                            break;
                        }

                        if(result == null) return role.CheckBonus(activity.GetConfig(i).GetBasicBonusInfo());

                        result.Add(i);
                    }
                }
            }
            else
            {
                // 已领取所有
                if(activity.IsAllVipBonused())
                    return "Activity_AllBonused";

                int max = (page + 1) * num;
                int first = page * num + 1;
                // The VIP scan uses the same window, starting from the first unclaimed VIP flag.
                for(int i = ETModel.Activity.VipBonusFlag.FirstFalse(activity, max, first); i <= max; i++)
                {
                    if(!activity.IsVipBonused(i))
                    {
                        if(!activity.IsFinish(i))
                        {
                            // 之后都是未完成
                            break;
                        }

                        if(result == null)
                        {
                            var config = activity.GetConfig(i);
                            // Unlike the promotion scan, HasBasicBonus is not consulted here: a
                            // basic-claimed day offers only the VIP part.
                            return role.CheckBonus(activity.IsBonused(i) ? config.GetVipBonusInfos() : config.GetBonusInfos());
                        }

                        result.Add(i);
                    }
                }
            }

            if(result == null || result.Count <= 0)
                return "Activity_NoBonus";
            return null;
        }

        /// <summary>
        /// Checks one reward number. Completion is tested before the claimed flag, so an unfinished
        /// number reports the unfinished error even when it is flagged.
        /// </summary>
        public static string CheckBonus(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, int no)
        {
            var activity = role.GetActivity(activityId);
            if(!(activity is ETModel.IPlayRewardable))
                return string.Empty;

            // 已结束
            if(activity == null || !activity.IsOpening(false))
                return "Activity_Expired";

            var config = activity.GetConfig();
            // 未解锁
            if(!activity.IsUnlock(config)) return config.GetUnlockError();
            // The unfinished error text comes from the activity itself.
            if(!activity.IsFinish(no)) return activity.GetUnfinishError(no);

            // 已领取
            switch(activity)
            {
            // 特供
            case ETModel.ActivityPromotio promo:
                return CheckBonus(role, promo, no);
            }
            // Non-promotion types have only one claimed flag per number.
            if(activity.IsBonused(no))
                return "Activity_Bonused";

            return role.CheckBonus(activity.GetConfig(no).GetFinalBonusInfos());
        }

        /// <summary>检查领取特供活动奖励</summary>
        private static string CheckBonus(ETModel.Role role, ETModel.ActivityPromotio activity, int no)
        {
            // Before VIP, only an unclaimed basic reward can be taken. A taken one returns
            // "Activity_NoVip2".
            if(!activity.IsVip)
            {
                if(!activity.HasBasicBonus)
                    return "Activity_NoVip";
                if(activity.IsBonused(no))
                    return "Activity_NoVip2";

                return role.CheckBonus(activity.GetConfig(no).GetBasicBonusInfo());
            }
            else
            {
                // After VIP, the VIP flag decides, and the bonus checked is the VIP part if the
                // basic part is already taken.
                if(activity.IsVipBonused(no))
                    return "Activity_Bonused";

                var config = activity.GetConfig(no);
                // The full bonus is checked when no basic tier exists or the basic part is still
                // unclaimed.
                var bonus = activity.HasBasicBonus && activity.IsBonused(no) ? config.GetVipBonusInfos() : config.GetBonusInfos();
                return role.CheckBonus(bonus);
            }
        }

        /// <summary>
        /// Checks one task reward of an open, unlocked activity.
        /// </summary>
        public static string CheckBonusTask(this ETModel.ActivityComponent self, ETModel.Role role, int activityId, int taskId)
        {
            var activity = role.GetActivity(activityId);

            // 已结束
            if(activity == null || !activity.IsOpening(false))
                return "Activity_Expired";

            var config = activity.GetConfig();
            // 未解锁
            if(!activity.IsUnlock(config)) return config.GetUnlockError();
            // Completion is checked before the claimed flag and before the group-VIP rules.
            if(!activity.IsTaskFinish(taskId)) return "Activity_NotFinish";

            // ActivityGroupVip decides VIP per task group, not per activity.
            switch(activity)
            {
            // 特供
            case ETModel.ActivityGroupVip vip:
                return CheckBonusTask(role, vip, taskId);
            }

            // 已领取
            if(activity.IsTaskBonused(taskId))
                return "Activity_Bonused";

            return role.CheckBonus(activity.GetTaskConfig(taskId).GetBonusInfos());
        }

        /// <summary>检查领取特供活动奖励</summary>
        private static string CheckBonusTask(ETModel.Role role, ETModel.ActivityGroupVip activity, int taskId)
        {
            // The task's group decides which tier applies.
            var config = activity.GetTaskConfig(taskId);
            if(!activity.InVip(config.Group))
            {
                if(!activity.HasBasicBonus)
                    return "Activity_NoVip";
                if(activity.IsTaskBonused(taskId))
                    return "Activity_NoVip2";

                return role.CheckBonus(config.GetBasicBonusInfo());
            }
            else
            {
                if(activity.IsTaskVipBonused(taskId))
                    return "Activity_Bonused";

                // Same tier choice as promotion rewards, but using the task's own basic and VIP
                // flags.
                var bonus = activity.HasBasicBonus && activity.IsTaskBonused(taskId) ? config.GetVipBonusInfos() : config.GetBonusInfos();
                return role.CheckBonus(bonus);
            }
        }

        /// <summary>
        /// Only openness is checked here. The activity supplies the rest of the reset rule.
        /// </summary>
        public static string CheckResetManual(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.Activity activity)
        {
            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            return activity.CheckResetManual();
        }

        /// <summary>检查兑换遗迹</summary>
        public static string CheckRemnantExchange(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.Activity activity, int item)
        {
            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            // Each item can be exchanged at most 3 times, counted by GetQuantity(item).
            if(activity.GetQuantity(item) >= 3)
                return "Activity_NoBuyTimes";

            // The cost has to match what CMD_ACTIVITY_REMNANT_EXCHANGE spends.
            if(!role.CheckCost(1130, 4000))
                return "NotEnough_Item";

            return null;
        }

        /// <summary>
        /// Every supply claim needs IsVip. Claim-all only needs one reachable reward.
        /// </summary>
        public static string CheckSupplyBonus(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.ActivitySupply activity, int no, int item)
        {
            // 已结束
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            if(!activity.IsVip) return "Activity_NoVip";

            // The claim-all branch runs the same walk as CMD_ACTIVITY_SUPPLY_BONUS to see if
            // anything would be granted.
            if(no <= 0)
            {
                // 检查一键领取
                var bonuses = activity.GetConfigs();

                // remains is at most 1, because the walk stops at the first claimable reward.
                int remains = 0;
                int prog = activity.ProgValue;
                int end = activity.GetMaxNo();
                int time = activity.FirstUnBonusVip();
                while(time <= end)
                {
                    if(bonuses.TryGetValue(time, out ActivityConfig config))
                    {
                        // A config above current progress ends the search, as it does in the claim
                        // loop.
                        if(prog < config.Cond) break;

                        if(!activity.IsVipBonused(time) && !activity.IsOptional(config))
                        {
                            remains++;
                            // One reachable reward is enough for claim-all to go ahead.
                            break;
                        }
                    }
                    time++;
                }
                if(remains <= 0) return "Activity_NoBonus";
            }
            else
            {
                if(activity.IsVipBonused(no))
                    return "Activity_Bonused";

                if(!activity.IsFinish(no)) return "Activity_NotFinish";
                var config = activity.GetConfig(no);
                // A number with no config gives string.Empty.
                if(config == null) return string.Empty;
                if(activity.IsOptional(config))
                {
                    // For an optional reward, item must be one of the custom choices of the box
                    // that the first bonus's class id refers to.
                    var box = BoxConfigCategory.Instance.GetConfig(config.GetFirstBonus().ClassId);
                    var custom = box.GetCustom(item);
                    if(custom == null) return "Data_Error";
                }
            }

            return null;
        }

        /// <summary>检查分享任务</summary>
        public static string CheckBonusShareTask(this ETModel.ActivityComponent self, ETModel.Role role, ETModel.World world, ETModel.Activity activity, int group)
        {
            // Checks the first unclaimed share task of a group, where progress is shared through
            // the world.
            if(activity == null || !activity.IsOpening(true)) return "Activity_Expired";

            var category = activity.GetConfig().GetShareTaskCategory();
            // A category without this group gives string.Empty.
            if(category == null || !category.HasGroup(group))
                return string.Empty;

            // The bounds give the first and last task ids of the group, and both ends are
            // included.
            var bounds = category.GetBounds(group);
            int start = bounds.Item1;
            int end = bounds.Item2;
            // A FirstFalse result above end means every task in the group has been claimed.
            int taskId = ETModel.Activity.ShareTaskBonusFlag.FirstFalse(activity, end, start);
            if(taskId > end) return "Activity_AllBonused";
            var config = category.Get(taskId);
            if(config == null) return "Data_Error";

            // Only this first unclaimed task's Cond is compared with the group's world progress.
            if(activity.GetShareTaskProgress(world, group) < config.Cond)
                return "Activity_NotFinish";
            return null;
        }

        #endregion
    }
}
