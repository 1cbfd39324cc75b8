using System.Collections.Generic;
using ETHotfix;
using NPBehave;
using Newtonsoft.Json;
using Xunit;
using Action = NPBehave.Action;

namespace Tests
{
	/// <summary>
	/// A task of a test tree: answers its queued results one per step (the last one for ever) and
	/// writes each step and stop into the shared journal.
	/// </summary>
	public class JournalStep : ANPActionData
	{
		public string Name;
		public List<Action.Result> Answers = new List<Action.Result>();
		[JsonIgnore]
		public List<string> Journal;
		private int m_Step;

		public override System.Func<bool, Action.Result> GetFunc2ToBeDone()
		{
			Func2 = isStop =>
			{
				if (isStop)
				{
					Journal.Add(Name + " stop");
					m_Step = 0;
					return Action.Result.Failed;
				}
				Journal.Add(Name);
				Action.Result answer = Answers[System.Math.Min(m_Step++, Answers.Count - 1)];
				if (answer != Action.Result.Progress)
				{
					m_Step = 0;
				}
				return answer;
			};
			return Func2;
		}
	}

	/// <summary>
	/// The behaviour-tree runtime that runs the battle's skill trees, driven through the tree
	/// file's node data (root, sequence, selector, parallel, blackboard condition, service) the
	/// way a battle builds and ticks them: RuntimeTreeHelper builds the nodes, the battle's clock
	/// is stepped by 0.2 per update; and one fight run through the battle entry.
	/// </summary>
	public class BattleTests
	{
		private readonly List<string> m_Journal = new List<string>();
		private readonly Clock m_Clock = new Clock(() => 0f);
		private NPBehaveData m_Data = new NPBehaveData();
		private int m_NextId;

		private int Add(ANPNodeDataBase node, NodeType type, params int[] children)
		{
			node.NodeType = type;
			node.linkedIds.AddRange(children);
			m_Data.allNode[++m_NextId] = node;
			return m_NextId;
		}

		private int Step(string name, params Action.Result[] answers)
		{
			var step = new JournalStep { Name = name, Journal = m_Journal };
			step.Answers.AddRange(answers);
			return Add(new NPActionNodeData { actionData = step }, NodeType.Task);
		}

		private RuntimeTree Start(int mainNode)
		{
			Add(new NPRootNodeData(), NodeType.Decorator, mainNode);
			var tree = new RuntimeTree("test", m_Data, m_Clock);
			RuntimeTreeHelper.SetupRuntimeTree(tree);
			tree.Start();
			return tree;
		}

		private void Tick(int count = 1)
		{
			for (int i = 0; i < count; i++)
			{
				m_Clock.Update(0.2f);
			}
		}

		[Fact]
		public void SequenceStopsAtTheFirstFailureAndTheRootRunsTheTreeAgainNextUpdate()
		{
			RuntimeTree tree = Start(Add(new NPSequenceNodeData(), NodeType.Composite,
				Step("a", Action.Result.Success), Step("b", Action.Result.Failed), Step("c", Action.Result.Success)));
			Assert.Equal(new[] { "a", "b" }, m_Journal);

			Tick();
			Assert.Equal(new[] { "a", "b", "a", "b" }, m_Journal);

			tree.Stop();
			Tick();
			Assert.Equal(Root.RootState.INACTIVE, tree.GetRoot().CurrentState);
			Assert.Equal(4, m_Journal.Count);
		}

		[Fact]
		public void SelectorEndsAtTheFirstSuccessAndAProgressingTaskIsSteppedEachUpdateUntilItAnswers()
		{
			RuntimeTree tree = Start(Add(new NPSelectorNodeData(), NodeType.Composite,
				Step("a", Action.Result.Failed), Step("b", Action.Result.Progress, Action.Result.Progress, Action.Result.Success),
				Step("c", Action.Result.Success)));
			Assert.Equal(new[] { "a", "b" }, m_Journal);

			Tick(2);
			Assert.Equal(new[] { "a", "b", "b", "b" }, m_Journal);

			// The root starts the tree again on the next update; stopping the tree while a task
			// runs calls its step function with isStop.
			m_Journal.Clear();
			Tick();
			tree.Stop();
			Assert.Equal(new[] { "a", "b", "b stop" }, m_Journal);
		}

