/*
 * Exercises the bulk and secondary friend commands between two roles, then team 1's settings on
 * one role, asserting each command's result and the refusals around it. The friend part runs in
 * order: apply, agree, lock, points, delete, black list.
 */
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The friend and team commands FriendTeamTests leaves aside: a search by guid, a bulk apply
	/// agreed in bulk, the lock, friend points both ways, a bulk delete and the black list; a
	/// team's name, shape, skill, reinforcements, recommended bonus and a unit taken off a list of
	/// teams.
	/// </summary>
	[Collection("Server")]
	public class FriendsTeamsMoreTests
	{
		private readonly ServerFixture server;

		public FriendsTeamsMoreTests(ServerFixture server)
		{
			this.server = server;
		}

		private static string Guid(TestClient role) => RadixHelper.UID(role.ActorId);

		/// <summary>
		/// Returns team 1's whole record: its name n, shape s, skills sa and slot map l.
		/// </summary>
		private static DData Team(DData answer) => answer.QueryData("_update").QueryData("teams").QueryData("1");

		[Fact]
		public void BulkFriendCommandsAndTeamSettingsReachTheirResults()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			// A search (3201) by a's guid returns a's guid.
			Assert.Equal(Guid(a), b.Command(3201, new DData("target", Guid(a))).QueryString("guid"));
			// A bulk apply answers true or false for each guid.
			Assert.True(a.Command(3204, new DData("list", new[] { Guid(b) })).QueryBoolean(Guid(b)));
			// A bulk agree answers the count agreed.
			Assert.Equal(1, b.Command(3208, new DData("list", new[] { Guid(a) })).QueryInt("count"));
			a.Command(3216, new DData("guid", Guid(b)));
			// The lock (3216) refuses the role's own guid.
			Assert.Equal("Friend_NoBind", a.Refused(3216, new DData("guid", Guid(a))));
			a.Command(3219);
			// b waits for a's points to arrive by push before taking them all (3219).
			b.Push(6, push => push.QueryData("_update").QueryData("fri") != null);
			Assert.Equal(20, b.Command(3219).QueryData("rewards").QueryData(RadixHelper.UID(1038)).QueryLong("Num"));
			a.Command(3210, new DData("list", new[] { Guid(b) }));
			Assert.False(a.Command(3213).ContainsKey(Guid(b)));
			a.Command(3211, new DData("guid", Guid(b)));
			// After the black-listing (3211), 3215 lists b.
			Assert.True(a.Command(3215).ContainsKey(Guid(b)));

			long guard = a.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("101");
			Assert.Equal("Team20", Team(a.Command(3007, new DData("id", 1, "name", "Team20"))).QueryString("n"));
			a.Gm("role_oper", new DData("type", "unlock_shape"));
			Assert.Equal(101, Team(a.Command(3009, new DData("id", 1, "shape", 101))).QueryInt("s"));
			// Shape 9999 is refused, where the unlocked shape 101 was taken.
			Assert.Equal("Data_Error", a.Refused(3009, new DData("id", 1, "shape", 9999)));
			// sa maps the skill id to the unit that carries it, here the guard.
			Assert.Equal(guard, Team(a.Command(3014, new DData("id", 1, "targetId", guard, "skillId", 1100001))).QueryData("sa").QueryLong("1100001"));
			a.Command(3016, new DData("id", 1, "slot", 501, "list", new[] { 101 }));
			// A reinforcement list of 301 is refused for having no leader, where a list of 101 is
			// taken.
			Assert.Equal("Team_Reinforcements_NoLeader", a.Refused(3016, new DData("id", 1, "slot", 501, "list", new[] { 301 })));
			DData got = a.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 91012, "count", 1) }));
			long turret = 0;
			foreach (var bonus in got.QueryData("_bonus"))
			{
				turret = ((DData)bonus.Value).QueryLong("IID");
			}
			// The recommended bonus pays 10 of item 1038 once; a second claim is refused.
			Assert.Equal(10, a.Command(3013, new DData("team", 1)).QueryData("_bonus").QueryData(RadixHelper.UID(1038)).QueryLong("Num"));
			Assert.Equal("Reward_Received", a.Refused(3013, new DData("team", 1)));
			a.Gm("role_oper", new DData("type", "unlock_slots"));
			a.Command(3001, new DData("id", 1, "iid", turret, "slot", 302));
			// 3015 takes the unit off every team in the list, here team 1.
			Assert.False(Team(a.Command(3015, new DData("iid", turret, "list", new[] { 1 }))).QueryData("l").ContainsKey("302"));
			// The guard cannot be taken off that way either.
			Assert.Equal("Unit_GuardRequire", a.Refused(3015, new DData("iid", guard, "list", new[] { 1 })));
			a.AssertNoError();
			b.AssertNoError();
		}
	}
}
