/*
 * Friend and team commands are sent through TestClient against the shared server, and each test
 * logs in its own roles. Guid turns a role's ActorId into the key that friend commands take and
 * that friend lists use. Got gives a role a unit through the GM, and Team reads a team's slot map
 * out of an answer. BeFriends runs the apply-then-agree order that the tests needing friends rely
 * on.
 */
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Friends and teams through the client path on the shared test server: a friend request from
	/// one role agreed by another, friend points, removal and the black list; units taken out of
	/// and put into a team.
	/// </summary>
	[Collection("Server")]
	public class FriendTeamTests
	{
		/// <summary>
		/// This comes from the "Server" collection; each test disposes the roles it logs in with
		/// using.
		/// </summary>
		private readonly ServerFixture server;

		public FriendTeamTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// This string is sent as "guid" and is the key that the lists from 3213 and 3214 are
		/// checked by.
		/// </summary>
		private static string Guid(TestClient role) => RadixHelper.UID(role.ActorId);

		/// <summary>
		/// The slot map "l" of team number no in an answer's _update, keyed by slot number as a
		/// string, with instance ids as values.
		/// </summary>
		private static DData Team(DData answer, int no) => answer.QueryData("_update").QueryData("teams").QueryData(no.ToString()).QueryData("l");

		/// <summary>
		/// A unit given by the GM; its instance id.
		/// </summary>
		private static long Got(TestClient role, int unitId)
		{
			DData got = role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", unitId, "count", 1) }));
			long iid = 0;
			// Each bonus entry overwrites iid, so the last IID is returned, or 0 if there is no
			// bonus; one unit given yields one entry.
			foreach (var bonus in got.QueryData("_bonus"))
			{
				iid = ((DData)bonus.Value).QueryLong("IID");
			}
			return iid;
		}

		private static void BeFriends(TestClient a, TestClient b)
		{
			// The order matters: a applies with 3203 before b agrees with 3205, and agreeing first
			// would find no request.
			a.Command(3203, new DData("guid", Guid(b)));
			b.Command(3205, new DData("guid", Guid(a)));
		}

		[Fact]
		public void ARequestAgreedMakesFriendsAndAUnitLeavesAndJoinsATeam()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			Assert.Equal("Friend_NotMe", a.Refused(3203, new DData("guid", Guid(a))));
			a.Command(3203, new DData("guid", Guid(b)));
			Assert.True(b.Command(3214).ContainsKey(Guid(a)));
			DData agreed = b.Command(3205, new DData("guid", Guid(a)));
			Assert.True(agreed.QueryData("_update").QueryData("fri").ContainsKey(Guid(a)));
			Assert.True(a.Command(3213).ContainsKey(Guid(b)));
			Assert.True(b.Command(3213).ContainsKey(Guid(a)));

			long turret = Got(a, 91012);
			// Slot 302 is refused until the GM's unlock_slots.
			Assert.Equal("Unit_Slot_Lock", a.Refused(3001, new DData("id", 1, "iid", turret, "slot", 302)));
			a.Gm("role_oper", new DData("type", "unlock_slots"));
			Assert.Equal(turret, Team(a.Command(3001, new DData("id", 1, "iid", turret, "slot", 302)), 1).QueryLong("302"));
			// 3012 reads the team back through the role view; its SlotInfos must hold the turret
			// at 302.
			DData shown = a.Command(3012, new DData("ActorId", a.ActorId, "TeamType", 1)).QueryData("data").QueryData("team");
			Assert.Contains(shown.QueryDataList("SlotInfos"), slot => slot.QueryInt("Slot") == 302 && slot.QueryLong("IID") == turret);
			Assert.False(Team(a.Command(3002, new DData("id", 1, "iid", turret)), 1).ContainsKey("302"));
			a.AssertNoError();
			b.AssertNoError();
		}

		[Fact]
		public void AFriendPointIsSentOnceAndTakenOnceForTwentyFriendPoints()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			BeFriends(a, b);
			a.Command(3217, new DData("guid", Guid(b)));
			Assert.Equal("Friend_Point_Sended", a.Refused(3217, new DData("guid", Guid(b))));
			// b waits for push 6 carrying a friend update, so the sent point has arrived before
			// 3218 takes it.
			b.Push(6, push => push.QueryData("_update").QueryData("fri") != null);
			DData taken = b.Command(3218, new DData("guid", Guid(a)));
			// The bonus is keyed by the UID of item 1038, and taking one point pays 20.
			Assert.Equal(20, taken.QueryData("_bonus").QueryData(RadixHelper.UID(1038)).QueryLong("Num"));
			Assert.Equal("Friend_Point_Recv", b.Refused(3218, new DData("guid", Guid(a))));
			b.AssertNoError();
		}

		[Fact]
		public void AFriendDrawOfOneSpendsAHundredFriendPointsForAUnit()
		{
			using TestClient a = this.server.Login();
			a.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1038, "count", 100) }));
			// Only a draw of one is accepted; the 100 points given pay for exactly one, so the
			// second draw is refused.
			Assert.Equal("Data_Error", a.Refused(3220, new DData("num", 2)));
			DData drawn = a.Command(3220, new DData("num", 1));
			Assert.Single(drawn.QueryIntList("cards"));
			DData items = drawn.QueryData("_update").QueryData("items");
			// The spent 1038 still appears in the update, with a null value.
			Assert.True(items.ContainsKey(RadixHelper.UID(1038)) && items.Query(RadixHelper.UID(1038)) == null, items.ToString());
			Assert.Equal("NotEnough_Item", a.Refused(3220, new DData("num", 1)));
			a.AssertNoError();
		}

		[Fact]
		public void ADeletedFriendMayApplyAgainAndABlackListedRoleMayNot()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			BeFriends(a, b);
			a.Command(3207, new DData("guid", Guid(b)));
			Assert.False(a.Command(3213).ContainsKey(Guid(b)));
			// the removal leaves the friend hash the apply script reads
			b.Command(3203, new DData("guid", Guid(a)));
			Assert.True(a.Command(3214).ContainsKey(Guid(b)));
			// 3211 puts b on the black list, which also drops b's pending apply, so b's next apply
			// is refused.
			a.Command(3211, new DData("guid", Guid(b)));
			Assert.False(a.Command(3214).ContainsKey(Guid(b)));
			Assert.Equal("Friend_Apply_Black", b.Refused(3203, new DData("guid", Guid(a))));
			// 3212 takes b off the black list, after which the apply is sent again.
			a.Command(3212, new DData("guid", Guid(b)));
			b.Command(3203, new DData("guid", Guid(a)));
		}

		[Fact]
		public void TheLastGuardStaysAUnitTakesOneSlotAndOnlyATeamOfMoreThanThreeResets()
		{
			using TestClient a = this.server.Login();
			DData team = a.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l");
			// Slot 101 holds the starting guard, and removing the last guard is refused.
			Assert.Equal("Unit_GuardRequire", a.Refused(3002, new DData("id", 1, "iid", team.QueryLong("101"))));
			// On the starting team, Refused returns an empty code for 3005; after the turret
			// joins, 3005 answers with a team without 302, then returns the empty code again.
			Assert.Equal("", a.Refused(3005, new DData("id", 1)));
			a.Gm("role_oper", new DData("type", "unlock_slots"));
			long turret = Got(a, 91012);
			a.Command(3001, new DData("id", 1, "iid", turret, "slot", 302));
			Assert.Equal("Unit_Up_Same", a.Refused(3001, new DData("id", 1, "iid", turret, "slot", 302)));
			Assert.False(Team(a.Command(3005, new DData("id", 1)), 1).ContainsKey("302"));
			Assert.Equal("", a.Refused(3005, new DData("id", 1)));
		}

		[Fact]
		public void ATeamCreatedWhenNoGuardIsLeftHasNoGuard()
		{
			using TestClient a = this.server.Login();
			long first = a.Entry.QueryData("role").QueryData("teams").QueryData("1").QueryData("l").QueryLong("101");
			a.Gm("role_oper", new DData("type", "unlock_system", "id", 85));
			// 2031 takes the starting guard and a fresh 12301 in its iid list, which leaves no
			// guard for a team made afterwards.
			a.Command(2031, new DData("toUnit", 11001, "iid", new List<long> { first, Got(a, 12301) }));
			Assert.False(Team(a.Command(3004, new DData("teamType", 108)), 38).ContainsKey("101"));
		}
	}
}
