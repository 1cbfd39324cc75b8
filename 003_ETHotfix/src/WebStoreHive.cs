/*
 * Handles web-mall purchases priced from EmallKRConfigCategory. SignBillNo removes product and
 * currency from the order data, and GetBillNo reads billNo. CheckBill compares the pay and
 * currency parameters with the stored order before UpdateBill marks it paid, with pay mode "emall"
 * and no extend data. RESULT replies with a JSON body holding result and result_msg.
 */
using ETModel;

namespace ETHotfix
{
    public class WebStoreHive : AStore
    {
        public override string Name { get { return "hive_web"; } }

        public override EmallConfigCategory MallCategory { get { return EmallKRConfigCategory.Instance; } }

        /// <summary>
        /// Each body is serialised once per instance; RESULT maps result codes onto these bodies.
        /// </summary>
        protected readonly string STATE_0 = new DData("result", 0, "result_msg", "success") + "";
        protected readonly string STATE_1000 = new DData("result", 1000, "result_msg", "UnknowError") + "";
        protected readonly string STATE_1001 = new DData("result", 1001, "result_msg", "BadSignature") + "";
        protected readonly string STATE_1002 = new DData("result", 1002, "result_msg", "BadArguments") + "";
        protected readonly string STATE_1003 = new DData("result", 1003, "result_msg", "BadProductPrice") + "";
        protected readonly string STATE_1005 = new DData("result", 1005, "result_msg", "SystemError") + "";
        protected readonly string STATE_1007 = new DData("result", 1007, "result_msg", "OrderNotExist") + "";

        protected override async ETTask<string> CheckBill(OrderLog order, DData args)
        {
            // A missing pay reads as 0, so it only passes when GetPrice returns 0.
            var price = args.QueryInt("pay", 0);
            // There is no fallback to the order's currency, so a missing value fails against any
            // non-null order currency.
            var currency = args.QueryString("currency", null);
            var total = order.GetPrice();
            if (currency != order.Currency || total != price)
            {
                Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4})", order.BillNo, order.Currency, total, currency, price);
                return RESULT(RESULT_BAD_PRICE);
            }
            var orderId = args.QueryString("orderId", null);
            // The callback's orderId becomes the external order id.
            await UpdateBill(order, orderId, "emall", currency, price, OrderState.Paid, null);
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

        protected override void SignBillNo(Role role, DData data)
        {
            // This only removes fields from the order data; no signature is added.
            data.Remove("product");
            data.Remove("currency");
        }

        /// <summary>
        /// Codes without a case return STATE_1000.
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
    }
}
