/*
 * Simulates a payment channel for players on the test channel. ClientNotify builds a fake payment
 * callback, signs it with BuildSign, and sends it by HTTP GET to the notify URL the client
 * supplies. CheckSign recomputes that checksum from billNo, orderId and thirdAmount and compares
 * it with the sign field. CheckBill then matches the product and price to the stored order before
 * UpdateBill marks it paid or failed. In stress mode, SignBillNo records the bill number and
 * charge server on the role.
 */
using ETModel;
using System;

namespace ETHotfix
{
	/// <summary>
	/// 测试支付(模拟支付)
	/// </summary>
	public class StoreFake : AStore
	{
		public override bool Available { get { return App.SupportFakeStore; } }
		public override string Name { get { return "fake"; } }

		protected override bool SupportClientNotify { get { return true; } }

		public override bool CheckAvailable(Role role)
		{
			// Both the App.SupportFakeStore switch and the player's test channel are required, so
			// any other channel gets false even when the fake store is enabled.
			return Available && role.Player.ChannelType == GameChannel.ChannelTest;
		}

		protected override string GetBillNo(DData args)
		{
			return args.QueryString("billNo", null);
		}

		protected override bool CheckSign(DData args)
		{
			var billNo = args.QueryString("billNo", null);
			var orderId = args.QueryString("orderId", null);
			// A missing thirdAmount reads as 0, and that 0 is still used to build the checksum.
			var price = args.QueryInt("thirdAmount", 0);
			var sign = args.QueryString("result", null);
			var vSign = BuildSign(billNo, orderId, price, sign);
			if (vSign != args.QueryString("sign", null))
			{
				Trace("Bill {0} bad sign({1}) with args: {2}", billNo, vSign, args);
				return false;
			}
			return true;
		}

		protected override async ETTask<string> CheckBill(OrderLog order, DData args)
		{
			// The remote productId is mapped back to a local id with app id 0 before it is
			// compared with the order's product.
			var product = ToLocalProduct(0, args.QueryString("productId", null));
			if (product != order.Product)
			{
				Trace("Bill {0} product({1}/{2}) is invalid.", order.BillNo, order.Product, product);
				return RESULT(RESULT_BAD_PRODUCT);
			}
			// thirdAmount is parsed as a float and rounded by Convert.ToInt32 to the nearest even
			// integer, so 12.5 becomes 12 and 13.5 becomes 14. A missing value makes float.Parse
			// throw instead of giving 0.
			var price = Convert.ToInt32(float.Parse(args.QueryString("thirdAmount", null)));
			var total = order.GetPrice();
			if (total != price)
			{
				Trace("Bill {0} bad charge price({1}/{2})", order.BillNo, total, price);
				return RESULT(RESULT_BAD_PRICE);
			}
			var orderId = args.QueryString("orderId", null);
			// Only the exact string "success" marks the order Paid. Anything else, including a
			// missing result, records it as Failed, yet RESULT_OK is still returned.
			var status = args.QueryString("result", null) == "success" ? OrderState.Paid : OrderState.Failed;
			var extendData = args.QueryString("payload", null);
			await UpdateBill(order, orderId, "fake", order.Currency, price, status, extendData);
			return RESULT(RESULT_OK);
		}

		public override async ETTask<DData> ClientNotify(Role role, DData args)
		{
			if (!CheckAvailable(role))
				return ResponseUtil.CommonError("NotOpen");

			var billNo = args.QueryString("billNo", null);
			var orderId = RadixHelper.UID(IdGenerater.GenerateId());
			var price = args.QueryInt("price", 0);
			var data = new DData();
			data.Set("billNo", billNo);
			data.Set("orderId", orderId);
			data.Set("thirdAmount", price);
			data.Set("productId", args.QueryString("itemId", null));
			data.Set("result", "success");
			data.Set("extend", GetChargeSever());
			// This uses the same BuildSign as CheckSign, so the callback passes verification as
			// long as billNo, orderId and price arrive unchanged.
			var sign = BuildSign(billNo, orderId, price, "success");
			data.Set("sign", sign);

			var url = args.QueryString("notifyUrl", null);

			// The delay comes before the callback is sent, so the client waits at least one second
			// for its reply.
			await TimerComponent.Instance.WaitAsync(1000);
			var result = await HttpX.GetAsync(data.BuilHttpUrl(url));
			if (result == null)
				return ResponseUtil.CommonError("Network_Fail");

			// The callback's HTTP response body is parsed as JSON and handed back to the client as
			// the result.
			return DData.RestoreJson(result, 0);
		}

		protected override void SignBillNo(Role role, DData data)
		{
			// Outside stress mode this method leaves data untouched.
			if (App.Options.IsStressMode)
			{
				var billNo = data.QueryString("billNo", null);
				role.Charge.SetString("stress", billNo); // 压力测试模式, 订单直接通知回来
				role.Charge.SetString("notify", GetChargeSever());
			}
		}

		private string BuildSign(string billNo, string orderId, int price, string result)
		{
			return Security.MakeChecksum(billNo, orderId, price, "fakesign");
		}
	}
}
