/*
 * Holds one fish farm config row and loads its fields from the config data on first access. Every
 * property getter calls Initialize first, so the first read of any property fills all the fields
 * at once. GetQuality turns two-digit quality values into a single tier.
 */
namespace ETHotfix
{
	public partial class FishFarmConfig: IntGroupConfig
	{
		public int GetQuality()
		{
			// Values above 10 are divided by ten with integer truncation, so 23 gives 2 and 45
			// gives 4. A value of exactly 10 is not above 10, so it comes back unchanged.
			return Quality > 10 ? Quality / 10 : Quality;
		}

		protected int m_Group;
		protected int m_UnlockLevel;
		protected int m_Quality;
		protected int m_Fish;
		protected bool m_Lock;
		protected string[] m_Attrs;
		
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

		public int UnlockLevel
		{
            
			get
			{
				Initialize();
				return m_UnlockLevel;
			}
			protected set
			{
				m_UnlockLevel = value;
			}
		}

		public int Quality
		{
            
			get
			{
				Initialize();
				return m_Quality;
			}
			protected set
			{
				m_Quality = value;
			}
		}

		public int Fish
		{
            
			get
			{
				Initialize();
				return m_Fish;
			}
			protected set
			{
				m_Fish = value;
			}
		}

		public bool Lock
		{
            
			get
			{
				Initialize();
				return m_Lock;
			}
			protected set
			{
				m_Lock = value;
			}
		}

		public string[] Attrs
		{
            
			get
			{
				Initialize();
				return m_Attrs;
			}
			protected set
			{
				m_Attrs = value;
			}
		}

		public FishFarmConfig()
		{
			m_HasBonus = false;
		}

		public override bool Initialize()
		{
			// This early return makes the Initialize call at the top of each getter cost almost
			// nothing after the first load.
			if (m_Initialized)
			{
				return false;
			}

			// The protected setters write the backing fields directly, so filling them here does
			// not go back through the getters' Initialize call.
			Group = QueryInt("Group");
			UnlockLevel = QueryInt("UnlockLevel");
			Quality = QueryInt("Quality");
			Fish = QueryInt("Fish");
			Lock = QueryBoolean("Lock");
			Attrs = QueryStringArrayS("Attrs");
			

			return base.Initialize();
		}
	}

}
