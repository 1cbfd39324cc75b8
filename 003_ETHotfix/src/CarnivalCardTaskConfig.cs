/*
 * Holds one row of a task table. Group, TaskId, TaskArg and Cond override ThemeTaskConfig members,
 * and three bonus id/count pairs are added alongside them. Each getter calls Initialize first, so
 * the first read of any property loads all ten columns at once through QueryInt. Once
 * m_Initialized is true, the call returns false and the stored values stand.
 */
namespace ETHotfix
{
	
	public class CarnivalCardTaskConfig : ThemeTaskConfig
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
		
		protected int m_TaskArg;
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
		/// Bonus pairs are declared here only, so callers need this concrete type rather than
		/// ThemeTaskConfig to read them.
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

		public CarnivalCardTaskConfig()
		{
		m_HasBonus = true;
		
		}

		/// <summary>
		/// Columns are read in declaration order through the setters, never the getters, which
		/// would re-enter this method; each key must match its column name.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			Group = QueryInt("Group");

			TaskId = QueryInt("TaskId");

			TaskArg = QueryInt("TaskArg");

			Cond = QueryInt("Cond");

			BonusId1 = QueryInt("BonusId1");

			BonusNum1 = QueryInt("BonusNum1");

			BonusId2 = QueryInt("BonusId2");

			BonusNum2 = QueryInt("BonusNum2");

			BonusId3 = QueryInt("BonusId3");

			BonusNum3 = QueryInt("BonusNum3");

			// base.Initialize runs last, after every field is filled.
			return base.Initialize();
		}
		#endregion
	}
}
