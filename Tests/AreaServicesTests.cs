using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The area play services through the client on the shared test server, with the shipped rows:
	/// god fall (service 51) reads theme 3427 (pool 177), a season starting 2037-12-25, so a join
	/// now falls in its sign-up period; the region answers with the entry score 1000. Its five
	/// teams each need guards of their own (the last three share them out, seven hero slots
	/// each), so the role gets fifteen guards by GM. The lucky code theme 3428 (pool 205) runs a stage a day whose exchange is open until 22:00; its one task is
	/// done at login, and a role past server day 4 needs a power of 600000 (GM stress_oper rank).
	/// </summary>
	[Collection("Server")]
	public class AreaServicesTests
	{
		private static readonly int[] Guards = { 12301, 14005, 12005, 12424, 12025, 12026, 12027, 12028, 12525, 12526, 12527, 13324, 13424, 13524, 13624 };

		private readonly ServerFixture server;

		public AreaServicesTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AGodFallJoinIsAnsweredByTheRegionAndItsRewardsPayOnce()
		{
			using TestClient role = this.server.Login();
			DData[] items = new DData[Guards.Length];
			for (int i = 0; i < Guards.Length; i++)
			{
				items[i] = new DData("id", Guards[i], "count", 1);
			}
			role.Gm("item_oper", new DData("type", "get", "items", items));

			DData joined = role.Command(9401).QueryData("_update");
			DData godFall = joined.QueryData("godfall");
			Assert.Equal(51, godFall.QueryInt("p1"));
			Assert.Equal(2145312000, godFall.QueryLong("p3"));
			Assert.Equal(1000, godFall.QueryInt("p5"));
			foreach (string team in new[] { "46", "47", "48", "56", "57" })
			{
				Assert.True(joined.QueryData("teams").QueryData(team).QueryData("l").ContainsKey("101"), team);
			}
			// Joined this season: the second join asks the region nothing.
			Assert.False(role.Command(9401).QueryData("_update").ContainsKey("godfall"));

			Assert.Equal(true, role.Command(9402).QueryData("_update").QueryData("godfall").Query("p4"));
			Assert.Equal(true, role.Command(9406).QueryData("_update").QueryData("godfall").Query("p14"));
			// The daily task needs a fight; the score tier 1 (1000 and up) pays 100 gold once.
			Assert.False(role.Command(9404).ContainsKey("_bonus"));
			Assert.Equal(100, role.Command(9405).QueryData("_bonus").QueryData("g9").QueryInt("Num"));
			Assert.False(role.Command(9405).ContainsKey("_bonus"));
			role.AssertNoError();
		}

		/// <summary>
		/// A join during the last fight (day 6, round 2) waits for the balance: the later sub-rounds
		/// of that fight don't match it.
		/// </summary>
		[Fact]
		public void AGodFallJoinDuringTheLastFightIsNotMatchedInIt()
		{
			int joinState = ETHotfix.AreaGodFallState.GetJoinState(ETHotfix.AreaGodFallState.Day6Round2);
			Assert.False(ETHotfix.AreaGodFallState.CanMatch(ETHotfix.AreaGodFallState.Day6Round2, joinState));
			Assert.True(ETHotfix.AreaGodFallState.CanMatch(ETHotfix.AreaGodFallState.Day6Round2, ETHotfix.AreaGodFallState.Day6Round2));
		}

		[Fact]
		public void ALuckyCodeIsExchangedOnceATaskAndItsNumbersRiseAcrossRoles()
		{
			using TestClient first = this.server.Login();
			using TestClient second = this.server.Login();
			DData args = new DData("id", 3428, "index", 1);
			Assert.Equal("Activity_Over", first.Refused(9901, new DData("id", 3427, "index", 1)));
			foreach (TestClient role in new[] { first, second })
			{
				role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", 600000)));
			}
			if (DateMgr.Game.GetHourOfDay() >= 22)
			{
				// The day's draw and display: the region issues no number.
				Assert.Equal("Theme_LuckyCode_Expired", first.Refused(9901, args));
				first.AssertNoError();
				return;
			}

			DData code = first.Command(9901, args);
			int value = code.QueryInt("value");
			Assert.True(value > 0);
			Assert.Equal(value, code.QueryData("_update").QueryData("theme").QueryData("3428").QueryInt("p1"));
			Assert.Equal(value + 1, second.Command(9901, args).QueryInt("value"));
			// Taken once a task; task 2 has no row.
			Assert.Equal("", first.Refused(9901, args));
			Assert.Equal("", first.Refused(9901, new DData("id", 3428, "index", 2)));
			// No stage has been drawn, so the board of round 1 is empty.
			Assert.False(first.Command(9903, new DData("id", 3428, "round", 1)).ContainsKey("list"));
			first.AssertNoError();
		}
	}
}
