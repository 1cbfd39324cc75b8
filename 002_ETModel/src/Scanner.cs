using System;

namespace ETModel
{
	/// <summary>
	/// A periodic task of a component (定时任务): after a first delay it runs its action every few
	/// seconds on the TimerComponent until disposed. Set swaps the action, e.g. after a hotfix reload.
	/// </summary>
	public class Scanner : IDisposable
	{
		private readonly string m_Name;
		private Action m_Action;
		private long m_TimerId;

		private Scanner(string name, Action action)
		{
			this.m_Name = name;
			this.m_Action = action;
		}

		public static Scanner Delay(long delayMs, int seconds, Action action, string name)
		{
			Scanner scanner = new Scanner(name, action);
			scanner.m_TimerId = TimerComponent.Instance.Repeat(delayMs, seconds * 1000L, scanner.Scan);
			return scanner;
		}

		public void Set(Action action)
		{
			this.m_Action = action;
		}

		private void Scan()
		{
			try
			{
				this.m_Action();
			}
			catch (Exception e)
			{
				Log.Error($"Scanner {this.m_Name}: {e}");
			}
		}

		public void Dispose()
		{
			if (this.m_TimerId == 0)
			{
				return;
			}
			TimerComponent.Instance.Remove(this.m_TimerId);
			this.m_TimerId = 0;
		}
	}
}
