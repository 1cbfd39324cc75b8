/*
 * Holds one row of a theme task table: Group, TaskId and Cond overrides of ThemeTaskConfig, plus
 * three bonus id and count pairs. Each getter calls Initialize first, and the first effective run
 * fills every field from the row by column name. Any single property read therefore loads the
 * whole row.
 */
using MongoDB.Bson.Serialization.Attributes;
using ETModel;
namespace ETHotfix
{
	public class RallyRushTaskConfig : ThemeTaskConfig
	{
		// 任务分组
		protected int m_Group;
		
		/// <summary>
		/// TaskId and Cond back the overridden properties of the same name, and both are read with
		/// QueryInt.
		/// </summary>
		protected int m_TaskId;
		protected int m_Cond;

		// 奖励一
		protected int m_BonusId1;
		
		protected int m_BonusNum1;
	
		// 奖励二
		protected int m_BonusId2;
		
		protected int m_BonusNum2;
	
		// 奖励三
		protected int m_BonusId3;
		
		protected int m_BonusNum3;
		
		public override int Group
		{
			get
			{ 
				Initialize();
				return m_Group;
			}
			// The setter is protected and does not call Initialize, so only this class and its
			// subclasses write the field, and Initialize can assign through it without looping.
			protected set
			{
				m_Group = value;
			}
		}
			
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
		
		public RallyRushTaskConfig()
		{
			m_HasBonus = true;
		}
		
		public override bool Initialize()
		{
			// Once m_Initialized is true, the row is not read again and false is returned, so
			// getter calls after loading cost only this check.
			if (m_Initialized)
				return false;

			// 任务分组
			Group = QueryInt("Group");
			
			TaskId = QueryInt("TaskId");
			Cond = QueryInt("Cond");

			// 奖励一
			BonusId1 = QueryInt("BonusId1");
			
			BonusNum1 = QueryInt("BonusNum1");
	
			// 奖励二
			BonusId2 = QueryInt("BonusId2");
			
			BonusNum2 = QueryInt("BonusNum2");
	
			// 奖励三
			BonusId3 = QueryInt("BonusId3");
			
			BonusNum3 = QueryInt("BonusNum3");
			return base.Initialize();
		}

		
	}
}
