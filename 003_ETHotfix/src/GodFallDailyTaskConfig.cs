/*
 * Holds daily task rows, each with a task type, a needed value and two bonus id and count pairs.
 * The values are read from named columns the first time any property is read, and the category
 * sets Instance after base.EndInit completes.
 */
using System;
using ETModel;

namespace ETHotfix
{
	[Config]
	public class GodFallDailyTaskConfigCategory : ACategory<GodFallDailyTaskConfig>
	{
		public static GodFallDailyTaskConfigCategory Instance;
		
	    public override Type ConfigType { get { return typeof (GodFallDailyTaskConfig); } }

	    public override string ConfigFile { get { return "GodFall/GodFallDailyTaskConfig"; } }
	    
        public override void EndInit()
        {
			base.EndInit();
            Instance = this;
        }
    }

    public class GodFallDailyTaskConfig : IConfig
    {
		protected int m_TaskType;
		protected int m_NeedValue;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		/// <summary>
		/// Like the other getters, this one triggers Initialize, so rows are loaded when first read
		/// rather than when the category is built.
		/// </summary>
		public int TaskType {
			get { Initialize(); return m_TaskType; }
			protected set { m_TaskType = value; }
		}
		public int NeedValue {
			get { Initialize(); return m_NeedValue; }
			protected set { m_NeedValue = value; }
		}
		public int BonusId1 {
			get { Initialize(); return m_BonusId1; }
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1 {
			get { Initialize(); return m_BonusNum1; }
			protected set { m_BonusNum1 = value; }
		}
		public int BonusId2 {
			get { Initialize(); return m_BonusId2; }
			protected set { m_BonusId2 = value; }
		}
		public int BonusNum2 {
			get { Initialize(); return m_BonusNum2; }
			protected set { m_BonusNum2 = value; }
		}
		
        public GodFallDailyTaskConfig():base()
        {
			m_HasBonus = true;
        }
		
		/// <summary>
		/// Returning false early once m_Initialized is set stops repeated property reads from
		/// querying again. The column names here must match the table headers exactly.
		/// </summary>
		public override bool Initialize()
		{
            if (m_Initialized == true)
            {
                return false;
			}
			
			TaskType = QueryInt("TaskType");
			NeedValue = QueryInt("NeedValue");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			BonusId2 = QueryInt("BonusId2");
			BonusNum2 = QueryInt("BonusNum2");

            return base.Initialize();
		}
    }
}
