/*
 * Describes one shop entry: No, Loops, BuyLimet, BuyLimetValue, Worth, Reset, Cond, Icon, the
 * CostItems and CostNums lists, and one bonus id/count pair. Most members override ThemeConfig
 * properties. Each getter calls Initialize first, which reads all twelve columns on the first
 * access.
 */
using ETModel;

namespace ETHotfix
{
	public class VoidClashShopConfig : ThemeConfig
	{
		protected int m_No;
		protected int m_Loops;
		protected int m_BuyLimet;
		protected int m_BuyLimetValue;
		protected int m_Worth;
		protected int m_Reset;
		protected int m_Cond;
		protected string m_Icon;
		/// <summary>
		/// The two arrays are read by separate QueryIntArrayS calls, and nothing in this class
		/// compares their lengths.
		/// </summary>
		protected int[] m_CostItems;
		protected int[] m_CostNums;
		protected int m_BonusId1;
		protected int m_BonusNum1;
		public override int No
		{
			get
			{
				Initialize();
				return m_No;
			}
			protected set { m_No = value; }
		}
		public override int Loops
		{
			get
			{
				Initialize();
				return m_Loops;
			}
			protected set { m_Loops = value; }
		}
		public int BuyLimet
		{
			get
			{
				Initialize();
				return m_BuyLimet;
			}
			protected set { m_BuyLimet = value; }
		}
		public int BuyLimetValue
		{
			get
			{
				Initialize();
				return m_BuyLimetValue;
			}
			protected set { m_BuyLimetValue = value; }
		}
		public override int Worth
		{
			get
			{
				Initialize();
				return m_Worth;
			}
			protected set { m_Worth = value; }
		}
		public override int Reset
		{
			get
			{
				Initialize();
				return m_Reset;
			}
			protected set { m_Reset = value; }
		}
		public override int Cond
		{
			get
			{
				Initialize();
				return m_Cond;
			}
			protected set { m_Cond = value; }
		}
		public override string Icon
		{
			get
			{
				Initialize();
				return m_Icon;
			}
			protected set { m_Icon = value; }
		}
		public override int[] CostItems
		{
			get
			{
				Initialize();
				return m_CostItems;
			}
			protected set { m_CostItems = value; }
		}
		public override int[] CostNums
		{
			get
			{
				Initialize();
				return m_CostNums;
			}
			protected set { m_CostNums = value; }
		}
		public int BonusId1
		{
			get
			{
				Initialize();
				return m_BonusId1;
			}
			protected set { m_BonusId1 = value; }
		}
		public int BonusNum1
		{
			get
			{
				Initialize();
				return m_BonusNum1;
			}
			protected set { m_BonusNum1 = value; }
		}
		/// <summary>
		/// m_HasBonus is set true here, before any column is read.
		/// </summary>
		public VoidClashShopConfig()
		{
			m_HasBonus = true;
		}
		/// <summary>
		/// Stops with false if m_Initialized is already true. Otherwise it reads the columns in the
		/// order below and returns base.Initialize's result.
		/// </summary>
		public override bool Initialize()
		{
			if (m_Initialized)
			{
				return false;
			}
			
			// The setters store values directly and never call Initialize, so filling the fields
			// here does not re-enter this method.
			No = QueryInt("No");
			Loops = QueryInt("Loops");
			BuyLimet = QueryInt("BuyLimet");
			BuyLimetValue = QueryInt("BuyLimetValue");
			Worth = QueryInt("Worth");
			Reset = QueryInt("Reset");
			Cond = QueryInt("Cond");
			// Icon is the only string column in this row and is read with QueryString.
			Icon = QueryString("Icon");
			CostItems = QueryIntArrayS("CostItems");
			CostNums = QueryIntArrayS("CostNums");
			BonusId1 = QueryInt("BonusId1");
			BonusNum1 = QueryInt("BonusNum1");
			return base.Initialize();
		}
	}
}
