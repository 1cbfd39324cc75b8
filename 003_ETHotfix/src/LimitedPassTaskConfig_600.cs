/*
 * Loads the limited-pass task table from Theme/LimitedPassTaskConfig_600. The category derives
 * from ThemeTaskConfigCategory and the rows from ThemeTaskConfig, not the ThemeConfig pair that
 * the pass and shop tables use, and this row has no Loops column. No, TaskId, Cond, TaskArg and
 * Reset override base members, while BonusId1 and BonusNum1 are declared only here. All seven are
 * int columns filled on first property access.
 */
using ETModel;

namespace ETHotfix
{
	[ConfigAttribute((int)ETModel.ConfigType.SingleTon)]
	public class LimitedPassTaskConfig_600Category: ThemeTaskConfigCategory
	{
		public static LimitedPassTaskConfig_600Category Instance;
	
		public override System.Type ConfigType { get { return typeof(LimitedPassTaskConfig_600);}}
			
		public override string ConfigFile { get { return "Theme/LimitedPassTaskConfig_600"; } }
		
		public override void EndInit()
		{
			base.EndInit();
			Instance = this;
		}
	}
	
	public class LimitedPassTaskConfig_600: ThemeTaskConfig
	{
		protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected int m_Reset;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		/// <summary>
		/// 编号
		/// </summary>
		public override int No { get { Initialize(); return m_No; } protected set { m_No = value; } }
		
		/// <summary>
		/// 任务ID
		/// </summary>
		public override int TaskId { get { Initialize(); return m_TaskId; } protected set { m_TaskId = value; } }
		
		/// <summary>
		/// 解锁条件
		/// </summary>
		public override int Cond { get { Initialize(); return m_Cond; } protected set { m_Cond = value; } }
		
		/// <summary>
		/// 解锁时长
		/// </summary>
		public override int TaskArg { get { Initialize(); return m_TaskArg; } protected set { m_TaskArg = value; } }
		
		/// <summary>
		/// 刷新配置
		/// </summary>
		public override int Reset { get { Initialize(); return m_Reset; } protected set { m_Reset = value; } }
		
		/// <summary>
		/// 道具1
		/// </summary>
		public int BonusId1 { get { Initialize(); return m_BonusId1; } protected set { m_BonusId1 = value; } }
		
		/// <summary>
		/// 道具1数量
		/// </summary>
		public int BonusNum1 { get { Initialize(); return m_BonusNum1; } protected set { m_BonusNum1 = value; } }
		
		
		/// <summary>
		/// Marks the row as carrying bonus columns, which matches its BonusId1 and BonusNum1 pair.
		/// </summary>
		public LimitedPassTaskConfig_600()
		{
			m_HasBonus = true;
		}
		
		/// <summary>
		/// After the first load, m_Initialized makes this return false before any QueryInt call.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized) 
			{ 
				return false;
			}
			
			// Each column is written through a protected setter, so Initialize is not re-entered
			// while loading.
			No = QueryInt("No");
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");
			TaskArg = QueryInt("TaskArg");
			Reset = QueryInt("Reset");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			
			return base.Initialize();
		}
	}
}
