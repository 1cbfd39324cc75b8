/*
 * Holds a UnitQualitySkillConfig entry of six integer columns, grouped in three name pairs. Every
 * getter runs Initialize first, so the columns are read from the entry's data on the first
 * property access, not at construction. Initialize writes through the protected setters, which
 * touch only the backing fields, so filling them never re-enters Initialize.
 */
namespace ETHotfix
{
	public class UnitQualitySkillConfig : ETModel.IConfig
	{
		protected int m_Skill;
		protected int m_SkillLv;
		protected int m_CommonSkill;
		protected int m_CommonSkillLv;
		protected int m_NormalSkill;
		protected int m_NormalSkillLv;

		public int Skill
		{
			get
			{
				Initialize();
				return m_Skill;
			}
			protected set
			{
				m_Skill = value;
			}
		}
		public int SkillLv
		{
			get
			{
				Initialize();
				return m_SkillLv;
			}
			protected set
			{
				m_SkillLv = value;
			}
		}
		public int CommonSkill
		{
			get
			{
				Initialize();
				return m_CommonSkill;
			}
			protected set
			{
				m_CommonSkill = value;
			}
		}
		public int CommonSkillLv
		{
			get
			{
				Initialize();
				return m_CommonSkillLv;
			}
			protected set
			{
				m_CommonSkillLv = value;
			}
		}
		public int NormalSkill
		{
			get
			{
				Initialize();
				return m_NormalSkill;
			}
			protected set
			{
				m_NormalSkill = value;
			}
		}
		public int NormalSkillLv
		{
			get
			{
				Initialize();
				return m_NormalSkillLv;
			}
			protected set
			{
				m_NormalSkillLv = value;
			}
		}

		public UnitQualitySkillConfig()
		{
			m_HasBonus = false;
		}

		/// <summary>
		/// The m_Initialized guard makes repeat calls return false without querying again. A first
		/// call reads all six columns in declaration order, then returns the result of
		/// base.Initialize.
		/// </summary>
		public override bool Initialize()
		{
			if(m_Initialized)
			{
				return false;
			}

			Skill = QueryInt("Skill");
			SkillLv = QueryInt("SkillLv");
			CommonSkill = QueryInt("CommonSkill");
			CommonSkillLv = QueryInt("CommonSkillLv");
			NormalSkill = QueryInt("NormalSkill");
			NormalSkillLv = QueryInt("NormalSkillLv");

			return base.Initialize();
		}
	}
}
