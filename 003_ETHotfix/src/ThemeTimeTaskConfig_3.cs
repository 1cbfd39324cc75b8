/*
 * Describes a timed theme task table with seven integer columns per record and a single reward.
 * The category ties the record type to its data file and sets the static Instance when EndInit
 * ends. Properties are filled lazily: each getter calls Initialize, which reads all columns in one
 * pass on the first call and then defers to the base Initialize.
 */
using System;
using ETModel;

namespace ETHotfix
{
    [ETModel.Config(-1073741568)]
	public class ThemeTimeTaskConfig_3Category : ThemeTaskConfigCategory
	{
		/// <summary>
		/// Null until EndInit has run; each category object that finishes later overwrites it.
		/// </summary>
		public static ThemeTimeTaskConfig_3Category Instance;
		public override System.Type ConfigType { get { return typeof(ThemeTimeTaskConfig_3); } }
		public override string ConfigFile { get { return "Theme/ThemeTimeTaskConfig_3"; } }
		public override void EndInit()
		{
			base.EndInit();
			// Set only after base.EndInit succeeds, so a throw in the base step leaves the old
			// value.
			Instance = this;
		}
	}
    public class ThemeTimeTaskConfig_3 : ThemeTaskConfig
	{
    	protected int m_No;
		protected int m_TaskId;
		protected int m_Cond;
		protected int m_TaskArg;
		protected int m_Reset;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		/// <summary> 编号ID </summary>
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set
			{
			    m_No = value;
			}
		}
		/// <summary> 任务ID </summary>
		public override int TaskId
		{
			get
			{
				Initialize();
				return m_TaskId;
			}
			protected set
			{
			    m_TaskId = value;
			}
		}
		/// <summary> 任务完成条件 </summary>
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set
			{
			    m_Cond = value;
			}
		}
		/// <summary> 任务参数 </summary>
		public override int TaskArg
		{
			get
			{
				Initialize();
				return m_TaskArg;
			}
			protected set
			{
			    m_TaskArg = value;
			}
		}
		/// <summary> 每日任务进度重置(1:重置) </summary>
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set
			{
			    m_Reset = value;
			}
		}
		/// <summary> 完成奖励物品ID_1 </summary>
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set
			{
			    m_BonusId1 = value;
			}
		}
		/// <summary> 完成奖励物品数量_1 </summary>
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set
			{
			    m_BonusNum1 = value;
			}
		}
		
		public ThemeTimeTaskConfig_3()
		{
		    m_HasBonus = true;
		}
		/// <summary>
		/// Once m_Initialized is true, this returns false without touching the fields; otherwise it
		/// returns the base result.
		/// </summary>
		public override bool Initialize()
        {
            if (m_Initialized)
            {
                return false;
            }
            
			// The setters skip Initialize, so these writes cannot start a nested load while the
			// fields are being filled.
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
