/*
 * Holds one row of the yummy chef theme table: No, Cond, two int arrays from QueryIntArrayS and
 * one BonusId/BonusNum slot. Getters call Initialize, which fills the fields while m_Initialized
 * is false and then defers to base.Initialize. No, Cond, CostItems and CostNums override
 * ThemeConfig members.
 */
namespace ETHotfix
{
	public class YummyChefConfig: ThemeConfig
    {
		protected int m_No;
		protected int m_Cond;
		/// <summary>
		/// The two arrays are read separately, and their lengths are not compared here.
		/// </summary>
		protected int[] m_CostItems;
		protected int[] m_CostNums;
		protected int m_BonusId1;
		protected int m_BonusNum1;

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

		public YummyChefConfig()
		{
			// Rows carry a bonus.
			this.m_HasBonus = true;
		}

		public override bool Initialize()
		{
			// Returns false once the flag is set, which this class never does itself.
			if (this.m_Initialized)
			{
				return false;
			}
			this.No = base.QueryInt("No");
			this.Cond = base.QueryInt("Cond");
			this.CostItems = base.QueryIntArrayS("CostItems");
			this.CostNums = base.QueryIntArrayS("CostNums");
			this.BonusId1 = base.QueryInt("BonusId1");
			this.BonusNum1 = base.QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
