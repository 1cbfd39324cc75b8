/*
 * Verifies a channel's payment callbacks and lists its mall products. CheckSign MD5-hashes the
 * sorted, non-empty parameters in http-param form with SECRET_KEY appended, and compares the
 * result with sign. GetBillNo reads out_trace_no. CheckBill checks total_fee against the order's
 * deal price when one is set, otherwise against GetPrice, then checks the product before
 * UpdateBill marks the order paid. Product ids are converted between the local zs_N form and the
 * remote gem(N×10) form. GetMallProducts lists the visible products with prices in cents.
 */
using ETModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    /// <summary>
    /// 掌酷支付
    /// </summary>
    public class StoreRenmeDor : AStore
    {
        /// <summary> 签名密钥 </summary>
        private const string SECRET_KEY = "YOUR_ZK_SECRET_KEY";

        protected readonly string STATE_0 = "success";
        protected readonly string STATE_1000 = new DData("code", 1000, "msg", "未知错误") + "";
        protected readonly string STATE_1001 = new DData("code", 1001, "msg", "验签失败") + "";
        protected readonly string STATE_1002 = new DData("code", 1002, "msg", "参数异常") + "";
        protected readonly string STATE_1003 = new DData("code", 1003, "msg", "金额错误") + "";
        protected readonly string STATE_1005 = new DData("code", 1005, "msg", "游戏错误") + "";
        protected readonly string STATE_1007 = new DData("code", 1007, "msg", "订单不存在") + "";

        /// <summary> 渠道标识 </summary>
        public override string Name { get { return "zk"; } }

        /// <summary> 是否通知客户端 </summary>
        protected override bool SupportClientNotify { get { return true; } }

        public override EmallConfigCategory MallCategory { get { return EmallZKConfigCategory.Instance; } }

        protected override async ETTask<string> CheckBill(OrderLog order, DData args)
        {
            var price = args.QueryInt("total_fee", 0);
            // A positive DealPrice overrides the configured price; for example, DealPrice 600
            // requires total_fee 600 whatever GetPrice returns.
            if (order.DealPrice > 0)
            {
                if (price != order.DealPrice)
                {
                    Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4})", order.BillNo, order.Currency, order.DealPrice, order.Currency, price);
                    return RESULT(RESULT_BAD_PRICE);
                }
            }
            else
            {
                var total = order.GetPrice();
                if (total != price)
                {
                    Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4})", order.BillNo, order.Currency, total, order.Currency, price);
                    return RESULT(RESULT_BAD_PRICE);
                }
            }
            // Price is checked before product, so a wrong price reports BAD_PRICE even when the
            // product is also wrong.
            var product = ToLocalProduct(0, args.QueryString("product_id", null));
            if (product != order.Product)
            {
                Trace("Bill {0} product({1}/{2}) is invalid.", order.BillNo, order.Product, product);
                return RESULT(RESULT_BAD_PRODUCT);
            }
            var orderId = args.QueryString("order_no", null);
            // The ts parameter is stored as payTime.
            var extendData = new DData("payTime", args.Query("ts"));
            // No currency parameter is read; the order's own currency is recorded.
            await UpdateBill(order, orderId, order.PayMode, order.Currency, price, OrderState.Paid, extendData + "");
            return RESULT(RESULT_OK);
        }

        protected override bool CheckSign(DData args)
        {
            var sign = args.QueryString("sign", null);
            // 按字顺编排参数,排除sign字段 加上key值,最后拼接成一个字符串
            var all = new List<string>(args.Keys);
            all.Remove("sign");
            all.Sort();
            var hash = new DData();
            foreach (var key in all)
            {
                var value = args.Query(key);
                // Only values equal to the empty string are left out of the signed string.
                if (!string.Empty.Equals(value))
                {
                    hash.Set(key, value);
                }
            }
            // The secret is appended raw after the parameter string rather than added as a
            // key=value field.
            var md5Str = Security.MD5(hash.ToHttpParam() + SECRET_KEY);
            if (md5Str != sign)
            {
                Trace("Bill {0}/{1} bad sign({2}) with args: {3}", args.Query("orderNo"), args.Query("sdkOrderNo"), md5Str, args);
                return false;
            }
            return true;
        }

        protected override string GetBillNo(DData args)
        {
            return args.QueryString("out_trace_no", null);
        }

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

        /// <summary>
        /// Returns null when no MallCategory is set. Each visible product is sent with its
        /// PriceCents as both price and sell_price.
        /// </summary>
        public override List<DData> GetMallProducts(Role role, DData args)
        {
            var category = MallCategory;
            if (category == null)
                return null;
            var res = new List<DData>(category.Count);
            foreach (var p in category.Values)
            {
                if (!p.IsVisible(role))
                    continue;
                // The capacity of 4 matches the four fields set below.
                var entity = new DData(4);
                entity.Set("product_id", p.ProductId);
                entity.Set("product_name", p.Name);
                entity.Set("price", p.PriceCents);
                entity.Set("sell_price", p.PriceCents);
                res.Add(entity);
            }
            return res;
        }

        protected override string ToLocalProduct(int appId, string remoteProduct)
        {
            // 这里作特殊处理 zs_20 <=> gem200
            remoteProduct = base.ToLocalProduct(appId, remoteProduct);
            int num;
            if (!string.IsNullOrEmpty(remoteProduct) && remoteProduct.StartsWith("gem", StringComparison.Ordinal) && int.TryParse(remoteProduct.Substring(3), out num)
                && num % 10 == 0)
            {
                remoteProduct = "zs_" + (num / 10);
            }
            return remoteProduct;
        }

        protected override string ToRemoteProduct(int appId, string product)
        {
            int num;
            // zs_20 becomes gem200 before the base mapping runs, the reverse of ToLocalProduct.
            // Non-numeric suffixes such as zs_x pass through unchanged.
            if (!string.IsNullOrEmpty(product) && product.StartsWith("zs_", StringComparison.Ordinal) && int.TryParse(product.Substring(3), out num))
            {
                product = "gem" + (num * 10);
            }
            return base.ToRemoteProduct(appId, product);
        }
    }
}
