/*
 * Takes hero spirits through activation, stars, plans, resets, awakening, draws and raises on one
 * client, reading counts from each answer's update. Give must run before the spirit commands,
 * because it both unlocks them and supplies the spirit items they spend.
 */
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Hero spirits through the client on the shared test server, with the shipped row 101 (chapter
	/// 1, two stars, 10 achievement and 5 a star, one swordsman spirit 1200202 a step), chapter 1's
	/// first skill (row 1001: one star at 10 chapter achievement) and the hero spirit unlock (155).
	/// </summary>
	[Collection("Server")]
	public class HeroSpiritTests
	{
		private const int Spirit = 1200202;

		private readonly ServerFixture server;

		public HeroSpiritTests(ServerFixture server)
		{
			this.server = server;
		}

		/// <summary>
		/// Unlocks the hero spirit system (155) and then adds count spirit items.
		/// </summary>
		private static void Give(TestClient role, int count)
		{
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 155));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", Spirit, "count", count) }));
		}

		[Fact]
		public void ASpiritIsActivatedAndStarredToItsTopForOneSpiritItemAStep()
		{
			using TestClient role = this.server.Login();
			// Before the unlock, activation is refused.
			Assert.Equal("Unlock_Function", role.Refused(9220, new DData("id", 101)));
			Give(role, 3);

			// Activation spends one of the three items, leaving 2, and sets chapter achievement p1
			// to 10.
			DData active = role.Command(9220, new DData("id", 101)).QueryData("_update");
			Assert.True(active.QueryData("herospirit").QueryData(RadixHelper.UID(101)).QueryBoolean("a"));
			Assert.Equal(10, active.QueryData("herospiritinfo").QueryInt("p1"));
			Assert.Equal(2, active.QueryData("items").QueryData(RadixHelper.UID(Spirit)).QueryInt("num"));
			role.Command(9221, new DData("id", 101));
			// Two stars at one item each bring st to 2 and p1 to 20 (10 + 5 × 2). That uses up the
			// last item, and the row's top is two stars.
			DData starred = role.Command(9221, new DData("id", 101)).QueryData("_update");
			Assert.Equal(2, starred.QueryData("herospirit").QueryData(RadixHelper.UID(101)).QueryInt("st"));
			Assert.Equal(20, starred.QueryData("herospiritinfo").QueryInt("p1"));
			Assert.Equal("HeroSpirit_Max_Star", role.Refused(9221, new DData("id", 101)));
			// An id with no row is refused.
			Assert.Equal("Data_Error", role.Refused(9220, new DData("id", 9999)));
			role.AssertNoError();
		}

		[Fact]
		public void EachPlanSpendsItsOwnItemsWhichASwitchOrAResetGivesBack()
		{
			using TestClient role = this.server.Login();
			Give(role, 1);
			role.Command(9220, new DData("id", 101));
			// The only item went on activation, so starring is short.
			Assert.Equal("NotEnough_Item", role.Refused(9221, new DData("id", 101)));

			// Switching to plan 1 gives back the item plan 0 spent, bringing the count back to 1.
			DData switched = role.Command(9230, new DData("plan", 1)).QueryData("_update");
			Assert.Equal(1, switched.QueryData("items").QueryData(RadixHelper.UID(Spirit)).QueryInt("num"));
			// Plan 1 activates row 101 again, spending the returned item.
			role.Command(9220, new DData("id", 101));

			// The chapter reset gives that item back, again bringing the count to 1.
			DData reset = role.Command(9225, new DData("chapter", 1)).QueryData("_update");
			Assert.Equal(1, reset.QueryData("items").QueryData(RadixHelper.UID(Spirit)).QueryInt("num"));
			// 9224 with no arguments is refused with HeroSpirit_Reset_Null.
			Assert.Equal("HeroSpirit_Reset_Null", role.Refused(9224, new DData()));
			role.AssertNoError();
		}

		[Fact]
		public void AChapterSkillAwakensOnceTheChapterReachesItsAchievement()
		{
			using TestClient role = this.server.Login();
			Give(role, 1);
			// The chapter has no achievement yet, and row 1001 needs 10.
			Assert.Equal("HeroSpirit_Awake_NoEnough", role.Refused(9223, new DData("chapter", 1, "no", 1)));
			// Activation raises the chapter to the 10 that awakening needs.
			role.Command(9220, new DData("id", 101));
			DData awoken = role.Command(9223, new DData("chapter", 1, "no", 1)).QueryData("_update");
			Assert.Equal(1, awoken.QueryData("herospirit").QueryData(RadixHelper.UID(1001)).QueryInt("st"));
			// Awakening the same skill again is refused.
			Assert.Equal("Data_Error", role.Refused(9223, new DData("chapter", 1, "no", 1)));
			role.AssertNoError();
		}

		[Fact]
		public void ADrawPaysAGemAndAPlanRaisesItsWishedRowsAsFarAsAskedOnItsOwnItems()
		{
			using TestClient role = this.server.Login();
			Give(role, 2);
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1320, "count", 1) }));
			// The draw spends key item 1320 and gives one of item 36101. With the key gone, a
			// second draw is short.
			DData drawn = role.Command(9226, new DData("key", 1320)).QueryData("_update");
			Assert.Equal(1, drawn.QueryData("items").QueryData(RadixHelper.UID(36101)).QueryInt("num"));
			Assert.Equal("NotEnough_Item", role.Refused(9226, new DData("key", 1320)));

			role.Command(9231, new DData("plan", 1, "name", "two"));
			// The raise is refused while plan 1 has no wished row.
			Assert.Equal("HeroSpirit_Refresh_Null", role.Refused(9236, new DData("plan", 1, "achieve", 15)));
			// 9222 puts row 101 on plan 1's wish list, which the raise then works from.
			role.Command(9222, new DData("plan", 1, "id", 101));
			DData raised = role.Command(9236, new DData("plan", 1, "achieve", 15)).QueryData("_update");
			Assert.Equal(1, raised.QueryData("herospirit").QueryData(RadixHelper.UID(10101)).QueryInt("st"));
			// Plan 1's own item record shows 2 of the spirit item after the raise.
			Assert.Equal(2, raised.QueryData("herospiritinfo").QueryData("p4").QueryData("1").QueryData("items").QueryInt("1200202"));
			role.AssertNoError();
		}
	}
}
