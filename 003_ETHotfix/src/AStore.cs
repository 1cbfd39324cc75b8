/*
 * Base for payment stores. A store registers a bill with the charge server before payment, then
 * later verifies the payment notification against the stored order. RegisterCore sends the bill
 * request and builds the local order from the bill number, price and sandbox flag returned. It
 * then fills in the client reply and signs it last. Verify runs a fixed chain of checks that ends
 * in the store's CheckBill. UpdateBill lets subclasses write a payment outcome and recompute the
 * checksum that Verify compares. The mall methods validate, grant, book or refund products of the
 * store's optional mall category.
 */
using ETModel;
using MongoDB.Driver;

namespace ETHotfix
{
    public abstract class AStore : IStore
    {
        /// <summary>
        /// Callback address for payment notifications, set once in the constructor.
        /// </summary>
        protected readonly string NotifyUrl;

        public abstract string Name { get; }

        protected abstract bool CheckSign(DData args);

        protected abstract string GetBillNo(DData args);

        protected abstract ETTask<string> CheckBill(OrderLog order, DData args);

        /// <summary>
        /// Built from the proxy server's HTTP address, then /store/ and the store's Name, so
        /// StoreEmall ends in /store/emall. Name is read during base construction, so an override
        /// must not depend on fields set in a subclass constructor.
        /// </summary>
        public AStore() => this.NotifyUrl = App.Config.ProxyServer.HttpAddress + "/store/" + this.Name;

        public virtual bool Available => true;

        /// <summary>
        /// Null by default, which makes GetMallProducts return null and RegisterMall fail with
        /// Charge_BadStore.
        /// </summary>
        public virtual EmallConfigCategory MallCategory => (EmallConfigCategory) null;

        /// <summary>
        /// Only when this is true does RegisterCore add notifyUrl to its reply.
        /// </summary>
        protected virtual bool SupportClientNotify => false;

        public virtual bool CheckAvailable(Role role) => this.Available;

        /// <summary>
        /// Gives the charge server's inner address in encrypted form; RegisterCore sends it to the
        /// client as the extend field.
        /// </summary>
        protected static string GetChargeSever()
        {
            var server = App.Config.ChargeServer;
            return Security.Encrypt64(server.InnerAddress);
        }

        /// <summary>
        /// Registrations outside the mall pass pay 0 and no order id or account.
        /// </summary>
        public ETTask<DData> Register(Role role, string currency, string product, int price, string giftType, int giftId) => this.RegisterCore(role, currency, product, price, 0, giftType, giftId);

        protected async ETTask<DData> RegisterCore(
             Role role,
             string currency,
             string product,
             int price,
             int pay,
             string giftType,
             int giftId,
             string orderId = null,
             string account = null)
        {
            // The sandbox flag comes from the role's server profile. The local order later uses
            // the flag echoed back by the charge server.
            var sandbox = role.SerProfile.IsSandbox;
            DData data = await RegisterBillNo(role, currency, product, giftType, giftId, price, pay, orderId, account, sandbox);
            
            // A failed registration is returned unchanged: no local order is built and none of the
            // reply fields below are added.
            if(!ErrType.IsSuccess(data))
            {
                return data;
            }

            // The local order takes the bill number, price and sandbox flag from the charge
            // server's reply, not from the request values.
            await OrderComponentSystem.Build(
                SingleComponent<OrderComponent>.Instance,
                role,
                this.Name,
                data.QueryString("billNo"),
                product,
                currency,
                data.QueryInt("price"),
                giftType,
                giftId,
                data.QueryBoolean("sandbox"));
            if (SupportClientNotify)
                data.Set("notifyUrl", this.NotifyUrl);
            data.Set("extend", AStore.GetChargeSever());
            // Roles without a user map the product with app id 0.
            string remoteProduct = this.ToRemoteProduct(role.Player.User?.AppId ?? 0, product);
            data.Set("product", remoteProduct);
            data.Set("currency", currency);
            // Signing runs after every reply field is set, so an override signs the final data;
            // the default only sets an empty sign.
            this.SignBillNo(role, data);
            return data;
        }

        protected virtual string ToRemoteProduct(int appId, string product)
        {
            return ChargeConfig.ToRemoteProduct(product);
        }

        /// <summary>
        /// By default both product mappings only delegate to ChargeConfig and do not use appId.
        /// </summary>
        protected virtual string ToLocalProduct(int appId, string remoteProduct)
        {
            return ChargeConfig.ToLocalProduct(remoteProduct);
        }

        protected virtual void SignBillNo(Role role, DData data) => data.Set("sign", string.Empty);