		[Theory]
		[InlineData(Parallel.Policy.One, Parallel.Policy.All, 1, "p f p end")]
		[InlineData(Parallel.Policy.All, Parallel.Policy.One, 0, "p f p stop")]
		[InlineData(Parallel.Policy.All, Parallel.Policy.All, 1, "p f p")]
		public void ParallelEndsAsItsPoliciesSay(Parallel.Policy success, Parallel.Policy failure, int ticks, string journal)
		{
			int parallel = Add(new NPParallelNodeData { successPolicy = success, failurePolicy = failure }, NodeType.Composite,
				Step("p", Action.Result.Progress, Action.Result.Success), Step("f", Action.Result.Failed));
			// The sequence runs "end" only when the parallel succeeded.
			Start(Add(new NPSequenceNodeData(), NodeType.Composite, parallel, Step("end", Action.Result.Success)));
			Tick(ticks);
			Assert.Equal(journal, string.Join(" ", m_Journal));
		}

		[Fact]
		public void ConditionOnTheBlackboardSwitchesBranchesWhenItsValueChanges()
		{
			// Selector: the condition branch first, an idle branch below it.
			int guarded = Add(new NPBlackboardConditionNodeData
			{
				op = Operator.IsGreater, stop = Stops.ImmediateRestart,
				condition = new NPBlackBoardHandleData { blackBoardKey = "Rage", blackBoardValue = 2L },
			}, NodeType.Decorator, Step("skill", Action.Result.Progress));
			RuntimeTree tree = Start(Add(new NPSelectorNodeData(), NodeType.Composite, guarded, Step("idle", Action.Result.Progress)));
			Assert.Equal(new[] { "idle" }, m_Journal);

			// Observers hear of the change on the next update: the idle branch is cut and the
			// condition branch runs at once.
			tree.GetBlackboard().Set("Rage", 3);
			Assert.Single(m_Journal);
			Tick();
			Assert.Equal(new[] { "idle", "idle stop", "skill" }, m_Journal);

			// Once the value no longer passes, the running branch is stopped and the selector
			// falls back to the idle branch.
			m_Journal.Clear();
			tree.GetBlackboard().Set("Rage", 2);
			Tick();
			Assert.Equal(new[] { "skill stop", "idle" }, m_Journal);
		}

		[Fact]
		public void ServiceRunsAtStartAndEveryIntervalWhileItsChildRuns()
		{
			var service = new JournalStep { Name = "service", Journal = m_Journal };
			service.Answers.Add(Action.Result.Success);
			Start(Add(new NPServiceNodeData { interval = 0.4f, actionData = service }, NodeType.Decorator,
				Step("work", Action.Result.Progress, Action.Result.Progress, Action.Result.Progress, Action.Result.Progress, Action.Result.Failed)));
			// The fifth step fails the work, which ends the service with it.
			Tick(4);
			Assert.Equal(new[] { "service", "work", "work", "service", "work", "work", "service", "work" }, m_Journal);
		}

