/*
 * Applies, reverses and records in-game payments for a role, and answers the order, store and
 * refund commands around them. Delivery starts at GiveGoods, which routes a receipt by gift type
 * to an emall store, to an activity, theme or gift pack handler, or to the month card, season
 * card, diamond or item paths. It then updates the voucher tally and the charge totals through
 * RecordCharged and RecordRealCharged. Receipts marked ShipViaMail are posted as mail with the
 * receipt attached. Consume applies the card effects held back for mailed cards and records the
 * charge, while Refund and the store-refund command undo purchase counters. Order commands check
 * limits with CheckBuy, register or verify orders through OrderComponentSystem, and forward refund
 * and repay requests to the charge server.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    public static class ChargeComponentSystem
    {
        /// <summary>
        /// Hands an emall receipt to the store named in receipt.Store. If no store has that name,
        /// the receipt is logged and dropped with nothing granted.
        /// </summary>
        public static void BonusEmall(this ChargeComponent self, Role role, in PayReceipt receipt)
        {
            var store = StoreComponent.Instance.Get(receipt.Store);
            if (store == null)
            {
                Log.Error("Can't find emall store of " + receipt.Store);
                return;
            }

            store.BonusMall(role, receipt);
        }

        /// <summary>
        /// Does the same store lookup as BonusEmall but runs the store's consume step. GiveGoods,
        /// Consume and Refund each send gift type emall to one of these three methods before any
        /// charge config lookup.
        /// </summary>
        public static void ConsumeEmall(this ChargeComponent self, Role role, in PayReceipt receipt)
        {
            var store = StoreComponent.Instance.Get(receipt.Store);
            if (store == null)
            {
                Log.Error("Can't find emall store of " + receipt.Store);
                return;
            }

            store.ConsumeMall(role, receipt);
        }

        /// <summary>
        /// Runs the refund step of the receipt's store. An unknown store is logged and nothing is
        /// reversed.
        /// </summary>
        public static void RefundEmall(this ChargeComponent self, Role role, in PayReceipt receipt)
        {
            var store = StoreComponent.Instance.Get(receipt.Store);
            if (store == null)
            {
                Log.Error("Can't find emall store of " + receipt.Store);
                return;
            }

            store.RefundMall(role, receipt);
        }

        /// <summary>
        /// Loads the player named by the role argument, possibly from storage, and lists the
        /// store's mall products for that role.
        /// </summary>
        public static async ETTask<DData> CMD_P2G_EMALL_CHECK_CHARGE(this ChargeComponent self, DData args)
        {
            var player = await PlayerComponent.Instance.GetOrLoad(RadixHelper.UID(args.QueryString("role")));
            if (player == null) return ResponseUtil.CommonError("User_Player_Not_Found");
            var role = player.Role;
            var store = StoreComponent.Instance.Get(args.QueryString("store"));
            // A missing store and a store whose CheckAvailable rejects this role both give the
            // same Charge_BadStore error.
            if (store == null || !store.CheckAvailable(role)) return ResponseUtil.CommonError("Charge_BadStore");
            var products = store.GetMallProducts(role, args);
            // A null product list is also reported as a bad store; any non-null result, even an
            // empty one, goes back under list.
            if (products == null) return ResponseUtil.CommonError("Charge_BadStore");
            return new DData {["list"] = products};
        }

        /// <summary>
        /// Runs the same player and store checks as the mall product query, then leaves order
        /// registration and its response entirely to the store.
        /// </summary>
        public static async ETTask<DData> CMD_P2G_EMALL_BUILD_ORDER(this ChargeComponent self, DData args)
        {
            var player = await PlayerComponent.Instance.GetOrLoad(RadixHelper.UID(args.QueryString("role")));
            if (player == null) return ResponseUtil.CommonError("User_Player_Not_Found");
            var role = player.Role;
            var store = StoreComponent.Instance.Get(args.QueryString("store"));
            if (store == null || !store.CheckAvailable(role)) return ResponseUtil.CommonError("Charge_BadStore");
            return await store.RegisterMall(role, args);
        }


        /// <summary>
        /// Grants emall rewards at most once for each request id.
        /// </summary>
        public static async ETTask<DData> CMD_C2G_REQUEST_REWARD(this ChargeComponent self, DData args)
        {
            var id = args.QueryString("id");
            if (string.IsNullOrEmpty(id)) return ResponseUtil.CommonError("Data_Error");
            var role = args.QueryString("role");

            // The hash field for this id is written only if it is absent, which claims the id
            // before any reward is sent. A second request with the same id returns
            // Charge_Emall_Repeat, even if its items differ.
            if (!await Redis.COMMON.SetHashIfNotExistsAsync("Emall", id, role))
            {
                return ResponseUtil.CommonError("Charge_Emall_Repeat");
            }

            // Unknown or disabled reward ids are logged and skipped, so the rest of the list is
            // still sent and the call still returns Success.
            foreach (var item in args.QueryStringArray("items"))
            {
                var config = EmallRewardConfigCategory.Instance.GetConfig(item);
                if (config == null || config.Disable)
                {
                    Log.Error("[Emall(reward)] 无效的奖励 " + item);
                    continue;
                }

                config.Send(role);
            }

            return ResponseUtil.Success;
        }


        public static void Awake(this ChargeComponent self)
        {
        }

        /// <summary>
        /// 发充值商品
        /// </summary>
        public static void GiveGoods(this ChargeComponent self, Role role, ref PayReceipt receipt)
        {
            // Emall receipts go straight to the store. They skip the charge config lookup, the
            // voucher tally and the RecordCharged call below.
            var giftType = receipt.GiftType;
            if(giftType == "emall") {
                self.BonusEmall(role, in receipt);
                return;
            }
            var product = receipt.Product;
            // An unknown product is logged and the method returns before anything is granted or
            // recorded.
            var config = ChargeConfigCategory.Instance.GetProduct(product);
            if (config == null)
            {
                Log.Error("Can't find product data of " + product);
                return;
            }

            var giftId = receipt.GiftId;

            // The log source is worked out once here and passed to whichever grant path runs, so
            // every item and diamond log for this receipt shares it.
            var logFrom = BuildLogFrom(product, giftType, giftId);

            // A gift type is tried against activities, then themes, then gift packs, and only the
            // first config that returns a non-zero id handles it. The product switch below runs
            // only when there is no gift type.
            if (!string.IsNullOrEmpty(giftType))
            {
                int activityId;
                if ((activityId = ActivitiesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    // Activity and theme handlers take the receipt by ref, so any field they
                    // change is what the ShipViaMail check below reads.
                    ActivityComponentSystem.Charge(ActivityComponent.Instance, role, activityId, config, ref receipt, logFrom);
                }
                else if ((activityId = ThemesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    ThemeComponentSystem.Charge(ThemeComponent.Instance, role, activityId, config, ref receipt, logFrom);
                }
                else if ((activityId = GiftPacksConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    GiftPackComponentSystem.Charge(GiftPackComponent.Instance, role, activityId, config, receipt, logFrom);
                }
            }
            else
                switch (product)
                {
                    case "m_card":
                        BonusMonthCard(role, config, receipt, logFrom);
                        break;
                    case "s_card":
                        BonusSeasonCard(role, config, receipt, logFrom);
                        break;
                    default:
                        // Products other than the two cards split on config Type. Type 1 takes the
                        // diamond path with a first-purchase extra; any other type takes the item
                        // path.
                        if (config.Type == 1)
                        {
                            BonusCommonCharge(role, config, receipt, logFrom);
                        }
                        else
                        {
                            BonusItemCharge(role, config, receipt, logFrom);
                        }

                        break;
                }

            // Voucher-paid receipts add the product's voucher value to FakeCharged. Real payments,
            // and products with no voucher value, leave it unchanged.
            var voucher = config.GetVoucher();
            if (receipt.IsFakePay && voucher > 0)
            {
                role.Charge.FakeCharged += voucher;
            }

            // Mailed receipts are not recorded here; Consume records them when it runs with the
            // receipt rebuilt from mail data. HideMagic is passed on as magicType 1, otherwise 0.
            if (!receipt.ShipViaMail)
            {
                self.RecordCharged(role, config.Price, voucher, receipt.IsFakePay, 0, receipt.HideMagic ? 1 : 0);
            }
        }

        public static void Consume(this ChargeComponent self, Role role, in PayReceipt receipt)
        {
            // Emall receipts go to the store's consume step and skip the recording at the end of
            // this method.
            var giftType = receipt.GiftType;
            if(giftType == "emall") {
                self.ConsumeEmall(role, in receipt);
                return;
            }
            var product = receipt.Product;
            var config = ChargeConfigCategory.Instance.GetProduct(product);
            if (config == null)
            {
                Log.Error("Can't find product data of " + product);
                return;
            }

            // Only activities and themes are tried here. A gift pack gift type, or one no config
            // knows, does nothing in this branch, but the charge is still recorded below.
            if (!string.IsNullOrEmpty(giftType))
            {
                int activityId;
                if ((activityId = ActivitiesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    ActivityComponentSystem.Consume(ActivityComponent.Instance, role, activityId, receipt);
                }
                else if ((activityId = ThemesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    ThemeComponentSystem.Consume(ThemeComponent.Instance, role, activityId, receipt);
                }
            }
            else
            {
                switch (product)
                {
                    // Passing shipByMail true also clears the pending flag that BonusMonthCard or
                    // BonusSeasonCard set for a mailed card, which lets CheckBuy accept the next
                    // purchase of that card.
                    case "m_card":
                        ConsumeMonthCard(role, true);
                        break;
                    case "s_card":
                        ConsumeSeasonCard(role, true);
                        break;

                }
            }

            // The charge is recorded as a real payment with mode 2. In RecordCharged this adds
            // gift score, since mode is not 1. In RecordRealCharged neither the mode 1 gift score
            // nor the mode 0 adventure exp applies.
            self.RecordCharged(role, config.Price, config.GetVoucher(), false, 2);
        }

        public static void Refund(this ChargeComponent self, Role role, in PayReceipt receipt)
        {
            var giftType = receipt.GiftType;
            if(giftType == "emall") {
                self.RefundEmall(role, in receipt);
                return;
            }
            // Refund only reverses purchase counters and pending flags; charge totals recorded
            // earlier are not reduced here.
            var product = receipt.Product;
            var config = ChargeConfigCategory.Instance.GetProduct(product);
            if (config == null)
            {
                Log.Error("Can't find product data of " + product);
                return;
            }

            if (!string.IsNullOrEmpty(giftType))
            {
                int activityId;
                if ((activityId = ActivitiesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    ActivityComponentSystem.Refund(ActivityComponent.Instance, role, activityId, receipt);
                }
                else if ((activityId = ThemesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    ThemeComponentSystem.Refund(ThemeComponent.Instance, role, activityId, receipt);
                }
            }
            else
            {
                switch (product)
                {
                    case "m_card":
                        RefundMonthCard(role);
                        break;
                    case "s_card":
                        RefundSeasonCard(role);
                        break;
                    default:
                        // Only Type 1 products have a per-product purchase count to roll back.
                        // Item products fall through with nothing undone.
                        if (config.Type == 1)
                        {
                            RefundCommonCharge(role, config);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// 购买月卡
        /// </summary>
        private static void RecordMonthCard(Role role)
        {
            // Counts month card purchases. BonusMonthCard calls this for both mailed and direct
            // delivery, and RefundMonthCard subtracts one.
            role.Charge.MonthCardBuyTimes++;
        }

        private static void RefundMonthCard(Role role)
        {
            // After the count drops by one, pending flag 1 is cleared so CheckBuy accepts a new
            // month card.
            role.Charge.MonthCardBuyTimes--;
            role.Charge.SetVipBuy(1, false);
        }

        /// <summary>
        /// Extends the month card by 30 days. While a card is active the time is added to its
        /// current deadline; otherwise it is added to the start of the current game day.
        /// </summary>
        private static void ConsumeMonthCard(Role role, bool shipByMail = false)
        {
            // 当属月卡在有效期内, deadline是原有效期, 否则是本次完成日期
            var deadLine = role.IsInMonthCard() ? role.Charge.MonthCardDeadLine : DateMgr.Game.GetDayStartTime();
            // 30 * 24 * 3600 is 2,592,000 seconds. For example, an active card ending at D now
            // ends at D + 2,592,000, while an expired one ends 30 days after today's day start.
            deadLine += 30 * 24 * 3600L;

            role.Charge.MonthCardDeadLine = deadLine;
            if (shipByMail) role.Charge.SetVipBuy(1, false);
        }

        /// <summary>
        /// A mailed card is counted and marked pending but not activated; its deadline is extended
        /// only when Consume later calls ConsumeMonthCard. Direct delivery activates the card and
        /// grants its diamonds and items at once.
        /// </summary>
        private static void BonusMonthCard(Role role, ChargeConfig config, in PayReceipt receipt, string logFrom)
        {
            RecordMonthCard(role);
            if (receipt.ShipViaMail)
            {
                MailBonusItem(role, config, receipt, logFrom);
                role.Charge.SetVipBuy(1, true);
            }
            else
            {
                ConsumeMonthCard(role);
                GiveBonusItem(role, config, logFrom);
            }
        }

        /// <summary>
        /// 购买超级月卡
        /// </summary>
        private static void RecordSeasonCard(Role role)
        {
            // Keeps the same kind of counter as RecordMonthCard, for the season card, which uses
            // flag 2 in SetVipBuy and IsVipBuy.
            role.Charge.SeasonCardBuyTimes++;
        }

        private static void RefundSeasonCard(Role role)
        {
            // After the count drops by one, pending flag 2 is cleared so CheckBuy accepts a new
            // season card.
            role.Charge.SeasonCardBuyTimes--;
            role.Charge.SetVipBuy(2, false);
        }

        private static void ConsumeSeasonCard(Role role, bool shipByMail = false)
        {
            // 当属月卡在有效期内, deadline是原有效期, 否则是本次完成日期
            var deadLine = role.IsInSeasonCard() ? role.Charge.SeasonCardDeadLine : DateMgr.Game.GetDayStartTime();
            // Uses the same 30-day extension as the month card, added to SeasonCardDeadLine while
            // IsInSeasonCard holds.
            deadLine += 30 * 24 * 3600L;

            role.Charge.SeasonCardDeadLine = deadLine;
            if (shipByMail) role.Charge.SetVipBuy(2, false);
        }

        private static void BonusSeasonCard(Role role, ChargeConfig config, in PayReceipt receipt, string logFrom)
        {

            // Follows the same mailed-or-direct split as BonusMonthCard, using the season card
            // deadline and flag 2.
            RecordSeasonCard(role);
            if (receipt.ShipViaMail)
            {
                MailBonusItem(role, config, receipt, logFrom);
                role.Charge.SetVipBuy(2, true);
            }
            else
            {
                ConsumeSeasonCard(role);
                GiveBonusItem(role, config, logFrom);
            }
        }

        /// <summary>
        /// 首次充值，返回购买次数
        /// </summary>
        private static int RecordCommonCharge(Role role, ChargeConfig config)
        {
            // Returns the count before the increment, so the first purchase of a product yields 0.
            // Counts are keyed by config Id and are reset when UpdateFirstChargeVersion sees a
            // newer version.
            var nth = role.Charge.GetFirstChargedTimesNew(config.Id);
            role.Charge.SetFirstChargedTimesNew(config.Id, nth + 1);
            return nth;
        }

        private static void RefundCommonCharge(Role role, ChargeConfig config)
        {
            var nth = role.Charge.GetFirstChargedTimesNew(config.Id);
            // The count is clamped at zero: 0 stays 0, and 3 becomes 2.
            role.Charge.SetFirstChargedTimesNew(config.Id, Math.Max(0, nth - 1));
        }

        private static void BonusCommonCharge(Role role, ChargeConfig config, in PayReceipt receipt, string logFrom)
        {
            // nth is the purchase count before this purchase. GetAmount(nth) minus Amount is the
            // extra granted on top of the base amount.
            int nth = RecordCommonCharge(role, config);
            if (receipt.ShipViaMail)
            {
                var amount = config.Amount;
                // Example: with Amount 60 and GetAmount(0) returning 120, the first purchase
                // attaches a second entry of 60. When GetAmount(nth) equals Amount the extra is 0
                // and no entry is added.
                var firstAdd = config.GetAmount(nth) - config.Amount;
                // A capacity of 3 covers the optional exp entry, the base amount and the optional
                // first-purchase extra.
                var rewards = new List<DData>(3);
                var exp = config.GetBonusVipExp(receipt);
                if(exp > 0) {
                    rewards.Add(BonusInfo.Export(1019, exp));
                }
                rewards.Add(BonusInfo.Export(1002, amount));
                if(firstAdd > 0) {
                    rewards.Add(BonusInfo.Export(1002, firstAdd));
                }

                // The client is notified first, then the mail is posted with the rewards and the
                // receipt attached.
                role.SendChargeFinish();
                MailComponentSystem.Post(
                    Mail.Personal.Create(
                        ChargeConfig.GetMailTitle(),
                        ChargeConfig.GetMailContent(receipt.OrderId, config.Name)
                    ).SetAttach(rewards, logFrom, true).SetCharge(receipt.ToMail())
                    , role.Guid);
            }
            else
            {
                // Direct delivery adds the base amount and then the first-purchase extra as two
                // separate AddDiamond calls with the same log source.
                RoleExtension.AddDiamond(role, config.Amount, logFrom);
                var firstAdd = config.GetAmount(nth) - config.Amount;
                RoleExtension.AddDiamond(role, firstAdd, logFrom, 3);
            }
        }

        private static void BonusItemCharge(Role role, ChargeConfig config, in PayReceipt receipt, string logFrom)
        {
            if (receipt.ShipViaMail)
            {
                MailBonusItem(role, config, receipt, logFrom);
            }
            else
            {
                GiveBonusItem(role, config, logFrom);
            }
        }

        /// <summary>
        /// Builds the mail attachment for card and item purchases. It holds the optional exp entry,
        /// then Amount if it is positive, then the item config's bonus list.
        /// </summary>
        private static void MailBonusItem(Role role, ChargeConfig config, in PayReceipt receipt, string logFrom)
        {
            // amount here only sizes the list. There is one slot each for a positive Amount and a
            // positive exp, plus the item config's bonus count. For example, Amount 60, exp 10 and
            // 3 bonus infos give 5.
            var amount = config.Amount > 0 ? 1 : 0;
            var exp = config.GetBonusVipExp(receipt);
            var itemConfig = ChargeItemConfigCategory.Instance.Get(config.Item);
            if (exp > 0) amount++;
            if (itemConfig != null) amount += itemConfig.GetBonusInfos().Count;
            var rewards = new List<DData>(amount);
            if(exp > 0) {
                rewards.Add(BonusInfo.Export(1019, exp));
            }
            if (config.Amount > 0)
            {
                rewards.Add(BonusInfo.Export(1002, config.Amount));
            }

            if (itemConfig != null) rewards.AddRange(itemConfig.GetBonusList());

            role.SendChargeFinish();
            MailComponentSystem.Post(
                Mail.Personal.Create(
                    ChargeConfig.GetMailTitle(),
                    ChargeConfig.GetMailContent(receipt.OrderId, config.Name)
                ).SetAttach(rewards, logFrom, true).SetCharge(receipt.ToMail())
                , role.Guid);
        }

        /// <summary>
        /// Direct counterpart of MailBonusItem. It grants Amount as diamonds when positive, plus
        /// the item config's bonus infos; no VIP exp entry is built on this path.
        /// </summary>
        private static void GiveBonusItem(Role role, ChargeConfig config, string logFrom)
        {
            var amount = config.Amount;
            if (amount > 0)
            {
                RoleExtension.AddDiamond(role, amount, logFrom);
            }

            var itemConfig = ChargeItemConfigCategory.Instance.Get(config.Item);
            if (itemConfig != null)
            {
                role.GiveBonus(itemConfig.GetBonusInfos(), logFrom);
            }
        }

        /// <summary>
        /// Public entry for posting a charge mail with a reward list built by the caller and the
        /// receipt attached. The client is notified before the mail is posted.
        /// </summary>
        public static void SendBonus(this ChargeComponent self, Role role, in PayReceipt receipt, IList<DData> rewards, string name, string logFrom)
        {
            role.SendChargeFinish();
            MailComponentSystem.Post(
                Mail.Personal.Create(
                    ChargeConfig.GetMailTitle(),
                    ChargeConfig.GetMailContent(receipt.OrderId, name)
                ).SetAttach(rewards, logFrom, true).SetCharge(receipt.ToMail())
                , role.Guid);
        }

        public static void SendChargeFinish(this Role self) => self.Player.Option(2, null, "Charge_Finish");

        public static void SendBonus(this ChargeComponent self, Role role, ChargeConfig config, in PayReceipt receipt, IList<BonusInfo> bonusInfos, string name, string logFrom)
        {
            var exp = config.GetBonusVipExp(receipt);
            // Converts the bonus infos to mail rewards. An entry keyed 1019 carrying the VIP exp
            // is included only when GetBonusVipExp is positive.
            var rewards = exp <= 0 ? BonusInfo.Export(bonusInfos, null) : BonusInfo.Export(1019, exp, bonusInfos, null);
            self.SendBonus(role, in receipt, rewards, name, logFrom);
        }

        public static void ProcessRebuy(this ChargeComponent self, Role role, ChargeConfig config, in PayReceipt receipt, string name, string logFrom)
        {
            // Products priced at 0 or less are ignored. For a mailed receipt, a mail built from
            // the expired title and content is sent with only the receipt attached and no rewards.
            if (config.Price > 0)
            {
                if (receipt.ShipViaMail)
                {
                    role.SendChargeFinish();
                    MailComponentSystem.Post(
                        Mail.Personal.Create(
                            ChargeConfig.GetExpiredTitle(),
                            ChargeConfig.GetExpiredContent(receipt.OrderId, name)
                        ).SetCharge(receipt.ToMail())
                        , role.Guid);
                }
                else
                {
                    // Otherwise the product's voucher value is credited together with a notice and
                    // a mail from GetRepeatTitle. With no voucher value, nothing is granted and no
                    // mail or notice is sent.
                    var giftVoucher = config.GetVoucher();

                    if (giftVoucher > 0)
                    {
                        RoleExtension.AddVoucher(role, giftVoucher, logFrom);

                        role.Player.Notice("Charge_Finish");
                        MailComponentSystem.Post(
                            Mail.Personal.Create(
                                ChargeConfig.GetRepeatTitle(),
                                ChargeConfig.GetRepeatContent(receipt.OrderId, name)
                            ).SetCharge(receipt.ToMail())
                            , role.Guid);
                    }
                }
            }
        }

        /// <summary>
        /// 统一付款数据log
        /// </summary>
        /// <param name="mode">非充值兑换 1</param>
        /// <param name="magicType">充值非兑换 2</param>
        public static void RecordCharged(this ChargeComponent self, Role role, int price, int realPrice, bool isFakePay = false, int mode = 0, int magicType = 0)
        {
            // Only positive prices count; 0 or less skips every counter, buff refresh and the
            // event below. price feeds the daily, weekly, monthly and total charge counters, while
            // realPrice feeds only the GameCharge counters and the real totals.
            if (price > 0)
            {
                role.Daily.Charge += price;
                role.Daily.GameCharge += realPrice;
                role.Weekly.Charge += price;
                role.Monthly.Charge += price;

                // The total before this payment is captured so RefreshHeroBoostCharge receives the
                // old value after TotalCharged has grown.
                var oldCharged = role.Charge.TotalCharged;
                role.Charge.TotalCharged += price;
                role.Charge.TotalGameCharged += realPrice;
                // Gift score and the popup reset apply here for every mode except 1. Mode 1 gets
                // them in RecordRealCharged instead, so in mode 1 only real payments earn gift
                // score.
                if (mode != 1)
                {
                    role.Charge.GiftScore += price; // 礼包积分
                    role.Charge.GiftPopup = 0; // 礼包弹出次数置零
                }

                role.AddRelicProg(price);
                // 此处处理仅影响充值
                role.RefreshChargeBuff();
                role.RefreshDailyChargeBuff2(price);
                //前四活动购买期月卡钻石
                role.AddDiamondMonthlyCard(price);
                //充值购买英雄礼包特殊处理
                role.RefreshHeroBoostCharge(oldCharged);
                // Voucher-paid charges skip the real-charge record. When UseVoucherAsCash is set
                // they still earn adventure exp, converted with the same GetVipExp used for mode 0
                // real payments.
                if (!isFakePay) RecordRealCharged(self, role, price, realPrice, mode, magicType);
                else if (VER.UseVoucherAsCash)
                {
                    // 练点转充值
                    role.AddAdventureExp(ChargeConfig.GetVipExp(price), "充值", magicType);
                }

                // The event is published after all counters and buffs are updated, so its handlers
                // see the new totals.
                ETModel.Game.EventSystem.Publish(10002, role, price);
            }
        }

        /// <summary>
        /// 记录交易状态，仅正式商品可改变
        /// </summary>
        public static void RecordRealCharged(this ChargeComponent self, Role role, int price, int realPrice, int mode = 0, int magicType = 0)
        {
            // Adds realPrice to the real totals, increments TotalTimes and stamps the local time
            // as the last charge time.
            role.Daily.RealCharge += realPrice;
            role.Charge.RealCharged += realPrice;
            role.Charge.TotalTimes++;
            role.Charge.LastChargeTime = (long)DateMgr.Local.Now;
            // Mode 1 earns gift score only here, mode 0 earns adventure exp, and mode 2 from
            // Consume gets neither.
            if (mode == 1)
            {
                role.Charge.GiftScore += price; // 礼包积分
                role.Charge.GiftPopup = 0; // 礼包弹出次数置零
            }
            else if (mode == 0)
            {
                role.AddAdventureExp(ChargeConfig.GetVipExp(price), "充值", magicType);
            }
            // A first charge is detected after the add: RealCharged equal to realPrice means the
            // total was 0 before. For example, 0 + 30 = 30 is a first charge, while 30 + 30 = 60
            // is not.
            var isFirstCharge = role.Charge.RealCharged == realPrice;
            TA.SetCharge(role, isFirstCharge);
        }

        public static void UpdateFirstChargeVersion(this ChargeComponent self, Role role)
        {
            // The stored version only moves forward. When the world's version is newer, the role
            // adopts it and its per-product counts are reset, so RecordCommonCharge returns 0
            // again and first-purchase extras apply anew.
            if (role.Charge.FirstChargeVersion < GameWorld.I.Misc.FirstChargeVersion)
            {
                role.Charge.FirstChargeVersion = GameWorld.I.Misc.FirstChargeVersion;
                role.Charge.ResetFirstChargedNew();
            }
        }

        private static string BuildLogFrom(string productId, string giftType, int giftId)
        {
            // Picks the label for item and diamond logs. It is the name of the first activity,
            // theme or gift pack config matching the gift type, or the raw gift type when none
            // match. Each card has a fixed label, and any other product keeps the default label.
            var logFrom = "充值";
            if (!string.IsNullOrEmpty(giftType))
            {
                int activityId;
                if ((activityId = ActivitiesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    logFrom = ActivitiesConfigCategory.Instance.Get(activityId).Name;
                }
                else if ((activityId = ThemesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    logFrom = ThemesConfigCategory.Instance.Get(activityId).Name;
                }
                else if ((activityId = GiftPacksConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    logFrom = GiftPacksConfigCategory.Instance.Get(activityId).Name;
                }
                else logFrom = giftType;
            }
            else
                switch (productId)
                {
                    case "m_card":
                        logFrom = "月卡";
                        break;
                    case "s_card":
                        logFrom = "超级月卡";
                        break;
                }

            return logFrom;
        }

        public static void NotifyNewOrder(this ChargeComponent self, string guid)
        {
            // Pushes the role's new orders to its player and does nothing when there are none.
            var ret = OrderComponentSystem.GetNewOrders(OrderComponent.Instance, guid);
            if (ret != null)
            {
                PlayerComponent.Instance.Send(guid, 507, ret);
            }
        }

        public static async ETTask<bool> RepayOrder(this ChargeComponent self, string guid, string billNo, string orderId)
        {
            // Marks the order paid as a manual payment with a paid amount of 0. Only on success is
            // the new order list pushed and true returned.
            if (await OrderComponentSystem.Notify(OrderComponent.Instance, guid, billNo, orderId, "manual", "CNY", 0))
            {
                self.NotifyNewOrder(guid);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Starts RebateAsync without waiting for it, so the caller never sees its result.
        /// </summary>
        public static void TryRebate(this ChargeComponent self, Role role) => self.RebateAsync(role).Coroutine();

        public static async ETTask RebateAsync(this ChargeComponent self, Role role)  
        {
            // Once IsRebated is set, later calls return here without contacting the charge server.
            if (role.SerProfile.IsRebated)
            {
                return;
            }

            var config = RebateConfigCategory.Instance.GetConfig(role.SerProfile.Account);
            if (config == null)
            {
                return;
            }

            var dist = GameServerConfigCategory.Instance.GetDist(role.SerProfile.DistId);
            if (dist == null || !RebateConfig.IsDistSupport(dist.Group, dist.GroupNo))
            {
                return;
            }

            var ret = await InnerCommand.Send(AppType.ChargeServer, 5005, new DData
            {
                ["role"] = role.Guid,
                ["id"] = config.Id
            });

            // A failed call returns before IsRebated is set, so a later TryRebate asks again.
            if (!ErrType.IsSuccess(ret))
            {
                Log.Error($"RebateAsync fail with error: {ErrType.GetErrorDesc(ret)}");
                return;
            }

            // Any successful reply marks the role as rebated, even when succ is false. Only succ
            // true logs the rebate and mails its bonus.
            role.SerProfile.IsRebated = true;

            var success = ret.QueryBoolean("succ");

            if (success)
            {
                //返利写Log
                LogUtil.LogRebate(role, config.Id);

                MailComponentSystem.Post(
                    Mail.Personal.Create("返利发放", "感谢指挥官参与游戏的先行测试，以下是正式服返利奖励：")
                        .SetAttach(config.GetBonusInfos(), "返利", false)
                    , role.Guid);
            }
        }

        public static void Consume(this ChargeComponent self, Role role, DData args)
        {
            // Rebuilds the receipt from mail charge data, applies Consume, then reports the
            // consumption to the charge server when refunds are enabled.
            var receipt = PayReceipt.FromMail(args);
            self.Consume(role, receipt);
            self.NotifyConsumed(role, receipt);
        }

        /// <summary>
        /// notify server order consumed
        /// </summary>
        public static void NotifyConsumed(this ChargeComponent self, Role role, in PayReceipt receipt)
        {
            // Runs fire-and-forget and only when VER.SupportRefund is set. That is the same switch
            // that makes CHARGE_FINISH_ORDER deliver by mail.
            if (VER.SupportRefund)
                OnOrderConsumed(role, receipt.BillNo, receipt.OrderId).Coroutine();
        }

        internal static async ETVoid OnOrderConsumed(Role role, string billNo, string orderId)
        {
            // A failed report is not retried here; it is tracked through Log_ChargeOper with the
            // bill number, the order id and the error text.
            var ret = await InnerCommand.Send(AppType.ChargeServer, 5006, new DData("billNo", billNo));

            if (!ErrType.IsSuccess(ret))
            {
                Log_ChargeOper.Track(role, 502, billNo, orderId, ErrType.GetErrorDesc(ret));
            }
        }

        public static async ETTask<DData> CMD_CHARGE_BY_VOUCHER(this ChargeComponent self, Role role, DData args)
        {
            // Refused at once when vouchers are not supported.
            if (!App.SupportVoucher) return ResponseUtil.CommonError("Charge_BadMethod");
            var pid = args.QueryString("p");
            var giftType = args.QueryString("t");
            var giftId = args.QueryInt("i");
            var currency = args.QueryString("c");
            var gift = ChargeConfigCategory.Instance.GetProduct(pid);
            if (gift == null) return ResponseUtil.CommonError("Charge_BadProduct");
            // CheckBuyByVoucher runs the purchase limit checks and then the voucher balance check.
            var code = self.CheckBuyByVoucher(role, currency, pid, giftType, giftId);
            if (code != null) return ResponseUtil.CommonError(code);

            // This order data only describes the purchase for the finish log; no order is
            // registered.
            var product = BuildFakeOrder(currency, gift.GetVoucher(currency), pid, giftType, giftId);
            // The diamond balance is read before the voucher is spent and the goods are given, so
            // the finish log gets the value from before the purchase.
            var cash = role.Profile.Diamond;
            role.UseVoucher(gift.GetVoucher(currency), BuildLogFrom(pid, giftType, giftId));

            // IsFakePay makes GiveGoods add to FakeCharged and makes RecordCharged skip the
            // real-charge record. ShipViaMail is false, so the goods are granted directly and
            // recorded at once.
            var receipt = new PayReceipt { Product = pid, GiftType = giftType, GiftId = giftId, IsFakePay = true };
            self.GiveGoods(role, ref receipt);
            TA.LogOrderFinish(role, string.Empty, cash, product);

            await ETTask.CompletedTask;
            return ResponseUtil.Success;
        }

        private static DData BuildFakeOrder(string currency, int price, string product, string giftType, int giftId)
        {
            var data = new DData();
            data.Set("payc", currency);
            // paid stores the price times 100; for example, a voucher price of 6 becomes 600.
            data.Set("paid", price * 100);
            data.Set("product", product);
            data.Set("giftt", giftType);
            data.Set("gifti", giftId);
            return data;
        }

        public static async ETTask<DData> CMD_CHARGE_BUILD_ORDER(this ChargeComponent self, Role role, DData args)
        {
            var store = args.QueryString("s");
            var pid = args.QueryString("p");
            var giftType = args.QueryString("t");
            var giftId = args.QueryInt("i");
            var currency = args.QueryString("c");

            var discount = args.QueryBoolean("d"); //前端返回这个参数表明，用户购买的时候，放弃了代金券

            var gift = ChargeConfigCategory.Instance.GetProduct(pid);
            if (gift == null) return ResponseUtil.CommonError("Charge_BadProduct");

            // Limits are checked before the free, voucher and paid handling.
            var code = self.CheckBuy(role, pid, giftType, giftId);
            if (code != null) return ResponseUtil.CommonError(code);

            // Free products are delivered at once as voucher-style receipts without registering an
            // order, and the reply carries free true.
            if (gift.IsFree)
            {
                var receipt = new PayReceipt { Product = pid, GiftType = giftType, GiftId = giftId, IsFakePay = true};
                self.GiveGoods(role, ref receipt);
                return new DData { ["free"] = true };
            }

            // Unless vouchers are unsupported or the client set d, a sufficient voucher balance is
            // answered with voucher true instead of an order. In beta mode a shortfall is an error
            // rather than a fall-through to paid ordering.
            if (App.SupportVoucher && !discount)
            {
                if (role.CheckVoucher(gift.GetVoucher(currency)))
                    return new DData { ["voucher"] = true };
                if (App.Options.IsBetaMode)
                    return ResponseUtil.CommonError("NotEnough_Voucher");
            }

            // Paid ordering also needs charging enabled and rejects users whose app id is 1999.
            if (!VER.EnableCharge || role.Player.User.AppId == 1999) return ResponseUtil.CommonError("NotOpen");
            //此时客户端下初始化及登录流程均已完成，下面开始注册订单
            return await OrderComponentSystem.Register(OrderComponent.Instance, role, store, currency, gift, giftType, giftId);
        }

        // from 客户端
        public static async ETTask<DData> CHARGE_FINISH_ORDER(this ChargeComponent self, Role role, DData args)
        {
            var billNo = args.QueryString("billNo");
            // An empty bill number and an order that Verify does not return both end in the
            // generic error below.
            if (!string.IsNullOrEmpty(billNo))
            {
                var order = await OrderComponentSystem.Verify(OrderComponent.Instance, role, billNo);
                if (order != null)
                {
                    var cash = role.Profile.Diamond;
                    // The receipt is built from the verified order's stored fields. ShipViaMail
                    // follows VER.SupportRefund, so with refunds enabled the goods arrive as mail
                    // and are recorded only when Consume runs.
                    var receipt = new PayReceipt
                    {
                        Store = order.QueryString("store"),
                        Product = order.QueryString("product"),
                        GiftType = order.QueryString("giftt"),
                        GiftId = order.QueryInt("gifti"),
                        OrderId = order.QueryString("orderId"),
                        BillNo = billNo,
                        IsFakePay = false,
                        ShipViaMail = VER.SupportRefund,
                    };
                    self.GiveGoods(role, ref receipt);
                    TA.LogOrderFinish(role, billNo, cash, order);

                    return ResponseUtil.Success;
                }
            }

            return ResponseUtil.CommonError();
        }

        // from 客户端
        public static async ETTask<DData> CHARGE_QUERY_ORDERS(this ChargeComponent self, Role role, DData args)
        {
            // When there are no new orders, the reply is plain Success.
            var data = OrderComponentSystem.GetNewOrders(OrderComponent.Instance, role.Guid);
            await ETTask.CompletedTask;
            return data == null ? ResponseUtil.Success : data;
        }

        public static async ETTask<DData> CHARGE_FAKE_NOTIFY(this ChargeComponent self, Role role, DData args)
        {
            // The store is chosen by the request; an unknown store name gives Charge_BadStore.
            var store = StoreComponent.Instance.Get(args.QueryString("store"));
            if (store != null)
            {
                return await store.ClientNotify(role, args);
            }
            else return ResponseUtil.CommonError("Charge_BadStore");
        }

        public static async ETTask<DData> CHARGE_HIVE_VERIFY(this ChargeComponent self, Role role, DData args)
        {
            // Both hive commands pass the request to ClientNotify of the store named hive, and so
            // behave the same.
            var store = StoreComponent.Instance.Get("hive");
            if (store != null)
            {
                return await store.ClientNotify(role, args);
            }
            else return ResponseUtil.CommonError("Charge_BadStore");
        }

        public static async ETTask<DData> CHARGE_HIVE_RESTORE(this ChargeComponent self, Role role, DData args)
        {
            var store = StoreComponent.Instance.Get("hive");
            if (store != null)
            {
                return await store.ClientNotify(role, args);
            }
            else return ResponseUtil.CommonError("Charge_BadStore");
        }

        // from account server
        public static async ETTask<DData> CMD_C2G_NOTIFY_CHARGED(this ChargeComponent self, DData args)
        {
            var guid = args.QueryString("guid");
            var billNo = args.QueryString("billNo");
            var orderId = args.QueryString("orderId");
            var paymode = args.QueryString("paymode");
            var currency = args.QueryString("currency");
            var paid = args.QueryInt("paid");
            var sign = args.QueryString("sign");
            // The signature is recomputed from the six fields. A mismatch is logged and answered
            // with Success, and no order is changed.
            var checksum = StoreComponent.Instance.MakeChecksum(guid, billNo, orderId, paymode, currency, paid);
            if (checksum != sign)
            {
                Log.Warning($"CMD_C2G_NOTIFY_CHARGED: bad order sign with args({args})");
                return ResponseUtil.Success;
            }

            // The player is pushed the new orders only when Notify reports a change.
            if (await OrderComponentSystem.Notify(OrderComponent.Instance, guid, billNo, orderId, paymode, currency, paid))
            {
                self.NotifyNewOrder(guid);
            }

            return ResponseUtil.Success;
        }


        // from 客户端
        public static async ETTask<DData> CMD_P2G_STORE_REFUND(this ChargeComponent self, DData args)
        {
            var role = args.QueryString("role");
            // A role is required, and at least one of billNo or orderId must be present.
            if (string.IsNullOrEmpty(role)) return ResponseUtil.CommonError("Data_Error");

            //删除已退款的充值邮件统一往AccountR请求，仅处理充值礼包的奖励
            var billNo = args.QueryString("billNo");
            var orderId = args.QueryString("orderId");
            if (string.IsNullOrEmpty(billNo) && string.IsNullOrEmpty(orderId))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            // Reads the role's mails starting from index 0 and handles the first charge mail whose
            // receipt matches a given orderId or billNo.
            var data = await MailComponentSystem.ReadRangeAsync(MailComponent.Instance, role, 0);
            if (data.Datas != null)
                foreach (var kv in data.Datas)
                {
                    var mail = MailData.Restore(kv.Key, kv.Value);
                    if (mail.IsCharge)
                    {
                        var receipt = PayReceipt.FromMail(mail.Charge);
                        if ((!string.IsNullOrEmpty(orderId) && receipt.OrderId == orderId) || (!string.IsNullOrEmpty(billNo) && receipt.BillNo == billNo))
                        {
                            // Any error from the rollback is returned at once, and the charge
                            // server is not asked to refund.
                            var err = await ProcessRefundMail(role, mail, receipt);
                            if (err != null) return ResponseUtil.CommonError(err);

                            // When only orderId was given, the matching receipt's billNo is copied
                            // into args so the charge server request carries it. If no mail
                            // matches, args are forwarded unchanged.
                            if (!string.IsNullOrEmpty(billNo)) break;
                            args.Set("billNo", receipt.BillNo);
                            break;
                        }
                    }
                }

            return await InnerCommand.Send(AppType.ChargeServer, 5007, args);
        }

        /// <summary>
        /// 充值邮件退款前置处理（必须登录处理）
        /// </summary>
        /// <param name="guid">玩家ID</param>
        /// <param name="mail">原有邮件信息</param>
        /// <returns>错误说明</returns>
        internal static async ETTask<string> ProcessRefundMail(string guid, MailData mail, PayReceipt receipt)
        {
            // A mail whose attachments were already claimed returns Charge_Confirm_Receipt, and
            // nothing is rolled back.
            if (mail.HasAttach && mail.IsAttachRead)
            {
                return "Charge_Confirm_Receipt";
            }

            // 从账号服外强制读取玩家数据
            var player = await PlayerComponent.Instance.GetOrLoad(RadixHelper.UID(guid));
            if (player == null) return "User_Player_Not_Found";

            // 清除已读取的附件信息
            if (mail.HasAttach)
            {
                // The deletion runs through PlayerSystem.Run, where RollbackBonusAsync reads the
                // mail again by its IID. A claim made after the earlier snapshot still stops the
                // refund through msg.
                var result = await PlayerSystem.Run(player, (r, args) => RollbackBonusAsync(r, mail.IID, args), "RefundAsync");
                var msg = result.QueryString("msg");
                if (!string.IsNullOrEmpty(msg)) return msg;
            }

            // 退还附件
            ChargeComponentSystem.Refund(ChargeComponent.Instance, player.Role, receipt);
            return null;
        }

        /// <summary>
        /// 删除未领取附件的充值邮件
        /// </summary>
        internal static async ETTask RollbackBonusAsync(Role role, long index, DData result)
        {
            // A missing mail and a claimed one both set msg, which ProcessRefundMail returns as
            // the error.
            var mail = await MailComponentSystem.GetMailAsync(MailComponent.Instance, role, index);
            if (mail != null && !mail.IsAttachRead)
            {
                await MailComponentSystem.DeleteMailAsync(MailComponent.Instance, role, mail);
            }
            else
            {
                result.Set("msg", "Charge_Confirm_Receipt");
            }
        }

        // from 客户端
        public static async ETTask<DData> CMD_P2G_STORE_REPAY(this ChargeComponent self, DData args)
        {
            var role = args.QueryString("role");
            // Only the role and one of billNo or orderId are checked before args are forwarded
            // unchanged to the charge server.
            if (string.IsNullOrEmpty(role)) return ResponseUtil.CommonError("Data_Error");

            var billNo = args.QueryString("billNo");
            var orderId = args.QueryString("orderId");
            if (string.IsNullOrEmpty(billNo) && string.IsNullOrEmpty(orderId))
            {
                return ResponseUtil.CommonError("Data_Error");
            }

            return await InnerCommand.Send(AppType.ChargeServer, 5008, args);
        }


        /// <summary>
        /// 检查是否可进入充值流程，精确校验限购
        /// </summary>
        public static string CheckBuy(this ChargeComponent self, Role role, string productId, string giftType = null, int giftId = 0)
        {
            // null allows the purchase and any other value is an error code. An empty product id
            // returns string.Empty, which is non-null and so stops callers that test for null.
            if (string.IsNullOrEmpty(productId)) return string.Empty;

            if (ChargeConfigCategory.Instance.GetProduct(productId) == null)
            {
                return "Charge_BadProduct";
            }

            // A gift type is decided entirely by the first matching config's own check, and a gift
            // type no config knows is rejected.
            if (!string.IsNullOrEmpty(giftType))
            {
                int activityId;
                if ((activityId = ActivitiesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    return ActivityComponentSystem.CheckCharge(ActivityComponent.Instance, role, activityId, giftId, giftType, productId);
                }

                if ((activityId = ThemesConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    return ThemeComponentSystem.CheckCharge(ThemeComponent.Instance, role, activityId, giftId, giftType, productId);
                }

                if ((activityId = GiftPacksConfigCategory.Instance.GetIDByGiftType(giftType)) != 0)
                {
                    return GiftPackComponentSystem.CheckBuy(GiftPackComponent.Instance, role, activityId, giftId, product: productId);
                }

                return "Charge_BadGiftType";
            }
            switch (productId)
            {
                case "m_card":
                    // A mailed card that has not yet been consumed keeps its pending flag set,
                    // which blocks another purchase of the same card.
                    if (role.Charge.IsVipBuy(1)) return "Activity_RepeatMail";
                    break;
                case "s_card":
                    if (role.Charge.IsVipBuy(2)) return "Activity_RepeatMail";
                    break;
            }

            return null;
        }

        public static string CheckBuyByVoucher(this ChargeComponent self, Role role, string currency, string productId, string giftType = null, int giftId = 0)
        {
            var code = self.CheckBuy(role, productId, giftType, giftId);
            if(code != null) return code;

            // gift cannot be null here, because CheckBuy returns null only after GetProduct has
            // found the product.
            var gift = ChargeConfigCategory.Instance.GetProduct(productId);
            if (!role.CheckVoucher(gift.GetVoucher(currency)))
                return "NotEnough_Voucher";
            return null;
        }
    }
}
