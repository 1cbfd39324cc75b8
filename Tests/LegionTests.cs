/*
 * Drives legions through TestClient commands on the shared server and checks either the fields of
 * each answer's "_update" or the error name that Refused returns. Ready unlocks the systems and
 * grants the items, Create makes a legion and returns its id, and Join runs the apply-then-agree
 * exchange. Each test therefore calls Ready before Create, and Create before Join. The tests cover
 * a full membership with a boss fight, the refusals around creation and agreement, the daily
 * donation, aid help and rewards, red packets, and a refused boss sweep.
 */
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Legions through the client path on the shared test server: one role creates a legion,
	/// another applies and is agreed, gives to it and quits; the rules of creation, agreement,
	/// donation and quitting.
	/// </summary>
	[Collection("Server")]
	public class LegionTests
	{
		/// <summary>
		/// Fixture of the "Server" collection; each test logs its own roles in through it.
		/// </summary>
		private readonly ServerFixture server;

		public LegionTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// The key under which the applicant list (3517) holds a role, and the value that 3505 and
		/// 3510 take as "target".
		/// </summary>
		private static string Guid(TestClient role) => RadixHelper.UID(role.ActorId);

		/// <summary>
		/// The legion functions (64, and 101 for creating one), diamonds and gold.
		/// </summary>
		private static void Ready(TestClient role)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64, 101 }));
			// Create expects these 100 of item 1002 to be spent in full, and donation 1 expects
			// the 1000 of item 1001 to be, so changing a count breaks those assertions.
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 100), new DData("id", 1001, "count", 1000) }));
		}

		/// <summary>
		/// A legion created by the role; its id.
		/// </summary>
		private static string Create(TestClient role)
		{
			// The name keeps the last eight digits of the actor id, so ActorId 1234567890123 gives
			// "L67890123"; the second test rebuilds this name to provoke Name_Repeat.
			DData created = role.Command(3501, new DData("name", "L" + role.ActorId % 100000000, "icon", 1));
			// Creation must leave the role with no diamonds.
			Assert.Equal(0, created.QueryData("_update").QueryData("profile").QueryLong("diamond"));
			return created.QueryData("_update").QueryData("leg").QueryString("id");
		}

		/// <summary>
		/// The applicant applies and the leader agrees with the applicant's profile from the list.
		/// </summary>
		private static void Join(TestClient leader, TestClient role, string legion)
		{
			role.Command(3504, new DData("dist", 100001, "id", legion));
			DData applicants = leader.Command(3517);
			// The application has to reach the leader's list before agreement, since 3505 sends
			// back the profile that the list holds.
			Assert.True(applicants.ContainsKey(Guid(role)));
			leader.Command(3505, new DData("target", Guid(role), "profile", applicants.QueryData(Guid(role))));
		}

		[Fact]
		public void ALegionIsCreatedJoinedGivenToFoughtForAndLeft()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			Ready(a);
			Ready(b);
			string legion = Create(a);
			// An unknown legion id is refused before any application is recorded.
			Assert.Equal("Legion_NoExist", b.Refused(3504, new DData("dist", 100001, "id", "nope")));
			Join(a, b, legion);

			// The leader's message passes as a member's command here; after quitting, the same
			// command is refused with Legion_NotJoin.
			a.Command(3513, new DData("text", "hello"));
			// Donation 1 takes all 1000 gold that Ready granted.
			DData donated = b.Command(3519, new DData("id", 1));
			Assert.Equal(0, donated.QueryData("_update").QueryData("profile").QueryLong("gold"));
			DData view = a.Command(3527, new DData("id", legion));
			Assert.Equal(2, view.QueryArray<LegionMemberFigure>("list").Length);

			// Sets a team of type 116 before the boss fight 6700, as the last test does too.
			b.Command(3004, new DData("teamType", 116));
			// Boss 2 is refused as finished, while boss 1 is fought, reports hp 1000000, records
			// damage in "lbd" and counts one attempt in "p2".
			Assert.Equal("Legion_Boss_Finish", b.Refused(6700, new DData("id", 2)));
			DData fight = b.Command(6700, new DData("id", 1));
			Assert.Equal(1000000, fight.QueryLong("hp"));
			Assert.True(fight.QueryData("_update").QueryData("leg").QueryLong("lbd") > 0, "the boss fight dealt no damage");
			Assert.Equal(1, fight.QueryData("_update").QueryData("leg").QueryInt("p2"));

			DData quit = b.Command(3507);
			// Quitting empties the legion id in the role's "leg" update.
			Assert.True(string.IsNullOrEmpty(quit.QueryData("_update").QueryData("leg").QueryString("id")));
			Assert.Equal("Legion_NotJoin", b.Refused(3513, new DData("text", "bye")));
			a.AssertNoError();
		}


		[Fact]
		public void CreationNeedsItsUnlockAndANewNameAndAgreementAnApplicationByAViceLeader()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			using TestClient c = this.server.Login();
			b.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64 }));
			b.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1002, "count", 100) }));
			// With function 64 alone and no 101, b is refused creation even though it holds the
			// diamonds.
			Assert.Equal("Legion_Create_Vip_Limit", b.Refused(3501, new DData("name", "X" + b.ActorId % 100000000)));
			Ready(a);
			Ready(c);
			string legion = Create(a);
			// c reuses the name that Create gave a's legion.
			Assert.Equal("Name_Repeat", c.Refused(3501, new DData("name", "L" + a.ActorId % 100000000)));
			// A role already in a legion cannot create another.
			Assert.Equal("Legion_Create_Joined", a.Refused(3501, new DData("name", "Y" + a.ActorId % 100000000)));
			// Agreeing to b before b has applied finds no application.
			Assert.Equal("Legion_Apply_Expired", a.Refused(3505, new DData("target", Guid(b))));
			Join(a, b, legion);
			c.Command(3504, new DData("dist", 100001, "id", legion));
			// As a plain member, b cannot agree to c; once a sets b's post to 40, b agrees, using
			// c's profile from b's own applicant list.
			Assert.Equal("Legion_Privilege_Limit", b.Refused(3505, new DData("target", Guid(c))));
			a.Command(3510, new DData("target", Guid(b), "post", 40));
			b.Command(3505, new DData("target", Guid(c), "profile", b.Command(3517).QueryData(Guid(c))));
			// Post 40 still lacks the privilege for 3509.
			Assert.Equal("Legion_Privilege_Limit", b.Refused(3509, new DData("name", "Z" + b.ActorId % 100000000)));
			b.Command(3507);
			// Applying again right after quitting is refused.
			Assert.Equal("Legion_Join_Span_Limit", b.Refused(3504, new DData("dist", 100001, "id", legion)));
		}

		[Fact]
		public void ADonationIsTakenOnceADayForItsCostAndGivesTheLegionItsExp()
		{
			using TestClient a = this.server.Login();
			Ready(a);
			string legion = Create(a);
			// Donation id 2 is refused for this role with Data_Error.
			Assert.Equal("Data_Error", a.Refused(3519, new DData("id", 2)));
			a.Command(3519, new DData("id", 1));
			// When "legion" is not a LegionFigure, the value is -1, so a wrong shape fails the
			// assertion instead of throwing.
			Assert.Equal(10, a.Command(3527, new DData("id", legion)).Query("legion") is LegionFigure figure ? figure.Exp : -1);
			a.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1000) }));
			// A second donation on the same day is refused even with the gold granted again.
			Assert.Equal("Data_Error", a.Refused(3519, new DData("id", 1)));

			using TestClient b = this.server.Login();
			b.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64 }));
			Join(a, b, legion);
			// b was granted no item 1001, so donation 1 finds too little.
			Assert.Equal("NotEnough_Item", b.Refused(3519, new DData("id", 1)));
		}


		[Fact]
		public void AnAidIsHelpedByOthersUpToItsTimesAndRewardsItsOwner()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			Ready(a);
			b.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64 }));
			string legion = Create(a);
			Join(a, b, legion);
			a.Command(3522, new DData("id", 1));
			string aid = null;
			// Keeps the last key of push 1002's "aid" data as the guid of the aid just created.
			foreach (var one in a.Push(1002).QueryData("aid"))
			{
				aid = one.Key;
			}
			// A second aid of id 1 and help with one's own aid are both refused with an empty
			// error description.
			Assert.Equal("", a.Refused(3522, new DData("id", 1)));
			Assert.Equal("", a.Refused(3523, new DData("guid", aid)));
			// Two helps from b are accepted and the third is refused.
			b.Command(3523, new DData("guid", aid));
			b.Command(3523, new DData("guid", aid));
			Assert.Equal("", b.Refused(3523, new DData("guid", aid)));
			// The aid achievement (1 aid) is the helper's.
			Assert.Equal("", a.Refused(3525, new DData("id", 1)));
			b.Command(3525, new DData("id", 1));
			// The "?? 0" turns a missing g9 bonus into a failed assertion instead of a null
			// reference.
			Assert.Equal(100, a.Command(3524, new DData("guid", aid)).QueryData("_bonus").QueryData("g9")?.QueryLong("Num") ?? 0);
			b.AssertNoError();
		}


		[Fact]
		public void ARedPacketIsSentForATaskTimeAndTakenOnceByAMember()
		{
			using TestClient a = this.server.Login();
			using TestClient b = this.server.Login();
			Ready(a);
			b.Gm("role_oper", new DData("type", "unlock_system", "array", new List<int> { 64 }));
			string legion = Create(a);
			Join(a, b, legion);
			// Without task times, sending a red packet is refused.
			Assert.Equal("Data_Error", a.Refused(3531, new DData("id", 1)));
			a.Gm("legion_oper", new DData("type", "legionred", "num", 1));
			string packet = a.Command(3531, new DData("id", 1)).QueryString("guid");
			// b takes 10 diamonds from the packet, and a second take is refused.
			Assert.Equal(10, b.Command(3532, new DData("guid", packet)).QueryData("_update").QueryData("profile").QueryLong("diamond"));
			Assert.Equal("Theme_RedPacket_OutTime", b.Refused(3532, new DData("guid", packet)));
		}

		/// <summary>
		/// A sweep of a boss that is already down (GM legion_oper sethp 0) is refused and spends no
		/// attempt: once the boss stands again (sethp 100) the second of the two daily attempts
		/// sweeps it.
		/// </summary>
		[Fact]
		public void ARefusedBossSweepSpendsNoAttempt()
		{
			using TestClient a = this.server.Login();
			Ready(a);
			Create(a);
			a.Command(3004, new DData("teamType", 116));
			// The first fight sets p2 to 1, so the later sweep's 2 shows that the refused sweep
			// spent nothing.
			Assert.Equal(1, a.Command(6700, new DData("id", 1)).QueryData("_update").QueryData("leg").QueryInt("p2"));

			a.Gm("legion_oper", new DData("type", "sethp", "num", 0));
			Assert.Equal("Legion_Boss_Finish", a.Refused(6705, new DData("id", 1)));
			a.Gm("legion_oper", new DData("type", "sethp", "num", 100));
			Assert.Equal(2, a.Command(6705, new DData("id", 1)).QueryData("_update").QueryData("leg").QueryInt("p2"));
		}
	}
}
