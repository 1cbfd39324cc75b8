/*
 * Builds the console window title from a base title and an optional status, shown as "Title
 * ##Status"; on platforms other than Windows the values are stored but the console is never
 * changed.
 */
using System;
using System.Runtime.InteropServices;

namespace ETModel
{
	public class ConsoleTitle
	{
		private static string Title;
		private static string Status;

		static ConsoleTitle()
		{
			if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				Title = Console.Title;
			}
		}

		public static void SetTitle(string title)
		{
			Title = title;
			Refresh();
		}

		public static void SetStatus(string status)
		{
			Status = status;
			Refresh();
		}

		public static void ClearStatus(long delay = 3000)
		{
			// The status is cleared after the delay only if the scene has a TimerComponent;
			// without one it stays until set again.
			Game.Scene.GetComponent<TimerComponent>()?.Delay(delay, ()=>SetStatus(null));
		}

		private static void Refresh()
		{
			if(RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				if(string.IsNullOrEmpty(Status))
				{
					Console.Title = Title;
				}
				else
				{
					Console.Title = Title + " ##" + Status;
				}
			}
		}
	}
}
