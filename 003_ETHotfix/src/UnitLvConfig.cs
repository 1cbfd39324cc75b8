/*
 * Holds one row of four int columns: Upper, Skill, PurpleSkill and GreenSkill. The first property
 * read on a row calls Initialize, which loads all four at once. Afterwards the guard on
 * m_Initialized skips any further querying.
 */
namespace ETHotfix
{
	public class UnitLvConfig: ETModel.IConfig
	{
		#region Property
		
		public int Upper
		{
			get
			{
				Initialize();
				return m_Upper;
			}
			protected set
			{
				m_Upper = value;
			}
		}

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

		public int PurpleSkill
		{
			get
			{
				Initialize();
				return m_PurpleSkill;
			}
			protected set
			{
				m_PurpleSkill = value;
			}
		}

		public int GreenSkill
		{
			get
			{
				Initialize();
				return m_GreenSkill;
			}
			protected set
			{
				m_GreenSkill = value;
			}
		}

		#endregion
		
		protected int m_Upper;
		protected int m_Skill;
		protected int m_PurpleSkill;
		protected int m_GreenSkill;

		public UnitLvConfig()
		{
			// m_HasBonus is set false, since this row carries no bonus columns.
			m_HasBonus = false;
		}
		
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			// Each key must match a column name in the table. A mismatched key affects only the
			// one field it feeds.
			Upper = QueryInt("Upper");
			Skill = QueryInt("Skill");
			PurpleSkill = QueryInt("PurpleSkill");
			GreenSkill = QueryInt("GreenSkill");
			
			return base.Initialize();
		}
	}
}