		[Fact]
		public void TreeFileFillsTheRootBlackboardFromItsSharedValues()
		{
			SharedValueHelper.RegisterSharedValueHandle(new AdditionalSharedValueHandle());
			// A tree file: nodes by key, each with its kind and children, polymorphic types by name.
			string json = @"{'id':'t','allNode':{
				'1':{'$type':'NPBehave.NPRootNodeData, Hotfix','NodeType':1,'linkedIds':[2],
					'blackboardValues':{'Speed':{'$type':'ETHotfix.SharedFix64, Hotfix','m_Fix64Value':1.5}}},
				'2':{'$type':'NPBehave.NPBlackboardConditionNodeData, Hotfix','NodeType':1,'linkedIds':[3],'op':0,
					'condition':{'blackBoardKey':'Speed'}},
				'3':{'$type':'NPBehave.NPActionNodeData, Hotfix','NodeType':2,
					'actionData':{'$type':'Tests.JournalStep, Tests','Name':'run','Answers':[2]}}}}";
			NPBehaveData data = JsonConvert.DeserializeObject<NPBehaveData>(json,
				new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
			((JournalStep)((NPActionNodeData)data.allNode[3]).actionData).Journal = m_Journal;

			var tree = new RuntimeTree("t", data, m_Clock);
			RuntimeTreeHelper.SetupRuntimeTree(tree);
			tree.Start();
			Assert.Equal(Fix64.New(1.5), tree.GetBlackboard().Get<Fix64>("Speed"));
			Assert.Equal(new[] { "run" }, m_Journal);
		}

		[Fact]
		public void BattleMessagesDropAnEventRepublishedByItsOwnHandlerUnlessExceptedAndKeepOneKeyedSubscriptionPerId()
		{
			var messages = new ETModel.MsgManager();
			var heard = new List<string>();
			int cures = 0, deaths = 0;
			// A cure that cures again would feed itself; a death that kills again is a real chain.
			messages.Subscribe(1, "Cure", (System.Action)(() => { cures++; messages.Publish("Cure"); }));
			messages.Subscribe(1, "UnitDie", (System.Action)(() => { if (++deaths < 3) messages.Publish("UnitDie"); }));
			messages.ExceptEvent.Add("UnitDie");
			messages.Publish("Cure");
			messages.Publish("UnitDie");
			Assert.Equal(1, cures);
			Assert.Equal(3, deaths);

			// Keyed subscriptions hear every publish; a second one under the same owner and id
			// replaces the first, and unsubscribing the id ends it.
			messages.Once.Subscribe(2, "Hit", (System.Action<long>)(id => heard.Add("a" + id)), 7);
			messages.Publish("Hit", 1L);
			messages.Publish("Hit", 2L);
			messages.Once.Subscribe(2, "Hit", (System.Action<long>)(id => heard.Add("b" + id)), 7);
			messages.Publish("Hit", 3L);
			messages.Once.Unsubscribe(2, 7);
			messages.Publish("Hit", 4L);
			Assert.Equal(new[] { "a1", "a2", "b3" }, heard);
		}

		[Fact]
		public void TweenRunsAlongItsCurveToItsEndOnceAndACancelledTokenKillsIt()
		{
			float now = 0f;
			var steps = new List<string>();
			ETModel.Tween tween = ETModel.TweenHandle.TweenType(ETModel.Tween.Take(false).TweenTime(() => now), ETModel.AnimationType.HitBackSpeed)
				.From(0f).To(2f).Duration(1f).UpdateAction((percent, value) => steps.Add($"{percent} {value}"));
			tween.Start();
			now = 0.5f;
			tween.Update();
			now = 1.2f;
			tween.Update();
			tween.Update();
			// A push slows down: half the time covers three quarters of the way.
			Assert.Equal(new[] { "0.5 1.5", "1 2" }, steps);
			Assert.True(tween.IsCompleted);

			// Stepped by its own frame waits; the token is cancelled after the second step.
			var token = ETModel.ETCancellationToken.Create(false);
			steps.Clear();
			now = 0f;
			tween = ETModel.TweenHandle.TweenType(ETModel.Tween.Take(false).TweenTime(() => now), ETModel.AnimationType.Line)
				.TweenTimeInterval(t =>
				{
					now += 0.25f;
					if (steps.Count == 2)
					{
						t.Cancel();
					}
					var wait = ETModel.ETTask.Create<bool>();
					wait.SetResult(true);
					return wait;
				})
				.From(0f).To(1f).Duration(1f).CancelToken(token).UpdateAction((percent, value) => steps.Add($"{value}"));
			ETModel.ETTask<bool> run = tween.AsyncStart();
			Assert.True(run.IsCompleted);
			Assert.False(run.GetResult());
			Assert.Equal(new[] { "0.25", "0.5" }, steps);
		}

