/*
 * Checks the entity and event machinery through probes that log each call. Each system of
 * EntityProbe appends its step to the component's Calls, so a test can compare the full order of
 * awake, start, update, late update, load and destroy. The event probes log into static lists,
 * keyed by the event id and the argument types. The two async handlers share a gate so that one
 * publish can be held open.
 */
using System.Collections.Generic;
using ETModel;
using Xunit;

namespace Tests
{
	public class EntityProbe : Component
	{
		public readonly List<string> Calls = new List<string>();
	}

	public class EntityProbeHolder : Entity
	{
	}

	[ObjectSystem]
	public class EntityProbeAwakeSystem : AwakeSystem<EntityProbe, string>
	{
		/// <summary>
		/// The argument passed at creation is logged, so a second awake would show up as an extra
		/// entry.
		/// </summary>
		public override void Awake(EntityProbe self, string a) => self.Calls.Add("awake " + a);
	}

	[ObjectSystem]
	public class EntityProbeStartSystem : StartSystem<EntityProbe>
	{
		public override void Start(EntityProbe self) => self.Calls.Add("start");
	}

	[ObjectSystem]
	public class EntityProbeUpdateSystem : UpdateSystem<EntityProbe>
	{
		public override void Update(EntityProbe self) => self.Calls.Add("update");
	}

	[ObjectSystem]
	public class EntityProbeLateUpdateSystem : LateUpdateSystem<EntityProbe>
	{
		public override void LateUpdate(EntityProbe self) => self.Calls.Add("lateupdate");
	}

	[ObjectSystem]
	public class EntityProbeLoadSystem : LoadSystem<EntityProbe>
	{
		public override void Load(EntityProbe self) => self.Calls.Add("load");
	}

	[ObjectSystem]
	public class EntityProbeDestroySystem : DestroySystem<EntityProbe>
	{
		public override void Destroy(EntityProbe self) => self.Calls.Add("destroy");
	}

	[Event("EntityTests.Hourly")]
	public class EntityHourlyProbe : AEvent<long, int>
	{
		/// <summary>
		/// Static because the event system creates the handler; each test clears it first.
		/// </summary>
		public static readonly List<string> Calls = new List<string>();
		public override void Run(long now, int hour) => Calls.Add($"hourly {now} {hour}");
	}

	/// <summary>
	/// Registered under two ids, but Run takes no arguments, so only a call without arguments
	/// reaches it.
	/// </summary>
	[Event("EntityTests.Hourly")]
	[Event("EntityTests.Daily")]
	public class EntityDailyProbe : AEvent
	{
		public static readonly List<string> Calls = new List<string>();
		public override void Run() => Calls.Add("daily");
	}

	public class EntityTestEvent
	{
	}

	[AsyncEvent]
	public class EntityPublishFirst : AAsyncEvent<EntityTestEvent>
	{
		/// <summary>
		/// The first handler is suspended until a test completes this gate.
		/// </summary>
		public static ETTask Gate;
		public static readonly List<string> Calls = new List<string>();
		protected override async ETTask Run(EntityTestEvent arg)
		{
			Calls.Add("first begins");
			await Gate;
			Calls.Add("first ends");
		}
	}

	[AsyncEvent]
	public class EntityPublishSecond : AAsyncEvent<EntityTestEvent>
	{
		protected override async ETTask Run(EntityTestEvent arg)
		{
			EntityPublishFirst.Calls.Add("second");
			await ETTask.CompletedTask;
		}
	}

	[Collection("Game")]
	public class EntityTests
	{
		/// <summary>
		/// As Program.Main registers the model and the hotfix, with the tests' handlers beside them.
		/// </summary>
		static EntityTests()
		{
			Game.EventSystem.Add("ETModel", typeof(Game).Assembly);
			Game.EventSystem.Add("ETHotfix", DllHelper.LoadHotfixAssembly());
			Game.EventSystem.Add("Tests", typeof(EntityTests).Assembly);
		}

