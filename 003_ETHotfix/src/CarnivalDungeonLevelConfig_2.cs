/*
 * Represents one level row of a theme table that loads itself on first use. Every getter calls
 * Initialize. A run past the m_Initialized guard reads Group, Level and three bonus id and count
 * pairs, then returns base.Initialize's result.
 */
namespace ETHotfix
{
	public class CarnivalDungeonLevelConfig_2: CarnivalDungeonLevelConfig
	{
		protected int m_Group;
		protected int m_Level;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		protected int m_BonusId2;
		protected int m_BonusNum2;
		protected int m_BonusId3;
		protected int m_BonusNum3;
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
		public override int Level
		{
			get
			{
				Initialize();
				return m_Level;
			}
			protected set
			{
				m_Level = value;
			}
		}
		/// <summary>
		/// These bonus properties carry no override, so a CarnivalDungeonLevelConfig reference does
		/// not reach them by virtual dispatch.
		/// </summary>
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

		public CarnivalDungeonLevelConfig_2()
		{
			// The row carries bonus columns, so the inherited m_HasBonus flag is set to true.
			m_HasBonus = true;
		}
		/// <summary>
		/// 初始化
		/// </summary>
		public override bool Initialize()
		{	
			if (m_Initialized)
			{	
				return false;
			}
			// Setters here only store fields, so loading cannot loop back into Initialize through
			// a getter.
			Group = this.QueryInt("Group");
			Level = this.QueryInt("Level");
			BonusId1 = this.QueryInt("BonusId1");
			BonusNum1 = this.QueryInt("BonusNum1");
			BonusId2 = this.QueryInt("BonusId2");
			BonusNum2 = this.QueryInt("BonusNum2");
			BonusId3 = this.QueryInt("BonusId3");
			BonusNum3 = this.QueryInt("BonusNum3");
			return base.Initialize();
		}
	}
}