		/// <summary>
		/// A hero-spirit skill as a tree file: picks one enemy hero, kills it and ends the release
		/// (the skill row it exports: passive, ready at once, every 2 seconds).
		/// </summary>
		private const string ExecuteTree = @"{'id':'2001','args':{'$type':'ETHotfix.BehaveInfo, Hotfix','Type':1,
			'Content':'{\'Id\':2001,\'MainId\':2001,\'SkillReleaseType\':0,\'CoolTime\':2,\'StartTime\':2,\'IsEnemy\':true,\'SkillSite\':15,\'SkillCount\':1}'},
			'allNode':{
			'1':{'$type':'NPBehave.NPRootNodeData, Hotfix','NodeType':1,'linkedIds':[2]},
			'2':{'$type':'NPBehave.NPSequenceNodeData, Hotfix','NodeType':0,'linkedIds':[3,4,5]},
			'3':{'$type':'NPBehave.NPActionNodeData, Hotfix','NodeType':2,'actionData':{'$type':'ETHotfix.NPGetSkillTarget, Hotfix','SkillSite':15,'IsEnemy':true,'SkillCount':1,'IsSingle':true}},
			'4':{'$type':'NPBehave.NPActionNodeData, Hotfix','NodeType':2,'actionData':{'$type':'ETHotfix.NPKillTarget, Hotfix'}},
			'5':{'$type':'NPBehave.NPActionNodeData, Hotfix','NodeType':2,'actionData':{'$type':'ETHotfix.NPEndRelease, Hotfix'}}}}";

		/// <summary>
		/// One fight as the battle server runs it: the tables and helpers loaded, the fight data
		/// read by AnalyzeFullData, then RunBattle enters, readies and steps it to its end. Each side
		/// is a castle (slot 10000) with one swordsman on it (slot 101), from the shipped unit rows;
		/// the player's team may carry hero-spirit skills, which its castle casts. Gives the end
		/// state and the hp (now, total) of the winner's and the loser's guards.
		/// </summary>
		private static (BattleState state, (long hp, long total) winner, (long hp, long total) loser) Fight(int playerLevel, int enemyLevel, params int[] playerSkills)
			=> Fight(ExecuteTree, playerLevel, enemyLevel, playerSkills);

		private static (BattleState state, (long hp, long total) winner, (long hp, long total) loser) Fight(string tree, int playerLevel, int enemyLevel, params int[] playerSkills)
		{
			ETModel.Game.EventSystem.Add("ETModel", typeof(ETModel.Game).Assembly);
			ETModel.Game.EventSystem.Add("ETHotfix", typeof(BattleMgr).Assembly);
			ETModel.App.Prepare(new ETModel.Options { TempRoot = System.IO.Path.GetFullPath("BattleTestsTemp") });
			ETModel.AppType appType = ETModel.App.AppType;
			ETModel.App.AppType = ETModel.AppType.BattleServer;
			try
			{
				// The battle's tree folder, read when the battle manager starts.
				System.IO.Directory.CreateDirectory("../Config/Other/NPBehave");
				System.IO.File.WriteAllText("../Config/Other/NPBehave/2001.json", tree.Replace('\'', '"'));
				ConfigComponentHelper.Load(new ETModel.ConfigComponent());
				ETModel.ComponentFactory.Create<ETModel.InformationComponent>(false);
				BattleMgr battleMgr = ETModel.ComponentFactory.Create<BattleMgr>(false);
				ETModel.DData Team(string name, int level, int[] skills) => new ETModel.DData("Name", name, "HeroSpiritSkill", new List<int>(skills), "team", new ETModel.DData("Shape", 0, "SlotInfos",
					new List<ETModel.DData> { new ETModel.DData("Slot", 101, "UnitId", 12002, "Level", level), new ETModel.DData("Slot", 10000, "UnitId", 90001, "Level", 1) }));
				var args = new ETModel.DData("type", (int)BattleType.Duel, "seed", 7L, "team", Team("p", playerLevel, playerSkills), "eteam", Team("e", enemyLevel, new int[0]), "fill", new ETModel.DData());
				BaseBattleField field = battleMgr.BattleProcess.AnalyzeFullData(args, 0L, true);
				BattleState state = BattleState.None;
				(long, long) winner = default, loser = default;
				ETModel.ETTask<bool> run = BattleHelper.RunBattle(field, 1, f =>
				{
					state = f.State;
					bool won = state == BattleState.WinOver;
					winner = (won ? f.PlayerTeam : f.EnemyTeam).GetHp();
					loser = (won ? f.EnemyTeam : f.PlayerTeam).GetHp();
				});
				TestSetup.RunMainLoop(() => run.IsCompleted, 5);
				Assert.True(run.GetResult());
				return (state, winner, loser);
			}
			finally
			{
				ETModel.App.AppType = appType;
			}
		}

		/// <summary>
		/// A swordsman grows with its level, so the side whose swordsman is higher cuts the other
		/// one down, and a side whose guards all fell loses its castle and the fight. The stronger
		/// side (the teams' power) moves first, whichever side it is, and the weaker swordsman lands
		/// 4 hits of 90 (its Atn 100 less the other's Def 10) before it falls, one per attack: its model ("Swordsman") is no numeric spine id, so it has
		/// no spine bone to play its attack and the attack's state callback runs at once.
		/// </summary>
		[Theory]
		[InlineData(10, 1, BattleState.WinOver, 1540L)]
		[InlineData(1, 10, BattleState.LoseOver, 1540L)]
		public void OneFightRunsFromItsDataToItsResult(int playerLevel, int enemyLevel, BattleState result, long winnerHp)
		{
			var (state, winner, loser) = Fight(playerLevel, enemyLevel);
			Assert.Equal(result, state);
			// Both swordsmen were hit: the loser's is dead, the winner's is wounded. The winner's
			// hp is its row's 1000 and 100 more for each level above 1, counted once.
			Assert.Equal(0L, loser.hp);
			Assert.Equal(1900L, winner.total);
			Assert.Equal(winnerHp, winner.hp);
		}

		/// <summary>
		/// The team's hero-spirit skill goes to its castle, which casts it on the battle's clock as
		/// soon as it is ready: the skill's tree picks the enemy swordsman and kills it, so the
		/// weaker side wins before the stronger swordsman can finish its own.
		/// </summary>
		[Fact]
		public void ACastleSkillTreeKillsTheEnemyGuardAndWinsTheFight()
		{
			var (state, winner, loser) = Fight(1, 10, 2001);
			Assert.Equal(BattleState.WinOver, state);
			Assert.Equal(0L, loser.hp);
			Assert.InRange(winner.hp, 1L, winner.total);
		}

		/// <summary>
		/// An effect played at the skill's position has no unit, so asking for a live target lets
		/// it through, and the tree goes on to kill the enemy swordsman.
		/// </summary>
		[Fact]
		public void AnEffectAtTheSkillPositionThatNeedsALiveTargetLetsTheTreeGoOn()
		{
			string tree = ExecuteTree.Replace("'linkedIds':[3,4,5]", "'linkedIds':[3,6,4,5]").Replace("'allNode':{",
				"'allNode':{'6':{'$type':'NPBehave.NPActionNodeData, Hotfix','NodeType':2,'actionData':{'$type':'ETHotfix.NPPlayEffect, Hotfix','Target':31,'TargetLive':true}},");
			var (state, _, loser) = Fight(tree, 1, 10, 2001);
			Assert.Equal(BattleState.WinOver, state);
			Assert.Equal(0L, loser.hp);
		}
	}
}
