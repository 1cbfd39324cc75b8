/*
 * Verifies payment callbacks for two channel stores. CheckSign rebuilds an MD5 signature from the
 * sorted, non-empty parameters plus a secret chosen by appId. GetBillNo reads cpOrderID, and
 * CheckBill requires orderStatus SUCCESS and a matching currency and amount before UpdateBill
 * marks the order paid. RESULT answers with the plain SUCCESS string on success and a small JSON
 * code/msg body otherwise. StoreQian2 reuses all of this under another name and default secret,
 * and adds a package prefix to product ids for its app id.
 */
using ETModel;
using System;
using System.Collections.Generic;

namespace ETHotfix
{
	/// <summary>
	/// 千景渠道IOS支付
	/// </summary>
	public class StoreQian : AStore
	{
		/// <summary>
		/// Secrets are keyed by the appId callback parameter; an unknown or missing appId uses
		/// DefaultSecret.
		/// </summary>
		protected readonly Dictionary<int, string> AppSecrets = new Dictionary<int, string> {
			{ 1417, "YOUR_APP_SECRET_1417" },
			{ 1418, "YOUR_APP_SECRET_1418" },
			{ 1429, "YOUR_APP_SECRET_1429" },
			{ 1470, "YOUR_APP_SECRET_1470" },
		};
		/// <summary>
		/// STATE_0 serves both as the orderStatus value CheckBill requires and as the success
		/// reply.
		/// </summary>
		protected readonly string STATE_0 = "SUCCESS";
		protected readonly string STATE_1000 = new DData("code", 1000, "msg", "未知错误") + "";
		protected readonly string STATE_1001 = new DData("code", 1001, "msg", "验签失败") + "";
		protected readonly string STATE_1002 = new DData("code", 1002, "msg", "参数异常") + "";
		protected readonly string STATE_1003 = new DData("code", 1003, "msg", "金额错误") + "";
		protected readonly string STATE_1005 = new DData("code", 1005, "msg", "游戏错误") + "";
		protected readonly string STATE_1007 = new DData("code", 1007, "msg", "订单不存在") + "";

		public override string Name { get { return "qqsy"; } }
		public override EmallConfigCategory MallCategory { get { return EmallQQConfigCategory.Instance; } }
		/// <summary>
		/// This is an indexer lookup, so it relies on key 1429 staying in AppSecrets.
		/// </summary>
		protected virtual string DefaultSecret { get { return AppSecrets[1429]; } }

		protected override async ETTask<string> CheckBill(OrderLog order, DData args)
		{
			var status = args.QueryString("orderStatus", null);
			// Any status other than SUCCESS, including a missing one, returns the raw code 5
			// before the price is checked.
			if (STATE_0 != status)
			{
				return RESULT(5);
			}
			// A missing amount reads as 0 and then has to equal GetPrice.
			var price = args.QueryInt("amount", 0);
			var currency = args.QueryString("currency", null) ?? order.Currency;
			var total = order.GetPrice();
			if (currency != order.Currency || total != price)
			{
				Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4})", order.BillNo, order.Currency, total, currency, price);
				return RESULT(RESULT_BAD_PRICE);
			}
			var orderId = args.QueryString("orderId", null);
			var extendData = new DData();
			extendData.Set("payTime", args.Query("payTime"));
			// The order's own PayMode is kept, and payTime is stored as JSON extend data.
			await UpdateBill(order, orderId, order.PayMode, currency, price, OrderState.Paid, extendData + "");
			return RESULT(RESULT_OK);
		}

		protected override bool CheckSign(DData args)
		{
			var sign = args.QueryString("sign", null);
			// 按字母表顺序,排除sign,返回签名模式
			var all = new List<string>(args.Keys);
			all.Remove("sign");
			all.Sort();
			var hash = new DData();
			foreach (var key in all)
			{
				var value = args.Query(key);
				// Only values equal to the empty string are skipped; null values and non-string
				// values are kept.
				if (!string.Empty.Equals(value))
				{
					hash.Set(key, value);
				}
			}
			if (!AppSecrets.TryGetValue(args.QueryInt("appId", 0), out string key2))
            {
				key2 = DefaultSecret;
            }
			hash.Set("key", key2);
			var vSign = Security.MD5(hash.ToHttpParam());
			if (vSign != sign)
			{
				Trace("Bill {0}/{1} bad sign({2}) with args: {3}", args.Query("orderNo"), args.Query("sdkOrderNo"), vSign, args);
				return false;
			}
			return true;
		}

		protected override string GetBillNo(DData args)
		{
			return args.QueryString("cpOrderID", null);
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
	}

	public class StoreQian2 : StoreQian
	{
		public override string Name { get { return "qqsy2"; } }
		public override EmallConfigCategory MallCategory { get { return EmallQQConfigCategory.Instance; } }
		protected override string DefaultSecret { get { return AppSecrets[1470]; } }
		/// <summary>
		/// Only app id 1470 gets the package prefix; other ids use the base mapping.
		/// </summary>
		public static Dictionary<int, string> s_Key2AppId = new Dictionary<int, string> {
			{ 1470, "com.example.game2" },
		};
		protected override string ToRemoteProduct(int appId, string product)
		{
			if (s_Key2AppId.TryGetValue(appId, out string tPath))
			{
				var tOrder = ChargeConfigCategory.Instance.GetProduct(product);
				// The remote id is the prefix, a dot, then the product's QQ2 field.
				var sPath = tPath + "." + tOrder.QQ2;
				return sPath;
			}
			return base.ToRemoteProduct(appId, product);
		}
		protected override string ToLocalProduct(int appId, string remoteProduct)
		{
			if (s_Key2AppId.TryGetValue(appId, out string tPath))
			{
				var tPath2 = tPath + ".";
				// The prefix is stripped when present, and the result is
				// GetOtherProduct(...).ProductId with no further ChargeConfig.ToLocalProduct
				// conversion.
				var tRemoteProduct2 = remoteProduct.StartsWith(tPath2) ? remoteProduct.Substring(tPath2.Length) : remoteProduct;
				var tLocalProduct = ChargeConfigCategory.Instance.GetOtherProduct(tRemoteProduct2).ProductId;
				return tLocalProduct;
			}
			return base.ToLocalProduct(appId, remoteProduct);
		}
	}
}
