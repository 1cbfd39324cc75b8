/*
 * Measures how long successive steps of a piece of work take and logs them as one line. Take or
 * Start stamps the start time. Each Record stores the time elapsed since the previous Record, or
 * since Start, under a step name. Finish logs the ToString summary and clears the steps. While
 * Enabled is false, Record and Finish do nothing and ToString returns "Disabled".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ETModel
{
	public class CpuProfiler
	{
		private long     m_Tick;
		private long     m_StartTime;
		private DateTime m_Date;
		public  string   Type   { get; private set; }
		public  bool     Enabled{ get; set; }

		public static CpuProfiler Take(string type, bool enable = true)
		{
			var profiler = new CpuProfiler
				           {
						           Type    = type,
						           Enabled = enable,
				           };
			profiler.Start();
			return profiler;
		}

		class StepInfo
		{
			public string Name;
			public long   Cost;
		}

		private List<StepInfo> m_Steps = new List<StepInfo>();

		public CpuProfiler()
		{
			Enabled = true;
		}

		public void Start()
		{
			m_Date   = DateTime.Now;
			m_Tick   = m_StartTime = TimeHelper.Now();
			m_Steps.Clear();
		}

		public void Start(string type)
		{
			Type     = type;
			m_Date   = DateTime.Now;
			m_Tick   = m_StartTime = TimeHelper.Now();
			m_Steps.Clear();
		}

		public void Record(string name)
		{
			if (Enabled)
			{
				long tick     = TimeHelper.Now();
				// The interval runs from the last mark, not from the start. For example, Start at
				// tick 100, Record("a") at 103 and Record("b") at 110 give a(3) b(7).
				long interval = tick - m_Tick;
				m_Tick = tick;
				m_Steps.Add(new StepInfo()
				            {
						            Name = name,
						            Cost = interval,
				            });
			}
		}

		public void Finish()
		{
			if (Enabled)
			{
				Log.Info(ToString());
				m_Steps.Clear();
			}
		}

		public override string ToString()
		{
			if (!Enabled) return "Disabled";
			var sb = new StringBuilder();
			// The number after '#' is the total elapsed since Start, read at the moment ToString
			// runs.
			sb.Append($"[*** PROFILER:{Type}({m_Date.ToString("HH:mm:ss.ffff")}#{TimeHelper.Now() - m_StartTime}) ***]");
			foreach (var step in m_Steps)
			{
				sb.Append($" {step.Name}({step.Cost})");
			}

			return sb.ToString();
		}
	}
}
