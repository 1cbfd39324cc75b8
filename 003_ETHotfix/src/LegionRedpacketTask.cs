/*
 * Loads legion red packet task rows from Legion/LegionRedPacketTaskConfig, each with IsDaily and
 * IsTask flags plus Record, Args and Times integers and no rewards. Instance is set after
 * base.EndInit, and each row reads its columns on the first getter call.
 */
using ETModel;

namespace ETHotfix
{
	[Config(-0x40000000 + 256)]
	public class LegionRedPacketTaskConfigCategory: ACategory<LegionRedPacketTaskConfig>
	{
		public static LegionRedPacketTaskConfigCategory Instance;

		public override System.Type ConfigType
		{
			get { return typeof(LegionRedPacketTaskConfig); }
				
		}
		
		public override string ConfigFile
		{
			get { return "Legion/LegionRedPacketTaskConfig"; }
		}
		
		public override void EndInit()
		{
			base.EndInit();
			
			LegionRedPacketTaskConfigCategory.Instance = this;
		}
	}

	public class LegionRedPacketTaskConfig : IConfig
	{
		/// <summary>
		/// DailyTask and DailyActive are compile-time constants, not read from the data.
		/// </summary>
		public const int DailyTask = 1;

		public const int DailyActive = 2;

		protected bool m_IsDaily;

		protected bool m_IsTask;

		protected int m_Record;

		protected int m_Args;

		protected int m_Times;

		public bool IsDaily { get{ Initialize(); return m_IsDaily; } protected set {m_IsDaily = value;} }

		public bool IsTask { get{ Initialize(); return m_IsTask; } protected set {m_IsTask = value;} }

		public int Record { get{ Initialize(); return m_Record; } protected set {m_Record = value;} }

		public int Args { get{ Initialize(); return m_Args; } protected set {m_Args = value;} }

		public int Times { get{ Initialize(); return m_Times; } protected set {m_Times = value;} }

		public LegionRedPacketTaskConfig()
		{
			this.m_HasBonus = false;
		}

		public override bool Initialize()
		{
			if (this.m_Initialized)
			{
				return false;
			}
			// The two flags come from QueryBoolean and the rest from QueryInt, in declaration
			// order.
			this.IsDaily = this.QueryBoolean("IsDaily");
			this.IsTask = this.QueryBoolean("IsTask");
			this.Record = this.QueryInt("Record");
			this.Args = this.QueryInt("Args");
			this.Times = this.QueryInt("Times");
			return base.Initialize();
		}
	}
}
