using System;
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rest of the legions through the client path: the achievements, the icon and a member's war
	/// team on the shared test server; the legion war and the wild roar on a server of its own, whose
	/// clock is shifted to their weekly play days.
	/// </summary>
	[Collection("Server")]
	public class LegionMoreTests
	{
		private readonly ServerFixture server;

		public LegionMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// A legion of the role's own (unlocks 64 and 101, diamonds and gold given by GM) with a war
		/// team; its id.
		/// </summary>
		private static string Create(TestClient role)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64, 101 }));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 1000), new DData("id", 1001, "count", 1000) }));
			role.Command(3004, new DData("teamType", 108));
			DData created = role.Command(3501, new DData("name", "M" + role.ActorId % 100000000, "icon", 1));
			return created.QueryData("_update").QueryData("leg").QueryString("id");
		}

		private static long Gold(DData answer) => answer.QueryData("_update").QueryData("profile").QueryLong("gold");

		[Fact]
		public void AchievementsPayOnceAndTheIconAndAWarTeamAreShown()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			Create(a);
			Create(b);

			// A damage achievement waits on the damage it names (GM legion_oper hit, which pays 100 gold).
			Assert.Equal("", a.Refused(6702, new DData("id", 1)));
			a.Gm("legion_oper", new DData("type", "hit"));
			Assert.Equal(1200, Gold(a.Command(6702, new DData("id", 1))));
			Assert.Equal("", a.Refused(6702, new DData("id", 1)));
			Assert.Equal("", a.Refused(6702, new DData("id", 2)));
			// An aid achievement waits on the aids it names.
			Assert.Equal("", a.Refused(3525, new DData("id", 1)));
			// The online reward (unlock 134) pays its row once.
			Assert.Equal("Unlock_Function", a.Refused(8450));
			a.Gm("role_oper", new DData("type", "unlock_system", "id", 134));
			Assert.Equal(1300, Gold(a.Command(8450)));
			Assert.Null(a.Command(8450).QueryData("_update").QueryData("profile"));
			// A war achievement waits on the wins it names.
			Assert.Equal("", a.Refused(3528, new DData("id", 1, "mine", true)));

			a.Command(3518, new DData("icon", 38001));
			Assert.Equal("Legion_Icon_Unlock", a.Refused(3518, new DData("icon", 999)));
			DData team = a.Command(6905, new DData("guid", RadixHelper.UID(b.ActorId)));
			Assert.Equal(3, team.QueryData("team").QueryList<DData>("SlotInfos").Count);
			a.AssertNoError();
		}

		/// <summary>
		/// The clock moved on to the next day (after the one it stands in) among the given weekdays,
		/// at 12:30, when the legion war fights and the wild roar runs.
		/// </summary>
		private static void ShiftTo(TestClient role, ref DateTime now, params DayOfWeek[] days)
		{
			DateTime day = now.Date.AddDays(1);
			while (Array.IndexOf(days, day.DayOfWeek) < 0)
			{
				day = day.AddDays(1);
			}
			DateTime target = day.AddHours(12.5);
			// A shift adds to the one before.
			role.Gm("shift_time", new DData("value", (long)(target - now).TotalSeconds));
			now = target;
		}

		[Fact]
		public void TwoLegionsAreMatchedAndFightInTheWarAndJoinTheWildRoar()
		{
			// The shift runs every timed job of the server, so it has a server of its own.
			using TestServer own = new TestServer(2, 10);
			using TestClient a = own.Login();
			using TestClient b = own.Login();
			string legion = Create(a);
			Create(b);

			// GM legion_oper match lets a legion of new members enter the match.
			a.Gm("legion_oper", new DData("type", "match"));
			DateTime now = DateTime.Now;
			ShiftTo(a, ref now, DayOfWeek.Monday, DayOfWeek.Wednesday, DayOfWeek.Friday);
			// The match runs on the zone's timer after the shift: the enemy's points appear once it is done.
			string point = null;
			for (int i = 0; i < 150 && point == null; i++)
			{
				System.Threading.Thread.Sleep(200);
				foreach (var one in a.Command(6901).QueryData("points") ?? new DData())
				{
					point = one.Key;
				}
				// The game's war follows the zone's: until it is in play a fight answers "".
				if (point != null && a.Refused(6902, new DData("pointGuid", point, "star", 4)) == "")
				{
					point = null;
				}
			}
			Assert.Equal("Legion_War_No_Star", a.Refused(6902, new DData("pointGuid", point, "star", 4)));
			Assert.True(a.Command(6902, new DData("pointGuid", point, "star", 1)).ContainsKey("opponent"));
			DData fight = a.Command(6903, new DData("pointGuid", point, "star", 1));
			// A won fight pays its star's 100 gold, a lost one star 0's 10.
			Assert.Contains(Gold(fight), new long[] { 1010, 1100 });
			Assert.Single(a.Command(6906).QueryList<DData>("list"));
			// The legion's daily gift (1000 diamonds) is not sold to a role holding 900.
			Assert.Equal("NotEnough_Diamond", a.Refused(3535));

			// The wild roar: a legion active yesterday and a role active enough join, buy an item and use it.
			ShiftTo(a, ref now, DayOfWeek.Tuesday, DayOfWeek.Thursday, DayOfWeek.Saturday);
			a.Gm("legion_oper", new DData("type", "yesterdayactive"));
			a.Gm("role_oper", new DData("type", "setlastactive", "v", 100));
			Assert.True(a.Command(9150).QueryBoolean("j"));
			Assert.Equal("Data_Error", a.Refused(9154, new DData("i", 9, "n", 1)));
			Assert.Equal(1, a.Command(9154, new DData("i", 1, "n", 1)).QueryData("_update").QueryData("leg").QueryData("wri").QueryInt("1"));
			Assert.True(a.Command(9153, new DData("i", 1)).QueryBoolean("j"));
			Assert.Contains(a.Command(9151).QueryList<DData>("list"), one => one.QueryString("guid") == legion);
		}
	}
}
