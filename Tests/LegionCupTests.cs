using System;
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rest of the legion war, the legion cup and the impeachment through the client path, each
	/// on a server of its own whose clock is shifted: a point won to three stars is swept, the day's
	/// settlement gives each member a box, the week's war board enters the legions in Sunday's cup
	/// (whose pair teams answer and whose finish mails the rewards),
	/// and a leader away five days is impeached.
	/// </summary>
	[Collection("Server")]
	public class LegionCupTests
	{
		private static string Guid(TestClient role) => RadixHelper.UID(role.ActorId);

		private static long Gold(DData answer) => answer.QueryData("_update").QueryData("profile").QueryLong("gold");

		/// <summary>
		/// The legion functions (64, 101), diamonds, gold and a war team; a legion of the role's
		/// own when it is to lead one.
		/// </summary>
		private static string Ready(TestClient role, bool create)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64, 101 }));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 1000), new DData("id", 1001, "count", 1000) }));
			role.Command(3004, new DData("teamType", 108));
			return create ? role.Command(3501, new DData("name", "C" + role.ActorId % 100000000, "icon", 1)).QueryData("_update").QueryData("leg").QueryString("id") : null;
		}

		/// <summary>
		/// The clock shifted by the given seconds (a shift adds to the one before).
		/// </summary>
		private static void Shift(TestClient role, ref DateTime now, DateTime target)
		{
			role.Gm("shift_time", new DData("value", (long)(target - now).TotalSeconds));
			now = target;
		}

		[Fact]
		public void AThreeStarPointIsSweptAndTheSettlementGivesBoxes()
		{
			using TestServer own = new TestServer(2, 10);
			using TestClient a = own.Login();
			using TestClient b = own.Login();
			using TestClient c = own.Login();
			string legion = Ready(a, true);
			Ready(b, true);
			Ready(c, false);
			c.Command(3504, new DData("dist", 100001, "id", legion));
			a.Command(3505, new DData("target", Guid(c), "profile", a.Command(3517).QueryData(Guid(c))));

			// GM legion_oper match lets new legions in; the war fights on Mon, Wed, Fri from 12:00. The
			// clock first reaches the eve of the war day, so that no earlier war day takes them in and
			// settles before it; a Monday's eve is in the week before, whose teams the new week drops,
			// so the war day is a Wednesday or Friday.
			DateTime now = DateTime.Now;
			DateTime day = now.Date.AddDays(1);
			while (day.DayOfWeek != DayOfWeek.Wednesday && day.DayOfWeek != DayOfWeek.Friday)
			{
				day = day.AddDays(1);
			}
			if (day.AddDays(-1) > now)
			{
				Shift(a, ref now, day.AddDays(-1));
			}
			a.Gm("legion_oper", new DData("type", "match"));
			Shift(a, ref now, day.AddHours(12.5));
			DData point = null;
			for (int i = 0; i < 150 && point == null; i++)
			{
				System.Threading.Thread.Sleep(200);
				point = a.Command(6901).QueryData("points")?.QueryData(Guid(b));
				// The game's war follows the zone's: until it is in play a fight answers "".
				if (point != null && a.Refused(6902, new DData("pointGuid", Guid(b), "star", 4)) == "")
				{
					point = null;
				}
			}
			DData target = new DData("pointGuid", Guid(b), "star", 3);
			Assert.Equal("Legion_War_Out_Get_Balance_Box_Time", a.Refused(3529, new DData("index", 1)));
			// A sweep takes a point of three stars only.
			Assert.Equal("", a.Refused(6904, target));

			// The server's fight decides (either side may win): the members (two attacks a day each)
			// fight for three stars until the point falls, then one with an attack left sweeps it.
			int won = -1;
			TestClient[] attackers = { a, a, c, c };
			for (int i = 0; i < attackers.Length && won < 0; i++)
			{
				attackers[i].Command(6902, target);
				DData fought = attackers[i].Command(6903, target);
				if (fought.QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin"))
				{
					Assert.Equal(300, fought.QueryData("bonus").QueryData("g9").QueryLong("Num"));
					won = i;
				}
			}
			if (won >= 0 && won < 3)
			{
				// c has an attack left: the fallen point takes no more stars, but a sweep.
				Assert.Equal("Legion_War_No_Star", c.Refused(6902, new DData("pointGuid", Guid(b), "star", 1)));
				DData swept = c.Command(6904, target);
				// A won sweep pays as three stars do, a lost one nothing.
				Assert.Equal(swept.QueryBoolean("isWin"), swept.QueryData("bonus").ContainsKey("g9"));
			}

			// The day settles at 20:05: the winner's members take a box of class 1 (200 gold), the
			// loser's of class 2 (100 gold); one a member.
			Shift(a, ref now, day.AddHours(20.5));
			string error = null;
			for (int i = 0; i < 50 && (error == null || error == "Legion_War_Out_Get_Balance_Box_Time"); i++)
			{
				System.Threading.Thread.Sleep(200);
				error = a.Refused(3529, new DData("index", 99));
			}
			Assert.Equal("", error);
			long gold = Gold(a.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1) })));
			Assert.Equal(gold + (won < 0 ? 100 : 200), Gold(a.Command(3529, new DData("index", 1))));
			Assert.Equal("Legion_War_Get_Balance_Box", a.Refused(3529, new DData("index", 2)));
			Assert.Equal("Legion_War_Balance_Box_Used", c.Refused(3529, new DData("index", 1)));
			Assert.Equal(1100, Gold(b.Command(3529, new DData("index", 1))));
		}

		[Fact]
		public void ALeaderAwayFiveDaysIsImpeachedByAMember()
		{
			using TestServer own = new TestServer(2, 10);
			using TestClient b = own.Login();
			Ready(b, false);
			string legion;
			using (TestClient a = own.Login())
			{
				legion = Ready(a, true);
				b.Command(3504, new DData("dist", 100001, "id", legion));
				a.Command(3505, new DData("target", Guid(b), "profile", a.Command(3517).QueryData(Guid(b))));
				Assert.Equal("Legion_Privilege_Limit", a.Refused(3512));
				Assert.Equal("Legion_Impeach_Limit", b.Refused(3512));
				Assert.Equal("Legion_Privilege_Limit", b.Refused(3509, new DData("name", "X" + b.ActorId % 100000000)));
				b.AssertNoError();
				// Offline counts from a second after the login (the times are in seconds).
				System.Threading.Thread.Sleep(1500);
			}
			// The leader has logged off (a logged-off role's daily action on the shifted clock logs an
			// error of its own, left as the code has it); a member impeaches after five days, a vice
			// leader after three.
			System.Threading.Thread.Sleep(2000);
			DateTime now = DateTime.Now;
			Shift(b, ref now, now.AddDays(5).AddHours(1));
			b.Command(3512);
			// The new leader may rename the legion, which a member may not.
			Assert.Equal(500, b.Command(3509, new DData("name", "X" + b.ActorId % 100000000)).QueryData("_update").QueryData("profile").QueryLong("diamond"));
		}

		[Fact]
		public void TheWeeksWarBoardEntersBothLegionsInTheCup()
		{
			using TestServer own = new TestServer(2, 10);
			using TestClient a = own.Login();
			using TestClient b = own.Login();
			string legion = Ready(a, true);
			Ready(b, true);
			// The zone's war of the week enters both legions (GM legion_oper match), GM legion_oper
			// setscore scores them on its board, and the cup of the Sunday after takes its 16 best.
			a.Gm("role_oper", new DData("type", "unlock_system", "id", 142));
			DateTime now = DateTime.Now;
			DateTime wednesday = now.Date.AddDays(1);
			while (wednesday.DayOfWeek != DayOfWeek.Wednesday)
			{
				wednesday = wednesday.AddDays(1);
			}
			DateTime sunday = wednesday.AddDays(4);
			// The clock first reaches the eve of that Wednesday, and the zone's timers catch up with
			// it, so that no earlier war day (of the week before) takes them in.
			if (wednesday.AddDays(-1) > now)
			{
				Shift(a, ref now, wednesday.AddDays(-1));
				System.Threading.Thread.Sleep(2000);
			}
			a.Gm("legion_oper", new DData("type", "match"));
			Shift(a, ref now, wednesday.AddHours(12.5));
			for (int i = 0; i < 50 && a.Command(6901).QueryData("points") == null; i++)
			{
				System.Threading.Thread.Sleep(200);
			}
			a.Gm("legion_oper", new DData("type", "setscore"));
			Shift(a, ref now, sunday.AddMinutes(30));
			long version = new DateTimeOffset(sunday).ToUnixTimeSeconds();
			DData groups = null;
			for (int i = 0; i < 50 && groups?.ContainsKey("members") != true; i++)
			{
				System.Threading.Thread.Sleep(200);
				groups = a.Command(3554, new DData("version", version, "member", true));
			}
			Assert.Equal(2, ((System.Collections.IDictionary)groups.Query("members")).Count);
			Assert.Equal("Data_Expired", a.Refused(3554, new DData("version", version - 604800)));
			a.Command(3558);
			// The leader names the cup's team; a legion's team list is kept for the zone.
			a.Command(3559, new DData("list", new List<string> { Guid(a) }));
			Assert.Equal("Legion_NotJoin", own.Login().Refused(3559, new DData("list", new List<string>())));
			// Sunday's final race pairs them from 12:00; round 1's vote opens at 13:00 with 50 coins
			// (unlock 142) for each role of the season.
			Shift(a, ref now, sunday.AddHours(13).AddMinutes(1));
			DData vote = new DData("round", 1, "target", 1, "num", 10);
			DData voted = null;
			for (int i = 0; i < 50 && voted == null; i++)
			{
				System.Threading.Thread.Sleep(200);
				// The round's match stands from the race at 12:00, whose fights are fought then; the
				// zone's timer opens its vote at 13:00 once they are done, a moment after the game's.
				if (a.Command(3553, new DData("version", version, "round", 1)).ContainsKey("legion1"))
				{
					try
					{
						voted = a.Command(3551, vote);
					}
					catch (Xunit.Sdk.TrueException e) when (e.Message.Contains("ZoneLegionCup_Vote_Expired"))
					{
					}
				}
			}
			Assert.Equal(1, voted.QueryInt("vote1"));
			Assert.Equal(40, voted.QueryData("_update").QueryData("zonelegioncup").QueryInt("p1"));
			Assert.Equal("ZoneLegionCup_Voted", a.Refused(3551, vote));
			DData match = a.Command(3557, new DData("version", version, "group", 0, "index", 2));
			Assert.True(match.ContainsKey("legion1"));
			// A pair's teams (3560) are named by the roles of the match's lists.
			DData pair = a.Command(3560, new DData("version", version, "group", 0, "index", 2, "guid1", match.QueryStringList("list1")[0], "guid2", match.QueryStringList("list2")?[0]));
			Assert.Contains(pair.QueryData("p1").QueryLong("ActorId"), new[] { a.ActorId, b.ActorId });
			Assert.Equal("Data_Expired", a.Refused(3560, new DData("version", version - 604800, "group", 0, "index", 2)));
			// The cup finishes at 13:23:30 and mails each member its season reward (100 gold).
			Shift(a, ref now, sunday.AddHours(13).AddMinutes(25));
			string reward = null;
			for (int i = 0; i < 50 && reward == null; i++)
			{
				System.Threading.Thread.Sleep(200);
				foreach (var one in a.Command(2202, new DData("version", 0L)).QueryData("data") ?? new DData())
				{
					if (one.Value.ToString().Contains("LegionCupSeasonFinish"))
					{
						reward = one.Key;
					}
				}
			}
			Assert.Equal(100, a.Command(2205, new DData("iid", long.Parse(reward))).QueryData("_bonus").QueryData("g9").QueryLong("Num"));
			// The race's fights load each member's legion war team (team 38) and fight on the server
			// (the zone war's own power check logs its error for these new roles' zero power).
			Assert.DoesNotContain("Battle_Error", own.Log);
			Assert.DoesNotContain("Exception", own.Log);
		}
	}
}
