/*
 * Describes one row of another draw task table with the same columns as CarnivalDrawTaskConfig:
 * Group, TaskId and Cond override ThemeTaskConfig members, plus three bonus id/count pairs.
 * TaskArg is left to ThemeTaskConfig's own member. Any getter calls Initialize, which reads all
 * nine columns through QueryInt the first time and then defers to the base.
 */
namespace ETHotfix
{
	public class CarnivalDrawTaskConfig_3100 : ThemeTaskConfig
	{
	
		#region 字段属性

				protected int m_Group;
		public override int Group
		{
			get 
			{
				Initialize();
				return m_Group; 
			}
			protected set 
			{
				m_Group = value; 
			}
		}
		
		protected int m_TaskId;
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
		
		protected int m_Cond;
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
		
		/// <summary>
		/// These pairs exist only on this class, so a ThemeTaskConfig reference cannot read them.
		/// </summary>
		protected int m_BonusId1;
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
		
		protected int m_BonusNum1;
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
		
		protected int m_BonusId2;
		public int BonusId2
		{
			get 
			{
				Initialize();
				return m_BonusId2; 
			}
			protected set 
			{
				m_BonusId2 = value; 
			}
		}
		
		protected int m_BonusNum2;
		public int BonusNum2
		{
			get 
			{
				Initialize();
				return m_BonusNum2; 
			}
			protected set 
			{
				m_BonusNum2 = value; 
			}
		}
		
		protected int m_BonusId3;
		public int BonusId3
		{
			get 
			{
				Initialize();
				return m_BonusId3; 
			}
			protected set 
			{
				m_BonusId3 = value; 
			}
		}
		
		protected int m_BonusNum3;
		public int BonusNum3
		{
			get 
			{
				Initialize();
				return m_BonusNum3; 
			}
			protected set 
			{
				m_BonusNum3 = value; 
			}
		}
		#endregion
		
		#region 方法

		public CarnivalDrawTaskConfig_3100()
		{
		m_HasBonus = true;
		
		}

		public override bool Initialize()
		{
			// Once loaded, the row returns false here and reads nothing more.
			if (m_Initialized)
			{
				return false;
			}
			
			// Setters are used because a getter would call Initialize again; each key must equal
			// its column name in the data file.
			Group = QueryInt("Group");

			TaskId = QueryInt("TaskId");

			Cond = QueryInt("Cond");

			BonusId1 = QueryInt("BonusId1");

			BonusNum1 = QueryInt("BonusNum1");

			BonusId2 = QueryInt("BonusId2");

			BonusNum2 = QueryInt("BonusNum2");

			BonusId3 = QueryInt("BonusId3");

			BonusNum3 = QueryInt("BonusNum3");

			// The base step runs only after all nine fields are stored.
			return base.Initialize();
		}
		#endregion
	}
}
