using System;

namespace ETModel
{
	/// <summary>
	/// The server's log, written through NLog: Error, Warning, Info and Debug go to the logger
	/// "Logger"; Event and its colored forms are start and state notices, at Info level on the
	/// logger "Event" with a "color" property; Analytics and Acquisition records go to loggers
	/// of their own names.
	/// </summary>
	public static class Log
	{
		public static class Level
		{
			public static readonly NLog.LogLevel Debug = NLog.LogLevel.Debug;
			public static readonly NLog.LogLevel Info = NLog.LogLevel.Info;
		}

		private static readonly NLog.Logger logger = NLog.LogManager.GetLogger("Logger");
		private static readonly NLog.Logger eventLogger = NLog.LogManager.GetLogger("Event");
		private static readonly NLog.Logger analyticsLogger = NLog.LogManager.GetLogger("Analytics");
		private static readonly NLog.Logger acquisitionLogger = NLog.LogManager.GetLogger("Acquisition");

		public static void Error(object message)
		{
			logger.Error(message?.ToString());
		}

		public static void Error(string format, params object[] args)
		{
			logger.Error(Format(format, args));
		}

		public static void Warning(string format, params object[] args)
		{
			logger.Warn(Format(format, args));
		}

		public static void Info(string format, params object[] args)
		{
			logger.Info(Format(format, args));
		}

		public static void Debug(string message)
		{
			logger.Debug(message);
		}

		public static void AssertIsTrue(bool condition, string message)
		{
			if (!condition)
			{
				logger.Error(message);
			}
		}

		public static void Event(string message) => WriteEvent(null, message, "default");

		public static void Event(string title, string message) => WriteEvent(title, message, "default");

		public static void EventYellow(string message) => WriteEvent(null, message, "yellow");

		public static void EventRed(string message) => WriteEvent(null, message, "red");

		public static void EventBlue(string message) => WriteEvent(null, message, "blue");

		public static void Analytics(string message)
		{
			analyticsLogger.Info(message);
		}

		public static void Acquisition(string message)
		{
			acquisitionLogger.Info(message);
		}

		private static void WriteEvent(string title, string message, string color)
		{
			var e = NLog.LogEventInfo.Create(NLog.LogLevel.Info, eventLogger.Name, title == null ? message : $"[{title}] {message}");
			e.Properties["color"] = color;
			eventLogger.Log(e);
		}

		private static string Format(string format, object[] args)
		{
			return args == null || args.Length == 0 ? format : string.Format(format, args);
		}
	}
}
