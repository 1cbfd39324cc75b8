/*
 * Runs an interactive command prompt on the console: on awake it attaches the shared context,
 * console-backed options and an app-type prompt, then starts the read loop without waiting for it.
 * Each line read is handed to the context to run.
 */
using System;
using System.Threading.Tasks;
using ETModel;

namespace ETHotfix
{
	[ObjectSystem]
	public class ConsoleComponentAwakeSystem : AwakeSystem<ConsoleComponent>
	{
		public override void Awake(ConsoleComponent self)
		{
			self.Context = ReplContext.Shared;
			self.Options = new ReplOptions(new ReplConsoleWriter());
            self.Prompt = App.AppType.ToString();
			// Context, Options and Prompt must be set before this line, because the loop reads all
			// three from its first pass.
			self.Start().Coroutine();
		}
	}

	public static class ConsoleComponentSystem
	{
		public static async ETVoid Start(this ConsoleComponent self)
		{
			Console.InputEncoding = System.Text.Encoding.UTF8;
			Console.OutputEncoding = System.Text.Encoding.UTF8;
			self.CancellationTokenSource = new System.Threading.CancellationTokenSource();
            // The loop runs until cancelled or input is closed. A failed command is printed and the prompt comes back.
            while (!self.CancellationTokenSource.IsCancellationRequested)
            {
                try
                {
					// ReadLine blocks, so it runs on a separate task to keep the caller free. The
					// token only stops a task that has not yet started, not a read already
					// waiting.
					var cmd = await Task.Factory.StartNew(() => { Console.Write(self.Prompt + ">"); return Console.In.ReadLine(); }, self.CancellationTokenSource.Token);
					if (cmd == null)
					{
						break;
					}
					await self.Context.Run(self.Options, cmd);
				}
				catch (Exception ex)
				{
					self.Context.Print(self.Options.Writer, ex);
				}
			}
		}
	}
}
