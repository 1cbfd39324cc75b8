/*
 * On the EnterWorld event, passes the entering role to ActivityComponentSystem.OnEnterWorld and
 * completes at once.
 */
using ETModel;
using System;

namespace ETHotfix
{
	[AsyncEvent]
	public class EnterWorld_Activity : AAsyncEvent<AsyncEvent.EnterWorld>
	{
		protected override async ETTask Run(AsyncEvent.EnterWorld arg)
		{
			// 活动处理
			ActivityComponentSystem.OnEnterWorld(SingleComponent<ActivityComponent>.Instance, arg.Role);
			await ETTask.CompletedTask;
		}
	}
}
