using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// More activities and events through the client, with the shipped rows: the daily gift 3030
	/// sells 100 gold for 50 diamonds once, the chain gift theme 3230 takes one group, the daily
	/// active pack (gift pack 11, unlock 47) is pushed at 10 active and takes its custom reward;
	/// on a server of its own with the clock shifted, a role with unlock 47 runs its daily reset
	/// to the end and takes the date pack (type 12) on a month's first day, the trial pass 3031
	/// sells its score in its round's last four days, and a role come in on a later day takes the
	/// new spring step of five days and buys a spring exchange cost once.
	/// </summary>
	[Collection("Server")]
	public class ActivitiesMoreTests
	{
		private readonly ServerFixture server;

		public ActivitiesMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		private static void Diamonds(TestClient role, int count) =>
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", count) }));

		[Fact]
		public void AGiftIsBoughtOnceAGroupSelectedOnceAndAPushedPackCustomised()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("NotEnough_Diamond", role.Refused(1501, new DData("id", 3030, "no", 1)));
			Diamonds(role, 60);
			DData bought = role.Command(1501, new DData("id", 3030, "no", 1));
			Assert.Equal(10L, bought.QueryData("_update").QueryData("profile").QueryLong("diamond"));
			Assert.Equal(100L, bought.QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("Activity_Sellout", role.Refused(1501, new DData("id", 3030, "no", 1)));

			Assert.Equal(2, role.Command(1514, new DData("id", 3230, "g", 2)).QueryData("_update").QueryData("theme").QueryData("3230").QueryInt("sg"));
			Assert.Equal("Theme_Gift_GroupSelected", role.Refused(1514, new DData("id", 3230, "g", 1)));

			Assert.Equal("GiftPack_Expired", role.Refused(1551, new DData("type", 11, "id", 101, "list", new List<int> { 1, 1 })));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 47));
			DData pushed = role.Gm("role_oper", new DData("type", "daily_active", "num", 10));
			Assert.Equal(101, pushed.QueryData("_update").QueryData("gpack").QueryData("11").QueryInt("i"));
			Assert.Equal("GiftPack_InValid", role.Refused(1551, new DData("type", 11, "id", 102, "list", new List<int> { 1, 1 })));
			// Pool row 2 does not ship, so slot 1 can't take it.
			Assert.Equal("Data_Error", role.Refused(1551, new DData("type", 11, "id", 101, "list", new List<int> { 1, 2 })));
			Assert.Equal(1, role.Command(1551, new DData("type", 11, "id", 101, "list", new List<int> { 1, 1 })).QueryData("_update").QueryData("gpack").QueryData("11").QueryInt("0a0"));
			role.AssertNoError();
		}

		[Fact]
		public void ARoleWithPacksUnlockedRunsItsDailyResetAndTakesTheDatePackOnTheFirst()
		{
			// On a server of its own: the shift runs every timed job of the server.
			using TestServer own = new TestServer(2, 11);
			using TestClient role = own.Login();
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 47));
			// The date pack (type 12) has its one stage on a month's first day: the clock goes there.
			System.DateTime today = DateMgr.Game.GetDate();
			role.Gm("shift_time", new DData("value", (System.DateTime.DaysInMonth(today.Year, today.Month) - today.Day + 1) * 86400));
			try
			{
				DData day = role.Push(6, push => push.QueryData("_update").ContainsKey("daily"));
				Assert.Contains(day.QueryDataList("_extra"), extra => extra.QueryInt("id") == 83 && extra.QueryInt("p1") == 12);
				Assert.Equal(101, day.QueryData("_update").QueryData("gpack").QueryData("12").QueryInt("i"));
				// The reset ran on to its end: the home guard's battles are renewed.
				Assert.Equal(5, day.QueryData("_update").QueryData("homeguard").QueryInt("p3"));
				role.Command(1201);
				role.AssertNoError();
			}
			finally
			{
				role.Gm("shift_time", new DData("value", 0));
			}
		}

		[Fact]
		public void APassScoreAndTheSpringStepAndExchangeWaitForTheirDays()
		{
			// On a server of its own: the shift runs every timed job of the server.
			using TestServer own = new TestServer(2, 11);
			using TestClient early = own.Login();
			Diamonds(early, 1000);
			Assert.Equal("Data_Error", early.Refused(1503, new DData("id", 3031, "num", 2)));
			Assert.Equal("Hero_Bonus_Time", early.Refused(1809, new DData("id", 3206, "item", 32001)));
			// 27 days on, the pass's 30-day round has three days left.
			early.Gm("shift_time", new DData("value", 27 * 86400));
			try
			{
				early.Push(6, push => push.QueryData("_update").ContainsKey("daily"));
				DData score = early.Command(1503, new DData("id", 3031, "num", 2));
				Assert.Equal(980L, score.QueryData("_update").QueryData("profile").QueryLong("diamond"));
				Assert.Equal(2, score.QueryData("_update").QueryData("activity").QueryData("3031").QueryInt("pv"));
				Assert.Equal("Data_Error", early.Refused(1503, new DData("id", 3031, "num", 0)));
				early.AssertNoError();

				// The days before a role came in count as signed, so a new role has its five.
				using TestClient late = own.Login();
				Diamonds(late, 600);
				Assert.Equal(100L, late.Command(1805, new DData("id", 3205, "d", 5)).QueryData("_update").QueryData("profile").QueryLong("gold"));
				Assert.Equal("Activity_Bonused", late.Refused(1805, new DData("id", 3205, "d", 5)));
				DData cost = late.Command(1809, new DData("id", 3206, "item", 32001));
				Assert.Equal(100L, cost.QueryData("_update").QueryData("profile").QueryLong("diamond"));
				Assert.Equal("Activity_Shopout", late.Refused(1809, new DData("id", 3206, "item", 32001)));
				Assert.Equal("Item_NoExist", late.Refused(1809, new DData("id", 3206, "item", 1001)));
				late.AssertNoError();
			}
			finally
			{
				early.Gm("shift_time", new DData("value", 0));
			}
		}
	}
}
