/*
 * Console logger for the data acquisition consumer that stays silent unless the static Enable flag
 * is set. Each overload prefixes a bracketed tag and the local time to milliseconds. It then
 * formats its arguments with string.Format or with Console.WriteLine's own formatting.
 */
using System;

namespace ETModel
{
	public class DALog
	{
		/// <summary>
		/// 是否开启日志
		/// </summary>
		public static bool Enable { get; set; }

		public static void Log(string message)
		{
			if (!Enable)
			{
				return;
			}
			Console.WriteLine($"[DataAcquisition][{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] " + message);
		}

		public static void Log(string format, object arg0)
		{
			if (!Enable)
			{
				return;
			}
			Console.WriteLine($"[DataAcquisition][{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] " + string.Format(format, arg0));
		}

		public static void Log(string format, object arg0, object arg1)
		{
			if (!Enable)
			{
				return;
			}
			Console.WriteLine($"[DataAcquisition][{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] " + string.Format(format, arg0, arg1));
		}

		public static void Log(string format, object arg0, object arg1, object arg2)
		{
			if (!Enable)
			{
				return;
			}
			Console.WriteLine($"[DataAcquisition][{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] " + string.Format(format, arg0, arg1, arg2));
		}

		public static void Log(string format, params object[] args)
		{
			if (!Enable)
			{
				return;
			}
			var v = $"[DataAcquisition][{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}] ";
			// A null args array is replaced by two null arguments, so placeholders {0} and {1}
			// print as empty text.
			if (args == null)
			{
				Console.WriteLine(v + format, null, null);
			}
			else
			{
				Console.WriteLine(v + format, args);
			}
		}
	}
}