        protected async ETTask<DData> RegisterBillNo(
            Role role,
            string currency,
            string product,
            string giftType,
            int giftId,
            int price,
            int pay,
            string orderId,
            string account,
            bool isSandbox)
        {
            string af = null;
            string cf = null;
            // Account and channel parsed from the account argument are used only where the
            // player's own values are null.
            if (!string.IsNullOrEmpty(account))
            {
                af = ChannelHelper.GetAccount(account);
                cf = ChannelHelper.GetChannel(account);
            }
            var dist = App.DistId;
            // Capacity 13 matches the thirteen fields set below.
            var lData = new DData(13);
            lData.Set("account", role.Player.AccountR ?? af);
            lData.Set("channel", role.Player.Channel ?? cf);
            lData.Set("guid", role.Guid);
            lData.Set("name", role.Name);
            lData.Set("dist", dist);
            lData.Set("currency", currency);
            lData.Set("product", product);
            lData.Set("giftt", giftType);
            lData.Set("gifti", giftId);
            lData.Set("price", price);
            lData.Set("pay", pay);
            lData.Set("orderId", orderId);
            lData.Set("sandbox", isSandbox);
            // Command 5001 goes to the charge server, and its reply is returned as is;
            // RegisterCore reads billNo, price and sandbox from it.
            DData dData = await InnerCommand.Send(AppType.ChargeServer, (ushort) 5001, lData);
            return dData;
        }

        /// <summary>
        /// Returns a JSON code string from RESULT: 1 unavailable, 2 null args, 3 bad sign, 4
        /// missing bill number or order, 5 checksum mismatch, 0 already handled, 99 on any
        /// exception. Otherwise it returns whatever CheckBill returns.
        /// </summary>
        public virtual async ETTask<string> Verify(DData args)
        {
            try
            {
                if (!this.Available)
                {
                    this.Trace("No Available.");
                    return this.RESULT(1);
                }
                if (args == null)
                {
                    this.Trace("Argument is null.");
                    return this.RESULT(2);
                }
                if (!this.CheckSign(args))
                    return this.RESULT(3);
                string billNo = this.GetBillNo(args);
                // An empty bill number gets the same code 4 as a bill that has no stored order.
                if (string.IsNullOrEmpty(billNo))
                {
                    this.Trace("Bill {0} not exist.", billNo);
                    return this.RESULT(4);
                }
                OrderLog log = await SingleComponent<ChargeServerComponent>.Instance.QueryAsync(billNo);
                if (log == null)
                {
                    this.Trace("Bill {0} not exist.", billNo);
                    return this.RESULT(4);
                }
                // The checksum is recomputed from the stored order's fields, so an order whose
                // fields no longer match its saved checksum is rejected here.
                string str = SingleComponent<ChargeServerComponent>.Instance.MakeChecksum(log);
                if (str != log.Checksum)
                {
                    this.Trace("Bill {0} bad checksum({1}/{2}).", billNo , log.Checksum , str);
                    return this.RESULT(5);
                }
                // A bill that is no longer pending answers success without calling CheckBill, so a
                // repeated notification for a handled bill stops here.
                if (log.State != 0)
                {
                    this.Trace("Bill {0} already handled with state({1}).", billNo, log.State);
                    return this.RESULT(0);
                }
                string result = await this.CheckBill(log, args);
                return result;
            }
            catch (System.Exception ex)
            {
                // Exceptions from any check or from CheckBill are logged with the arguments and
                // answered with code 99.
                ETModel.Log.Error((string) $"Store({Name}) verify fail, with args: {args}\n, with exception:{ex}");
                return this.RESULT(99);
            }
        }

        /// <summary>
        /// These calls throw NotSupportedException unless a store overrides them.
        /// </summary>
        public virtual ETTask<DData> ClientNotify(Role role, DData args) => throw new System.NotSupportedException();

        public virtual ETTask<string> Reward(DData args) => throw new System.NotSupportedException();

        public virtual ETTask<DData> Refund(Role role, DData args) => throw new System.NotSupportedException();

        public virtual System.Collections.Generic.List<DData> GetMallProducts(Role role, DData args)
        {
            EmallConfigCategory mallCategory = this.MallCategory;
            if (mallCategory == null)
            {
                return null;
            }
            // Capacity is the full category size, though only products visible to the role are
            // added.
            System.Collections.Generic.List<DData> lstData = new System.Collections.Generic.List<DData>(mallCategory.Count);
            foreach (var configData in mallCategory.Values)
            {
                if (configData.IsVisible(role))
                {
                    DData lData = new DData(3);
                    lData.Set("id", configData.ProductId);
                    lData.Set("name", configData.Name);
                    lData.Set("price", configData.Price);
                    lstData.Add(lData);
                }
            }
            return lstData;
        }

