/*
 * Signs outgoing orders and verifies payment callbacks with APP_SECRET. SignBillNo MD5-signs
 * notifyUrl, outOrderNo, prodCount, prodId and totalFee together with appSecret. CheckSign removes
 * signature and signType from args, sorts the remaining non-empty fields, adds appSecret and
 * compares the MD5. CheckBill checks product, currency and total, then UpdateBill records the
 * settlement platform, currency and amount.
 */
using ETModel;
using System.Collections.Generic;

namespace ETHotfix
{
	/// <summary>
	/// 主要pay渠道的支付
	/// </summary>
	public class StoreYS : AStore
	{
		protected readonly string APP_ID = "YOUR_YS_APP_ID";
		protected readonly string APP_SECRET = "YOUR_YS_APP_SECRET";

		public override string Name { get { return "ys"; } }
		protected override bool SupportClientNotify { get { return true; } }

		protected override async ETTask<string> CheckBill(OrderLog order, DData args)
		{
			var product = ToLocalProduct(0, args.QueryString("prodId", null));
			if (product != order.Product)
			{
				Trace("Bill {0} product({1}/{2}) is invalid.", order.BillNo, order.Product, product);
				return RESULT(RESULT_BAD_PRODUCT);
			}
			var price = args.QueryInt("totalFee", 0);
			// There is no fallback, so a missing currency fails against any non-null order
			// currency.
			var currency = args.QueryString("currency", null);
			var total = order.GetPrice();
			if (currency != order.Currency || total != price)
			{
				Trace("Bill {0} bad charge price({1}/{2}=>{3}/{4})", order.BillNo, order.Currency, total, currency, price);
				return RESULT(RESULT_BAD_PRICE);
			}
			var orderNo = args.QueryString("orderNo", null);
			// Anything other than "success" records the order as Failed, but the reply is still
			// "succ".
			var status = args.QueryString("tradeStatus", null) == "success" ? OrderState.Paid : OrderState.Failed;
			var extendData = new DData();
			extendData.Set("tradeType", args.Query("tradeType"));
			extendData.Set("tradeIp", args.Query("tradeIp"));
			// The order is updated with the settlement values, not the totalFee and currency that
			// were checked above.
			await UpdateBill(order, orderNo,
				args.QueryString("tradePlatform", null),
				args.QueryString("settlementCurrency", null),
				args.QueryInt("settlementTotalFee", 0), status, extendData + "");
			return RESULT(RESULT_OK);
		}

		protected override bool CheckSign(DData args)
		{
			var sign = args.QueryString("signature", null);
			// Removing these fields changes args itself, so the trace log below no longer shows
			// them.
			args.Remove("signature");
			args.Remove("signType");
			var all = new List<string>(args.Keys);
			all.Sort();
			var hash = new DData(all.Count + 1);
			foreach (var key in all)
			{
				var value = args.Query(key);
				if (!string.Empty.Equals(value))
				{
					hash.Set(key, value);
				}
			}
			hash.Set("appSecret", APP_SECRET);
			var vSign = Security.MD5(hash.ToHttpParam());
			if (vSign != sign)
			{
				Trace("Bill {0} bad sign({1}) with args: {2}", args.Query("outOrderNo"), vSign, args);
				return false;
			}
			return true;
		}

		protected override void SignBillNo(Role role, DData data)
		{
			// The fields are set in alphabetical order, the same order CheckSign sorts into, with
			// appSecret added last.
			var hash = new DData(6);
			hash.Set("notifyUrl", data.Query("notifyUrl"));
			hash.Set("outOrderNo", data.Query("billNo"));
			hash.Set("prodCount", 1);
			hash.Set("prodId", data.Query("product"));
			hash.Set("totalFee", data.Query("price"));
			hash.Set("appSecret",APP_SECRET);
			data.Set("sign", Security.MD5(hash.ToHttpParam()));
		}

		protected override string GetBillNo(DData args)
		{
			return args.QueryString("outOrderNo", null);
		}

		protected override string RESULT(int code)
		{
			if (code != RESULT_OK)
				return "fail";
			return "succ";
		}
	}
}
