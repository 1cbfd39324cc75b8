/*
 * Verifies quick-game payment callbacks. GetBillNo reads game_order, and CheckBill requires status
 * "0" and a matching currency and amount in cents before UpdateBill marks the order paid. RESULT
 * replies with the plain string SUCCESS for RESULT_OK and FAILED for any other code.
 */
using System;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 千景快游戏支付
    /// </summary>
    public class StoreQianQuick : AStore
    {
        public override string Name { get { return "qqquick"; } }

        protected override async ETTask<string> CheckBill(OrderLog order, DData args)
        {
            var status = args.QueryString("status", null);
            // Only the exact string "0" passes; anything else is logged and returns the raw code
            // 8.
            if (string.IsNullOrEmpty(status) || status != "0")
            {
                Trace("Bill {0} bad charge status({1})", order.BillNo, status);
                return RESULT(8);
            }
            // The float amount is multiplied by 100 and truncated, not rounded, so 6.00 gives 600
            // to compare with GetPrice.
            var price = (int)(args.QueryFloat("amount", 0) * 100);
            // A missing currency falls back to the order's currency, so only an explicit mismatch
            // fails.
            var currency = args.QueryString("currency", null) ?? order.Currency;
            var total = order.GetPrice();
            if (currency != order.Currency || total != price)
            {
                Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4})", order.BillNo, order.Currency, total, currency, price);
                return RESULT(RESULT_BAD_PRICE);
            }
            var orderId = args.QueryString("order_no", null);
            var extendData = new DData();
            // is_test and pay_time are kept in the extend JSON stored with the bill.
            extendData.Set("isTest", args.Query("is_test"));
            extendData.Set("payTime", args.Query("pay_time"));
            await UpdateBill(order, orderId, order.PayMode, currency, price, OrderState.Paid, extendData + "");
            return RESULT(RESULT_OK);
        }

        protected override bool CheckSign(DData args)
        {
            return true;
        }

        protected override string GetBillNo(DData args)
        {
            return args.QueryString("game_order", null);
        }

        protected override string RESULT(int code)
        {
            if (code == RESULT_OK)
                return "SUCCESS";
            return "FAILED";
        }
    }
}
