using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using ETModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	internal static class TestSetup
	{
		/// <summary>
		/// The main-loop context takes the first thread that touches it as the main thread. A
		/// thread of its own keeps that from being a pool thread that socket callbacks also run
		/// on: work posted from any thread then waits in its queue until a test runs Update, as on
		/// the server's main loop. The thread stays (asleep), so no later thread takes its id.
		/// </summary>
		[ModuleInitializer]
		internal static void Init()
		{
			using var touched = new ManualResetEventSlim();
			var thread = new Thread(() =>
			{
				_ = OneThreadSynchronizationContext.Instance;
				touched.Set();
				Thread.Sleep(Timeout.Infinite);
			}) { IsBackground = true };
			thread.Start();
			touched.Wait();
		}

		/// <summary>
		/// Runs the main-loop queue, as the server's main loop does, until done (or the seconds
		/// have passed).
		/// </summary>
		internal static void RunMainLoop(Func<bool> done, int seconds = 10)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (!done() && DateTime.UtcNow < end)
			{
				OneThreadSynchronizationContext.Instance.Update();
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// The repo root: the first folder above the test run that holds the built server.
		/// </summary>
		internal static string RepoRoot()
		{
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "Bin", "Model.dll")))
			{
				root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
			}
			return root;
		}
	}
}
