using ETModel;
using ETModel.AsyncEvent;

namespace ETHotfix
{
	[AsyncEvent]
	public class App_State : AAsyncEvent<AppState>
	{
		/// <summary>
		/// Peers are notified of every state except Opened.
		/// </summary>
		protected override async ETTask Run(AppState arg)
		{
			if (arg.State != ServerState.Open)
			{
				ServerStateComponentSystem.NotifyState(SingleComponent<ServerStateComponent>.Instance, arg.State);
			}
			await ETTask.CompletedTask;
		}
	}
}
