/*
 * On entering the world, pushes the role's castle peak state and then its god state from the
 * shared component.
 */
using ETModel;

namespace ETHotfix
{
	[AsyncEvent]
	public class EnterWorld_CastlePeak : AAsyncEvent<AsyncEvent.EnterWorld>
	{
		protected override async ETTask Run(AsyncEvent.EnterWorld arg)
		{
			CastlePeakSystem.Sync(SingleComponent<CastlePeakComponent>.Instance, arg.Role);
			CastlePeakSystem.SyncGod(SingleComponent<CastlePeakComponent>.Instance, arg.Role);
			await ETTask.CompletedTask;
		}
	}
}
