/*
 * NLog target that sends each log line, rendered as "[date] message", to one telnet client.
 * Turning Enable on for the first time registers the target with a rule covering all loggers.
 * Turning it off leaves the target registered, but Write then skips output.
 */
using NLog;
using NLog.Layouts;
using System;

namespace ETModel
{
	public class TelnetLogger : NLog.Targets.TargetWithLayout
	{
		private TelnetClient m_Client;
		private bool m_Enable;

		public bool Enable
		{
			get => m_Enable;
			set
			{
				if (value == m_Enable) return;
				m_Enable = value;
				if (m_Enable && !IsInitialized)
				{
					LogManager.Configuration.AddTarget(this);
					LogManager.Configuration.AddRuleForAllLevels(this, "*");
					LogManager.ReconfigExistingLoggers();
				}
			}
		}

		public TelnetLogger(TelnetClient client)
		{
			m_Client = client;
			Name     = "Log_" + RadixHelper.UID(client.Id);
			Layout   = "[${longdate}] ${message}";
		}

		protected override void Dispose(bool disposing)
		{
			if (IsInitialized)
			{
				// Removing the target by Name detaches it from the live configuration, and loggers
				// are rebuilt so none keep writing to it.
				LogManager.Configuration.RemoveTarget(Name);
				LogManager.ReconfigExistingLoggers();
			}
			else
			{
				if (m_Client != null)
					CloseTarget();
			}
		}

		protected override void CloseTarget()
		{
			m_Client = null;
			base.CloseTarget();
		}

		protected override void Write(LogEventInfo logEvent)
		{
			if (Enable)
				WriteLineToOutput(RenderLogEvent(Layout, logEvent));
		}

		private void WriteLineToOutput(string message)
		{
			try
			{
				m_Client?.WriteLine(message);
			}
			catch (Exception ex)
			{
				// A failed write to the client is logged rather than thrown back into NLog.
				Log.Error(ex);
			}
		}
	}
}
