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
		/// thread of its own, ended at once, keeps that from being a pool thread that socket
		/// callbacks also run on: work posted from any thread then waits in its queue until a
		/// test runs Update, as on the server's main loop.
		/// </summary>
		[ModuleInitializer]
		internal static void Init()
		{
			var thread = new Thread(() => _ = OneThreadSynchronizationContext.Instance);
			thread.Start();
			thread.Join();
		}
	}
}
