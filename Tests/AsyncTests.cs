/*
 * Tests ETTask awaiting through async methods, Coroutine's logging of faults, and two executors
 * that run work in turn by name. The helpers AddOne and Catch wrap a source task, so a test can
 * complete or fault the source after the wrapper is already waiting and then read the outcome from
 * the wrapper. The executor test makes OneThreadSynchronizationContext current and restores the
 * previous context in finally, because continuations are expected back on the thread that pumps
 * the main loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ETModel;
using NLog;
using NLog.Config;
using NLog.Targets;
using Xunit;

namespace Tests
{
	public class AsyncTests
	{
		private static async ETTask<int> AddOne(ETTask<int> source)
		{
			// Suspends until source completes; a fault set on source is rethrown here before the
			// addition.
			return await source + 1;
		}

		private static async ETTask<string> Catch(ETTask source)
		{
			try
			{
				await source;
				return null;
			}
			catch (InvalidOperationException e)
			{
				return e.Message;
			}
		}

		[Fact]
		public void AwaitingATaskCompletedLaterResumesWithItsResult()
		{
			var source = ETTask.Create<int>();
			var task = AddOne(source);
			// The source has no result yet, so AddOne is parked at its await.
			Assert.False(task.IsCompleted);
			// 41 passes through the await and AddOne adds 1, giving 42.
			source.SetResult(41);
			Assert.Equal(42, task.GetResult());
		}

		[Fact]
		public void AnExceptionSetOnATaskReachesTheAwaiterThroughEachAsyncMethod()
		{
			var source = ETTask.Create();
			var caught = Catch(source);
			source.SetException(new InvalidOperationException("boom"));
			Assert.Equal("boom", caught.GetResult());

			var faulted = ETTask.Create<int>();
			var task = AddOne(faulted);
			faulted.SetException(new InvalidOperationException("deep"));
			Assert.Equal("deep", Assert.Throws<InvalidOperationException>(() => task.GetResult()).Message);
		}

		[Fact]
		public void CoroutineLogsAFaultInsteadOfThrowingIt()
		{
			var target = new MemoryTarget { Layout = "${message}" };
			// Keeps any existing NLog configuration and adds a rule sending every level to the
			// memory target.
			var config = LogManager.Configuration ?? new LoggingConfiguration();
			config.AddRuleForAllLevels(target);
			LogManager.Configuration = config;

			var source = ETTask.Create();
			source.Coroutine();
			source.SetException(new InvalidOperationException("lost in a coroutine"));
			// The fault is expected as a logged message, not thrown from SetException.
			Assert.Contains(target.Logs, line => line.Contains("lost in a coroutine"));
		}

		[Fact]
		public void CorExecutorRunsOneNameInTurnWithinItsCapacity()
		{
			var executor = new CorExecutor(4);
			var first = executor.Wait("Login1");
			// Same name as first: this wait stays open until the first handle is disposed.
			var second = executor.Wait("Login1");
			Assert.True(first.IsCompleted);
			Assert.False(second.IsCompleted);
			first.GetResult().Dispose();
			Assert.True(second.IsCompleted);
			Assert.False(executor.Empty);
			second.GetResult().Dispose();
			Assert.True(executor.Empty);

			var single = new CorExecutor(1);
			single.Wait("a");
			// With capacity 1, "b" waits while "a" holds its handle, which is never disposed.
			Assert.False(single.Wait("b").IsCompleted);
		}

		[Fact]
		public void ExecutorRunsAfterEarlierWorkOfItsNameAndResumesOnTheMainLoop()
		{
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(OneThreadSynchronizationContext.Instance);
			var executor = new Executor("test", 2);
			try
			{
				int mainThread = Environment.CurrentManagedThreadId;
				bool dispatched = false;
				executor.Dispatch(() => { Thread.Sleep(50); dispatched = true; }, "queue");
				var task = executor.Wait(() => dispatched ? Environment.CurrentManagedThreadId : 0, "queue");
				int resumedOn = 0;
				task.OnCompleted(() => resumedOn = Environment.CurrentManagedThreadId);
				TestSetup.RunMainLoop(() => task.IsCompleted, 5);
				Assert.NotEqual(0, task.GetResult());
				// A nonzero thread id that differs from the main thread shows the func ran on a
				// worker, after the dispatched work had set dispatched.
				Assert.NotEqual(mainThread, task.GetResult());
				Assert.Equal(mainThread, resumedOn);

				var failed = executor.Wait(() => throw new InvalidOperationException("worker"), "queue");
				TestSetup.RunMainLoop(() => failed.IsCompleted, 5);
				Assert.Equal("worker", Assert.Throws<InvalidOperationException>(() => failed.GetResult()).Message);

				// An async func (as RunBattle hands over a fight): the wait ends only when its task
				// ends, and a failure after its first await reaches the waiter.
				var gate = new TaskCompletionSource<bool>();
				var later = executor.Wait<Task>(async () =>
				{
					if (!await gate.Task)
						throw new InvalidOperationException("after await");
				}, "queue");
				// Gives the worker time to reach its await before the context is pumped once; the
				// wait must still be open.
				Thread.Sleep(50);
				OneThreadSynchronizationContext.Instance.Update();
				Assert.False(later.IsCompleted);
				gate.SetResult(false);
				TestSetup.RunMainLoop(() => later.IsCompleted, 5);
				Action result = () => later.GetResult();
				Assert.Equal("after await", Assert.Throws<InvalidOperationException>(result).Message);
			}
			finally
			{
				executor.Dispose();
				SynchronizationContext.SetSynchronizationContext(previous);
			}
		}
	}
}
