/*
 * Holds one throne's settings, read lazily from its DB record on the first property access, and
 * decides whether the throne is switched off. DItem and DItemNum override members of
 * DecomposeConfig, so code working on the base type sees this row's values.
 */
using ETModel;

namespace ETHotfix
{
	public class ThroneConfig : DecomposeConfig
	{
		protected string m_Name;
		protected int m_Quality;
		protected bool m_SS;
		protected int m_Skill;
		protected int m_DItem;
		protected int m_DItemNum;
		protected UnitJob m_Job;
		protected bool m_Disable;

        /// <summary>
        /// True when the row's own Disable column is set, or when ItemOpenConfigCategory does not
        /// report Id as enabled. Reading Disable may trigger Initialize.
        /// ItemOpenConfigCategory.Instance must be loaded before this is called.
        /// </summary>
        public bool IsDisable()
        {
            return Disable || !ItemOpenConfigCategory.Instance.IsEnable(Id);
        }

		public string Name
        { 
        	get
			{
				Initialize();
				return m_Name;
        	}
 
            protected set { m_Name = value; }
		}
		public int Quality
        { 
        	get
			{
				Initialize();
				return m_Quality;
        	}
 
            protected set { m_Quality = value; }
		}
		public bool SS
        { 
        	get
			{
				Initialize();
				return m_SS;
        	}
 
            protected set { m_SS = value; }
		}
		public int Skill
        { 
        	get
			{
				Initialize();
				return m_Skill;
        	}
 
            protected set { m_Skill = value; }
		}
		public override int DItem
        { 
        	get
			{
				Initialize();
				return m_DItem;
        	}
 
            protected set { m_DItem = value; }
		}
		public override int DItemNum
        { 
        	get
			{
				Initialize();
				return m_DItemNum;
        	}
 
            protected set { m_DItemNum = value; }
		}
		public UnitJob Job
        { 
        	get
			{
				Initialize();
				return m_Job;
        	}
 
            protected set { m_Job = value; }
		}
		public bool Disable
        { 
        	get
			{
				Initialize();
				return m_Disable;
        	}
 
            protected set { m_Disable = value; }
		}

		public ThroneConfig()
		{
			m_HasBonus = false;
		}		
		/// <summary>
		/// Uses the same guard as the other rows: once m_Initialized is set, it returns false
		/// without reading again. Job is parsed into the UnitJob enum by QueryEnum.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}

			Name = DB.QueryString("Name");
			Quality = DB.QueryInt("Quality");
			SS = DB.QueryBoolean("SS");
			Skill = DB.QueryInt("Skill");
			DItem = DB.QueryInt("DItem");
			DItemNum = DB.QueryInt("DItemNum");
			Job = DB.QueryEnum<UnitJob>("Job");
			Disable = DB.QueryBoolean("Disable");


			return base.Initialize();
		}

	}
}
