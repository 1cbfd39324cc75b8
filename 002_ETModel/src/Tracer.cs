using System.Collections.Generic;

namespace ETModel
{
	/// <summary>
	/// Debug traces by area, each switched by its App.Enable*Trace flag (off in release builds).
	/// Keyed traces (login by account, store by store name) carry the key in the line; samples
	/// time the steps of one login or command and log them when it ends.
	/// </summary>
	public static class Tracer
	{
		public static class Login
		{
			private static readonly Samples s_Samples = new Samples("Login");

			public static bool Enabled => App.EnableLoginTrace;

			public static void Trace(string account, string format, params object[] args)
			{
				if (Enabled)
				{
					Write("Login", account, format, args);
				}
			}

			public static void BeginSample(string account)
			{
				if (Enabled)
				{
					s_Samples.Begin(account, account);
				}
			}

			public static void Sample(string account, string step) => s_Samples.Record(account, step);

			public static void EndSample(string account) => s_Samples.End(account);
		}

		public static class Command
		{
			private static readonly Samples s_Samples = new Samples("Command");

			/// <summary>
			/// Command ids that are not logged at all when their arguments are not traced.
			/// </summary>
			public static readonly HashSet<ushort> Silent = new HashSet<ushort>();

			public static bool Enabled => App.EnableCommandTrace;

			public static void Trace(string format, params object[] args)
			{
				if (Enabled)
				{
					Write("Command", null, format, args);
				}
			}

			/// <summary>
			/// Whether a command is logged with its arguments.
			/// </summary>
			public static bool IsAvailable(ushort msgId) => Enabled;

			public static bool IsSilent(ushort msgId) => Silent.Contains(msgId);

			public static void BeginSample(string guid, string name)
			{
				if (Enabled)
				{
					s_Samples.Begin(guid, $"{guid}/{name}");
				}
			}

			public static void Sample(string guid, string step) => s_Samples.Record(guid, step);

			public static void EndSample(string guid) => s_Samples.End(guid);
		}

		public static class Inner
		{
			public static bool Enabled => App.EnableInnerTrace;

			public static void Trace(string format, params object[] args)
			{
				if (Enabled)
				{
					Write("Inner", null, format, args);
				}
			}

			/// <summary>
			/// "id/CommandName" of an inner command id, for logs.
			/// </summary>
			public static string GetName(ushort msgId)
			{
				InnerCommandComponent commands = InnerCommandComponent.Instance;
				return commands != null? commands.GetName(msgId) : $"{msgId}/unknow";
			}
		}

		public static class Area
		{
			public static bool Enabled => App.EnableInnerTrace;

			public static void Trace(string format, params object[] args)
			{
				if (Enabled)
				{
					Write("Area", null, format, args);
				}
			}
		}

		public static class Store
		{
			public static bool Enabled => App.EnableChargeTrace;

			/// <summary>
			/// Stores may use their sandbox (test) endpoints; only honoured in test mode.
			/// </summary>
			public static bool EnableSandbox => App.SupportSandbox;

			public static void Trace(string store, string format, params object[] args)
			{
				if (Enabled)
				{
					Write("Store", store, format, args);
				}
			}
		}

		public static class Charge
		{
			public static bool Enabled => App.EnableChargeTrace;

			/// <summary>
			/// Whether raw charge callbacks are logged.
			/// </summary>
			public static bool EnableHttpTrace => App.EnableHttpTrace;

			public static void Trace(string format, params object[] args)
			{
				if (Enabled)
				{
					Write("Charge", null, format, args);
				}
			}
		}

		public static class Http
		{
			public static bool EnableTrace => App.EnableHttpTrace;
			public static bool EnableCheckLogin => App.EnableHttpTrace;
			public static bool EnableCheckVersion => App.EnableHttpTrace;
			public static bool EnableEmall => App.EnableHttpTrace;
		}

		/// <summary>
		/// The line is formatted only when there are arguments, so a message that contains
		/// braces can be passed as the format.
		/// </summary>
		private static void Write(string area, string key, string format, object[] args)
		{
			string text = args == null || args.Length == 0? format : string.Format(format, args);
			Log.Info(key == null? $"[{area}] {text}" : $"[{area}:{key}] {text}");
		}

		/// <summary>
		/// One running profile per key; steps recorded without a running profile are ignored.
		/// </summary>
		private class Samples
		{
			private readonly string m_Area;
			private readonly Dictionary<string, CpuProfiler> m_Profilers = new Dictionary<string, CpuProfiler>();

			public Samples(string area)
			{
				this.m_Area = area;
			}

			public void Begin(string key, string name)
			{
				lock (this.m_Profilers)
				{
					this.m_Profilers[key ?? string.Empty] = CpuProfiler.Take($"{this.m_Area}:{name}");
				}
			}

			public void Record(string key, string step)
			{
				lock (this.m_Profilers)
				{
					if (this.m_Profilers.TryGetValue(key ?? string.Empty, out CpuProfiler profiler))
					{
						profiler.Record(step);
					}
				}
			}

			public void End(string key)
			{
				CpuProfiler profiler;
				lock (this.m_Profilers)
				{
					if (!this.m_Profilers.Remove(key ?? string.Empty, out profiler))
					{
						return;
					}
				}
				profiler.Finish();
			}
		}
	}
}