		[Fact]
		public void SceneComponentsAwakeOnceThenStartUpdateLoadOnReloadAndDestroy()
		{
			EntityProbe probe = Game.Scene.AddSingleton<EntityProbe, string>("x");
			// A second AddSingleton returns the live instance without another awake, so "again"
			// never appears in Calls.
			Assert.Same(probe, Game.Scene.AddSingleton<EntityProbe, string>("again"));
			Assert.Same(probe, Game.Scene.GetComponent<EntityProbe>());

			// Start runs once before the first update; re-adding the assembly runs load on the
			// live probe; removal destroys it; the final Update logs nothing, since the probe is
			// gone.
			Game.Update();
			Game.LateUpdate();
			Game.FrameUpdate();
			// a second Add, as a hotfix reload does, runs the load handlers of live components
			Game.EventSystem.Add("Tests", typeof(EntityTests).Assembly);
			Game.Scene.RemoveComponent<EntityProbe>();
			Game.Update();

			Assert.Equal(new[] { "awake x", "start", "update", "lateupdate", "load", "destroy" }, probe.Calls);
			Assert.True(probe.IsDisposed);
			Assert.Null(Game.Scene.GetComponent<EntityProbe>());
		}

		[Fact]
		public void DisposingAnEntityDestroysItsComponents()
		{
			EntityProbeHolder holder = ComponentFactory.Create<EntityProbeHolder>();
			EntityProbe probe = holder.AddComponent<EntityProbe, string>("y");
			Assert.Same(holder, probe.Entity);
			// A holder takes one component of a type, so adding a second EntityProbe throws.
			Assert.ThrowsAny<System.Exception>(() => holder.AddComponent<EntityProbe, string>("z"));

			holder.Dispose();

			Assert.Equal(new[] { "awake y", "destroy" }, probe.Calls);
			Assert.True(probe.IsDisposed);
			// Once disposed, the holder's id no longer resolves through the event system.
			Assert.Null(Game.EventSystem.Get(holder.Id));
		}

		[Fact]
		public void ThreadsFetchingAndRecyclingOneTypeAtOnceEachGetAComponent()
		{
			// Seeded with one instance; four loops fetch and recycle the same type at once, and
			// the test passes if no call throws.
			ObjectPool pool = new ObjectPool();
			pool.Recycle(new EntityProbe());
			System.Threading.Tasks.Parallel.For(0, 4, _ =>
			{
				for (int i = 0; i < 100000; i++)
					pool.Recycle(pool.Fetch<EntityProbe>());
			});
		}

		[Fact]
		public void EventsReachOnlyHandlersOfTheirIdAndExactArgumentTypes()
		{
			EntityHourlyProbe.Calls.Clear();
			EntityDailyProbe.Calls.Clear();

			// Only the first call matches (long, int): 7200 is an int, so the second call reaches
			// no handler, and the daily probe is reached only by the Daily id.
			Game.EventSystem.Run("EntityTests.Hourly", 3600L, 1);
			Game.EventSystem.Run("EntityTests.Hourly", 7200, 2);
			Game.EventSystem.Run("EntityTests.Daily");

			Assert.Equal(new[] { "hourly 3600 1" }, EntityHourlyProbe.Calls);
			Assert.Equal(new[] { "daily" }, EntityDailyProbe.Calls);
		}

		[Fact]
		public void PublishStartsEveryHandlerBeforeAwaitingAny()
		{
			EntityPublishFirst.Calls.Clear();
			EntityPublishFirst.Gate = ETTask.Create();

			// Publish starts both handlers before it awaits any, so the second has already logged
			// while the first waits on Gate; once Gate is set the publish completes and "first
			// ends" is the last entry.
			ETTask published = Game.EventSystem.Publish(new EntityTestEvent());
			Assert.False(published.IsCompleted);
			Assert.Contains("second", EntityPublishFirst.Calls);

			EntityPublishFirst.Gate.SetResult();
			Assert.True(published.IsCompleted);
			Assert.Equal("first ends", EntityPublishFirst.Calls[^1]);
		}
	}
}
