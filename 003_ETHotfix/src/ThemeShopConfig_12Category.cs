/*
 * Defines the shop table read from Theme/ThemeShopConfig_12. The category gives the row type and
 * file path and sets the static Instance once EndInit runs. Row fields load lazily: every getter
 * calls Initialize, which reads all ten columns in a single pass with the inherited Query helpers
 * and then hands off to the base Initialize.
 */
namespace ETHotfix
{
    [ETModel.ConfigAttribute(-1073741568)]
	public class ThemeShopConfig_12Category : ThemeConfigCategory
	{
		/// <summary>
		/// Holds null until EndInit runs; a second category object reaching EndInit would replace
		/// the first.
		/// </summary>
		public static ThemeShopConfig_12Category Instance;

		public override System.Type ConfigType { get { return typeof(ThemeShopConfig_12); } }
		public override string ConfigFile { get { return "Theme/ThemeShopConfig_12"; } }

		public override void EndInit()
		{
			base.EndInit();
			// Set after base.EndInit finishes, so Instance only ever refers to a fully ended
			// category.
			Instance = this;
		}
	}

	public class ThemeShopConfig_12 : ThemeConfig
	{
		protected int m_Loops;
		public override int Loops
		{
			get
			{
				// The first read of any property loads the whole row.
				Initialize();
				return m_Loops;
			}
			protected set
			{
				m_Loops = value;
			}
		}
		protected int m_No;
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
		protected int m_Reset;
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
		protected string m_Icon;
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set
			{
				m_Icon = value;
			}
		}
		protected int[] m_CostItems;
		public override int[] CostItems
		{
			get
			{
				Initialize();
				// Hands back the stored array, not a copy, so element edits by callers persist in
				// the row.
				return m_CostItems;
			}
			protected set
			{
				m_CostItems = value;
			}
		}
		protected int[] m_CostNums;
		public override int[] CostNums
		{
			get
			{
				Initialize();
				return m_CostNums;
			}
			protected set
			{
				m_CostNums = value;
			}
		}
		protected int m_BonusId1;
		/// <summary>
		/// Declared without override, so only code using this concrete type can read it.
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
		public ThemeShopConfig_12()
		{
			// Every row of this type turns on the inherited m_HasBonus flag.
			m_HasBonus = true;
		}
        
		public override bool Initialize()
		{
			// Returns false for a row already initialized, leaving its fields unchanged.
			if (m_Initialized)
			{
				return false;
			}
            
			Loops = QueryInt("Loops");
			No = QueryInt("No");
			Group = QueryInt("Group");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			Icon = QueryString("Icon");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
            
			return base.Initialize();
		}
	}

}
