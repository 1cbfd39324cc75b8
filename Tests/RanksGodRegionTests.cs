using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ETHotfix;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The god region on a server of its own, reached by clock shifts: its weekly season opens on
	/// Monday 12:00. A role of castle peak region 6 (GM castlepeak_lv) sees the thirty ranks held
	/// by robots (ids 70030 down to 70001), fights the robot of rank 30 till it wins the rank; at
	/// the next season's opening the rank holders become hosts, whose list 8012 shows. Another role
	/// guards the host (8014) and prays to it (8015), which waits for the host's answer; an hour's
	/// prayer pays the guard a point a minute and the host half of it (CommonConfig.GodRegionRent).
	/// A fight for a rank outside 1-30 is refused. A void clash lane fought by its automatic path
	/// (9687) pays the joining task (9684) once, and the theme's shop sells for its score item up
	/// to its limit.
	/// </summary>
	[Collection("Server")]
	public class RanksGodRegionTests
	{
		private readonly ServerFixture server;

		public RanksGodRegionTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void AnAutomaticVoidClashFightPaysItsTaskOnceAndTheShopSellsToItsLimit()
		{
			using TestClient role = this.server.Login();
			Assert.False(role.Command(9684, new DData("id", 2824, "no", 1)).ContainsKey("_bonus"));
			DData fought = role.Command(9687, new DData("id", 2824, "index", 1));
			Assert.Equal(1, fought.QueryData("_update").QueryData("theme").QueryData("2824").QueryInt("jt"));
			Assert.Equal(100, role.Command(9684, new DData("id", 2824, "no", 1)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("Activity_Bonused", role.Refused(9684, new DData("id", 2824, "no", 1)));
			Assert.Equal("Data_Error", role.Refused(9687, new DData("id", 2824, "index", 4)));
			Assert.Equal(100, role.Command(9686, new DData("id", 2824, "i", 1)).QueryData("_update").QueryData("theme").QueryData("2824").QueryInt("p1"));

			Assert.Equal("NotEnough_Item", role.Refused(9683, new DData("id", 2824, "no", 1, "num", 1)));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 32824, "count", 9) }));
			Assert.Equal(500, role.Command(9683, new DData("id", 2824, "no", 1, "num", 4)).QueryData("_update").QueryData("profile").QueryLong("gold"));
			Assert.Equal("Activity_ShopLimit", role.Refused(9683, new DData("id", 2824, "no", 1, "num", 2)));
			role.AssertNoError();
		}

		[Fact]
		public void ARoleWinsAGodRankAndHostsTheNextSeasonWhereAnotherGuardsIt()
		{
			using TestServer own = new TestServer(2, 10);
			using TestClient host = own.Login();
			using TestClient guard = own.Login();
			// shift to the next season's opening (Monday 12:00), so the season begins while the server runs
			long open = DateMgr.Game.GetWeekStartTime() + 12 * 3600;
			if (DateMgr.Game.Now >= open)
				open += 7 * 86400;
			host.Gm("shift_time", new DData("value", open + 30 - DateMgr.Game.Now));
			Thread.Sleep(2000);

			host.Gm("role_oper", new DData("type", "unlock_system", "id", 98));
			host.Gm("role_oper", new DData("type", "castlepeak_lv", "r", 6, "s", 1));
			host.Command(3004, new DData("teamType", 112));
			ZoneGodRole[] ranks = ((System.Collections.IEnumerable)host.Command(8008)["roles"]).Cast<ZoneGodRole>().ToArray();
			Assert.Equal(Enumerable.Range(1, 30), ranks.Select(r => r.Rank));
			Assert.All(ranks, r => Assert.Equal(70031 - r.Rank, r.ActorId));
			Assert.Equal("Data_Error", host.Refused(8009, new DData("rank", 31, "actorId", 70001L)));
			Assert.Equal("GodRegion_No_Join", guard.Refused(8009, new DData("rank", 30, "actorId", 70001L)));

			// a loss counts one of the three free fights; a win takes the rank
			bool won = false;
			for (int i = 0; i < 3 && !won; i++)
			{
				Assert.NotEqual(0, host.Command(8009, new DData("rank", 30, "actorId", 70001L)).QueryLong("seed"));
				won = host.Command(8010, new DData("rank", 30)).QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin");
			}
			Assert.True(won);
			ranks = ((System.Collections.IEnumerable)host.Command(8008)["roles"]).Cast<ZoneGodRole>().ToArray();
			Assert.Equal(host.ActorId, ranks[29].ActorId);

			// the next season makes the rank holders hosts
			host.Gm("shift_time", new DData("value", 7 * 86400));
			Thread.Sleep(3000);
			ZoneGodHostRole[] hosts = ((System.Collections.IEnumerable)host.Command(8012)["datas"]).Cast<ZoneGodHostRole>().ToArray();
			Assert.Equal(host.ActorId, Assert.Single(hosts).ActorId);
			Assert.Equal(30, hosts[0].Rank);
			guard.Command(8014, new DData("rank", 30));
			Assert.Equal("GodRegion_In_Guard", guard.Refused(8014, new DData("rank", 30)));
			// a guard's prayer waits for the host, who refuses it, then (after a cancelled one) agrees to all;
			// an hour of prayer pays both
			guard.Command(8015, new DData("rank", 30, "target", host.ActorId));
			Assert.Equal("GodRegion_Prayer_Exist", guard.Refused(8015, new DData("rank", 30, "target", host.ActorId)));
			Assert.Equal(1, host.Command(8016).QueryInt("num"));
			Assert.Equal(0, host.Command(8018, new DData("target", guard.ActorId)).QueryInt("num"));
			guard.Command(8015, new DData("rank", 30, "target", host.ActorId));
			guard.Command(8024, new DData("rank", 30));
			guard.Command(8015, new DData("rank", 30, "target", host.ActorId));
			Assert.Equal("GodRegion_No_Requests", host.Command(8017, new DData("target", host.ActorId)).QueryString("msg"));
			host.Command(8019, new DData("refuse", false));
			Assert.Equal(1, ((ZoneGodHostRole)host.Command(8013)["host"]).SeniorNum);
			host.Gm("shift_time", new DData("value", 3600));
			Thread.Sleep(1000);
			// the prayer pays a point a minute of both (GodRegionBlessingRewardConfig), and the host half of it
			Assert.Equal(60, guard.Command(8022).QueryData("_update").QueryData("items").QueryData("1").QueryInt("num"));
			Assert.Equal(30, host.Command(8025).QueryInt("g"));
			Assert.Equal(30, host.Command(8026).QueryData("_update").QueryData("items").QueryData("1").QueryInt("num"));
			Assert.Equal("GodRegion_No_HostReward", host.Refused(8026));
			host.Command(8021, new DData("auth", ZoneGodConfig.AuthRequestFlag));
			guard.Command(8023);
			guard.AssertNoError();
			host.AssertNoError();
		}
	}
}
