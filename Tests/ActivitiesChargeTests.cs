using System;
using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Gift codes and charging through the client path on the shared test server: a gift code the
	/// operator made, redeemed once; a login activity's bonus; an order built at a store and queried; the voucher path;
	/// a supply pack and the diamond monthly card bought by vouchers; the remnant shop's exchange; a
	/// week card's first day; the questionnaire bonus.
	/// </summary>
	[Collection("Server")]
	public class ActivitiesChargeTests
	{
		private readonly ServerFixture server;

		public ActivitiesChargeTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// A new code of gift 1 (GiftCodeConfig), put into the CenterServer's code list in Redis as
		/// the load of an operator's code file puts it (the shared server's Redis database 13).
		/// </summary>
		private static string NewCode()
		{
			string code = Guid.NewGuid().ToString("N").Substring(0, 12);
			Redis.Register("Global", new RedisConfig { Type = "Global", Host = "127.0.0.1", Port = 6379, DbNo = 13, PoolSize = 4 });
			ETTask<bool> saved = Redis.GLOBAL.SetHashAsync("gift_code", code, DData.SaveJson(new DData("t", "1")));
			TestSetup.RunMainLoop(() => saved.IsCompleted);
			saved.GetResult();
			return code;
		}

		private static long Diamond(DData answer) => answer.QueryData("_update").QueryData("profile").QueryLong("diamond");

		[Fact]
		public void AnActivityBonusAndAGiftCodeAreTakenOnceAndAnOrderIsBuiltAndQueried()
		{
			using TestClient role = this.server.Login();
			Assert.Equal(50, Diamond(role.Command(1502, new DData("id", 1))));
			Assert.Equal("Activity_AllBonused", role.Refused(1502, new DData("id", 1)));
			string code = NewCode();
			Assert.Equal(150, Diamond(role.Command(1009, new DData("code", code))));
			Assert.Equal("Code_Other_Used", role.Refused(1009, new DData("code", code)));

			DData order = role.Command(1401, new DData("s", "ys", "p", "diamond_6", "c", "CNY"));
			Assert.False(string.IsNullOrEmpty(order.QueryString("billNo")));
			Assert.Equal(600, order.QueryInt("price"));
			// Unpaid: the store's verification answers no payment, so no paid order waits.
			Assert.False(role.Command(1403).ContainsKey(order.QueryString("billNo")));
			Assert.Equal("Charge_BadProduct", role.Refused(1401, new DData("s", "ys", "p", "none", "c", "CNY")));
			role.AssertNoError();
		}

		[Fact]
		public void ARoleTakesAGiftOnceAndOnlyCodesMadeForItCount()
		{
			using TestClient role = this.server.Login();
			role.Command(1009, new DData("code", NewCode()));
			Assert.Equal("Code_Type_Exchanged", role.Refused(1009, new DData("code", NewCode())));
			Assert.Equal("Code_Invalid", role.Refused(1009, new DData("code", "nobodymade12")));
			Assert.Equal("Code_Invalid", role.Refused(1009, new DData("code", "short")));
		}

		[Fact]
		public void VouchersPayForAProductOnce()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1010, "count", 6) }));
			Assert.True(role.Command(1401, new DData("s", "ys", "p", "diamond_6", "c", "CNY")).QueryBoolean("voucher"));
			Assert.Equal(60, Diamond(role.Command(1402, new DData("p", "diamond_6", "c", "CNY"))));
			Assert.Equal("NotEnough_Voucher", role.Refused(1402, new DData("p", "diamond_6", "c", "CNY")));
		}

		/// <summary>
		/// The supply pack 3007 is bought by vouchers and pays its row once; every voucher purchase
		/// counts towards the diamond monthly card (activity 43), which 30 activate and 1515 pays.
		/// </summary>
		[Fact]
		public void VouchersBuyASupplyPackAndAMonthlyCardThatPayOnce()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1010, "count", 30) }));
			Assert.Equal("Activity_NoVip", role.Refused(1507, new DData("id", 3007, "no", 1)));
			role.Command(1402, new DData("p", "diamond_6", "c", "CNY", "t", "supply", "i", 0));
			Assert.Equal(100, role.Command(1507, new DData("id", 3007, "no", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Activity_Bonused", role.Refused(1507, new DData("id", 3007, "no", 1)));
			long diamond = 0;
			for (int i = 0; i < 4; i++)
				diamond = Diamond(role.Command(1402, new DData("p", "diamond_6", "c", "CNY")));
			Assert.Equal(diamond + 120, Diamond(role.Command(1515)));
			Assert.False(role.Command(1515).QueryData("_update").ContainsKey("profile"));
			role.AssertNoError();
		}

		[Fact]
		public void ATapSignADailySignAndAnAdGiveTheirDiamondsOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal(20, Diamond(role.Command(1517, new DData("id", 2))));
			Assert.Equal("Server_Error", role.Refused(1517, new DData("id", 2)));
			Assert.Equal("Activity_NoOpen", role.Refused(1517, new DData("id", 1)));
			Assert.Equal(50, Diamond(role.Command(1505, new DData("no", 1))));
			Assert.Equal("Activity_NotFinish", role.Refused(1505, new DData("no", 1)));
			Assert.Equal(60, Diamond(role.Command(1504, new DData("no", 1))));
			Assert.Equal("Activity_Bonused", role.Refused(1504, new DData("no", 1)));
		}

		[Fact]
		public void TheRemnantShopSellsAnItemThreeTimesForItsCoins()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1130, "count", 16000) }));
			for(int i = 1; i <= 3; i++)
				Assert.Equal(i, Diamond(role.Command(1513, new DData("id", 3013, "item", 1002))));
			Assert.Equal("Activity_NoBuyTimes", role.Refused(1513, new DData("id", 3013, "item", 1002)));
			Assert.Equal("Activity_Expired", role.Refused(1513, new DData("id", 99, "item", 1002)));
			role.AssertNoError();
		}

		[Fact]
		public void AWeekCardPaysItsFirstDayOnce()
		{
			using TestClient role = this.server.Login();
			DData items = role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 30105, "count", 1) })).QueryData("_update").QueryData("items");
			string card = items.Keys.Single();
			Assert.Equal(100, Diamond(role.Command(4105, new DData("id", card))));
			Assert.Equal("", role.Refused(4105, new DData("id", card)));
			Assert.Equal("Data_Error", role.Refused(4105, new DData("id", "none")));
			role.AssertNoError();
		}

		[Fact]
		public void TheQuestionnaireBonusOpensWithItsUnlockAndIsTakenOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("NotOpen", role.Refused(1025, new DData("no", 1)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 55));
			role.Command(1025, new DData("no", 1));
			Assert.Equal("Activity_Bonused", role.Refused(1025, new DData("no", 1)));
			role.AssertNoError();
		}
	}
}
