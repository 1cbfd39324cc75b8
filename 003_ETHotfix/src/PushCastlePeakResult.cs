/*
 * Push handler named PushCastlePeakResult; Run finishes at once, ignoring the role and args.
 */
using ETModel;

namespace ETHotfix
{
	public class PushCastlePeakResult : IPushHandler
	{
		public override string Name
		{
			get { return "PushCastlePeakResult"; }
		}

		public override async ETTask Run(Role role, DData args)
		{
			await ETTask.CompletedTask;
			return;
		}
	}
}
