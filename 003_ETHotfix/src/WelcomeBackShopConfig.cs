/*
 * Holds one row of the welcome-back shop theme table as typed values that load lazily. Every
 * public getter first calls Initialize. While m_Initialized is false, Initialize pulls each column
 * by name through the ThemeConfig query helpers, stores it in the matching protected field, then
 * returns base.Initialize's result. Most properties override ThemeConfig members, so code holding
 * a ThemeConfig sees these values; BonusId1 and BonusNum1 exist only on this class. The setters
 * are protected, so only Initialize or a subclass fills the fields.
 */
namespace ETHotfix
{
	public class WelcomeBackShopConfig: ThemeConfig
    {
		protected int m_Loops;
		protected int m_No;
		protected int m_Worth;
		protected string m_Tips;
		protected int m_Group;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Icon;
		/// <summary>
		/// Both arrays come from QueryIntArrayS. This class does not compare their lengths, so any
		/// index pairing of CostItems with CostNums is left to callers.
		/// </summary>
		protected int[] m_CostItems;
		protected int[] m_CostNums;
		protected int m_BonusId1;
		protected int m_BonusNum1;

		public override int Loops
		{
			get
			{
				// The first read of any property loads the whole row, not just this column.
				this.Initialize();
				return this.m_Loops;
			}

			protected set
			{
				this.m_Loops = value;
			}
		}
		public override int No
		{
			get
			{
				this.Initialize();
				return this.m_No;
			}

			protected set
			{
				this.m_No = value;
			}
		}
		public override int Worth
		{
			get
			{
				this.Initialize();
				return this.m_Worth;
			}

			protected set
			{
				this.m_Worth = value;
			}
		}
		public override string Tips
		{
			get
			{
				this.Initialize();
				return this.m_Tips;
			}

			protected set
			{
				this.m_Tips = value;
			}
		}
		public override int Group
		{
			get
			{
				this.Initialize();
				return this.m_Group;
			}

			protected set
			{
				this.m_Group = value;
			}
		}
		public override int Reset
		{
			get
			{
				this.Initialize();
				return this.m_Reset;
			}

			protected set
			{
				this.m_Reset = value;
			}
		}
		public override int Cond
		{
			get
			{
				this.Initialize();
				return this.m_Cond;
			}

			protected set
			{
				this.m_Cond = value;
			}
		}
		public override string Icon
		{
			get
			{
				this.Initialize();
				return this.m_Icon;
			}

			protected set
			{
				this.m_Icon = value;
			}
		}
		public override int[] CostItems
		{
			get
			{
				this.Initialize();
				return this.m_CostItems;
			}

			protected set
			{
				this.m_CostItems = value;
			}
		}
		public override int[] CostNums
		{
			get
			{
				this.Initialize();
				return this.m_CostNums;
			}

			protected set
			{
				this.m_CostNums = value;
			}
		}
		public int BonusId1
		{
			get
			{
				this.Initialize();
				return this.m_BonusId1;
			}

			protected set
			{
				this.m_BonusId1 = value;
			}
		}
		public int BonusNum1
		{
			get
			{
				this.Initialize();
				return this.m_BonusNum1;
			}

			protected set
			{
				this.m_BonusNum1 = value;
			}
		}

		public WelcomeBackShopConfig()
		{
			// Marks this row type as carrying a bonus. The bonus-free tables in this set assign
			// false here instead.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// A repeat call returns false without querying again. m_Initialized is never assigned
			// in this class, so the guard depends on it being set outside this class.
			if (this.m_Initialized)
			{
				return false;
			}
			// Values go in through the setters, not the getters. A getter here would call
			// Initialize again before m_Initialized could change in this method.
			this.Loops = base.QueryInt("Loops");
			this.No = base.QueryInt("No");
			this.Worth = base.QueryInt("Worth");
			this.Tips = base.QueryString("Tips");
			this.Group = base.QueryInt("Group");
			this.Reset = base.QueryInt("Reset");
			this.Cond = base.QueryInt("Cond");
			this.Icon = base.QueryString("Icon");
			this.CostItems = base.QueryIntArrayS("CostItems");
			this.CostNums = base.QueryIntArrayS("CostNums");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			// The base step runs last, after every column is stored, and its result becomes this
			// method's result.
			return base.Initialize();
		}
	}
}
