using System.Collections.Generic;
using System.Linq;
using ETModel;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Expeditions, the maze: a run started (unlock 159) on a 4 x 9 layout, moved through by its
	/// plain nodes until one turns into a fight, the fight fought on the server and balanced, a
	/// revive item used, and the assistant's sweep (unlock 7) paying every floor; the rift (its
	/// theme 2626) and home guard's endless run (unlock 118).
	/// </summary>
	[Collection("Server")]
	public class ExpeditionsMazeTests
	{
		private readonly ServerFixture server;

		public ExpeditionsMazeTests(ServerFixture server)
		{
			this.server = server;
		}

		private static Dictionary<int, DData> Started(TestClient role, int power = 10000)
		{
			role.Gm("stress_oper", new DData("type", "rank", "data", new DData("value", power)));
			Assert.Equal("Unlock_Function", role.Refused(9500));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 159));
			DData update = role.Command(9500).QueryData("_update");
			// The pub's pool: the orange heroes of an ex quality (SS 12525-12527).
			Assert.All(update.QueryData("maze").QueryData("p19").Values, u => Assert.InRange(((DData)u).QueryInt("id"), 12525, 12527));
			return update.QueryData("mazenodes").ToDictionary(kv => int.Parse(kv.Key), kv => (DData)kv.Value);
		}

		/// <summary>
		/// Plain nodes next to a finished one are clicked until one turns into a fight; its robot
		/// team is matched, fought on the server and balanced (the role's hurt heroes kept); a
		/// revive item heals them and buffs three fights; the sweep pays and ends the run.
		/// </summary>
		[Fact]
		public void AMazeRunIsStartedMovedFoughtAndSwept()
		{
			using TestClient role = this.WalkedToAFight(10000, out int fight);
			Assert.NotNull(role.Command(9501, new DData("id", fight.ToString())).QueryData("team"));
			long seed = role.Command(9517).QueryLong("seed");
			Assert.Equal("Battle_NotMatch", role.Refused(9518, new DData("seed", seed + 1)));
			Assert.NotNull(role.Command(9518, new DData("seed", seed)).QueryData("resultDb"));
			Assert.NotEmpty(role.Command(9502, new DData("id", fight.ToString())).QueryData("_update").QueryData("maze").QueryData("p9"));

			Assert.Equal("NotEnough_Item", role.Refused(9515));
			role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1253, "count", 1) }));
			Assert.Equal(3, role.Command(9515).QueryData("_update").QueryData("maze").QueryInt("p24"));

			Assert.Equal("Data_Error", role.Refused(9516));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 7));
			DData swept = role.Command(9516).QueryData("_update");
			Assert.True(swept.QueryData("profile").QueryInt("diamond") > 0);
			Assert.True(swept.QueryData("maze").QueryBoolean("p10"));
			// The seven-day login (activity 1) keeps its progress.
			Assert.Null(swept.QueryData("activity")?.QueryData("1"));
			Assert.Equal("Data_Error", role.Refused(9503, new DData("id", fight.ToString())));
			role.AssertNoError();
		}

		/// <summary>
		/// A new role's maze run (Started at the given power) walked to a fight. The random layout
		/// can leave no plain node next to a finished one before a fight comes; another role's run
		/// is then walked.
		/// </summary>
		private TestClient WalkedToAFight(int power, out int fight)
		{
			while (true)
			{
				TestClient role = this.server.Login();
				Dictionary<int, DData> nodes = Started(role, power);
				Assert.Equal("Data_Error", role.Refused(9503, new DData("id", "21")));
				fight = ToAFight(role, nodes);
				if (fight != 0)
				{
					return role;
				}
				role.Dispose();
			}
		}

		/// <summary>
		/// Plain nodes next to a finished one are clicked until one turns into a fight; 0 when the
		/// layout leaves no such node first.
		/// </summary>
		private static int ToAFight(TestClient role, Dictionary<int, DData> nodes)
		{
			int fight = 0;
			while (fight == 0)
			{
				int id = nodes.Keys.FirstOrDefault(n => nodes[n].QueryInt("t") == 0 && nodes[n].QueryInt("s") != 4
					&& new[] { 1, -1, 10, -10 }.Any(o => nodes.TryGetValue(n + o, out DData d) && d.QueryInt("s") == 4 && d.QueryInt("t") != 4));
				if (id == 0)
				{
					return 0;
				}
				DData clicked = role.Command(9503, new DData("id", id.ToString()));
				nodes[id].Set("s", 4);
				fight = clicked.QueryBoolean("b") ? id : 0;
			}
			return fight;
		}

		/// <summary>
		/// A role stronger than its fight's match band (power 1000 against its own 1500) wins: the
		/// robot, a copy of its team scaled to the band, stands on a floor its swordsman hits. The
		/// win pays gold and opens the hospital (29); one of the fight's remains is taken (9512),
		/// which ends the node, and the hospital is entered.
		/// </summary>
		[Fact]
		public void AMazeFightIsWonAndTheHospitalOpens()
		{
			using TestClient role = this.WalkedToAFight(1000, out int fight);
			role.Command(9501, new DData("id", fight.ToString()));
			long seed = role.Command(9517).QueryLong("seed");
			Assert.True(role.Command(9518, new DData("seed", seed)).QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin"));
			DData won = role.Command(9502, new DData("id", fight.ToString())).QueryData("_update");
			Assert.Equal(200, won.QueryData("profile").QueryInt("gold"));
			Assert.Equal(1, won.QueryData("mazenodes").QueryData("29").QueryInt("s"));
			Assert.Equal(2, won.QueryData("mazenodes").QueryData(fight.ToString()).QueryInt("s"));
			Assert.Equal("Data_Error", role.Refused(9512, new DData("index", 3)));
			DData remains = role.Command(9512, new DData("index", 0)).QueryData("_update");
			Assert.Equal(4, remains.QueryData("mazenodes").QueryData(fight.ToString()).QueryInt("s"));
			Assert.Single(remains.QueryData("maze").QueryIntList("p11"));
			Assert.Equal("Data_Error", role.Refused(9505, new DData("id", "11")));
			Assert.Equal(4, role.Command(9505, new DData("id", "29")).QueryData("_update").QueryData("mazenodes").QueryData("29").QueryInt("s"));
			role.AssertNoError();
		}

		/// <summary>
		/// A won fight of a role that holds every remain of the first pool (14) still offers its
		/// remains: the first pick, with none left to draw, is skipped, so at most two are offered.
		/// </summary>
		[Fact]
		public void AFightsRemainsAreOfferedWhenTheFirstPoolIsHeld()
		{
			using TestClient role = this.WalkedToAFight(1000, out int fight);
			foreach (int id in Enumerable.Range(1, 6).Concat(Enumerable.Range(2601, 12)))
			{
				role.Gm("role_oper", new DData("type", "mazeitem", "id", id));
			}
			role.Command(9501, new DData("id", fight.ToString()));
			role.Command(9518, new DData("seed", role.Command(9517).QueryLong("seed")));
			Assert.Equal(2, role.Command(9502, new DData("id", fight.ToString())).QueryData("_update").QueryData("mazenodes").QueryData(fight.ToString()).QueryInt("s"));
			Assert.Equal("Data_Error", role.Refused(9512, new DData("index", 2)));
			role.AssertNoError();
		}

		/// <summary>
		/// The layout in the commands' node codes: the start 21 is over (kind 1, state 4), six
		/// boxes (3) wait to be entered (state 1), one hospital (4), pub (5) and shop (6) are not
		/// reached yet, and the other 26 nodes are plain (0). A floor's reward waits until every
		/// node is over, and the next floor until that reward is taken.
		/// </summary>
		[Fact]
		public void AMazeFloorIsLaidOutInTheCommandsCodes()
		{
			using TestClient role = this.server.Login();
			Dictionary<int, DData> nodes = Started(role);
			Assert.Equal(36, nodes.Count);
			Assert.Equal(4, nodes[21].QueryInt("s"));
			Assert.Equal(1, nodes[21].QueryInt("t"));
			Assert.Equal(4, nodes[29].QueryInt("t"));
			Assert.All(nodes.Values.Where(d => d.QueryInt("t") == 3), d => Assert.Equal(1, d.QueryInt("s")));
			Assert.Equal(new[] { 0, 1, 3, 4, 5, 6 }, nodes.Values.Select(d => d.QueryInt("t")).Distinct().OrderBy(t => t));
			Assert.Equal(6, nodes.Values.Count(d => d.QueryInt("t") == 3));
			Assert.Equal(26, nodes.Values.Count(d => d.QueryInt("t") == 0));
			Assert.Equal("Data_Error", role.Refused(9510));
			Assert.Equal("Data_Error", role.Refused(9511));
			role.AssertNoError();
		}

		/// <summary>
		/// A whole floor is walked (power 1000, so its fights are won): each open node is entered
		/// in its own way, a fight fought and one of its remains taken; after the sixth box the
		/// floor's missing fights stand on its last nodes, counted as fought: each is entered
		/// (9513) and only its remains taken. Every node over,
		/// the floor's reward is paid once (9510) and the next floor laid out (9511).
		/// </summary>
		[Fact]
		public void AMazeFloorIsFinishedRewardedAndTheNextEntered()
		{
			using TestClient role = this.server.Login();
			Dictionary<int, DData> nodes = Started(role, 1000);
			bool open6 = false;
			int fights = 0;
			while (nodes.Values.Any(d => d.QueryInt("s") != 4))
			{
				int id = nodes.Keys.First(n => nodes[n].QueryInt("s") != 4 && (open6 || (nodes[n].QueryInt("t") == 4 && nodes[n].QueryInt("s") == 1)
					|| new[] { 1, -1, 10, -10 }.Any(o => nodes.TryGetValue(n + o, out DData d) && d.QueryInt("s") == 4 && d.QueryInt("t") != 4)));
				DData args = new DData("id", id.ToString());
				int kind = nodes[id].QueryInt("t");
				// A fight known before its click is one of the floor's missing fights (8: one just met).
				List<DData> answers = new List<DData>();
				if (kind == 0)
				{
					answers.Add(role.Command(9503, args));
					kind = answers[0].QueryBoolean("b") ? 8 : 0;
					nodes[id].Set("s", kind == 0 ? 4 : 1);
				}
				if (kind == 2)
				{
					answers.Add(role.Command(9513, new DData("id", id)));
					answers.Add(role.Command(9512, new DData("index", 0)));
				}
				else if (kind == 8)
				{
					// A lost fight leaves the node and the hurt foe; it is fought again after a revive.
					for (int tries = 0; answers.All(r => r.QueryData("_update")?.QueryData("mazenodes")?.QueryData(id.ToString())?.QueryInt("s") != 2); tries++)
					{
						Assert.True(tries < 4, $"fight {fights} on {id} lost {tries} times");
						if (tries > 0)
						{
							role.Gm("item_oper", new DData("type", "get", "items", new[] { new DData("id", 1253, "count", 1) }));
							role.Command(9515);
						}
						role.Command(9501, args);
						role.Command(9518, new DData("seed", role.Command(9517).QueryLong("seed")));
						answers.Add(role.Command(9502, args));
					}
					fights++;
					answers.Add(role.Command(9512, new DData("index", 0)));
				}
				else if (kind == 3 || kind == 4)
				{
					answers.Add(role.Command(kind == 3 ? 9504 : 9505, args));
				}
				else if (kind == 5)
				{
					answers.Add(role.Command(9508, args));
					answers.Add(role.Command(9509, new DData("id", id, "index", 0)));
				}
				else if (kind == 6)
				{
					answers.Add(role.Command(9506, args));
					answers.Add(role.Command(9506, args));
				}
				foreach (DData changed in answers.Select(r => r.QueryData("_update")?.QueryData("mazenodes")).Where(m => m != null))
				{
					foreach (KeyValuePair<string, object> kv in changed)
					{
						foreach (KeyValuePair<string, object> field in (DData)kv.Value)
						{
							nodes[int.Parse(kv.Key)].Set(field.Key, field.Value);
						}
					}
				}
				open6 = open6 || answers.Any(r => r.QueryData("_update")?.QueryData("maze")?.QueryInt("p18") == 6);
			}
			Assert.Equal("Data_Error", role.Refused(9511));
			Assert.True(role.Command(9510).QueryData("_update").QueryData("profile").QueryInt("diamond") > 0);
			Assert.Equal("Data_Error", role.Refused(9510));
			DData next = role.Command(9511).QueryData("_update");
			Assert.Equal(2, next.QueryData("maze").QueryInt("p6"));
			Assert.Equal(36, next.QueryData("mazenodes").Count);
			role.AssertNoError();
		}

		/// <summary>
		/// A rift level is fought on the server against its chapter's goblin; only the next level
		/// is open and only the level played is balanced; a won level raises the progress, and
		/// the next level opens.
		/// </summary>
		[Fact]
		public void ARiftLevelIsFoughtAndBalanced()
		{
			using TestClient role = this.server.Login();
			Assert.Equal("Data_Error", role.Refused(8900, new DData("riftlv", 2)));
			bool win = role.Command(8900, new DData("riftlv", 1)).QueryData("resultDb").QueryData("damageCount").QueryBoolean("iswin");
			Assert.Equal("Data_Error", role.Refused(8901, new DData("riftlv", 2, "isJump", true, "isWin", true)));
			DData balanced = role.Command(8901, new DData("riftlv", 1, "isJump", true, "isWin", win)).QueryData("_update");
			Assert.Equal(win ? 1 : 0, balanced.QueryData("theme").QueryData("2626").QueryInt("pv"));
			if (win)
			{
				role.Command(8900, new DData("riftlv", 2));
			}
			role.AssertNoError();
		}

		/// <summary>
		/// Home guard's endless run opens with unlock 118; each won level raises the endless level
		/// and pays 100 gold; a lost one spends one of the day's fights.
		/// </summary>
		[Fact]
		public void AHomeGuardEndlessRunClimbsLevelByLevel()
		{
			using TestClient role = this.server.Login();
			DData bonus = role.Gm("role_oper", new DData("type", "unlock_system", "id", 117)).QueryData("_bonus");
			role.Command(8300, new DData("iid", bonus.Values.Cast<DData>().Single(b => b.QueryInt("ID") == 12301).QueryLong("IID")));
			Assert.Equal("HomeGuard_Battle_Lock", role.Refused(8301, new DData("e", true)));
			role.Gm("role_oper", new DData("type", "unlock_system", "id", 118));
			for (int level = 1; level <= 2; level++)
			{
				role.Command(8301, new DData("e", true));
				DData won = role.Command(8303, new DData("isWin", true)).QueryData("_update");
				Assert.Equal(level, won.QueryData("homeguard").QueryInt("p2"));
				Assert.Equal(100 * level, won.QueryData("profile").QueryInt("gold"));
			}
			role.Command(8301, new DData("e", true));
			Assert.Equal(4, role.Command(8303, new DData("isWin", false)).QueryData("_update").QueryData("homeguard").QueryInt("p3"));
			role.AssertNoError();
		}
	}
}
