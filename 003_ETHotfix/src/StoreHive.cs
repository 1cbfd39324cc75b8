/*
 * Verifies store purchases through a remote receipt-verification service and checks the resulting
 * payment callbacks against stored orders. ClientNotify posts the client's bypassInfo to the
 * verify URL, checks the result and cancel state, and decrypts the returned iap payload. It then
 * adds the market id, market product id and transaction id, and forwards the data by HTTP GET to
 * NotifyUrl. CheckBill checks a callback against the order: known market, matching product,
 * currency, price and bill number. Only then does UpdateBill mark it paid, with the market's app
 * key as pay mode. Local and remote product ids are converted with a package prefix taken from
 * s_Key2AppId.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// HIVE支付
    /// </summary>
    public class StoreHive : AStore
    {
        private const string APP_SECRET = "YOUR_HIVE_APP_SECRET";

        private const string VERIFY_URL = "https://hiveiap-verify.qpyou.cn/api_v4/verify";
        private const string VERIFY_SANDBOX_URL = "https://sandbox-hiveiap-verify.qpyou.cn/api_v4/verify";
        
        public StoreHive()
        {

        }

        public override string Name { get { return "hive"; } }

        /// <summary>
        /// Maps an app key to the package prefix used in remote product ids. App keys not listed
        /// here fall back to the base product mapping.
        /// </summary>
        public static Dictionary<int, string> s_Key2AppId = new Dictionary<int, string> {
            { 22290, "com.example.game.google" },
            { 22291, "com.example.gameapple" },
            { 22292, "com.example.gameone" },
            { 22379, "com.example.gameone_beta" },
            { 22452, "com.example.gamegalaxy" },
        };

        /// <summary>
        /// Maps the market id reported in a callback to an app key. CheckBill rejects markets
        /// missing from this table and stores the app key as the bill's pay mode.
        /// </summary>
        public static Dictionary<int, int> s_Market2AppId = new Dictionary<int, int> {
            { 1, 22291 },
            { 2, 22290 },
            { 4, 22292 },
            { 6, 22452 },
        };

        /// <summary>
        /// Each response body is built once per instance by turning a DData into a string, and
        /// RESULT picks one of them for each result code.
        /// </summary>
        protected readonly string STATE_0 = new DData("result_code", 0, "msg", "OK") + "";
        protected readonly string STATE_1000 = new DData("result_code", 1000, "msg", "未知错误") + "";
        protected readonly string STATE_1001 = new DData("result_code", 1001, "msg", "验签失败") + "";
        protected readonly string STATE_1002 = new DData("result_code", 1002, "msg", "参数异常") + "";
        protected readonly string STATE_1003 = new DData("result_code", 1003, "msg", "金额错误") + "";
        protected readonly string STATE_1005 = new DData("result_code", 1005, "msg", "游戏错误") + "";
        protected readonly string STATE_1007 = new DData("result_code", 1007, "msg", "订单不存在") + "";

        protected readonly string STATE_100 = new DData("code", 100, "message", "Success") + "";
        protected readonly string STATE_400 = new DData("code", 400, "msg", "Request parameter error") + "";
        protected readonly string STATE_401 = new DData("code", 400, "msg", "Request JSON error") + "";
        protected readonly string STATE_200 = new DData("code", 400, "msg", "Invalid user information (CS_CODE)") + "";
        protected readonly string STATE_500 = new DData("code", 400, "msg", "Server processing error") + "";
        protected readonly string STATE_501 = new DData("code", 400, "msg", "DB communication error") + "";

        protected readonly string SUCCESS = "success";

        protected override async ETTask<string> CheckBill(OrderLog order, DData args)
        {
            // A missing price reads as 0, so it only passes the total check when GetPrice also
            // returns 0.
            var price = args.QueryInt("price", 0);
            // An absent currency falls back to the order's own currency, so only an explicit
            // mismatch fails the currency check.
            var currency = args.QueryString("currency", null) ?? order.Currency;
            var total = order.GetPrice();
            var product = args.QueryString("product", null);
            var marketId = args.QueryInt("hiveiap_market_id", 0); // 1苹果,2google play ,4 onestore 6 galaxy store
            var marketPid = args.QueryString("hiveiap_market_pid", null);                                                  // 	각 마켓사업에서 부여하는 상품 고유 ID
                                                                                                                            // appId
            int tAppId;
            // An unknown market ends the check before product, price or bill number are examined,
            // returning the raw code 1.
            if (!s_Market2AppId.TryGetValue(marketId, out tAppId))
            {
                Trace("Bill {0} bad BillNo({1}/{2}=>{3}/{4}):{5}:{6}", order.BillNo, order.Currency, total, currency, price, marketId, marketPid);
                return RESULT(1);
            }
            // The market product id must equal the product parameter exactly, with no prefix
            // mapping applied here.
            if (marketPid != product)
            {
                Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4}):{5}:{6}", order.BillNo, order.Currency, total, currency, price, marketId, marketPid);
                return RESULT(RESULT_BAD_PRODUCT);
            }
            if (currency != order.Currency || total != price)
            {
                Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4}):{5}:{6}", order.BillNo, order.Currency, total, currency, price, marketId, marketPid);
                return RESULT(RESULT_BAD_PRICE);
            }
            // The billNo echoed in the callback must equal the stored order's BillNo; otherwise
            // the raw code 5 is returned.
            if (args.QueryString("billNo", null) != order.BillNo)
            {
                Trace("Bill {0} bad BillNo({1}/{2}=>{3}/{4}):{5}:{6}", order.BillNo, order.Currency, total, currency, price, marketId, marketPid);
                return RESULT(5);
            }
            var extendData = new DData();
            extendData.Set("payTime", args.Query("payTime"));
            var orderId = args.QueryString("hiveiap_transaction_id", null);                                 // order 고유 번호
            // The transaction id becomes the external order id, and the app key is stored as a
            // string pay mode; for example, market 2 gives "22290".
            await UpdateBill(order, orderId, tAppId.ToString(), currency, price, OrderState.Paid, extendData + "");
            return RESULT(RESULT_OK);
        }

        protected override bool CheckSign(DData args)
        {
            return true;
        }

        protected override string GetBillNo(DData args)
        {
            return args.QueryString("billNo", null);
        }

        protected override string ToRemoteProduct(int appId, string product)
        {
            // The remote id is the package prefix, a dot, then the product's KO code converted by
            // ChargeConfig.ToRemoteProduct. The product must exist in ChargeConfigCategory.
            if (s_Key2AppId.TryGetValue(appId, out string tPath))
            {
                var tOrder = ChargeConfigCategory.Instance.GetProduct(product);
                var sPath = tPath + "." + ChargeConfig.ToRemoteProduct(tOrder.KO);
                return sPath;
            }
            return base.ToRemoteProduct(appId, product);
        }

        protected override string ToLocalProduct(int appId, string remoteProduct)
        {
            if (s_Key2AppId.TryGetValue(appId, out string tPath))
            {
                var sPath = tPath + ".";
                // The "prefix." part is stripped when present, so both "prefix.code" and a bare
                // "code" resolve. The code is then looked up with GetOtherProduct, and its
                // ProductId is converted back to local form.
                var product = remoteProduct.StartsWith(sPath) ? remoteProduct.Substring(sPath.Length) : remoteProduct;                
                return ChargeConfig.ToLocalProduct(ChargeConfigCategory.Instance.GetOtherProduct(product).ProductId);
            }
            return base.ToLocalProduct(appId, remoteProduct);
        }

        protected override void SignBillNo(Role role, DData data)
        {
            // The sign is Encrypt64 of "price|billNo|secret"; for example, price 990 and bill B1
            // give Encrypt64 of "990|B1|" followed by APP_SECRET.
            var verification = $"{data.Query("price")}|{data.Query("billNo")}|{APP_SECRET}";
			var hash = Security.Encrypt64(verification);
            data.Set("sign", hash);
            // This runs after sign is set, so the encrypted iapPayload holds the whole data,
            // including the sign.
            data.Set("iapPayload", Security.Encrypt64(data + ""));
        }

        /// <summary>
        /// Codes without a case fall through to STATE_1000.
        /// </summary>
        protected override string RESULT(int code)
        {
            switch (code)
            {
                case RESULT_OK: return STATE_0;
                case RESULT_BAD_SIGN: return STATE_1001;
                case RESULT_BAD_ARGS: return STATE_1002;
                case RESULT_BAD_PRICE: return STATE_1003;
                case RESULT_BAD_BILLNO: return STATE_1007;
                case RESULT_SERVER_ERROR: return STATE_1005;
            }
            return STATE_1000; // 未知错误
        }

        public override async ETTask<DData> ClientNotify(Role role, DData args)
        {
            int tMarketId = 0;
            string tMarketPid = string.Empty;
            string iapPayloadStr = string.Empty;
            string tTransactionID = string.Empty;
            var requestData = new DData("purchase_bypass_info", args.QueryString("bypassInfo", null));
            // Posts {"purchase_bypass_info": bypassInfo} as JSON with APP_SECRET as the bearer
            // token. The sandbox URL is used when App.Options.IsTestMode is set.
            var result = await HttpH.PostJsonBearerAsync(App.Options.IsTestMode ? VERIFY_SANDBOX_URL : VERIFY_URL, APP_SECRET, requestData + "");            
            // An empty or null reply skips every check and returns the client's args unchanged,
            // the same outcome as a successful verification.
            if (!string.IsNullOrEmpty(result))
            {
                try
                {
                    var json = new DData(result);
                    var code = json.QueryInt("result", 0);
                    var result_msg = json.QueryString("result_msg", null);
                    var state = json.QueryInt("hiveiap_purchase_cancel_state", 0);
                    // A non-zero result or a non-zero cancel state is reported as
                    // RECHARGE_HIVE_<code>. For example, result 3 gives RECHARGE_HIVE_3, and a
                    // cancelled purchase with result 0 gives RECHARGE_HIVE_0.
                    if (code != 0 || state != 0)
                    {
                        Trace($"[{Name}] verify fail: {role.Guid} {nameof(ClientNotify)} : {code}-{result_msg}");
                        return ResponseUtil.CommonError(GetErrorMsg(code));
                    }
                    // If the result is 0 but the message is not "success", the purchase is logged
                    // as already shipped and args are returned without notifying.
                    if (result_msg != SUCCESS)
                    {
                        Trace($"[{Name}] Shipped, repeated verification:" + result);
                        return args;
                    }
                    iapPayloadStr = json.QueryString("hiveiap_iap_payload", null);
                    tMarketPid = json.QueryString("hiveiap_market_pid", null);
                    tMarketId = json.QueryInt("hiveiap_market_id", 0);
                    tTransactionID = json.QueryString("hiveiap_transaction_id", null);
                }
                catch (Exception e)
                {
                    // Any failure to parse the verify reply is reported to the client as
                    // Charge_BadProduct.
                    Trace($"[{Name}] {role.Guid} {nameof(ClientNotify)} e: {result}----{e.Message}\n{e.StackTrace}");
                    return ResponseUtil.CommonError("Charge_BadProduct");
                }
                // Without a payload there is nothing to forward, so the client's args are returned
                // as they are.
                if (string.IsNullOrEmpty(iapPayloadStr))
                {
                    Trace($"[{Name}] verify fail,iapPayloadStr is null :" + result);
                    return args;
                }
                try
                {
                    // The payload is Decrypt64-decoded and parsed as JSON. The three market fields
                    // from the verify reply are added so that CheckBill can read
                    // hiveiap_market_id, hiveiap_market_pid and hiveiap_transaction_id.
                    var data = DData.RestoreJson(Security.Decrypt64(iapPayloadStr), 0);
                    data.Add("hiveiap_market_pid", tMarketPid);
                    data.Add("hiveiap_market_id", tMarketId);
                    data.Add("hiveiap_transaction_id", tTransactionID);
                    // The data is sent as query parameters. A reply whose result_code is 0, or
                    // which has no result_code at all, counts as success.
                    var notifyResult = await HttpX.GetAsync(data.BuilHttpUrl(NotifyUrl));
                    if (!string.IsNullOrEmpty(notifyResult))
                    {
                        var notifyResultJson = new DData(notifyResult);
                        var result_code = notifyResultJson.QueryInt("result_code", 0);
                        if (result_code != 0)
                        {
                            Trace($"[{Name}] verify fail：{notifyResult}-code:{result_code}");
                            return ResponseUtil.CommonError("Charge_BadProduct");
                        }
                    }
                    else
                    {
                        // An empty reply from the notify call is reported as Data_Failed.
                        Trace($"[{Name}] verify fail：" + notifyResult);
                        return ResponseUtil.CommonError("Data_Failed");
                    }
                }
                catch (Exception e)
                {
                    Trace($"{role.Guid} {nameof(ClientNotify)} e2: {iapPayloadStr}----{e.Message}\n{e.StackTrace}");
                    return ResponseUtil.CommonError("Charge_BadProduct");
                }
            }
            // On success the client's own args are returned unchanged.
            return args;
        }

        private static string GetErrorMsg(int code)
        {
            return $"RECHARGE_HIVE_{code}";
        }
    }
}