        public async ETTask<DData> RegisterMall(Role role, DData args)
        {
            EmallConfigCategory mallCategory = this.MallCategory;
            if (mallCategory == null)
                return ResponseUtil.CommonError("Charge_BadStore");
            string product = args.QueryString("product");
            EmallConfig emallConfig = mallCategory.GetProduct(product);
            if (emallConfig == null || emallConfig.Disable)
                return ResponseUtil.CommonError("Charge_BadProduct");
            int price = args.QueryInt("price");
            string currency = args.QueryString("currency");
            // The client price is checked only when it is positive. The registered price always
            // comes from the config for the given currency, so a request with price 0 registers
            // the configured cents.
            if (price > 0 && price != emallConfig.GetPriceCents(currency))
                return ResponseUtil.CommonError("Charge_BadPrice");
            int pay = args.QueryInt("pay");
            string orderId = args.QueryString("orderId");
            string account = args.QueryString("account");
            // Mall bills register with gift type emall and the config's Id as gift id.
            return await this.RegisterMallCore(role, currency, emallConfig.ProductId, emallConfig.GetPriceCents(currency), pay, emallConfig.Id, orderId, account);
        }

        /// <summary>
        /// Grants a paid mall product and assumes MallCategory is set. If the role has hit the
        /// product's limit, an expiry mail replaces the goods and nothing is recorded. Otherwise
        /// the bonus list is mailed and the purchase recorded. The ShipViaMail path also sends the
        /// charge-finish notice and attaches the receipt, and only the other path calls ConsumeMall
        /// here.
        /// </summary>
        public void BonusMall(Role role, in PayReceipt receipt)
        {
            string product = receipt.Product;
            EmallConfig emallConfig = this.MallCategory.GetProduct(product);
            if (emallConfig == null)
            {
                ETModel.Log.Error("Can't find emall product data of " + product);
            }
            else
            {
                if (emallConfig.IsLimit(role))
                {
                    if (receipt.ShipViaMail)
                    {
                        ChargeComponentSystem.SendChargeFinish(role);
                        MailComponentSystem.Post(ETModel.Mail.Personal.Create(EmallConfig.GetExpiredTitle(), EmallConfig.GetExpiredContent(receipt.OrderId, emallConfig.Name)).SetCharge(receipt.ToMail()), role.Guid);
                    }
                    else
                        MailComponentSystem.Post(ETModel.Mail.Personal.Create(EmallConfig.GetExpiredTitle(), EmallConfig.GetExpiredContent(emallConfig.Name)).SetImportant(), role.Guid);
                }
                else
                {
                    DData[] bonusList = emallConfig.GetBonusList();
                    if (receipt.ShipViaMail)
                    {
                        if (bonusList != null && bonusList.Length != 0)
                        {
                            ChargeComponentSystem.SendChargeFinish(role);
                            MailComponentSystem.Post(ETModel.Mail.Personal.Create(emallConfig.Title, emallConfig.Content).SetAttach(bonusList , "离线商城").SetCharge(receipt.ToMail()), role.Guid);
                        }
                    }
                    else
                    {
                        if (bonusList != null && bonusList.Length != 0)
                            MailComponentSystem.Post(ETModel.Mail.Personal.Create(emallConfig.Title, emallConfig.Content).SetAttach(bonusList, "离线商城").SetImportant(), role.Guid);
                        this.ConsumeMall(role, emallConfig);
                    }
                    // The purchase counts toward the limit even when the bonus list is empty.
                    emallConfig.Record(role);
                }
            }
        }

        public void ConsumeMall(Role role, in PayReceipt receipt)
        {
            string product = receipt.Product;
            EmallConfig emallConfig = this.MallCategory.GetProduct(product);
            if (emallConfig == null)
                ETModel.Log.Error("Can't find emall product data of " + product);
            else
                this.ConsumeMall(role, emallConfig);
        }

        /// <summary>
        /// Voucher products book a real charge; other products use RecordCharged with its flag
        /// false. Both pass the config price and voucher.
        /// </summary>
        private void ConsumeMall(Role role, EmallConfig config)
        {
            if (config.IsVoucher)
                SingleComponent<ChargeComponent>.Instance.RecordRealCharged(role, config.Price, config.GetVoucher());
            else
                SingleComponent<ChargeComponent>.Instance.RecordCharged(role, config.Price, config.GetVoucher(), false);
        }

