using ETModel;
using ETModel.AsyncEvent;

namespace ETHotfix
{
	[AsyncEvent]
	public class App_State : AAsyncEvent<AppState>
	{
		/// <summary>
		/// Peers are notified of every state except Startup: the login server and the manager learn
		/// a game server's opening, and its end of maintenance, only from this notice.
		/// </summary>
		protected override async ETTask Run(AppState arg)
		{
			if (arg.State != ServerState.Startup)
			{
				ServerStateComponentSystem.NotifyState(SingleComponent<ServerStateComponent>.Instance, arg.State);
			}
			await ETTask.CompletedTask;
		}
	}
}
