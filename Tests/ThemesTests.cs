using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The themes a role plays, through the client on the shared test server, with the shipped
	/// rows: four themes open from 2020 to 2038 (ThemesConfig 3101-3104). The sign 3101 pays 100
	/// gold for its first day, once; the shop 3102 sells 10 diamonds for 100 gold, five at most;
	/// the carnival card game 3103 pays 100 gold when level 1's four cards are matched in pairs and
	/// then opens level 2; the rally puzzle 3104 takes 100 pieces (item 3141) a draw and opens one
	/// of its 25 cells (10 gold), a full row, column or diagonal (rewards 33-44) 50 gold more, the full
	/// board 500. The wish draw 3106 draws its wished hero 12301 or 100 gold on a ticket 3161 and
	/// pays 50 diamonds once at 10 draws; a red packet 3151 sent in theme 3105 pays five shares of
	/// 10 diamonds, one to each role that claims it.
	/// </summary>
	[Collection("Server")]
	public class ThemesTests
	{
		private readonly ServerFixture server;

		public ThemesTests(ServerFixture server)
		{
			this.server = server;
		}

		[Fact]
		public void ThemesOpenedByTheirConfigPayTheirBonusSellInTheirShopAndPlayTheCardsAndThePuzzle()
		{
			using TestClient role = this.server.Login();
			// The role's themes are started after its login and sent in the update (message 5).
			DData sign = role.Push(5).QueryData("_update").QueryData("theme").QueryData("3101");
			Assert.Equal(1577836800L, sign.QueryLong("st"));
			Assert.Equal(2145916800L, sign.QueryLong("et"));

			Assert.Equal("NotEnough_Gold", role.Refused(1454, new DData("id", 3102, "no", 1, "num", 1)));
			Assert.Equal(100, role.Command(1452, new DData("id", 3101, "no", 1)).QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("Activity_Bonused", role.Refused(1452, new DData("id", 3101, "no", 1)));

			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 1001, "count", 1000), new DData("id", 3141, "count", 100) }));
			DData bought = role.Command(1454, new DData("id", 3102, "no", 1, "num", 1)).QueryData("_update").QueryData("profile");
			Assert.Equal(1000, bought.QueryInt("gold"));
			Assert.Equal(10, bought.QueryInt("diamond"));
			Assert.Equal("Activity_ShopLimit", role.Refused(1454, new DData("id", 3102, "no", 1, "num", 5)));

			Assert.Equal("Activity_Locked", role.Refused(1468, new DData("id", 3103, "level", 2)));
			DData finished = PlayCards(role, 1, 4);
			Assert.True(finished.QueryBoolean("finish"));
			Assert.Equal(1100, finished.QueryData("_update").QueryData("profile").QueryInt("gold"));
			role.Command(1468, new DData("id", 3103, "level", 2));
			role.Command(1470, new DData("id", 3103));

			DData drawn = role.Command(1478, new DData("id", 3104));
			Assert.InRange(drawn.QueryInt("no"), 1, 25);
			Assert.Equal(1110, drawn.QueryData("_update").QueryData("profile").QueryInt("gold"));
			Assert.Equal("NotEnough_Item", role.Refused(1478, new DData("id", 3104)));
			role.AssertNoError();
		}

		[Fact]
		public void ACardPairOfTwoValuesScoresNothingAndBreaksTheSeries()
		{
			using TestClient role = this.server.Login();
			DData cards = role.Command(1468, new DData("id", 3103, "level", 1)).QueryData("_update").QueryData("theme").QueryData("3103");
			int[] values = CardValues(cards, 4);
			int other = System.Array.FindIndex(values, 1, v => v != values[0]);
			DData missed = role.Command(1469, new DData("id", 3103, "lhs", 1, "rhs", other + 1)).QueryData("_update").QueryData("theme").QueryData("3103");
			Assert.False(missed.ContainsKey("p1"));
			// Balancing a round with its cards unmatched pays no level bonus, so level 2 stays shut.
			Assert.Equal(1, role.Command(1470, new DData("id", 3103)).QueryInt("level"));
			Assert.Equal("Activity_Locked", role.Refused(1468, new DData("id", 3103, "level", 2)));
		}

		[Fact]
		public void TheFullPuzzleBoardPaysEveryCellLineAndTheBoardOnceThenIsDone()
		{
			using TestClient role = this.server.Login();
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3141, "count", 2600) }));
			var cells = new HashSet<int>();
			int gold = 0;
			for (int i = 0; i < 25; i++)
			{
				DData drawn = role.Command(1478, new DData("id", 3104));
				Assert.True(cells.Add(drawn.QueryInt("no")));
				gold = drawn.QueryData("_update").QueryData("profile").QueryInt("gold");
			}
			// 25 cells of 10, 5 rows, 5 columns and 2 diagonals of 50, and the board's 500.
			Assert.Equal(25 * 10 + 12 * 50 + 500, gold);
			Assert.Equal("Activity_AllBonused", role.Refused(1478, new DData("id", 3104)));
			role.AssertNoError();
		}

		[Fact]
		public void AWishDrawNeedsItsWishAndPaysTheDrawCountRewardOnce()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(1463, new DData("id", 3106, "wish", 14005)));
			role.Command(1463, new DData("id", 3106, "wish", 12301));
			role.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3161, "count", 10) }));
			Assert.Equal(10, role.Command(1462, new DData("id", 3106, "num", 10)).QueryIntArray("keys").Length);
			Assert.Equal("NotEnough_Item", role.Refused(1462, new DData("id", 3106, "num", 10)));
			Assert.Equal(50, role.Command(1474, new DData("id", 3106, "times", 10)).QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("Activity_Bonused", role.Refused(1474, new DData("id", 3106, "times", 10)));
			role.AssertNoError();
		}

		[Fact]
		public void ASentRedPacketPaysItsSenderAndAnotherRoleAShareOnce()
		{
			using TestClient sender = this.server.Login();
			using TestClient other = this.server.Login();
			Assert.Equal("NotEnough_Item", sender.Refused(8700, new DData("id", 3105, "p1", 3151, "p2", 1, "p3", 1)));
			sender.Gm("item_oper", new DData("type", "get", "items", new List<DData> { new DData("id", 3151, "count", 1) }));
			DData sent = sender.Command(8700, new DData("id", 3105, "p1", 3151, "p2", 1, "p3", 1));
			Assert.Equal(10, sent.QueryData("_update").QueryData("profile").QueryInt("diamond"));
			DData claimed = other.Command(8701, new DData("id", 3105, "p1", sent.QueryString("guid")));
			Assert.Equal(10, claimed.QueryData("_update").QueryData("profile").QueryInt("diamond"));
			Assert.Equal("DataError", other.Refused(8701, new DData("id", 3105, "p1", sent.QueryString("guid"))));
			other.AssertNoError();
		}

		/// <summary>
		/// Starts a card round and matches its cards pair by pair; gives back the last answer.
		/// </summary>
		private static DData PlayCards(TestClient role, int level, int num)
		{
			DData started = role.Command(1468, new DData("id", 3103, "level", level)).QueryData("_update").QueryData("theme").QueryData("3103");
			int[] values = CardValues(started, num);
			DData last = null;
			var done = new bool[num];
			for (int i = 0; i < num; i++)
			{
				if (done[i])
				{
					continue;
				}
				int j = i + 1;
				while (done[j] || values[j] != values[i])
				{
					j++;
				}
				done[i] = done[j] = true;
				last = role.Command(1469, new DData("id", 3103, "lhs", i + 1, "rhs", j + 1));
			}
			return last;
		}

		/// <summary>
		/// The cards of a round: 8 bits a card, four to a field ("0k0", "0k1"), card 1 lowest.
		/// </summary>
		private static int[] CardValues(DData theme, int num)
		{
			var values = new int[num];
			for (int i = 0; i < num; i++)
			{
				values[i] = (int)((theme.QueryLong("0k" + i / 4) >> (i % 4 * 8)) & 0xff);
			}
			return values;
		}
	}
}
