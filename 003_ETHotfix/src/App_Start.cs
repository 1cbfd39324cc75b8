/*
 * Handles AppStart, the last startup event: it adds the TimeTaskComponent, awaits setting the
 * server state from App.Options.State, runs the login and game role steps, and reports progress
 * 1.0.
 */
using ETModel;
using ETModel.AsyncEvent;

namespace ETHotfix
{
	[AsyncEvent]
	public class App_Start : AAsyncEvent<AppStart>
	{
		protected override async ETTask Run(AppStart arg)
		{
			Game.Scene.AddComponent<TimeTaskComponent>();
			await SingleComponent<ServerStateComponent>.Instance.SetState(App.Options.State);
			await StartLoginServer();
			await StartGameServer();
			arg.Report.Report(1.0, "Finish");
            await ETTask.CompletedTask;
		}

		private async ETTask StartGameServer()
		{
			if (!App.AppType.Is(AppType.GameServer))
			{
				return;
			}
            await ETTask.CompletedTask;
		}

		private async ETTask StartLoginServer()
		{
			if (!App.AppType.Is(AppType.LoginServer))
			{
				return;
			}
			if (App.Options.IsStressMode)
			{
				// In stress mode the login server requests an account server session up front.
				App.GetSession(AppType.AccountServer);
			}
			await ETTask.CompletedTask;
		}
	}
}