        public void RefundMall(Role role, in PayReceipt receipt)
        {
            string product = receipt.Product;
            EmallConfig emallConfig = this.MallCategory.GetProduct(product);
            if (emallConfig == null)
                ETModel.Log.Error("Can't find emall product data of " + product);
            else
                emallConfig.Refund(role);
        }

        /// <summary>
        /// The default passes gift type emall; subclasses may override it to change how mall bills
        /// register.
        /// </summary>
        protected virtual ETTask<DData> RegisterMallCore(
            Role role,
            string currency,
            string product,
            int price,
            int pay,
            int giftId,
            string orderId,
            string account)
        {
            return this.RegisterCore(role, currency, product, price, pay, "emall", giftId, orderId, account);
        }

        /// <summary>
        /// Writes a payment outcome to the order in memory and in the charge database, then logs
        /// the change and delivers the order on state 1.
        /// </summary>
        protected async ETTask UpdateBill(OrderLog order, string orderId, string payMode, string currency, int paid, int state, string memo = null)
        {
            order.OrderId = orderId;
            order.PayMode = payMode;
            order.DealCurrency = currency;
            order.DealPrice = paid;
            order.State = state;
            order.Memo = memo;
            order.Time = DateMgr.Game.NowFormat;
            // The checksum is recomputed after every field changes, so the later comparison in
            // Verify matches the new values.
            order.Checksum = SingleComponent<ChargeServerComponent>.Instance.MakeChecksum(order);
            // The filter also requires State 0, so the database row changes only while the order
            // is still pending.
            await Mongo.Charge.UpdateAsync(
                (System.Linq.Expressions.Expression<System.Func<OrderLog , bool>>)(x => x.Id == order.Id && x.State == 0),
                OrderLog.Updater.Set<string>((System.Linq.Expressions.Expression<System.Func<OrderLog, string>>)(x => x.OrderId), order.OrderId).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, string>>)(x => x.DealCurrency), order.DealCurrency).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, int>>)(x => x.DealPrice), order.DealPrice).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, string>>)(x => x.PayMode), order.PayMode).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, int>>)(x => x.State), order.State).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, string>>)(x => x.Memo), order.Memo).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, string>>)(x => x.Time), order.Time).Set((System.Linq.Expressions.Expression<System.Func<OrderLog, string>>)(x => x.Checksum), order.Checksum));
            // Operation code 102 logs the change with the order's guid, bill number, external
            // order id and new state.
            OrderOperLog.Log(102, order.Guid, order.BillNo, orderId, state.ToString());
            if (state == 1)
                SingleComponent<ChargeServerComponent>.Instance.Delivery(order);
        }

        /// <summary>
        /// Formats a code as JSON; code 4 gives {"code": 4}.
        /// </summary>
        protected virtual string RESULT(int code) => $"{{\"code\": {code}}}";

        // The codes a store's CheckBill and RESULT name; each is its ErrorCode.
        protected const int RESULT_OK = ErrorCode.Success;
        protected const int RESULT_BAD_ARGS = ErrorCode.Argument;
        protected const int RESULT_BAD_SIGN = ErrorCode.Signature;
        protected const int RESULT_BAD_BILLNO = ErrorCode.NotExist;
        protected const int RESULT_BAD_PRODUCT = ErrorCode.Product;
        protected const int RESULT_BAD_PRICE = ErrorCode.Price;
        protected const int RESULT_SERVER_ERROR = ErrorCode.System;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        protected void Trace(string msg) => Tracer.Store.Trace(this.Name, msg);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        protected void Trace(string format, params object[] args) => Tracer.Store.Trace(this.Name, format, args);

        /// <summary>
        /// The explicit IStore members forward to the public methods and pass the receipt by
        /// reference.
        /// </summary>
        void IStore.BonusMall(Role role, in  PayReceipt receipt) => this.BonusMall(role, in receipt);

        void IStore.ConsumeMall(Role role, in  PayReceipt receipt) => this.ConsumeMall(role, in receipt);

        void IStore.RefundMall(Role role, in  PayReceipt receipt) => this.RefundMall(role, in  receipt);

        /// <summary>
        /// Verify passes these same values as literals, and the RESULT constants map onto them.
        /// </summary>
        public class ErrorCode
        {
            public const int Success = 0;
            public const int NoAvailable = 1;
            public const int Argument = 2;
            public const int Signature = 3;
            public const int NotExist = 4;
            public const int Checksum = 5;
            public const int Product = 6;
            public const int Price = 7;
            public const int StatusFailure = 8;
            public const int System = 99;
        }
    }
}
